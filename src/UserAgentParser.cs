using System;
using Newtonsoft.Json.Linq;

namespace JalneTec
{
    /// <summary>
    /// Maps a user agent to the device type the modules use: DESKTOP, MOBILE, TABLET, IOS, ANDROID,
    /// IPHONE, IPAD, IPOD, WINDOWSPHONE or CONSOLE.
    /// </summary>
    internal static class UserAgentParser
    {
        /// <summary>
        /// The default map. Entries are {"pattern", "type"} and are tried in order, so the more
        /// specific patterns come first.
        /// </summary>
        internal static JArray types = JArray.Parse(@"[
            {""pattern"": ""Windows Phone"", ""type"": ""WINDOWSPHONE""},
            {""pattern"": ""iPad"", ""type"": ""IPAD""},
            {""pattern"": ""iPhone"", ""type"": ""IPHONE""},
            {""pattern"": ""iPod"", ""type"": ""IPOD""},
            {""pattern"": ""Android"", ""type"": ""ANDROID""},
            {""pattern"": ""Xbox"", ""type"": ""CONSOLE""},
            {""pattern"": ""PlayStation"", ""type"": ""CONSOLE""},
            {""pattern"": ""Nintendo"", ""type"": ""CONSOLE""},
            {""pattern"": ""Tablet"", ""type"": ""TABLET""},
            {""pattern"": ""Mobile"", ""type"": ""MOBILE""}
        ]");

        /// <summary>
        /// The type of the first entry whose pattern occurs in userAgent, ignoring case; the given
        /// map is tried before the default one. No match, or no user agent, gives "DESKTOP".
        /// </summary>
        internal static string GetType(string userAgent, JArray userAgentMap)
        {
            if (!string.IsNullOrEmpty(userAgent))
            {
                foreach (JArray map in new JArray[] { userAgentMap, types })
                {
                    if (map == null)
                    {
                        continue;
                    }
                    foreach (JToken token in map)
                    {
                        JObject entry = token as JObject;
                        string pattern = entry == null ? null : entry.Value<string>("pattern");
                        string type = entry == null ? null : entry.Value<string>("type");
                        if (!string.IsNullOrEmpty(pattern) && !string.IsNullOrEmpty(type) && userAgent.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            return type;
                        }
                    }
                }
            }
            return "DESKTOP";
        }
    }
}
