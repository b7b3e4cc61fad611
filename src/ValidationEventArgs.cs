using System;
using Newtonsoft.Json.Schema;

namespace JalneTec
{
    /// <summary>
    /// Path and Message both read from the wrapped exception, so the constructor requires a
    /// non-null one.
    /// </summary>
    internal class ValidationEventArgs : EventArgs
    {
        
        private readonly JsonSchemaException _ex;

        /// <summary>Gets the JSON schema exception associated with this event.</summary>
        public JsonSchemaException Exception
        {
            get { return _ex; }
        }

        /// <summary>Gets the path of the JSON location where the validation event occurred.</summary>
        public string Path
        {
            get { return _ex.Path; }
        }

        /// <summary>Gets the text description corresponding to the validation event.</summary>
        public string Message
        {
            get { return _ex.Message; }
        }

        internal ValidationEventArgs(JsonSchemaException ex)
        {
            ValidationUtils.ArgumentNotNull(ex, "ex");
            _ex = ex;
        }
    }
}
