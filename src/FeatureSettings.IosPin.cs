/*
 * Builds, on each call, a new list of 26 scoring entries for iOS PIN entry, one per measured
 * signal. GetIosPin creates each entry and fills it in a straight run of assignments: an id, six
 * left and right weights, an overall weight, a vertical weight, an enabled flag and, for some
 * entries, a reference value. It then appends the entry, so the list order is the order of the
 * blocks below. Every value is a literal, and nothing is computed or shared between calls, so
 * changing a setting means editing the matching block.
 */
namespace JalneTec
{
    using System.Collections.Generic;

    /// <summary>
    /// Class to store feature settings.
    /// </summary>
    internal partial class FeatureSettings
    {
        /// <summary>
        /// Create a feature settings list for iOS PIN entry.
        /// </summary>
        /// <returns>The feature settings</returns>
        /// <param name="aggro">Aggro setting</param>
        internal static List<FeatureSettings> GetIosPin(int aggro)
        {
            // The list is created per call, so a caller that edits or reorders the returned list
            // or its entries does not affect later calls. Entries are appended in block order,
            // which puts keyflight at index 0 and gymin at index 25.
            var settings = new List<FeatureSettings> ();
            // Every block follows the same steps: construct, set id, set the six side weights,
            // optionally set reference_value, set verticalweight and weight, set enabled, then
            // Add. A block written without the final Add builds an entry that is never returned.
            var keyflight = new FeatureSettings ();
            // Five entries (keyflight, accelerometer, pressure, sequence, gyroscope) take their id
            // from class constants. The other 21 use string literals written here, so a typo in a
            // literal yields a different id with no compiler check.
            keyflight.id = FEATURE_KEYFLIGHT;
            // The six side weights give a good, an init and a bad value for the left side and for
            // the right side. In every entry of this list the init value lies between good and bad
            // on its side. Here the left values run 31.21, 45.25, 65.77 and the right values
            // 54.15, 79.86, 80.69.
            keyflight.bad_left_weight = 65.76817817756347;
            keyflight.bad_right_weight = 80.6869927248292;
            keyflight.good_right_weight = 54.14764381579446;
            keyflight.good_left_weight = 31.210889995336927;
            keyflight.init_left_weight = 45.249788319366466;
            keyflight.init_right_weight = 79.85763807142186;
            // reference_value is set in only 12 entries: keyflight, keypress, shortsequences,
            // sequence, xbutton, ybutton, shapey, shapex and the four gyroscope entries. The other
            // 14 keep whatever default the FeatureSettings type gives the field.
            keyflight.reference_value = 452.7771102666161;
            // verticalweight is 1 in all 26 entries, so among the scalar settings it is weight
            // that differs from entry to entry.
            keyflight.verticalweight = 1;
            // Every weight in this list falls between 0 and just under 1. The largest is prmax at
            // 0.99500, and three entries (shortsequences, shapey, shapex) use exactly 0.0.
            keyflight.weight = 0.9949355727634168;
            // enabled is true for every entry in this list. Deleting a block instead would shift
            // the list position of every later entry.
            keyflight.enabled = true;
            settings.Add (keyflight);

            var keypress = new FeatureSettings ();
            // keypress keeps the same good, init, bad ordering at a much smaller scale: left 2.42,
            // 5.45, 16.26 and right 6.78, 8.22, 22.16.
            keypress.id = "keypress";
            keypress.bad_left_weight = 16.258869300188724;
            keypress.bad_right_weight = 22.16272586164237;
            keypress.good_right_weight = 6.777031875047667;
            keypress.good_left_weight = 2.421533725560023;
            keypress.init_left_weight = 5.448450882510049;
            keypress.init_right_weight = 8.219440686290923;
            keypress.reference_value = 94.64158992975844;
            keypress.verticalweight = 1;
            keypress.weight = 0.3449767635381005;
            keypress.enabled = true;
            settings.Add (keypress);

            var shortsequences = new FeatureSettings ();
            shortsequences.id = "shortsequences";
            shortsequences.bad_left_weight = 6058.651983060594;
            shortsequences.bad_right_weight = 11642.829054575004;
            shortsequences.good_right_weight = 7578.333576025001;
            shortsequences.good_left_weight = 2481.5880816226045;
            shortsequences.init_left_weight = 5946.868736140657;
            shortsequences.init_right_weight = 11515.813570870316;
            // shortsequences sets reference_value explicitly to 0. With the 0.0 weight below, it
            // is the only entry where both values are zero.
            shortsequences.reference_value = 0;
            shortsequences.verticalweight = 1;
            // The weight is 0.0 while enabled stays true, so the entry is still built and
            // returned. shapey and shapex are the only other entries set this way.
            shortsequences.weight = 0.0;
            shortsequences.enabled = true;
            settings.Add (shortsequences);

            // accelerometer opens a group of four with acmin, acvar and acmax, and none of the
            // four sets reference_value. Here the left side values run higher than the right: bad
            // 742.10 against 229.35.
            var accelerometer = new FeatureSettings ();
            accelerometer.id = FEATURE_ACCELEROMETER;
            accelerometer.bad_left_weight = 742.1015131538486;
            accelerometer.bad_right_weight = 229.350912592225;
            accelerometer.good_right_weight = 28.499225825069384;
            accelerometer.good_left_weight = 250.77913203130052;
            accelerometer.init_left_weight = 296.8406052615395;
            accelerometer.init_right_weight = 84.9887627283319;
            accelerometer.verticalweight = 1;
            accelerometer.weight = 0.9439028535713366;
            accelerometer.enabled = true;
            settings.Add (accelerometer);

            var acmin = new FeatureSettings ();
            acmin.id = "acmin";
            acmin.bad_left_weight = 35614.935318326105;
            acmin.bad_right_weight = 8824.030639588627;
            // This is the only zero among all 156 side weights in the list (26 entries times six
            // fields).
            acmin.good_right_weight = 0;
            acmin.good_left_weight = 26101.122271372366;
            acmin.init_left_weight = 34723.01534517419;
            acmin.init_right_weight = 1930.2567024100122;
            acmin.verticalweight = 1;
            acmin.weight = 0.9745650989397453;
            acmin.enabled = true;
            settings.Add (acmin);

            var acvar = new FeatureSettings ();
            acvar.id = "acvar";
            acvar.bad_left_weight = 808.9716365443746;
            acvar.bad_right_weight = 1937.1932159382816;
            acvar.good_right_weight = 1177.2435130132815;
            acvar.good_left_weight = 476.65490022837486;
            acvar.init_left_weight = 487.03979823824983;
            acvar.init_right_weight = 1533.4699362593753;
            acvar.verticalweight = 1;
            acvar.weight = 0.6907951292684645;
            acvar.enabled = true;
            settings.Add (acvar);

            var acmax = new FeatureSettings ();
            acmax.id = "acmax";
            acmax.bad_left_weight = 40993.43914608298;
            acmax.bad_right_weight = 12878.370528522039;
            acmax.good_right_weight = 4292.790176174012;
            acmax.good_left_weight = 25628.713317470323;
            acmax.init_left_weight = 35711.81464249738;
            acmax.init_right_weight = 7780.682194315397;
            acmax.verticalweight = 1;
            acmax.weight = 0.992078657880082;
            acmax.enabled = true;
            settings.Add (acmax);

            // pressure opens a group of four with prmax, prvar and prmin, and none of them sets
            // reference_value. Its side values are the largest in the list, with bad_left_weight
            // at 108725.58.
            var pressure = new FeatureSettings ();
            pressure.id = FEATURE_PRESSURE;
            pressure.bad_left_weight = 108725.58240515625;
            pressure.bad_right_weight = 60631.86608140625;
            pressure.good_right_weight = 43653.33753040625;
            pressure.good_left_weight = 78214.33874215625;
            pressure.init_left_weight = 107772.1060406875;
            pressure.init_right_weight = 60101.2870641875;
            pressure.verticalweight = 1;
            pressure.weight = 0.9918874772218526;
            pressure.enabled = true;
            settings.Add (pressure);

            // prmax, prvar and prmin share identical side weights, from 65531.49 for bad left down
            // to 35427.21 for good right. They differ only in weight (0.99500, 0.99228, 0.99147),
            // so a change meant for all three has to be repeated in each block.
            var prmax = new FeatureSettings ();
            prmax.id = "prmax";
            prmax.bad_left_weight = 65531.48804588383;
            prmax.bad_right_weight = 45427.438865958204;
            prmax.good_right_weight = 35427.211153490985;
            prmax.good_left_weight = 50183.65871457797;
            prmax.init_left_weight = 65051.86837928052;
            prmax.init_right_weight = 45114.9317499436;
            prmax.verticalweight = 1;
            prmax.weight = 0.9949966348673261;
            prmax.enabled = true;
            settings.Add (prmax);

            var prvar = new FeatureSettings ();
            prvar.id = "prvar";
            prvar.bad_left_weight = 65531.48804588383;
            prvar.bad_right_weight = 45427.438865958204;
            prvar.good_right_weight = 35427.211153490985;
            prvar.good_left_weight = 50183.65871457797;
            prvar.init_left_weight = 65051.86837928052;
            prvar.init_right_weight = 45114.9317499436;
            prvar.verticalweight = 1;
            prvar.weight = 0.992275425056802;
            prvar.enabled = true;
            settings.Add (prvar);

            var prmin = new FeatureSettings ();
            prmin.id = "prmin";
            prmin.bad_left_weight = 65531.48804588383;
            prmin.bad_right_weight = 45427.438865958204;
            prmin.good_right_weight = 35427.211153490985;
            prmin.good_left_weight = 50183.65871457797;
            prmin.init_left_weight = 65051.86837928052;
            prmin.init_right_weight = 45114.9317499436;
            prmin.verticalweight = 1;
            prmin.weight = 0.9914711726542281;
            prmin.enabled = true;
            settings.Add (prmin);

            // sequence has a weight of 0.1038, the lowest non-zero weight in the list, below
            // keypress at 0.3450. Its reference_value, 2076.53, is set alongside the side weights.
            var sequence = new FeatureSettings ();
            sequence.id = FEATURE_SEQUENCE;
            sequence.bad_left_weight = 1954.242510506058;
            sequence.bad_right_weight = 1490.8005892367462;
            sequence.good_right_weight = 1396.886288560614;
            sequence.good_left_weight = 817.2286862116242;
            sequence.init_left_weight = 1492.330644386444;
            sequence.init_right_weight = 1476.1264797561005;
            sequence.reference_value = 2076.5263157894738;
            sequence.verticalweight = 1;
            sequence.weight = 0.10379339011181796;
            sequence.enabled = true;
            settings.Add (sequence);

            // xbutton and ybutton have separate side weights and quite different reference values
            // (242.56 against 33.57), though their weights are nearly equal at 0.9933 and 0.9924.
            var xbutton = new FeatureSettings ();
            xbutton.id = "xbutton";
            xbutton.bad_left_weight = 17.809603784931024;
            xbutton.bad_right_weight = 12.14322464383199;
            xbutton.good_right_weight = 8.742350947983033;
            xbutton.good_left_weight = 10.16540158809979;
            xbutton.init_left_weight = 11.35980818135467;
            xbutton.init_right_weight = 9.698846674940551;
            xbutton.reference_value = 242.5590010019783;
            xbutton.verticalweight = 1;
            xbutton.weight = 0.9932829494732105;
            xbutton.enabled = true;
            settings.Add (xbutton);

            var ybutton = new FeatureSettings ();
            ybutton.id = "ybutton";
            ybutton.bad_left_weight = 15.739085702474705;
            ybutton.bad_right_weight = 12.304547306124917;
            ybutton.good_right_weight = 5.9600147604237;
            ybutton.good_left_weight = 9.854124863839683;
            ybutton.init_left_weight = 10.773649994876404;
            ybutton.init_right_weight = 11.709747379965428;
            ybutton.reference_value = 33.56629707607218;
            ybutton.verticalweight = 1;
            ybutton.weight = 0.9923566174254814;
            ybutton.enabled = true;
            settings.Add (ybutton);

            // shapeymin, shapeymax, shapeyvar and the three shapex min, max and var blocks all
            // repeat one set of six side weights: bad 39.18 and 459.29, good 38.26 and 359.33,
            // init 39.15 and 456.17. Only weight differs among the six, from 0.99100 here to
            // 0.99488 for shapexmin, so a shared change has to be copied into each block.
            var shapeymin = new FeatureSettings ();
            shapeymin.id = "shapeymin";
            shapeymin.bad_left_weight = 39.180311132706855;
            shapeymin.bad_right_weight = 459.2919144398763;
            shapeymin.good_right_weight = 359.3277952926563;
            shapeymin.good_left_weight = 38.25982905599685;
            shapeymin.init_left_weight = 39.15154606780967;
            shapeymin.init_right_weight = 456.1680357165257;
            shapeymin.verticalweight = 1;
            shapeymin.weight = 0.9909995772245038;
            shapeymin.enabled = true;
            settings.Add (shapeymin);

            // shapey does not use that shared set. It has its own side weights and a
            // reference_value of 12.82, and its good_left_weight of 9.39687710908124 is the same
            // as the one in shapex.
            var shapey = new FeatureSettings ();
            shapey.id = "shapey";
            shapey.bad_left_weight = 57.08723866661374;
            shapey.bad_right_weight = 220.59349316574756;
            shapey.good_right_weight = 3.6114335921375433;
            shapey.good_left_weight = 9.39687710908124;
            shapey.init_left_weight = 52.616267270595074;
            shapey.init_right_weight = 64.63763784721536;
            shapey.reference_value = 12.823791503906254;
            shapey.verticalweight = 1;
            // The weight is 0.0 with enabled true, as in shortsequences and shapex.
            shapey.weight = 0.0;
            shapey.enabled = true;
            settings.Add (shapey);

            // shapeymax repeats shapeymin's six side weights exactly, and only its weight of
            // 0.99190 differs.
            var shapeymax = new FeatureSettings ();
            shapeymax.id = "shapeymax";
            shapeymax.bad_left_weight = 39.180311132706855;
            shapeymax.bad_right_weight = 459.2919144398763;
            shapeymax.good_right_weight = 359.3277952926563;
            shapeymax.good_left_weight = 38.25982905599685;
            shapeymax.init_left_weight = 39.15154606780967;
            shapeymax.init_right_weight = 456.1680357165257;
            shapeymax.verticalweight = 1;
            shapeymax.weight = 0.9918984270245507;
            shapeymax.enabled = true;
            settings.Add (shapeymax);

            var shapeyvar = new FeatureSettings ();
            shapeyvar.id = "shapeyvar";
            shapeyvar.bad_left_weight = 39.180311132706855;
            shapeyvar.bad_right_weight = 459.2919144398763;
            shapeyvar.good_right_weight = 359.3277952926563;
            shapeyvar.good_left_weight = 38.25982905599685;
            shapeyvar.init_left_weight = 39.15154606780967;
            shapeyvar.init_right_weight = 456.1680357165257;
            shapeyvar.verticalweight = 1;
            shapeyvar.weight = 0.993907136645164;
            shapeyvar.enabled = true;
            settings.Add (shapeyvar);

            // The y group is ordered min, plain, max, var, while the x group starts here with
            // plain, then max, min, var. Any code that finds these entries by list position sees
            // the two groups in different orders.
            var shapex = new FeatureSettings ();
            shapex.id = "shapex";
            shapex.bad_left_weight = 60.06788626395952;
            shapex.bad_right_weight = 25.593493165747603;
            shapex.good_right_weight = 13.228584655591934;
            shapex.good_left_weight = 9.39687710908124;
            shapex.init_left_weight = 42.64972686697012;
            shapex.init_right_weight = 15.933408392188483;
            shapex.reference_value = 25.647583007812493;
            shapex.verticalweight = 1;
            // The weight is 0.0 even though reference_value is set to 25.65 above, so the entry is
            // built with a reference but zero weight.
            shapex.weight = 0.0;
            shapex.enabled = true;
            settings.Add (shapex);

            var shapexmax = new FeatureSettings ();
            shapexmax.id = "shapexmax";
            shapexmax.bad_left_weight = 39.180311132706855;
            shapexmax.bad_right_weight = 459.2919144398763;
            shapexmax.good_right_weight = 359.3277952926563;
            shapexmax.good_left_weight = 38.25982905599685;
            shapexmax.init_left_weight = 39.15154606780967;
            shapexmax.init_right_weight = 456.1680357165257;
            shapexmax.verticalweight = 1;
            shapexmax.weight = 0.992501375313815;
            shapexmax.enabled = true;
            settings.Add (shapexmax);

            var shapexmin = new FeatureSettings ();
            shapexmin.id = "shapexmin";
            shapexmin.bad_left_weight = 39.180311132706855;
            shapexmin.bad_right_weight = 459.2919144398763;
            shapexmin.good_right_weight = 359.3277952926563;
            shapexmin.good_left_weight = 38.25982905599685;
            shapexmin.init_left_weight = 39.15154606780967;
            shapexmin.init_right_weight = 456.1680357165257;
            shapexmin.verticalweight = 1;
            shapexmin.weight = 0.9948808513989845;
            shapexmin.enabled = true;
            settings.Add (shapexmin);

            var shapexvar = new FeatureSettings ();
            shapexvar.id = "shapexvar";
            shapexvar.bad_left_weight = 39.180311132706855;
            shapexvar.bad_right_weight = 459.2919144398763;
            shapexvar.good_right_weight = 359.3277952926563;
            shapexvar.good_left_weight = 38.25982905599685;
            shapexvar.init_left_weight = 39.15154606780967;
            shapexvar.init_right_weight = 456.1680357165257;
            shapexvar.verticalweight = 1;
            shapexvar.weight = 0.9923624962132803;
            shapexvar.enabled = true;
            settings.Add (shapexvar);

            // gyroscope and the three gy entries after it form the only group in which every entry
            // sets reference_value: 14747.96, 38852.32, 6247.46 and 4023.64 in list order.
            var gyroscope = new FeatureSettings ();
            gyroscope.id = FEATURE_GYROSCOPE;
            gyroscope.bad_left_weight = 25447.661384582523;
            gyroscope.bad_right_weight = 50918.54834982789;
            gyroscope.good_right_weight = 2948.544514408818;
            gyroscope.good_left_weight = 942.50597720676;
            gyroscope.init_left_weight = 7834.580935531192;
            gyroscope.init_right_weight = 22436.35857254782;
            gyroscope.reference_value = 14747.957551562826;
            gyroscope.verticalweight = 1;
            gyroscope.weight = 0.992879219648071;
            gyroscope.enabled = true;
            settings.Add (gyroscope);

            // gymax and gymin carry lower weights (0.7202 and 0.8398) than gyroscope and gyvar
            // (0.9929 and 0.9949), so the four gyroscope entries are not weighted alike.
            var gymax = new FeatureSettings ();
            gymax.id = "gymax";
            gymax.bad_left_weight = 29700.462672649282;
            gymax.bad_right_weight = 38060.950686954355;
            gymax.good_right_weight = 10527.496998519287;
            gymax.good_left_weight = 1895.7742131478267;
            gymax.init_left_weight = 23618.187072133336;
            gymax.init_right_weight = 33758.848548136375;
            gymax.reference_value = 38852.32163438598;
            gymax.verticalweight = 1;
            gymax.weight = 0.7201959240582974;
            gymax.enabled = true;
            settings.Add (gymax);

            var gyvar = new FeatureSettings ();
            gyvar.id = "gyvar";
            gyvar.bad_left_weight = 838.6367519970705;
            gyvar.bad_right_weight = 9428.836603628173;
            gyvar.good_right_weight = 4475.063937763916;
            gyvar.good_left_weight = 528.0305475537111;
            gyvar.init_left_weight = 828.9303081082155;
            gyvar.init_right_weight = 6487.53408327127;
            gyvar.reference_value = 6247.45606333217;
            gyvar.verticalweight = 1;
            gyvar.weight = 0.9948906628720052;
            gyvar.enabled = true;
            settings.Add (gyvar);

            // gymin is the last block, so an entry appended after it would land at index 26.
            var gymin = new FeatureSettings ();
            gymin.id = "gymin";
            gymin.bad_left_weight = 23746.75057518269;
            gymin.bad_right_weight = 22448.540769225325;
            gymin.good_right_weight = 14985.918751076613;
            gymin.good_left_weight = 10793.977534173951;
            gymin.init_left_weight = 17675.138212209844;
            gymin.init_right_weight = 21748.919955023888;
            gymin.reference_value = 4023.6366220107757;
            gymin.verticalweight = 1;
            gymin.weight = 0.8397518868503765;
            gymin.enabled = true;
            settings.Add (gymin);

            // The list is returned holding the 26 entries in block order. It is a new list object
            // on every call.
            return settings;
        }
    }
}
