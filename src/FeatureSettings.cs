/*
 * Defines a per-feature tuning record and builds the desktop preset list for a chosen level.
 * GetDesktopMode starts each entry from the constructor's defaults, overwrites the weights that
 * level uses and appends it to a fresh list, which it returns. Levels 0, 1, 2 and 4 each fill the
 * list; any other value returns it empty. Feature names are plain string constants, but keypress
 * and shortsequences are written as literals at each use.
 */
using System;
using System.Collections.Generic;

namespace JalneTec
{
    /// <summary>
    /// Holds the tuning for one feature of a field's check. Instances are built by the preset
    /// lists, one per device and field kind (GetDesktopMode, GetDesktopMouse, GetMobileText and
    /// the others of this partial class), and are read elsewhere by their id.
    /// </summary>
    partial class FeatureSettings
    {
        //Features constant strings.
        //These feature names has to be align with the server side settings on Calroto server.
        internal const String FEATURE_KEYFLIGHT = "keyflight";
        /// <summary>
        /// These strings are the values stored into id, so a preset's id is one of them or one of
        /// the literals keypress and shortsequences used below. Renaming a constant changes every
        /// preset that uses it, while a renamed literal must be edited at each of its copies.
        /// </summary>
        internal const String FEATURE_PRESSURE = "pressure";
        internal const String FEATURE_VELOCITY = "velocity";
        internal const String FEATURE_ACCELERATION = "acceleration";
        internal const String FEATURE_QUOTA = "quota";
        internal const String FEATURE_ANGLE = "angle";
        internal const String FEATURE_SEQUENCE = "sequence";

        /// <summary>
        /// The gyroscope gets four ids: one per axis and one without an axis suffix.
        /// </summary>
        internal const String FEATURE_ACCELEROMETER = "accelerometer";
        internal const String FEATURE_GYROSCOPE_X = "gyroscopex";
        internal const String FEATURE_GYROSCOPE_Y = "gyroscopey";
        internal const String FEATURE_GYROSCOPE_Z = "gyroscopez";
        internal const String FEATURE_GYROSCOPE = "gyroscope";

        /// <summary>
        /// Empty until a preset assigns it; GetDesktopMode sets it on every instance it returns.
        /// </summary>
        internal String id;
        /// <summary>
        /// Defaults to 1, and every desktop preset below also sets it to 1.
        /// </summary>
        internal double verticalweight;
        internal double weight; //trust factor
        /// <summary>
        /// Each pair keeps a separate value per side. In the level 4 sequence and shortsequences
        /// presets both sides are equal, while the keypress and keyflight presets use different
        /// values per side.
        /// </summary>
        internal double good_left_weight, good_right_weight;
        internal double bad_left_weight, bad_right_weight;
        /// <summary>
        /// Defaults to 1 per side, unlike the good and bad pairs, which default to 0.
        /// </summary>
        internal double init_left_weight, init_right_weight;
        /// <summary>
        /// Stay 0 unless set; among the desktop presets only level 4 assigns them.
        /// </summary>
        internal double left_training_limit, right_training_limit;
        /// <summary>
        /// GetDesktopMode sets neither this field nor offset, so desktop presets keep the
        /// constructor's 0 for both.
        /// </summary>
        internal double reference_value;
        internal double offset;

        /// <summary>
        /// Starts true; no desktop preset sets it to false.
        /// </summary>
        internal bool enabled; //enable or disable a feature

        /// <summary>
        /// Sets neutral defaults: id empty, verticalweight and both init weights 1, enabled true,
        /// and all other numbers 0. Presets override only the fields they name, so any field a
        /// preset leaves out keeps these values.
        /// </summary>
        internal FeatureSettings()
        {
            this.id = "";
            this.verticalweight = 1;
            this.weight = 0;
            this.good_left_weight = 0;
            this.good_right_weight = 0;
            this.bad_left_weight = 0;
            this.bad_right_weight = 0;
            this.init_left_weight = 1;
            this.init_right_weight = 1;
            this.reference_value = 0;
            this.left_training_limit = 0;
            this.right_training_limit = 0;
            this.offset = 0;
            this.enabled = true;
            
        }

