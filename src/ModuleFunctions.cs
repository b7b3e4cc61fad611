using System;
using Newtonsoft.Json.Linq;

namespace JalneTec
{
    /// <summary>
    /// Helpers the sense modules share for sample entries, reports and targets.
    /// </summary>
    internal static class ModuleFunctions
    {
        /// <summary>
        /// Entry types that carry typing, pointer or gesture data: "f" and "fa" text fields, "-fa"
        /// (a fresh anonymous field), "c" pointer data and "g" gestures.
        /// </summary>
        internal static bool isRelevantType(string type)
        {
            return type == "f" || type == "fa" || type == "-fa" || type == "c" || type == "g";
        }

        /// <summary>
        /// Target name of the pointer entry: "touch" on phones and tablets, "mouse" elsewhere.
        /// </summary>
        internal static string getMouseName(string device)
        {
            switch (device)
            {
                case "MOBILE":
                case "IOS":
                case "ANDROID":
                case "IPOD":
                case "IPHONE":
                case "TABLET":
                case "IPAD":
                    return "touch";
                default:
                    return "mouse";
            }
        }

        /// <summary>
        /// The report of session["data"] whose "date" is ts in milliseconds since
        /// NorveraFuzzy.EPOCH, or null.
        /// </summary>
        internal static JObject findReport(JObject session, DateTime ts)
        {
            JArray reports = session == null ? null : session.Value<JArray>("data");
            if (reports == null)
            {
                return null;
            }
            long date = (long)(ts - NorveraFuzzy.EPOCH).TotalMilliseconds;
            foreach (JToken token in reports)
            {
                JObject report = token as JObject;
                if (report != null && report.Value<long?>("date") == date)
                {
                    return report;
                }
            }
            return null;
        }

        /// <summary>
        /// The first target object whose "target" is key, or null.
        /// </summary>
        internal static JObject findTarget(JArray targets, string key)
        {
            foreach (JToken token in targets)
            {
                JObject target = token as JObject;
                if (target != null && target.Value<string>("target") == key)
                {
                    return target;
                }
            }
            return null;
        }
    }
}
