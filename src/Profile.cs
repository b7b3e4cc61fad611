/*
 * Holds one user's per-feature fuzzy nets and reads and writes them as nested JSON arrays. Each
 * Feature keys its FuzzyNet nodes by an index pair whose second part is 0 for single-index
 * features. AddFeature stores the current samples. Match scores those samples against an ordered
 * list of profiles, appending Observations to the shared probabilities list, and returns a trimmed
 * copy. Train folds the same samples into this profile's own nodes, seeding unseen nodes from the
 * fallback profiles. The static featurestatistics map and its flags are shared by every instance,
 * while Global holds the counters and running timing statistics that Save writes and Load
 * restores.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Text;

namespace JalneTec
{
    internal class Profile
    {

        /// <summary>
        /// Floor on the training weight tw in Train once insertions exceed 10. tw is Max(10 /
        /// insertions, 0.82), so 11 gives about 0.909, 12 gives about 0.833, and from 13 on tw
        /// stays at 0.82.
        /// </summary>
        private const double TW_LONGTERM = 0.82;

        /// <summary>
        /// Gates the console dump in AddFeature.
        /// </summary>
        private static readonly bool DEBUG = false;
        /// <summary>
        /// Gates the debug2 calls in CalcTest.
        /// </summary>
        private static readonly bool DEBUG2 = false;

        /// <summary>
        /// Static, so it applies to every Profile. When true, AddFeature also feeds each accepted
        /// sample into featurestatistics.
        /// </summary>
        internal static bool INIT_SETTINGS = false;
        /// <summary>
        /// When true, CalcTest appends each accepted score to scores.
        /// </summary>
        internal static bool FEATURE_STATISTICS = false;
        /// <summary>
        /// Static and shared by all instances, keyed by feature id. Filled only through AddFeature
        /// while INIT_SETTINGS is set, and read by getStatistics and getInitSettings.
        /// </summary>
        internal static LinkedHashMap<String, Statistics> featurestatistics = new LinkedHashMap<String, Statistics>(); // gather init weights

        /// <summary>
        /// Counts CalcTest calls that pass the enabled and weight check. Init resets it to 0.
        /// </summary>
        private int testAmount = 0;
        private int timingsAmount = 0;

        /// <summary>
        /// Counters, running keypress and keyflight statistics and the training-level calculator
        /// for this profile. Save and Load round-trip parts of it.
        /// </summary>
        internal Global global;

        /// <summary>
        /// Observations appended by CalcTest. Match does not clear it, so it grows across calls
        /// until ClearFeatureSamples or Init empties it. FilterProbabilities sorts it in place.
        /// </summary>
        internal List<Observation> probabilities = null;

        /// <summary>
        /// Keyed by feature id. Each Feature carries the current samples and the trained nodes for
        /// that feature.
        /// </summary>
        internal IDictionary<string, Feature> features = null;

        internal Threshold threshold = null;

        /// <summary>
        /// Triples of feature id, raw probability and confidence, appended by CalcTest only while
        /// FEATURE_STATISTICS is set. Nothing in this class clears it.
        /// </summary>
        internal List<Triple<string, Double, Double>> scores = new List<Triple<string, Double, Double>>();

        /// <summary>
        /// Separator used by Load to pull the number out of the version string.
        /// </summary>
        private char[] SPLITCHAR = {' '};


        internal Profile()
        {
            features = new LinkedHashMap<string, Feature>();
            global = new Global();
            threshold = new Threshold();
            probabilities = new List<Observation>();
        }

        /// <summary>
        /// Reads the format used when the stored version is below 5. A global entry holds
        /// insertions at 1, keyflight average and amount at 6 and 7, keypress average and amount at
        /// 8 and 9, and optional variances at 10 and 11. A feature entry is [name, nodes]. Each
        /// node is [i1, i2, five values] or [i1, five values], and the five values are wrapped as a
        /// one-item list for the FuzzyNet constructor. doubleindex is set per node, so the last
        /// node read decides it for the feature.
        /// </summary>
        private void LoadOld(JArray jProfile)
        {
            int i = 0;
            int j = 0;
            for (i = 0; i < jProfile.Count; i++)
            {
                JArray jfeature = jProfile[i].Value<JArray>();
                if (jfeature != null)
                {
                    string keyName = jfeature[0].Value<string>();
                    if ("global".Equals(keyName))
                    {
                        global.insertions = jfeature[1].Value<long>();
                        global.keyflight.average = jfeature[6].Value<double>();
                        global.keyflight.amount = jfeature[7].Value<int>();
                        global.keypress.average = jfeature[8].Value<double>();
                        global.keypress.amount = jfeature[9].Value<int>();

                        // Read keypress and keyflight variance, it's ok if they don't exist
                        try
                        {
                            // If either variance read throws, for example because the old array
                            // stops at index 9, both variances are replaced by average squared. An
                            // average of 200 then gives a variance of 40000.
                            global.keyflight.variance = jfeature[10].Value<double>();
                            global.keypress.variance = jfeature[11].Value<double>();
                        }
                        catch (Exception)
                        {
                            global.keypress.variance = global.keypress.average * global.keypress.average;
                            global.keyflight.variance = global.keyflight.average * global.keyflight.average;
                        }

                    }
                    else
                    {
                        Feature featurevector = new Feature();
                        string featureName = keyName;

                        JArray featurearray = jfeature[1].Value<JArray>();
                        if (featurearray != null)
                        {
                            for (j = 0; j < featurearray.Count; j++)
                            {
                                JArray node = featurearray[j].Value<JArray>();
                                if (node != null)
                                {
                                    // More than six elements means two indices plus five values.
                                    // Otherwise it is one index plus five values.
                                    if (node.Count > 6)
                                    {
                                        featurevector.doubleindex = true;

                                        JArray list = new JArray();
                                        JArray listitem = new JArray();
                                        listitem.Add(node[2].Value<double>());
                                        listitem.Add(node[3].Value<int>());
                                        listitem.Add(node[4].Value<double>());
                                        listitem.Add(node[5].Value<double>());
                                        listitem.Add(node[6].Value<double>());
                                        list.Add(listitem);

                                        // Initialize Fuzzy Net with saved data
                                        FuzzyNet fnet = new FuzzyNet(list); 
                                        
                                        // The same pair shape that CalcTest and UpdateNodes build
                                        // from a sample's index1 and index2.
                                        Pair<long, long> pair = Pair<long, long>.Create(node[0].Value<long>(), node[1].Value<long>());
                                        featurevector.nodes[pair] = fnet;
                                    }
                                    else
                                    {
                                        featurevector.doubleindex = false;

                                        JArray list = new JArray();
                                        JArray listitem = new JArray();
                                        listitem.Add(node[1].Value<double>());
                                        listitem.Add(node[2].Value<int>());
                                        listitem.Add(node[3].Value<double>());
                                        listitem.Add(node[4].Value<double>());
                                        listitem.Add(node[5].Value<double>());
                                        list.Add(listitem);

                                        // Initialize Fuzzy Net with saved data
                                        FuzzyNet fnet = new FuzzyNet(list);

                                        // Single-index nodes use 0 as the second key part,
                                        // matching the lookups in CalcTest, UpdateNodes and
                                        // GetDefaultNode.
                                        Pair<long, long> pair = Pair<long, long>.Create(node[0].Value<long>(), 0);
                                        featurevector.nodes[pair] = fnet;
                                    }
                                }
                            }
                            // Replaces any feature already stored under this name. An empty node
                            // array still stores a feature with no nodes.
                            features[featureName] = featurevector;
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Applies entries in array order, and version stays 1.0 until a version entry is met. Save
        /// writes version first. If it is below 5, LoadOld re-reads the whole array from the start
        /// and this method returns. An array with no version entry is read with the newer branches
        /// while version is 1.0, so a "sequence" entry uses the pre-6 handling. Entries that match
        /// none of the named cases are read as features.
        /// </summary>
        internal void Load(JArray jProfile)
        {
            if (jProfile == null)
            {
                return;
            }
            double version = 1.0;
            for (int i = 0; i < jProfile.Count; i++)
            {
                JArray jfeature = jProfile[i].Value<JArray>();
                if (jfeature != null)
                {
                    int jSize = jfeature.Count;
                    string entry = jfeature[0].Value<string>();
                    if ("version".Equals(entry))
                    {
                        string str = jfeature[1].Value<string>();
                        if (str != null)
                        {
                            // The version string is split on a space, and its second token is
                            // parsed with the invariant culture. For example, "NorveraFuzzy 7.37"
                            // gives 7.37. Missing text after the space throws.
                            version = Double.Parse(str.Split(SPLITCHAR)[1].ToString(), CultureInfo.InvariantCulture);

                            if (version < 5f)
                            {
                                LoadOld(jProfile);
                                return;
                            }
                        }
                    } else if ("global".Equals(entry))
                    {
                        // Unlike LoadOld there is no fallback here, so a global array shorter than
                        // 12 elements throws. Indices 2 to 5, which Save fills with -1
                        // placeholders and the probability, are not read back.
                        global.insertions = jfeature[1].Value<long>();
                        global.keyflight.average = jfeature[6].Value<double>();
                        global.keyflight.amount = jfeature[7].Value<int>();
                        global.keypress.average = jfeature[8].Value<double>();
                        global.keypress.amount = jfeature[9].Value<int>();
                        global.keyflight.variance = jfeature[10].Value<double>();
                        global.keypress.variance = jfeature[11].Value<double>();
                    }
                    else if ("threshold".Equals(entry))
                    {
                        // The threshold entry's second element is handed whole to the fuzzy
                        // threshold's own loader.
                        threshold.fuzzyThreshold.Load(jfeature[1].Value<JArray>());
                    }
                    else if ("sequence".Equals(entry) && version < 6f)
                    {
                        Feature featurevector = new Feature();
                        string featureName = entry;
                        featurevector.id = featureName;
                        if (jSize == 11)
                        {
                            JArray list = new JArray();
                            JArray listitem = new JArray();
                            listitem.Add(jfeature[1].Value<double>());
                            listitem.Add(jfeature[2].Value<int>());
                            listitem.Add(jfeature[3].Value<double>());
                            listitem.Add(jfeature[4].Value<double>());
                            listitem.Add(jfeature[5].Value<double>());
                            list.Add(listitem);

                            // The second group is kept only when its count field at index 7 is
                            // positive. A zero count leaves a one-item list.
                            if(jfeature[7].Value<int>() > 0) {
                                listitem = new JArray();
                                listitem.Add(jfeature[6].Value<double>());
                                listitem.Add(jfeature[7].Value<int>());
                                listitem.Add(jfeature[8].Value<double>());
                                listitem.Add(jfeature[9].Value<double>());
                                listitem.Add(jfeature[10].Value<double>());
                                list.Add(listitem);
                            }

                            featurevector.doubleindex = false;
                            Pair<long, long> pair = Pair<long, long>.Create(0, 0);

                            // Initialize Fuzzy Net with saved data
                            FuzzyNet fnet = new FuzzyNet(list);
                            featurevector.nodes[pair] = fnet;
                        }
                        else
                        {
                            featurevector.doubleindex = false;
                            JArray fv = jfeature[1].Value<JArray>();
                            if (fv != null)
                            {
                                Pair<long, long> pair = Pair<long, long>.Create(0, 0);

                                // Initialize Fuzzy Net with saved data
                                FuzzyNet fnet = new FuzzyNet(fv);
                                featurevector.nodes[pair] = fnet;
                            }
                        }
                        features[featureName] = featurevector;
                    }
                    else
                    {
                        // Current format, as written by Save: [name, [[i1, i2, list] or [i1,
                        // list], ...]]. A node with more than two elements marks the feature as
                        // double-indexed. Nodes whose list is not an array are skipped.
                        Feature featurevector = new Feature();
                        string featureName = entry;
                        featurevector.id = featureName;
                        JArray fva = jfeature[1].Value<JArray>();
                        if (fva != null)
                        {
                            foreach (JToken ftoken in fva)
                            {
                                JArray fv = ftoken.Value<JArray>();
                                if (fv != null)
                                {
                                    if (fv.Count > 2)
                                    {
                                        featurevector.doubleindex = true;
                                        JArray list = fv[2].Value<JArray>();
                                        if (list != null)
                                        {
                                            Pair<long, long> pair = Pair<long, long>.Create(fv[0].Value<long>(), fv[1].Value<long>());

                                            // Initialize Fuzzy Net with saved data
                                            FuzzyNet fnet = new FuzzyNet(list);
                                            featurevector.nodes[pair] = fnet;
                                        }
                                    }
                                    else
                                    {
                                        featurevector.doubleindex = false;
                                        JArray list = fv[1].Value<JArray>();
                                        if (list != null)
                                        {
                                            Pair<long, long> pair = Pair<long, long>.Create(fv[0].Value<long>(), 0);

                                            // Initialize Fuzzy Net with saved data
                                            FuzzyNet fnet = new FuzzyNet(list);
                                            featurevector.nodes[pair] = fnet;
                                        }
                                    }
                                }
                            }
                            // Only stored when the node container is an array, so a malformed
                            // entry leaves any earlier feature of that name untouched.
                            features[featureName] = featurevector;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets timing statistics to average 200 and variance 40000, a standard deviation equal
        /// to the average. It also clears features and observations. insertions, threshold, scores
        /// and traininglevel are left as they are. The Global constructor starts keyflight at 400
        /// and 80000 instead.
        /// </summary>
        internal void Init()
        {
            global.keyflight.average = 200;
            global.keyflight.variance = 40000;
            global.keyflight.amount = 1;
            global.keypress.average = 200;
            global.keypress.variance = 40000;
            global.keypress.amount = 1;
            global.confidence = -1;
            testAmount = 0;
            features.Clear();
            probabilities.Clear();
        }

        /// <summary>
        /// A null or empty string leaves the profile unchanged. JSON parse errors from JArray.Parse
        /// propagate to the caller.
        /// </summary>
        internal void Load(String str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                JArray jProfile = JArray.Parse(str);
                Load(jProfile);
            }
        }

        /// <summary>
        /// Writes version, then global, then threshold, then one entry per feature in the features
        /// enumeration order. The global array has 12 elements so that Load finds insertions at 1
        /// and the timing averages, amounts and variances at 6 to 11. Indices 2 to 4 are written as
        /// -1 and index 5 as the probability.
        /// </summary>
        internal JArray Save()
        {
            JArray jProfile = new JArray();
            JArray jversion = new JArray();
            jversion.Add("version");
            jversion.Add(NorveraFuzzy.VERSION);
            jProfile.Add(jversion);
            JArray jglobal = new JArray();
            jglobal.Add("global");
            jglobal.Add(global.insertions);
            jglobal.Add((double)-1);
            jglobal.Add((double)-1);
            jglobal.Add((double)-1);
            // A NaN or infinite probability is written as -1, so the slot always holds a finite
            // number.
            if (!Double.IsInfinity(global.probability) && !Double.IsNaN(global.probability))
            {
                jglobal.Add(global.probability);
            }
            else
            {
                jglobal.Add((double)-1);
            }
            jglobal.Add(global.keyflight.average);
            jglobal.Add(global.keyflight.amount);
            jglobal.Add(global.keypress.average);
            jglobal.Add(global.keypress.amount);
            jglobal.Add(global.keyflight.variance);
            jglobal.Add(global.keypress.variance);
            jProfile.Add(jglobal);


            JArray jthreshold = new JArray();
            jthreshold.Add("threshold");
            jthreshold.Add(threshold.fuzzyThreshold.Save());
            jProfile.Add(jthreshold);


            foreach (KeyValuePair<string, Feature> entry in features)
            {
                string featurename = entry.Key;
                Feature featurevector = entry.Value;

                JArray jfeature = new JArray();
                jfeature.Add(featurename);
                JArray jfeaturearray = new JArray();
                foreach (KeyValuePair<Pair<long, long>, FuzzyNet> entry2 in featurevector.nodes)
                {
                    Pair<long, long> pair = entry2.Key;
                    FuzzyNet fuzzynode = entry2.Value;

                    JArray jnode = new JArray();
                    jnode.Add(pair.first);
                    // The second index is written only for double-indexed features. Load tells the
                    // two shapes apart by element count, with more than two meaning a double
                    // index.
                    if (featurevector.doubleindex) {
                        jnode.Add(pair.second);
                    }
                    jnode.Add(fuzzynode.Save());
                    jfeaturearray.Add(jnode);
                }
                jfeature.Add(jfeaturearray);
                jProfile.Add(jfeature);
            }
            return jProfile;
        }

        /// <summary>
        /// Console dump of a sample list, printing index1, then index2 when doubleindex is set,
        /// then the value.
        /// </summary>
        internal static void printFeatureVector(String name, List<Sample> fv, bool doubleindex)
        {
            System.Console.WriteLine("Featurevector for: " + name);
            foreach (Sample s in fv)
            {
                if (doubleindex)
                {
                    System.Console.WriteLine(s.index1 + " " + s.index2 + " " + s.value);
                }
                else
                {
                    System.Console.WriteLine(s.index1 + " " + s.value);
                }

            }
        }

        /// <summary>
        /// One block per feature in featurestatistics, showing the standard deviation as the square
        /// root of the variance. A variance of 40000 prints as 200.
        /// </summary>
        internal static String getStatistics()
        {
            String data = "";
            foreach (KeyValuePair<String, Statistics> entry2 in featurestatistics)
            {
                String feature = entry2.Key;
                Statistics s = entry2.Value;
                data += feature + "\n";
                data += "Average\t" + s.average + "\n";
                data += "Standard Deviation\t" + Math.Sqrt(s.variance) + "\n";
                data += "Amount\t" + s.amount + "\n\n";
            
            }
            return data;
        }

        internal static LinkedHashMap<string, Statistics> getGlobalStats()
        {
            return featurestatistics;
        }

        /// <summary>
        /// Emits C# statements that rebuild each FeatureSettings from getInitSettings.
        /// verticalweight is written as the literal 1.0. The training limits are printed from
        /// whatever values the fresh settings objects already hold, since getInitSettings does not
        /// assign them.
        /// </summary>
        internal static String getInitSettingsAsString()
        {
            List<FeatureSettings> list = getInitSettings();
            StringBuilder b = new StringBuilder();
            foreach (FeatureSettings temp in list)
            {
                b.Append("// " + temp.id + " initial weights " + "\r\n");
                b.Append("FeatureSettings " + temp.id + " = new FeatureSettings();\r\n");
                b.Append(temp.id + ".id = \"" + temp.id + "\";\r\n");
                b.Append(temp.id + ".bad_left_weight = " + temp.bad_left_weight + ";\r\n");
                b.Append(temp.id + ".bad_right_weight = " + temp.bad_right_weight + ";\r\n");
                b.Append(temp.id + ".good_right_weight = " + temp.good_right_weight + ";\r\n");
                b.Append(temp.id + ".good_left_weight = " + temp.good_left_weight + ";\r\n");
                b.Append(temp.id + ".init_left_weight = " + temp.init_left_weight + ";\r\n");
                b.Append(temp.id + ".init_right_weight = " + temp.init_right_weight + ";\r\n");
                b.Append(temp.id + ".left_training_limit = " + temp.left_training_limit + ";\r\n");
                b.Append(temp.id + ".right_training_limit = " + temp.right_training_limit + ";\r\n");
                b.Append(temp.id + ".verticalweight = " + 1.0 + ";\r\n");            
                b.Append(temp.id + ".weight = " + temp.weight + ";\r\n");
                b.Append(temp.id + ".enabled = " + temp.enabled + ";\r\n");
                b.Append("featuresettings.add(" + temp.id + ");\r\n\r\n");          
            }
            return b.ToString();
        }
        /// <summary>
        /// Derives settings from each feature's standard deviation: good weights are 1 std, init
        /// weights 2 std and bad weights 3 std. A variance of 400 gives a std of 20 and so 20, 40
        /// and 60. A new Feature is created only to obtain its setting object, and each result is
        /// enabled with weight 0.95.
        /// </summary>
        internal static List<FeatureSettings> getInitSettings()
        {
            List<FeatureSettings> settings = new List<FeatureSettings>();

            foreach (KeyValuePair<String, Statistics> entry2 in featurestatistics)
            {
                String featurename = entry2.Key;
                Feature fv = new Feature();
                Statistics statistics = entry2.Value;
                double std = Math.Sqrt(statistics.variance);
                fv.setting.bad_left_weight = std * 3;
                fv.setting.bad_right_weight = std * 3;
                fv.setting.good_left_weight = std;
                fv.setting.good_right_weight = std;
                fv.setting.init_left_weight = std * 2;
                fv.setting.init_right_weight = std * 2;
                fv.setting.enabled = true;
                fv.setting.id = featurename;
                fv.setting.verticalweight = 1.0;
                fv.setting.weight = 0.95;
                settings.Add(fv.setting);
            }
            return settings;
        }


        /// <summary>
        /// Stores the samples list itself, not a copy, so later changes through either reference
        /// are shared. An existing feature keeps its trained nodes, and only its samples,
        /// doubleindex and id are replaced. Empty input, or a flat signal of more than two samples,
        /// leaves any earlier samples in place.
        /// </summary>
        internal void AddFeature(string id, List<Sample> samples, bool doubleindex)
        {
            if (DEBUG)
            {
                printFeatureVector(id, samples, doubleindex);
            }
            // check if signal is not a null signal
            bool signalOfConsequence = true;
            // With one or two samples the flatness test is skipped and the samples are always
            // accepted.
            if (samples.Count > 2)
            {
                double sumX = 0;
                double sumX2 = 0;
                foreach (Sample sample in samples)
                {
                    sumX += sample.value;
                    sumX2 += sample.value * sample.value;
                }

                // Var = E[X^2] - (E[X])^2
                double variance = sumX2 / samples.Count - (sumX / samples.Count) * (sumX / samples.Count);

                if (Math.Abs(variance) < 1e-07)
                {
                    signalOfConsequence = false;
                }
            }

            if (samples.Count > 0 && signalOfConsequence)
            {
                Feature fvector;
                if (!features.TryGetValue(id, out fvector))
                {
                    fvector = new Feature();
                    features.Add(id, fvector);
                }
                fvector.doubleindex = doubleindex;
                fvector.samples = samples;
                fvector.id = id;
            }
            // Statistics are gathered only for samples that were also accepted into features
            // above.
            if (INIT_SETTINGS)
            {
                if (samples.Count > 0 && signalOfConsequence)
                {
                    Statistics stats = null;
                    featurestatistics.TryGetValue(id, out stats);
                    if (stats == null)
                    {
                        stats = new Statistics();
                        featurestatistics[id] = stats;
                    }
                    for (int i = 0; i < samples.Count; i++)
                    {
                        // Each accepted sample goes to both the running statistics and the stored
                        // value list.
                        stats.Add(samples[i].value, int.MaxValue);
                        stats.AddToList(samples[i].value);
                    }

                }
            }
        }

        /// <summary>
        /// Empties each feature's samples list in place. Because AddFeature keeps the caller's
        /// list, the caller's list is emptied too. Observations are cleared as well, but trained
        /// nodes are kept.
        /// </summary>
        internal void ClearFeatureSamples()
        {
            foreach (KeyValuePair<string, Feature> entry in features)
            {
                Feature fv = entry.Value;
                fv.samples.Clear();
            }
            probabilities.Clear();
        }
        /// <summary>
        /// Matches by exact id against each feature key. With duplicate ids the last matching
        /// setting wins, and features with no match keep their current setting. The setting objects
        /// are assigned by reference.
        /// </summary>
        internal void SetFeatureSettings(List<FeatureSettings> settings)
        {
            foreach (KeyValuePair<string, Feature> entry in features)
            {
                Feature fv = entry.Value;
                foreach (var setting in settings)
                {
                    if (entry.Key == setting.id)
                    {
                        fv.setting = setting;
                    }
                }
            }
        }

        /// <summary>
        /// Ascending order by probability, then by confidence, weight and trust as tie-breakers.
        /// </summary>
        private static int probabilitiesComparator(Observation p1, Observation p2)
        {
            if (p1.probability < p2.probability)
                return -1;
            else if (p1.probability == p2.probability)
            {
                if (p1.confidence < p2.confidence)
                    return -1;
                else if (p1.confidence == p2.confidence)
                {
                    if (p1.weight < p2.weight)
                        return -1;
                    else if (p1.weight == p2.weight)
                    {
                        if (p1.trust < p2.trust)
                            return -1;
                        else if (p1.trust == p2.trust)
                            return 0;
                        else
                            return 1;
                    }
                    else
                        return 1;
                }
                else
                    return 1;
            }
            else
                return 1;
        }

        /// <summary>
        /// Drops the same fraction from both ends of the sorted list. With 100 observations and a
        /// fraction of 0.1, cut is 10 and indices 10 to 89 remain, 80 in all. At or below the
        /// minimum amount it returns the probabilities list itself, not a copy.
        /// </summary>
        private List<Observation> FilterProbabilities()
        {
            if (probabilities.Count > NorveraFuzzy.PROBABILITY_FILTER_MINAMOUNT)
            {
                List<Observation> filteredList = new List<Observation>();
                probabilities.Sort(new Comparison<Observation>(probabilitiesComparator));
                // The cast truncates. If cut reaches half the count, the loop does not run and the
                // result is empty.
                int cut = (int)(probabilities.Count * NorveraFuzzy.PROBABILITY_FILTER);        
                for (int i = cut; i < probabilities.Count - cut; i++)
                {
                    filteredList.Add(probabilities[i]);
                }
                return filteredList;
            }
            else
            {
                return probabilities;
            }
            
        }

        /// <summary>
        /// Features with a weight of zero or below are skipped here. CalcTest also skips disabled
        /// ones. Observations from earlier calls are still in the list being filtered.
        /// </summary>
        internal List<Observation> Match(List<Profile> profiles, int targetProfileMin)
        {
            foreach (KeyValuePair<string, Feature> entry in features)
            {
                Feature test = entry.Value;
                if (test.setting.weight > 0) {
                    CalcTest(test, profiles, targetProfileMin);
                }
            }
            return FilterProbabilities();
        }

        private static void debug2(String str)
        {
        }

        /// <summary>
        /// For each sample, walks profiles in list order and takes the first node at the sample's
        /// key whose score has probability and confidence both in [0, 1], adding one observation
        /// and stopping. defaultAmount is overwritten by every profile that has a node, even when
        /// its score is rejected. The first list position uses the node's own training count and
        /// later positions use the capped sum. For keyflight and keypress features, one training
        /// level is recorded per sample, with 0 when no profile has a node.
        /// </summary>
        private void CalcTest(Feature test, List<Profile> profiles, int targetProfileMin)
        {
            if (test.setting.weight == 0 || !test.setting.enabled)
            {
                return;
            }
            testAmount++;

            foreach (Sample sample in test.samples)
            {
                Pair<long, long> pair = null;
                if (test.doubleindex)
                {
                    pair = Pair<long, long>.Create(sample.index1, sample.index2);
                }
                else
                {
                    pair = Pair<long, long>.Create(sample.index1, 0);
                }
                int defaultAmount = 0;
                int index = 0;
                foreach (Profile defaultprofile in profiles)
                {
                    if (defaultprofile != null)
                    {
                        Feature defaultmatchingfeature = null;
                        if (defaultprofile.features.TryGetValue(test.id, out defaultmatchingfeature))
                        {
                            if (defaultmatchingfeature != null)
                            {
                                FuzzyNet defaultmatchingnode = null;
                                if (defaultmatchingfeature.nodes.TryGetValue(pair, out defaultmatchingnode))
                                {
                                    if (defaultmatchingnode != null)
                                    {
                                        if (index == 0)
                                        {
                                            defaultAmount = defaultmatchingnode.GetTraining();
                                        }
                                        else
                                        {
                                            defaultAmount = GetTrainingLevelFromDefaultProfile(defaultmatchingnode);
                                        }
                                        
                                        Observation prob = defaultmatchingnode.GetScore(sample.value, test.setting.good_left_weight, test.setting.good_right_weight, test.setting.bad_left_weight, test.setting.bad_right_weight, test.setting.verticalweight, test.setting.reference_value);
                                        // Scores outside [0, 1] are discarded and the search moves
                                        // on to the next profile.
                                        if (prob.probability >= 0 && prob.probability <= 1 && prob.confidence >= 0 && prob.confidence <= 1)
                                        {
                                            if (DEBUG2)
                                            {
                                                debug2("DEFAULT prob: " + prob.probability + ", conf: " + prob.confidence);
                                            }
                                            // The feature offset is added after the range check,
                                            // so the stored probability can lie outside [0, 1].
                                            probabilities.Add(new Observation(prob.probability + test.setting.offset, prob.confidence, test.setting.weight, test.id));

                                            if (FEATURE_STATISTICS)
                                            {
                                                scores.Add(new Triple<string, double, double>(test.id, prob.probability, prob.confidence));
                                            }

                                            // Default match found, let's break loop
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Counts every list position, null entries included, so index 0 always means
                    // the first list slot.
                    index++;
                }

                if (test.id.Equals("keyflight") || test.id.Equals("keypress"))
                {

                    global.traininglevel.add(defaultAmount, targetProfileMin);
                }
            }
        }

        /// <summary>
        /// Sums each entry's amount capped at 3. Amounts 5, 1 and 2 give 3 + 1 + 2 = 6.
        /// </summary>
        private int GetTrainingLevelFromDefaultProfile(FuzzyNet fn)
        {
            int traininglevel = 0;
            int maxLevel = 3;
            for (int i = 0; i < fn.list.Count; i++)
            {
                if (fn.list[i].amount > maxLevel)
                {
                    traininglevel += maxLevel;
                }
                else
                {
                    traininglevel += fn.list[i].amount;
                }
            }
            return traininglevel;
        }

        /// <summary>
        /// Thresholds are recalculated before the new probability is applied to them.
        /// </summary>
        internal void UpdateThresholds(double probability)
        {
            // Recalculate threshold
            threshold.CalcThresholds();
            threshold.UpdateThreshold(probability);
        }
        
        /// <summary>
        /// Looks up the node at the same key as CalcTest would. When the profile is null or has no
        /// matching node it returns a new FuzzyNet, so the result is never null.
        /// </summary>
        private FuzzyNet GetDefaultNode(Feature test, long index1, long index2, Profile defaultprofile)
        {
            Feature matchingfeature;
            if (defaultprofile != null && defaultprofile.features.TryGetValue(test.id, out matchingfeature))
            {
                System.Collections.Generic.IDictionary<Pair<long, long>, FuzzyNet> matchingnodes = matchingfeature.nodes;
                FuzzyNet fn = null;
                if (test.doubleindex)
                {
                    matchingnodes.TryGetValue(Pair<long, long>.Create(index1, index2), out fn);
                }
                else
                {
                    matchingnodes.TryGetValue(Pair<long, long>.Create(index1, 0), out fn);
                }
                if (fn != null)
                {
                    return fn;
                }
            }
            return new FuzzyNet();
        }

        /// <summary>
        /// Replaces global.traininglevel with a fresh calculator on every call. For each sample, an
        /// existing node at its key is updated. Otherwise a new node is seeded by copying the first
        /// fallback profile's node at that key, with training reset to 3, and is then updated and
        /// stored. Fallback entries must be non-null, since there is no null check here. The
        /// returned count equals the number of samples.
        /// </summary>
        private int UpdateNodes(Feature test, double lower_bound_target, double upper_bound_target, List<Profile> defaultprofiles)
        {
            int count = 0;
            global.traininglevel = new RecognitionRatioCalculator();
            foreach (Sample sample in test.samples)
            {
                Pair<long, long> pair = null;
                if (test.doubleindex)
                {
                    pair = Pair<long, long>.Create(sample.index1, sample.index2);
                }
                else
                {
                    pair = Pair<long, long>.Create(sample.index1, 0);
                }
                FuzzyNet fn;
                if (test.nodes.TryGetValue(pair, out fn))
                {
                    fn.Update(sample.value, lower_bound_target, upper_bound_target, test.setting.init_left_weight, test.setting.init_right_weight, test.setting.left_training_limit, test.setting.right_training_limit, test.setting.verticalweight);
                    count++;
                }
                else
                {

                    fn = new FuzzyNet();
                    if (defaultprofiles != null)
                    {
                        int depth = 0;
                        foreach (Profile defaultprofile in defaultprofiles)
                        {
                            depth++;
                            Feature defaultmatchingfeature = null;
                            if (defaultprofile.features.TryGetValue(test.id, out defaultmatchingfeature) && defaultmatchingfeature != null)
                            {
                                FuzzyNet defaultmatchingnode = null;
                                if (defaultmatchingfeature.nodes.TryGetValue(pair, out defaultmatchingnode) && defaultmatchingnode != null)
                                {
                                    fn.Copy(defaultmatchingnode);
                                    fn.ResetTraining(3);
                                    break;
                                }
                            }
                        }

                    }
                    fn.Update(sample.value, lower_bound_target, upper_bound_target, test.setting.init_left_weight, test.setting.init_right_weight, test.setting.left_training_limit, test.setting.right_training_limit, test.setting.verticalweight);
                    test.nodes[pair] = fn;
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The truncated average is cast to long, dropping any fraction. An average of exactly 0,
        /// as with nothing recorded, falls back to the insertion count.
        /// </summary>
        internal long GetTrainingLevel()
        {
            double truncavg = global.traininglevel.getTruncatedAverage();
            if (truncavg != 0)
            {
                return (long)truncavg;
            }
            else
            {
                return global.insertions;
            }
        }

        internal double GetRecognitionRatio()
        {
            return global.traininglevel.getRecognitionRatio();
        }

        internal long GetFeatureCount()
        {
            return global.traininglevel.getAmount();
        }

        internal long GetInsertions()
        {
            return global.insertions;
        }

        internal void copyFeatureVector(Profile fromprofile)
        {
            foreach (KeyValuePair<string, Feature> entry in fromprofile.features)
            {
                string featurename = entry.Key;
                Feature feature = entry.Value;
                AddFeature(featurename, feature.samples, feature.doubleindex);
            }
        }
        /// <summary>
        /// tw rises as (insertions/10)^4 up to 1 at 10 insertions, then drops to Max(10/insertions,
        /// 0.82). With aggressiveness 0.5 and 20 insertions, tw is 0.82, giving lower
        /// 0.5*0.0324+0.55 ≈ 0.566 and upper 0.5*sqrt(0.18)+0.55 ≈ 0.762. At exactly 10 insertions
        /// both bounds are 0.55. At 0 insertions both exceed their caps and clamp to 0.85 and 0.90.
        /// </summary>
        internal void Train(List<Profile> defaultprofiles, double trainingAggressiveness)
        {
            double lower_bound_target = 0.55;
            double upper_bound_target = 0.75;
            double tw = 0;
            tw = Math.Pow(Math.Min(global.insertions / 10.0, 1.0), 4.0);
            if (global.insertions > 10) {
                tw = Math.Max(10.0 / global.insertions, TW_LONGTERM);
            }

            double tw_acc = 1.0 - trainingAggressiveness;

            lower_bound_target = tw_acc * Math.Pow(1.0 - tw, 2) + 0.55;
            upper_bound_target = tw_acc * Math.Sqrt(1.0 - tw) + 0.55;

            if (lower_bound_target < 0.0)
                lower_bound_target = 0.0;
            else if (lower_bound_target > 0.85)
                lower_bound_target = 0.85;

            if (upper_bound_target < 0.0)
                upper_bound_target = 0.0;
            else if (upper_bound_target > 0.90)
                upper_bound_target = 0.90;

            
            int count = 0;
            foreach (KeyValuePair<string, Feature> entry in features)
            {
                Feature feature = entry.Value;
                if (feature.setting.weight > 0)
                {
                    count += UpdateNodes(feature, lower_bound_target, upper_bound_target, defaultprofiles);
                }

                // Keypress and keyflight samples feed the global running statistics whether or not
                // the feature's weight is positive. The continue only skips the keyflight test.
                if (feature.id == "keypress")
                {
                    foreach (Sample x in feature.samples) {
                        global.keypress.Add(x.value, 500);
                    }
                    continue;
                }
                if (feature.id == "keyflight")
                {
                    foreach (Sample x in feature.samples) {
                        global.keyflight.Add(x.value, 500);
                    }
                }
                
            }

            // insertions advances at most once per Train call, and only if some feature had
            // samples and a positive weight.
            if (count > 0)
            {
                global.insertions++;
            }
        }

        /// <summary>
        /// count starts at 1, so each side is divided by the number of non-null nodes plus one. Two
        /// nodes with left values 0.4 and 0.6 give meta_left = 1.0/3 ≈ 0.333, and with no nodes the
        /// sums stay 0. The summed averages in meta are then replaced by the midpoint of meta_left
        /// and meta_right.
        /// </summary>
        internal void CalculateMeta()
        {
            global.meta = 0f;
            global.meta_left = 0f;
            global.meta_right = 0f;
            int count = 1;
            foreach (KeyValuePair<string, Feature> entry in features)
            {
                Feature feature = entry.Value;

                foreach (KeyValuePair<Pair<long, long>, FuzzyNet> entry2 in feature.nodes)
                {
                    FuzzyNet fuzzynode = entry2.Value;
                    if (fuzzynode != null)
                    {
                        count++;
                        Meta m = fuzzynode.GetMeta(feature.setting.good_left_weight, feature.setting.good_right_weight, feature.setting.bad_left_weight, feature.setting.bad_right_weight);
                        global.meta += m.average;
                        global.meta_left += m.left;
                        global.meta_right += m.right;
                    }
                }

            }
            global.meta_left /= count;
            global.meta_right /= count;
            global.meta = (global.meta_left + global.meta_right) / 2;
        }

        /// <summary>
        /// Per-profile counters and running timing statistics. insertions counts Train calls that
        /// updated at least one node, and meta fields are filled by CalculateMeta.
        /// </summary>
        internal class Global
        {
            internal long insertions;
            /// <summary>
            /// Training levels recorded by CalcTest and read by GetTrainingLevel,
            /// GetRecognitionRatio and GetFeatureCount. UpdateNodes replaces it.
            /// </summary>
            internal RecognitionRatioCalculator traininglevel;
            internal double probability;
            internal double trust;
            internal double weight;
            internal double meta;
            internal double meta_left;
            internal double meta_right;
            internal double confidence;
            internal Statistics keyflight;
            internal Statistics keypress;
            internal List<Observation> tests;
        
            internal Global()
            {
                insertions = 0;
                confidence = -1;
                meta = -1;
                meta_left = -1;
                meta_right = -1;
                keyflight = new Statistics();
                keypress = new Statistics();
                keyflight.average = 400;
                keyflight.variance = 80000;
                keypress.average = 200;
                keypress.variance = 40000;
                tests = new List<Observation>();
                traininglevel = new RecognitionRatioCalculator();
                trust = 0.0;
                weight = 0.0;
            }

            /// <summary>
            /// Leaves insertions, confidence, trust and weight at their type defaults of 0, whereas
            /// the parameterless constructor sets confidence to -1.
            /// </summary>
            internal Global(double probability, double meta)
            {
                this.probability = probability;
                this.meta = meta;
                meta_left = -1;
                meta_right = -1;
                keyflight = new Statistics();
                keypress = new Statistics();
                keyflight.average = 400;
                keyflight.variance = 80000;
                keypress.average = 200;
                keypress.variance = 40000;
                tests = new List<Observation>();
                traininglevel = new RecognitionRatioCalculator();
            }

        }
    }
}