        /// <summary>
        /// Returns a new list for the given level. The four if blocks test distinct values, so at
        /// most one runs. A level such as 3 or -1 matches none and yields an empty list. Entries
        /// keep the order in which they are added, and that order differs between levels: level 4
        /// puts sequence first.
        /// </summary>
        internal static List<FeatureSettings> GetDesktopMode(int aggro)
        {
            List<FeatureSettings> featuresettings = new List<FeatureSettings>();

            // Level 0 adds four features (keypress, keyflight, sequence, shortsequences), each
            // with its own fractional init weights close to its bad weights.
            if (aggro == 0)
            {
                //restrictive
                {
                    // Each feature sits in its own brace block so the name featuresetting1 can be
                    // declared again in the next block. Each block also creates a new instance, so
                    // the list entries stay independent of each other.
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = "keypress"; //keypress feature id. Don't change this.
                    featuresetting1.bad_left_weight = 14.293889999389648;
                    featuresetting1.bad_right_weight = 21.68872833251953;
                    featuresetting1.good_right_weight = 0.6572341918945312;
                    featuresetting1.good_left_weight = 4.417829513549805;
                    featuresetting1.init_left_weight = 13.985263109207153;
                    featuresetting1.init_right_weight = 21.031494140625;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.9039066156282132;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = FEATURE_KEYFLIGHT; //keyflight feature id. Don't change this.
                    featuresetting1.bad_left_weight = 116.68411254882812;
                    featuresetting1.bad_right_weight = 48.02093505859375;
                    featuresetting1.good_right_weight = 35.21820068359375;
                    featuresetting1.good_left_weight = 7.425079345703125;
                    featuresetting1.init_left_weight = 106.44107818603516;
                    featuresetting1.init_right_weight = 43.6199951171875;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.7699093027929175;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = FEATURE_SEQUENCE; //sequence feature id. Don't change this.
                    featuresetting1.bad_left_weight = 10432.769775390625;
                    featuresetting1.bad_right_weight = 5496.3850021362305;
                    featuresetting1.good_right_weight = 2659.541130065918;
                    featuresetting1.good_left_weight = 6259.429931640625;
                    featuresetting1.init_left_weight = 10302.352905273438;
                    featuresetting1.init_right_weight = 5407.733631134033;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.06691973249301933;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = "shortsequences"; //shortsequences feature id. Don't change this.
                    featuresetting1.bad_left_weight = 265.762939453125;
                    featuresetting1.bad_right_weight = 115.79971313476562;
                    featuresetting1.good_right_weight = 99.07363891601562;
                    featuresetting1.good_left_weight = 171.016845703125;
                    featuresetting1.init_left_weight = 262.8021240234375;
                    featuresetting1.init_right_weight = 115.27702331542969;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.9483281374859334;
                    featuresettings.Add(featuresetting1);
                }
            }


            // Level 1 reuses level 0's good, bad and weight values but lowers most init weights to
            // round numbers. For example, keypress goes from 13.985/21.031 to 10/15, and sequence
            // from 10302/5408 to 10000/5000.
            if (aggro == 1)
                //middle
            {

                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = "keypress"; //keypress feature id. Don't change this.
                    featuresetting1.bad_left_weight = 14.293889999389648;
                    featuresetting1.bad_right_weight = 21.68872833251953;
                    featuresetting1.good_right_weight = 0.6572341918945312;
                    featuresetting1.good_left_weight = 4.417829513549805;
                    featuresetting1.init_left_weight = 10;
                    featuresetting1.init_right_weight = 15;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.9039066156282132;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = FEATURE_KEYFLIGHT; //keyflight feature id. Don't change this.
                    featuresetting1.bad_left_weight = 116.68411254882812;
                    featuresetting1.bad_right_weight = 48.02093505859375;
                    featuresetting1.good_right_weight = 35.21820068359375;
                    featuresetting1.good_left_weight = 7.425079345703125;
                    featuresetting1.init_left_weight = 90;
                    featuresetting1.init_right_weight = 35;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.7699093027929175;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = FEATURE_SEQUENCE; //sequence feature id. Don't change this.
                    featuresetting1.bad_left_weight = 10432.769775390625;
                    featuresetting1.bad_right_weight = 5496.3850021362305;
                    featuresetting1.good_right_weight = 2659.541130065918;
                    featuresetting1.good_left_weight = 6259.429931640625;
                    featuresetting1.init_left_weight = 10000;
                    featuresetting1.init_right_weight = 5000;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.06691973249301933;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = "shortsequences"; //shortsequences feature id. Don't change this.
                    featuresetting1.bad_left_weight = 265.762939453125;
                    featuresetting1.bad_right_weight = 115.79971313476562;
                    featuresetting1.good_right_weight = 99.07363891601562;
                    featuresetting1.good_left_weight = 171.016845703125;
                    // Shortsequences keeps level 0's init weights at this level; only its weight
                    // differs.
                    featuresetting1.init_left_weight = 262.8021240234375;
                    featuresetting1.init_right_weight = 115.27702331542969;
                    featuresetting1.verticalweight = 1;
                    // The weight is 0 here against 0.948 at level 0, yet the entry is still added
                    // and stays enabled.
                    featuresetting1.weight = 0;
                    featuresettings.Add(featuresetting1);
                }
            }
            // Level 2 builds each feature from one scale, denom, with fixed ratios: bad 2x left
            // and 3x right, good 0.5x left and 1x right, and init 1x on both sides. This level has
            // no shortsequences entry.
            if (aggro == 2)
                //medium too low
            {
                {

                    // For keypress, denom 23 gives bad 46/69, good 11.5/23 and init 23/23.
                    // Changing denom rescales all six weights together while keeping their ratios.
                    double denom = 23;

                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = "keypress"; //keypress feature id. Don't change this.
                    featuresetting1.bad_left_weight = 2.0 * denom;
                    featuresetting1.bad_right_weight = 3.0 * denom;
                    featuresetting1.good_right_weight = 1 * denom;
                    featuresetting1.good_left_weight = 0.5 * denom;
                    featuresetting1.init_left_weight = 1 * denom;
                    featuresetting1.init_right_weight = 1 * denom;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.6;
                    // This matches the constructor default, so the assignment leaves the value
                    // unchanged.
                    featuresetting1.enabled = true;
                    featuresettings.Add(featuresetting1);
                }
                {
                    // For keyflight, denom 150 gives bad 300/450, good 75/150 and init 150/150.
                    double denom = 150;

                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = FEATURE_KEYFLIGHT; //keyflight feature id. Don't change this.
                    featuresetting1.bad_left_weight = 2.0 * denom;
                    featuresetting1.bad_right_weight = 3.0 * denom;
                    featuresetting1.good_right_weight = 1 * denom;
                    featuresetting1.good_left_weight = 0.5 * denom;
                    featuresetting1.init_left_weight = 1 * denom;
                    featuresetting1.init_right_weight = 1 * denom;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.99;
                    featuresetting1.enabled = true;
                    featuresettings.Add(featuresetting1);
                }
                {
                    // For sequence, denom 500 gives bad 1000/1500, good 250/500 and init 500/500;
                    // its weight is set to 0.
                    double denom = 500;

                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = FEATURE_SEQUENCE; //sequence feature id. Don't change this.
                    featuresetting1.bad_left_weight = 2.0 * denom;
                    featuresetting1.bad_right_weight = 3.0 * denom;
                    featuresetting1.good_right_weight = 1 * denom;
                    featuresetting1.good_left_weight = 0.5 * denom;
                    featuresetting1.init_left_weight = 1 * denom;
                    featuresetting1.init_right_weight = 1 * denom;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0;
                    featuresetting1.enabled = true;
                    featuresettings.Add(featuresetting1);
                }
            }

