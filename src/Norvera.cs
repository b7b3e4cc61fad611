/*
 * Scores typing and mouse timing samples against a stored per-user JSON record and folds accepted
 * samples back into that record. Match parses the inputs, runs each module selected by the flags
 * over a shared session object, and copies the session's fields into a NorveraResult. Train runs
 * the selected modules' training over the same session shape and returns the updated record.
 * Calculate chains the two, and trains only when the match clears the score and confidence
 * thresholds or every target is still under the update threshold. Instances collect a sample field
 * by field through the nested Sample class, calling beginField, then the addTo methods, then
 * endField, before the instance Calculate.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace JalneTec
{
    public class Norvera
    {

        #region Variables
        /// <summary>
        /// Update count a target must reach before training stops being automatic: doCalculate
        /// trains while every target is below it. Instances may override it through the
        /// constructor.
        /// </summary>
        private static int LEARNING_MINAMOUNT_THRESHOLD = 10;
        /// <summary>
        /// The combined score must be strictly above this, with confidence strictly above the next
        /// threshold, for a match to count as trusted in doCalculate and GetReport. A score of
        /// exactly 0.9 does not qualify.
        /// </summary>
        private static double LEARNING_COMBINED_THRESHOLD = 0.9;
        private static double LEARNING_COMBINED_CONF_THRESHOLD = 0.5;
        /// <summary>
        /// Written into every new user record by InitUserRecord and shown by Version.
        /// </summary>
        private const string _version = "2.1.0";
        #endregion

        #region Properties
        /// <summary>
        /// Static function that returns the version number of the SDK. Sample version string: "Version 1.0.11"
        /// </summary>
        public static string Version { get { return "Version " + _version; } }

        /// <summary>
        /// Holds the timings collected by the instance methods; created in the constructor and read
        /// by the instance Calculate and getSample.
        /// </summary>
        private Sample sample;

        #endregion
        #region Static functions
        /// <summary>
        /// Calculates the match score for a sample and trains the user record with it when the match is trusted or the record has too few updates.
        /// </summary>
        /// <param name="sample">Timing input for sample.</param>
        /// <param name="session">Session data from an earlier call. Can be null.</param>
        /// <param name="userRecord">User's pattern record. If initial, enter null.</param>
        /// <param name="userAgent">User's browser. Can be the 'sample.extra.useragent' string.</param>
        /// <param name="timestamp">Timestamp for the match.</param>
        /// <param name="ip">User's IP</param>
        /// <param name="moduleSettings">Module settings as a JSON string. Can be null.</param>
        /// <param name="modulesFlag">Module flags for which calculation should be made</param>
        public static NorveraResult Calculate(string sample, string session, string userRecord, string userAgent, DateTime timestamp, string ip, string moduleSettings, NorveraModule modulesFlag = NorveraModule.NORVERARAL)
        {
            // Uses the class-wide update threshold of 10; the instance Calculate is the caller
            // that passes its own value.
            return doCalculate(sample, session, userRecord, userAgent, timestamp, ip, moduleSettings, LEARNING_MINAMOUNT_THRESHOLD, modulesFlag);
        }

        private static NorveraResult doCalculate(string sample, string session, string userRecord, string userAgent, DateTime timestamp, string ip, string moduleSettings, int learningMinAmountThreshold, NorveraModule modulesFlag = NorveraModule.NORVERARAL)
        {
            // Training runs when the match is trusted (score above 0.9 and confidence above 0.5)
            // or when every target result has fewer than learningMinAmountThreshold updates.
            NorveraResult res = Match(sample, session, userRecord, userAgent, timestamp, ip, moduleSettings, modulesFlag);

            // All is true for an empty Results list, so a match that produced no targets is always
            // trained. Example with threshold 10: targets with 3 and 9 updates give true; adding a
            // target with 10 gives false.
            bool hasTooFewUpdates = res.Results.All(x => x.Updates < learningMinAmountThreshold);
            if ((res.Score > LEARNING_COMBINED_THRESHOLD && res.Confidence > LEARNING_COMBINED_CONF_THRESHOLD) || hasTooFewUpdates)
            {
                // Train receives the session and record produced by Match, not the caller's raw
                // inputs, so it builds on what the modules already wrote.
                NorveraResult resTrain = Train(sample, res.SessionData, res.UserRecord, userAgent, moduleSettings, modulesFlag);
                res.SessionData = resTrain.SessionData;
                string newUserRecord = resTrain.UserRecord;
                // Compared with the caller's original string, so a null input record always counts
                // as changed once training returns a serialized record.
                if (newUserRecord != userRecord)
                {
                    res.UserRecord = newUserRecord;
                    res.IsUserRecordChanged = true;
                }
            }

            // Valid when the record was not yet trained, when this call changed the record, or
            // when the match passed both thresholds. Example: IsTrained true, record unchanged,
            // score 0.95 and confidence 0.4 give false.
            res.isValid = !res.IsTrained || res.IsUserRecordChanged || (res.Score > LEARNING_COMBINED_THRESHOLD && res.Confidence > LEARNING_COMBINED_CONF_THRESHOLD);

            return res;
        }
        /// <summary>
        /// Calculates the match score for sample against user record.
        /// </summary>
        /// <param name="sample">Timing input for sample.</param>
        /// <param name="session">Session data from an earlier call. Can be null.</param>
        /// <param name="userRecord">User's pattern record. If initial, enter null.</param>
        /// <param name="userAgent">User's browser. Can be the 'sample.extra.useragent' string.</param>
        /// <param name="timestamp">Timestamp for the match.</param>
        /// <param name="ip">User's IP. Can be null.</param>
        /// <param name="moduleSettings">Module settings as a JSON string. Can be null.</param>
        /// <param name="modulesFlag">Module flags for which calculation should be made</param>
        public static NorveraResult Match(string sample, string session, string userRecord, string userAgent,
            DateTime timestamp, string ip, string moduleSettings, NorveraModule modulesFlag = NorveraModule.NORVERARAL)
        {
            JObject userRecordObj = null;
            JArray sampleObj = null;
            JObject sessionObj = null;
            JObject moduleObj = null;
            
            NorveraResult res = new NorveraResult();

            // A null or empty record is replaced by a fresh one holding only the version and an
            // empty data array, so first-time users need no stored record.
            if (string.IsNullOrEmpty(userRecord))
            {
                userRecord = InitUserRecord();
            }

            // Inputs are checked in order: user record, sample, session, userAgent, module
            // settings. The first bad one decides the exception; session and module-settings
            // failures reuse NorveraParseSampleException.
            try
            {
                userRecordObj = JObject.Parse(userRecord);
            }
           
            catch (Exception ex)
            {
                throw new NorveraParseUserRecordException("Failed to parse user record: "+userRecord+"\n\rexception message " + ex.Message);
            }

            try
            {
                // The sample must be a JSON array; a null or empty sample also fails here and is
                // wrapped.
                sampleObj = JArray.Parse(sample);
            }
           
            catch (Exception ex)
            {
                throw new NorveraParseSampleException("Failed to parse sample \n\rException message " + ex.Message);
            }

            try
            {
                // Without a session, sessionObj stays null and null is what the first selected
                // module receives.
                if (!string.IsNullOrEmpty(session))
                    sessionObj = JObject.Parse(session);
            }
            catch (Exception ex)
            {
                throw new NorveraParseSampleException("Failed to parse session. Exception message " + ex.Message);
            }

            if (userAgent == null)
            {
                throw new NorveraInternalException("userAgent cannot be null.");
            }

            try
            {
                if (!string.IsNullOrEmpty(moduleSettings))
                    moduleObj = JObject.Parse(moduleSettings);
            }
            catch (Exception ex)
            {
                throw new NorveraParseSampleException("Failed to parse moduleSettings. Exception message " + ex.Message);
            }

            // Modules run in a fixed order, each getting the session returned by the one before
            // and returning the session the next one sees. Record and settings go by reference, so
            // any module may replace them for later ones. The fuzzy matcher runs last here,
            // whereas Train runs it first.
            if ((modulesFlag & NorveraModule.BOT_DETECTION) == NorveraModule.BOT_DETECTION)
            {
                NorveraBotDetector mBotDetection = new NorveraBotDetector();
                sessionObj = mBotDetection.Match(ref userRecordObj, sampleObj, sessionObj, userAgent, timestamp, ip, ref moduleObj);  
            }

            if ((modulesFlag & NorveraModule.IP_DETECTION) == NorveraModule.IP_DETECTION)
            {
                NorveraIPDetection mIPDetection = new NorveraIPDetection();
                sessionObj = mIPDetection.Match(ref userRecordObj, sampleObj, sessionObj, userAgent, timestamp, ip, ref moduleObj);  
            }

            if ((modulesFlag & NorveraModule.DEVICE_DETECTION) == NorveraModule.DEVICE_DETECTION)
            {
                NorveraDeviceDetection mDeviceDetection = new NorveraDeviceDetection();
                sessionObj = mDeviceDetection.Match(ref userRecordObj, sampleObj, sessionObj, userAgent, timestamp, ip, ref moduleObj); 
            }

            if ((modulesFlag & NorveraModule.DATA_INTEGRITY) == NorveraModule.DATA_INTEGRITY)
            {
                NorveraDataIntegrityModule mDataIntegrity = new NorveraDataIntegrityModule();
                sessionObj = mDataIntegrity.Match(ref userRecordObj, sampleObj, sessionObj, userAgent, timestamp, ip, ref moduleObj); 
            }

            if ((modulesFlag & NorveraModule.SOFT_INPUT) == NorveraModule.SOFT_INPUT)
            {
                NorveraSoftInputDetector mSoftInput = new NorveraSoftInputDetector();
                sessionObj = mSoftInput.Match(ref userRecordObj, sampleObj, sessionObj, userAgent, timestamp, ip, ref moduleObj);
            }

            if ((modulesFlag & NorveraModule.USER_INTEGRITY) == NorveraModule.USER_INTEGRITY)
            {
                NorveraUserIntegrityModule mUserIntegrity = new NorveraUserIntegrityModule();
                sessionObj = mUserIntegrity.Match(ref userRecordObj, sampleObj, sessionObj, userAgent, timestamp, ip, ref moduleObj);
            }

            if ((modulesFlag & NorveraModule.NORVERARAL) == NorveraModule.NORVERARAL)
            {
                NorveraFuzzy mFuzzy = new NorveraFuzzy();
                sessionObj = mFuzzy.Match(ref userRecordObj, sampleObj, sessionObj, userAgent, timestamp, ip, ref moduleObj); 
            }

            // The device type is resolved whether or not any module ran, using the optional
            // userAgentMap array from module settings.
            JArray userAgentMap = null;
            if (moduleObj != null)
            {
                userAgentMap = moduleObj.Value<JArray>("userAgentMap");
            }
            res.Device = UserAgentParser.GetType(userAgent, userAgentMap);      

            /** Compose the final result JSON **/

            if (sessionObj != null)
            {
                // Newtonsoft's Value<T> returns the type default for a missing key, so absent
                // flags read as false and absent numbers as 0. Score is read as nullable and falls
                // back to -1, so a missing score differs from a real 0.
                res.Score = sessionObj.Value<double?>("score") ?? -1;
                res.Confidence = sessionObj.Value<double>("confidence");
                res.RecognitionRatio = sessionObj.Value<double>("recognitionRatio");
                res.IsTrained = sessionObj.Value<bool>("isTrained");
                res.IsCorrupted = sessionObj.Value<bool>("isDataCorrupted");
                // The record is serialized even if no module changed it, so callers always get it
                // back in compact form.
                res.UserRecord = userRecordObj.ToString(Newtonsoft.Json.Formatting.None);
                res.IsBot = sessionObj.Value<bool>("isBot");
                res.IpChanged = sessionObj.Value<bool>("ipChanged");
                res.IpSeverity = sessionObj.Value<double>("ipSeverity");
                res.DeviceChanged = sessionObj.Value<bool>("deviceChanged");
                res.NumpadAnomaly = sessionObj.Value<bool>("numpadAnomaly");
                res.TabAnomaly = sessionObj.Value<bool>("tabAnomaly");

                JToken jToken;
                // The user-integrity values are copied only when the session has the key;
                // otherwise the result keeps its own defaults for them.
                if (sessionObj.TryGetValue("uiScore", out jToken) && jToken != null)
                {
                    res.UserIntegrityScore = sessionObj.Value<double>("uiScore");
                }
                if (sessionObj.TryGetValue("uiConfidence", out jToken) && jToken != null)
                {
                    res.UserIntegrityConfidence = sessionObj.Value<double>("uiConfidence");
                }

                // Each integer is cast straight to DeviceChangedDescription, whose members are 1
                // and 2; other numbers become unnamed enum values rather than errors.
                JArray deviceDesc = sessionObj.Value<JArray>("deviceDesc");
                if (deviceDesc != null && deviceDesc.Count > 0)
                {
                    for (int j = 0; j < deviceDesc.Count; j++)
                    {
                        res.DeviceChangedDescription.Add((DeviceChangedDescription)deviceDesc.Value<int>(j));
                    }
                }

                // SessionData is the whole session, so passing it back as the session argument
                // lets Train or a later Match continue from this state.
                res.SessionData = sessionObj.ToString(Newtonsoft.Json.Formatting.None);
                // Each element of data is cast to JObject, so a non-object entry throws. Each
                // entry's optional targets array yields one NorveraTargetResult per target, in
                // array order.
                JArray arr = sessionObj.Value<JArray>("data");
                if (arr != null && arr.Count > 0)
                {
                    foreach (JObject path in arr)
                    {
                        if (path.Value<JArray>("targets") != null)
                        {
                            foreach (JObject target in path.Value<JArray>("targets"))
                            {
                                var targetName = target.Value<string>("target");
                                var targetType = target.Value<string>("type");
                                var score = target.Value<double>("score");
                                var confidence = target.Value<double>("confidence");
                                var recRatio = target.Value<double>("recognitionRatio");
                                var training = target.Value<long>("training");
                                var updates = target.Value<long>("updates");
                                var trained = target.Value<bool>("isTrained");
                                var corrupted = target.Value<bool>("isDataCorrupted");


                                // isProfileCorrupted defaults to false when absent.
                                NorveraTargetResult targetRes = new NorveraTargetResult(targetName,
                                    targetType, score, confidence, recRatio,training,updates, trained,corrupted, target.Value<bool?>("isProfileCorrupted") ?? false);

                                targetRes.DataIntegrityError = target.Value<bool>("diError");
                                // DataIntegrityDescription starts at 0, so code 0 means
                                // INTEGRITY_IS_EMPTY; PageDefinitionDescription below starts at 1.
                                JArray diDesc = target.Value<JArray>("diDesc");
                                if (diDesc != null)
                                {
                                    for (int i = 0; i < diDesc.Count; i++)
                                    {
                                        targetRes.DataIntegrityDescription.Add((DataIntegrityDescription)diDesc.Value<int>(i));
                                    }
                                }

                                targetRes.PageDefinitionError = target.Value<bool>("pdError");
                                JArray pdDesc = target.Value<JArray>("pdDesc");
                                if (pdDesc != null)
                                {
                                    for (int i = 0; i < pdDesc.Count; i++)
                                    {
                                        targetRes.PageDefinitionDescription.Add((PageDefinitionDescription)pdDesc.Value<int>(i));
                                    }
                                }

                                targetRes.NumpadUsed = target.Value<bool>("numpadUsed");
                                targetRes.NumpadAnomaly= target.Value<bool>("numpadAnomaly");
                                // A missing ratio is reported as -1, separate from a real ratio of
                                // 0; TabRatio follows the same rule.
                                targetRes.NumpadRatio = target.Value<double?>("numpadRatio") ?? -1;

                                targetRes.TabUsed = target.Value<bool>("tabUsed");
                                targetRes.TabAnomaly = target.Value<bool>("tabAnomaly");
                                targetRes.TabRatio = target.Value<double?>("tabRatio") ?? -1;

                                res.Results.Add(targetRes);
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Update behaviour records with a sample.
        /// </summary>
        /// <param name="sample">The timing input from the sample. Used when no session is given.</param>
        /// <param name="session">Session data from an earlier call. Can be null.</param>
        /// <param name="userRecord">User's pattern record. If initial, enter null.</param>
        /// <param name="userAgent">User's browser. Can be the 'sample.extra.useragent' string.</param>
        /// <param name="moduleSettings">Module settings as a JSON string. Can be null.</param>
        /// <param name="modulesFlag">Module flags for which calculation should be made</param>
        public static NorveraResult Train(string sample, string session, string userRecord, string userAgent, string moduleSettings, NorveraModule modulesFlag = NorveraModule.NORVERARAL)
        {
            JObject userRecordObj = null;

            // Unlike Match, the session starts as an empty object rather than null, because it may
            // be filled from the sample below.
            JObject sessionObj = new JObject();
            JObject moduleObj = null;
            NorveraResult res = new NorveraResult();

            if (string.IsNullOrEmpty(userRecord))
            {
                userRecord = InitUserRecord();
            }

            try
            {
                userRecordObj = JObject.Parse(userRecord);
            }
           
            catch (Exception ex)
            {
                throw new NorveraParseUserRecordException("Failed to parse user record: " + userRecord + "\n\rexception message " + ex.Message);
            }
            
            // A given session takes precedence and the sample is then not used at all. Without
            // one, the sample is wrapped as {"data":[{"useragent":userAgent,"data":sample}]}; with
            // neither, the call fails.
            if (!string.IsNullOrEmpty(session))
            {
                try
                {
                    sessionObj = JObject.Parse(session);
                } 
                catch (Exception ex)
                {
                    throw new NorveraParseSampleException("Failed to parse session. Exception message " + ex.Message);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(sample))
                {
                    try
                    {
                        JArray sampleObj = JArray.Parse(sample);

                        JArray arr = new JArray();
                        sessionObj.Add("data", arr);
                        JObject obj = new JObject();
                        obj.Add("useragent", userAgent);
                        obj.Add("data", sampleObj);
                        arr.Add(obj);
                    }

                    catch (Exception ex)
                    {
                        throw new NorveraParseSampleException("Failed to parse sample \n\rException message " + ex.Message);

                    }
                }
                else
                {
                    throw new NorveraInternalException("sample cannot be null or empty.");
                }
            }

            // Checked after session and sample handling, so parse errors on those are reported
            // first.
            if (userAgent == null)
            {
                throw new NorveraInternalException("userAgent cannot be null.");
            }

            try
            {
                if (!string.IsNullOrEmpty(moduleSettings))
                    moduleObj = JObject.Parse(moduleSettings);

            }
            catch (Exception ex)
            {
                throw new NorveraParseSampleException("Failed to parse moduleSettings. Exception message " + ex.Message);
            }

            // Each module's Train returns the record the next module receives, while session and
            // settings are shared by reference. Here the fuzzy module trains first, the reverse of
            // its place in Match.
            JObject mUserRecordObj = userRecordObj;
            if ((modulesFlag & NorveraModule.NORVERARAL) == NorveraModule.NORVERARAL)
            {
                NorveraFuzzy mFuzzy = new NorveraFuzzy();
                mUserRecordObj = mFuzzy.Train(mUserRecordObj, ref sessionObj, ref moduleObj);
            }

            if ((modulesFlag & NorveraModule.BOT_DETECTION) == NorveraModule.BOT_DETECTION)
            {
                NorveraBotDetector mBotDetection = new NorveraBotDetector();
                mUserRecordObj = mBotDetection.Train(mUserRecordObj, ref sessionObj, ref moduleObj);
            }

            if ((modulesFlag & NorveraModule.IP_DETECTION) == NorveraModule.IP_DETECTION)
            {
                NorveraIPDetection mIPDetection = new NorveraIPDetection();
                mUserRecordObj = mIPDetection.Train(mUserRecordObj, ref sessionObj, ref moduleObj);
            }

            if ((modulesFlag & NorveraModule.DEVICE_DETECTION) == NorveraModule.DEVICE_DETECTION)
            {
                NorveraDeviceDetection mDeviceDetection = new NorveraDeviceDetection();
                mUserRecordObj = mDeviceDetection.Train(mUserRecordObj, ref sessionObj, ref moduleObj);
            }

            if ((modulesFlag & NorveraModule.DATA_INTEGRITY) == NorveraModule.DATA_INTEGRITY)
            {
                NorveraDataIntegrityModule mDataIntegrity = new NorveraDataIntegrityModule();
                mUserRecordObj = mDataIntegrity.Train(mUserRecordObj, ref sessionObj, ref moduleObj);
            }

            if ((modulesFlag & NorveraModule.SOFT_INPUT) == NorveraModule.SOFT_INPUT)
            {
                NorveraSoftInputDetector mSoftInput = new NorveraSoftInputDetector();
                mUserRecordObj = mSoftInput.Train(mUserRecordObj, ref sessionObj, ref moduleObj);
            }

            if ((modulesFlag & NorveraModule.USER_INTEGRITY) == NorveraModule.USER_INTEGRITY)
            {
                NorveraUserIntegrityModule mUserIntegrity = new NorveraUserIntegrityModule();
                mUserRecordObj = mUserIntegrity.Train(mUserRecordObj, ref sessionObj, ref moduleObj);
            }

            // User-integrity values come only from the first element of the record's userIntegrity
            // array; without that array the result keeps its defaults.
            JArray userIntegrityResults = mUserRecordObj.Value<JArray>("userIntegrity");
            if (userIntegrityResults != null && userIntegrityResults.Count > 0)
            {
                res.UserIntegrityScore = userIntegrityResults.Value<JObject>(0).Value<double>("uiScore");
                res.UserIntegrityConfidence = userIntegrityResults.Value<JObject>(0).Value<double>("uiConfidence");
            }

            res.UserRecord = mUserRecordObj.ToString(Newtonsoft.Json.Formatting.None);
            res.SessionData = sessionObj.ToString(Newtonsoft.Json.Formatting.None);

            JArray userAgentMap = null;
            if (moduleObj != null)
            {
                userAgentMap = moduleObj.Value<JArray>("userAgentMap");
            }
            res.Device = UserAgentParser.GetType(userAgent, userAgentMap);

            // userRecord holds the value after the null replacement, so a fresh record that no
            // module touched is reported as unchanged.
            if (userRecord != res.UserRecord)
            {
                res.IsUserRecordChanged = true;
            }

            return res;
        }


        /// <summary>
        /// Resets the indicated profile for the target in the given user record.
        /// </summary>
        /// <param name="target">The target to match user profile records against.</param>
        /// <param name="userRecord">User's pattern record.</param>
        /// <param name="fieldType">The type of profile to reset (all, regular, anonymous or movement)</param>
        /// <param name="deviceType">The type of device to reset</param>
        /// <returns>A modified user record.</returns>
        public static string ResetProfile(string target, ProfileType fieldType, DeviceType deviceType, string userRecord)
        {
            JObject userRecordObj = null;

            try
            {
                // Unlike Match and Train, this does not replace a null or empty record. It fails
                // to parse and surfaces as NorveraParseUserRecordException.
                userRecordObj = JObject.Parse(userRecord);
            }
           
            catch (Exception ex)
            {
                throw new NorveraParseUserRecordException("Failed to parse user record \n\rexception message " + ex.Message);
            }

            // A null target becomes an empty string before it reaches the fuzzy module.
            if (target == null)
            {
                target = "";
            }

            // Maps the profile type to the mode code the fuzzy module reads: ALL passes its enum
            // name "ALL", REGULARTEXT "f", ANONYMOUSTEXT "fa", MOVEMENT "c". Any other value keeps
            // the default "f".
            string mode = "f";
            switch (fieldType)
            {
                case ProfileType.ALL:
                    mode = fieldType.ToString();
                    break;
                case ProfileType.REGULARTEXT:
                    mode = "f";
                    break;
                case ProfileType.ANONYMOUSTEXT:
                    mode = "fa";
                    break;
                case ProfileType.MOVEMENT:
                    mode = "c";
                    break;
            };

            NorveraFuzzy mFuzzy = new NorveraFuzzy();
            // The device type is passed by enum name, so DeviceType.MOBILE arrives as "MOBILE".
            // The reset record comes back compact.
            return mFuzzy.ResetProfile(target, mode, deviceType.ToString(), userRecordObj).ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Formats a sample with the required meta-data that's needed for logs.
        /// </summary>
        /// <param name="userId">The userId that was used for the request</param>
        /// <param name="sample">The timing sample data</param>
        /// <param name="userAgent">The user's useragent code</param>
        /// <param name="ip">The user's IP-address</param>
        /// <param name="timestamp">The logging timestamp</param>
        /// <param name="sessionId">The user's current sessionId</param>
        /// <param name="notes">Any notes necessary for the logfile</param>
        public static string GetLogString(string userId, string sample, string userAgent,string ip, DateTime timestamp, string sessionId, string notes)
        {
            // The four identifying fields are required. sessionId and notes are optional and are
            // left out of the log object when null or empty.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(sample) || string.IsNullOrEmpty(userAgent) || string.IsNullOrEmpty(ip))
            {
                throw new ArgumentException("All required parameters must be set and can not be null or empty");
            }

            JObject newLog = new JObject();
            // Any failure while building the object, such as a sample that is not a JSON array, is
            // rethrown as NorveraParseSampleException.
            try
            {
                newLog.Add("userid", userId);
                newLog.Add("timing", JArray.Parse(sample));
                newLog.Add("useragent", userAgent);
                newLog.Add("ip", ip);
                // This is whole milliseconds since NorveraFuzzy.EPOCH, with the fraction dropped.
                // A timestamp 1.5007 s after it is logged as 1500.
                newLog.Add("timestamp", (long)(timestamp - NorveraFuzzy.EPOCH).TotalMilliseconds);

                if (!string.IsNullOrEmpty(sessionId))
                {
                    newLog.Add("sessionid", sessionId);
                }

                if (!string.IsNullOrEmpty(notes))
                {
                    newLog.Add("notes", notes);
                }
            }

            catch (Exception ex)
            {
                throw new NorveraParseSampleException("Failed to parse sample \n\rexception message " + ex.Message);
            }

            return newLog.ToString(Newtonsoft.Json.Formatting.None);
        }

        #region Flags
        /// <summary>
        /// Flags combine bitwise: NORVERARAL | IP_DETECTION is 17 and runs both modules. ALL sets
        /// every low 16 bits, so every check passes. NONE skips all modules, and Match then reports
        /// only what a given session already holds.
        /// </summary>
        [System.Flags]
        public enum NorveraModule { NONE=0, NORVERARAL = 1, BOT_DETECTION = 2, DATA_INTEGRITY = 4, DEVICE_DETECTION = 8, IP_DETECTION = 16, SOFT_INPUT = 32, USER_INTEGRITY = 64, ALL = 65535 }
        #endregion

        #region Enums
        /// <summary>
        /// Values arrive as integers in each target's diDesc array and are cast by position, so the
        /// member order must not change.
        /// </summary>
        public enum DataIntegrityDescription
        {
            INTEGRITY_IS_EMPTY,
            INTEGRITY_IS_THE_SAME,
            INTEGRITY_IS_LARGER,
            INTEGRITY_PASTE,
            INTEGRITY_IS_SMALLER,
            INTEGRITY_CORRUPT,
            INTEGRITY_IS_MISSING,
            INTEGRITY_DATA_MISSING,
        }

        /// <summary>
        /// Read from the session's deviceDesc array; the explicit numbers are what must match.
        /// </summary>
        public enum DeviceChangedDescription
        {
            DEVICECHANGED_DESC_UA = 1,
            DEVICECHANGED_DESC_ID = 2
        }

        /// <summary>
        /// ResetProfile sends the member name as text, so renaming a member changes what the fuzzy
        /// module receives.
        /// </summary>
        public enum DeviceType
        {
            ALL,
            DESKTOP,
            MOBILE,
            TABLET,
            IOS,
            ANDROID,
            WINDOWSPHONE,
            CONSOLE
        }

        /// <summary>
        /// Numbered from 1 to line up with the integers in each target's pdDesc array.
        /// </summary>
        public enum PageDefinitionDescription
        {
            PAGE_DEFINITION_NAME_MISSING = 1,
            EXPECTED_PAGE_MISSING,
            PAGE_DEFINITION_MISSING,
            PAGE_DEFINITION_PAGE_MISSING
        }

        /// <summary>
        /// Defines the modes available for resetting the behaviour profile.
        /// </summary>
        public enum ProfileType {
            /// <summary>
            /// Reset both form text and mouse movement profiles.
            /// </summary>
            ALL,
            /// <summary>
            /// Reset form text field profile.
            /// </summary>
            REGULARTEXT,
            /// <summary>
            /// Reset anonymous form text field profile.
            /// </summary>
            ANONYMOUSTEXT,
            /// <summary>
            /// Reset mouse movement profile.
            /// </summary>
            MOVEMENT
        };

        #endregion

        #endregion

        /// <summary>
        /// Builds the empty record used when a caller has none: the current version and an empty
        /// data array, serialized without whitespace.
        /// </summary>
        private static string InitUserRecord()
        {
            JObject jsonObj = new JObject{
                {"version", _version},
                {"data", new JArray()}
                };

            return jsonObj.ToString(Newtonsoft.Json.Formatting.None);
        }

        // object-implementation below
        private int LearningMinAmountThreshold { get; set; }

        /// <summary>
        /// beginField must come first for each field, since addToField and addToMouse write into
        /// the arrays it creates.
        /// </summary>
        public void beginField(string type, string name, long time)
        {
            sample.beginField(type, name, time);
        }
        public void addToField(bool down, int key, long time)
        {
            sample.addToField(down, key, time);
        }
        public void addToMouse(string type, int x, int y, long time)
        {
            sample.addToMouse(type, x, y, time);
        }
        /// <summary>
        /// Commits the current field; a field that is started but never ended is discarded by the
        /// next beginField.
        /// </summary>
        public void endField()
        {
            sample.endField();
        }

        /// <summary>
        /// Returns the collected timings as JSON text, the same string the instance Calculate
        /// matches.
        /// </summary>
        public string getSample()
        {
            return sample.ToString();
        }

        /// <summary>
        /// A threshold of zero or less keeps the default of 10, so only positive values override
        /// it.
        /// </summary>
        public Norvera(string userAgent, int learningMinAmountThreshold)
        {
            sample = new Sample(userAgent);
            LearningMinAmountThreshold = LEARNING_MINAMOUNT_THRESHOLD;
            if (learningMinAmountThreshold > 0)
            {
                LearningMinAmountThreshold = learningMinAmountThreshold;
            }
        }

        /// <summary>
        /// Matches with no session, no IP, the default timestamp, no module settings and only the
        /// fuzzy module, using this instance's update threshold.
        /// </summary>
        public NorveraResult Calculate(string userRecord)
        {
            if (sample != null)
            {
                return doCalculate(sample.ToString(), null, userRecord, sample.getUserAgent(), default(DateTime), null, null, LearningMinAmountThreshold, NorveraModule.NORVERARAL);
            }
            return null;
        }

        /// <summary>
        /// opFlags picks the mode: 1 only matches, 8 matches and always trains regardless of
        /// thresholds, and any other value runs the thresholded doCalculate. Modes 1 and 8 ignore
        /// the session and timestamp arguments; only the default mode passes them on.
        /// </summary>
        public static NorveraResult GetReport(string userRecord, string sample, string session, string userAgent, DateTime timestamp, string ip, int opFlags) {
            NorveraResult res = null;
            switch (opFlags) {
                // Mode 1 leaves isValid unassigned here.
                case 1 :
                    res = Match(sample, null, userRecord, userAgent, default(DateTime), ip, null, NorveraModule.NORVERARAL);
                    break;
                case 8 :
                    res = Match(sample, null, userRecord, userAgent, default(DateTime), ip, null, NorveraModule.NORVERARAL);
                    NorveraResult resTrain = Train(sample, res.SessionData, res.UserRecord, userAgent, null, NorveraModule.NORVERARAL);
                    res.SessionData = resTrain.SessionData;
                    string newUserRecord = resTrain.UserRecord;
                    if (newUserRecord != userRecord)
                    {
                        res.UserRecord = newUserRecord;
                        res.IsUserRecordChanged = true;
                    }
                    res.isValid = !res.IsTrained || res.IsUserRecordChanged || (res.Score > LEARNING_COMBINED_THRESHOLD && res.Confidence > LEARNING_COMBINED_CONF_THRESHOLD);
                    break;
                default:
                    res = doCalculate(sample, session, userRecord, userAgent, timestamp, ip, null, LEARNING_MINAMOUNT_THRESHOLD, NorveraModule.NORVERARAL);
                    break;
            }
            return res;
        }

        /// <summary>
        /// Assembles the sample JSON array. Each field adds up to two entries: [type, name,
        /// [keystrokes]] and ["c", [mouse events]].
        /// </summary>
        private class Sample
        {
            private string userAgent;
            private JArray timings;
            private JArray field;
            private JArray fieldTimings;
            private JArray mouse;
            private JArray mouseTimings;

            public Sample(string userAgent)
            {
                this.userAgent = userAgent;
                // Only timings exists before the first beginField; the per-field arrays stay null
                // until then.
                timings = new JArray();
            }

            public string getUserAgent()
            {
                return userAgent;
            }

            public void beginField(string type, string name, long time)
            {
                // New arrays for each field, so nothing from the previous field carries over.
                field = new JArray();
                fieldTimings = new JArray();
                mouse = new JArray();
                mouseTimings = new JArray();

                field.Add(type);
                field.Add(name);
                field.Add(fieldTimings);

                // The mouse block always opens with a target marker ["t", name, time] holding the
                // field name and its start time.
                mouse.Add("c");
                JArray targetEntry = new JArray();
                targetEntry.Add("t");
                targetEntry.Add(name);
                targetEntry.Add(time);
                mouseTimings.Add(targetEntry);
                mouse.Add(mouseTimings);
            }

            public void addToField(bool down, int key, long time)
            {
                JArray keyEntry = new JArray();
                // Key down is stored as 0 and key up as 1, then the key code and time. A press of
                // key 65 at 120 gives [0,65,120].
                keyEntry.Add(down ? 0 : 1);
                keyEntry.Add(key);
                keyEntry.Add(time);
                fieldTimings.Add(keyEntry);
            }

            public void addToMouse(string type, int x, int y, long time)
            {
                // Stored as [type, x, y, time], after the field's target marker.
                JArray mouseEntry = new JArray();
                mouseEntry.Add(type);
                mouseEntry.Add(x);
                mouseEntry.Add(y);
                mouseEntry.Add(time);
                mouseTimings.Add(mouseEntry);
            }

            public void endField()
            {
                // A field without keystrokes is left out.
                if (field != null && fieldTimings.Count > 0)
                {
                    timings.Add(field);
                }
                // Count > 1 because the target marker is always present, so the mouse block is
                // kept only when at least one real mouse event followed it.
                if (mouse != null && mouseTimings.Count > 1)
                {
                    timings.Add(mouse);
                }
            }

            public override string ToString()
            {
                // Newtonsoft's default ToString indents the output; parsing ignores the
                // whitespace.
                return timings.ToString();
            }
        }
    }
}
