/*
 * Adapts an arbitrary object to Json.NET's IAttributeProvider by forwarding both attribute queries
 * to ReflectionUtils.GetAttributes, passing null as the type when every attribute is wanted.
 */
using System;
using System.Collections.Generic;
using JalneTec.Json.Utilities;
using Newtonsoft.Json.Serialization;

namespace JalneTec {
    internal class ReflectionAttributeProvider : IAttributeProvider {
        private readonly object _attributeProvider;

        public ReflectionAttributeProvider(object attributeProvider) {
            // The null check at construction means later GetAttributes calls never receive a null
            // provider.
            ValidationUtils.ArgumentNotNull(attributeProvider, "attributeProvider");
            _attributeProvider = attributeProvider;
        }

        public IList<Attribute> GetAttributes(bool inherit) {
            return ReflectionUtils.GetAttributes(_attributeProvider, null, inherit);
        }

        public IList<Attribute> GetAttributes(Type attributeType, bool inherit) {
            return ReflectionUtils.GetAttributes(_attributeProvider, attributeType, inherit);
        }
    }
}