            // Level 4 is the only level that sets training limits. It adds sequence first, then
            // keypress, keyflight and shortsequences.
            if (aggro == 4)
            {
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = FEATURE_SEQUENCE; //sequence feature id. Don't change this.
                    // Both sides are equal. Bad is 3 times good (7117.15 x 3 = 21351.45), and init
                    // and both training limits are 2 times good (14234.30).
                    featuresetting1.bad_left_weight = 21351.45354910136;
                    featuresetting1.bad_right_weight = 21351.45354910136;
                    featuresetting1.good_right_weight = 7117.151183033787;
                    featuresetting1.good_left_weight = 7117.151183033787;
                    featuresetting1.init_left_weight = 14234.302366067574;
                    featuresetting1.init_right_weight = 14234.302366067574;
                    featuresetting1.left_training_limit = 14234.302366067574;
                    featuresetting1.right_training_limit = 14234.302366067574;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.848447901126977;
                    featuresetting1.enabled = true;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = "keypress"; //keypress feature id. Don't change this.
                    featuresetting1.bad_left_weight = 82.5139189201456;
                    featuresetting1.bad_right_weight = 60.455170750328996;
                    featuresetting1.good_right_weight = 27.83078161206491;
                    // The left good weight is 0 while the right is 27.83, so this entry is not
                    // symmetric like the sequence entries.
                    featuresetting1.good_left_weight = 0;
                    featuresetting1.init_left_weight = 31.74448527626154;
                    featuresetting1.init_right_weight = 51.429361540385955;
                    featuresetting1.left_training_limit = 68.91787546171251;
                    featuresetting1.right_training_limit = 122.30323950614465;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.33071324194585405;
                    featuresetting1.enabled = true;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = FEATURE_KEYFLIGHT; //keyflight feature id. Don't change this.
                    featuresetting1.bad_left_weight = 335.1406245959582;
                    featuresetting1.bad_right_weight = 210.41191317675046;
                    featuresetting1.good_right_weight = 51.78953017623628;
                    featuresetting1.good_left_weight = 52.06067954888673;
                    featuresetting1.init_left_weight = 219.1734272805182;
                    featuresetting1.init_right_weight = 260.0322483717831;
                    // Here the training limits differ from init: the left limit 286.33 is above
                    // its init of 219.17, while the right limit 131.17 is below its init of
                    // 260.03.
                    featuresetting1.left_training_limit = 286.33373751887694;
                    featuresetting1.right_training_limit = 131.16850901965597;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.29246094858911326;
                    featuresetting1.enabled = true;
                    featuresettings.Add(featuresetting1);
                }
                {
                    FeatureSettings featuresetting1 = new FeatureSettings();
                    featuresetting1.id = "shortsequences"; //shortsequences feature id. Don't change this.
                    // Same ratios as sequence: good 5759.71, bad 3 times that (17279.14), and init
                    // and both limits 2 times good (11519.43).
                    featuresetting1.bad_left_weight = 17279.143712905385;
                    featuresetting1.bad_right_weight = 17279.143712905385;
                    featuresetting1.good_right_weight = 5759.714570968462;
                    featuresetting1.good_left_weight = 5759.714570968462;
                    featuresetting1.init_left_weight = 11519.429141936924;
                    featuresetting1.init_right_weight = 11519.429141936924;
                    featuresetting1.left_training_limit = 11519.429141936924;
                    featuresetting1.right_training_limit = 11519.429141936924;
                    featuresetting1.verticalweight = 1;
                    featuresetting1.weight = 0.0994513967966334;
                    featuresetting1.enabled = true;
                    featuresettings.Add(featuresetting1);
                }
            }

            // A level with no matching block reaches this point with an empty list, not null.
            return featuresettings;
        }
    }
}
