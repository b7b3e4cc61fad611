/*
 * Builds preset lists of FeatureSettings rows for gesture measurements, chosen by an integer
 * strictness level. The single static method creates one fresh list, then takes one of three
 * branches, and each branch constructs rows one at a time and appends them in a fixed order. Level
 * 0 appends 16 rows whose values differ between left and right and between the good, bad and init
 * bands. Levels 1 and 2 each append 17 rows in which left equals right, init equals good, and bad
 * is three times good. Calls share no state and need no particular call order.
 */
using System;
using System.Collections.Generic;

namespace JalneTec
{
    /// <summary>
    /// Holds one preset row per measurement. Every call to GetAndroidGestureMode builds new
    /// instances, so a caller can change a row without touching the presets or another caller's
    /// list.
    /// </summary>
    partial class FeatureSettings
    {
        /// <summary>
        /// Builds the preset list for a strictness level. 0 gives the broad sensor set of 16 rows.
        /// 1 and 2 each give the same 16 anti-mimicry rows, in the same order and with the same
        /// values. Any other value, including negatives, matches no branch and returns an empty
        /// list, not null. Rows are appended in a fixed order, so code that reads them by position
        /// depends on that order.
        /// </summary>
        internal static List<FeatureSettings> GetAndroidGestureMode(int aggro)
        {
            // The list is created before the level check, so every path returns the same non-null
            // list, including a level that matches nothing. Rows are only appended, never removed
            // or reordered, so a row's position always equals the order in which it was built.
            List<FeatureSettings> result = new List<FeatureSettings>();

            // Broad set. Each row has its own left/right values for the good, bad and init bands,
            // and a separate weight. Only "enabled" is left unassigned, so it keeps the
            // constructor's true.
            if (aggro == 0)
            {
                // One local variable is reused for all 16 rows of this level. Each row starts with
                // a new FeatureSettings, gets its fields, and is added before the variable moves
                // to the next new object. An assignment placed after the next new would therefore
                // change the following row, not this one.
                FeatureSettings setting = new FeatureSettings();
                // The first seven rows take their id from the class's FEATURE_ constants, while
                // later rows such as "exitangle" and "prmax" use string literals. Code that looks
                // rows up by id must match whichever form each row uses.
                setting.id = FEATURE_PRESSURE;
                setting.bad_left_weight = 4878.885791179077;
                setting.bad_right_weight = 7615.5132813426135;
                setting.good_right_weight = 7337.118219614219;
                // The good sides of this row are far apart: about 1862 on the left against about
                // 7337 on the right. Init is just as uneven, about 2673 against about 7517, so the
                // two sides of a measurement are not treated alike.
                setting.good_left_weight = 1861.8076018786658;
                setting.init_left_weight = 2672.9836308263757;
                setting.init_right_weight = 7516.795690866907;
                // verticalweight is 1.0 on every row of every level, so changing it here makes
                // this row the only one that differs.
                setting.verticalweight = 1.0;
                // Weights in this set are not normalised. They range from about 0.02 (gyroscope)
                // to about 0.99 (pressure), and their sum is well above 1.
                setting.weight = 0.9901304280476337;
                result.Add(setting);
                
                setting = new FeatureSettings();
                // Quota row for the broad set. Its weight of about 0.0245 is about forty times
                // smaller than the pressure row's 0.99.
                setting.id = FEATURE_QUOTA;
                setting.bad_left_weight = 9074.785524169194;
                setting.bad_right_weight = 10751.350889315558;
                setting.good_right_weight = 3791.5029323354447;
                setting.good_left_weight = 4784.541250522166;
                setting.init_left_weight = 7921.304210541186;
                // On the right, init (about 3729) sits just under good (about 3792). On the left,
                // init (about 7921) lies between good (about 4785) and bad (about 9075). So init
                // is not kept between good and bad on every side.
                setting.init_right_weight = 3729.4466748315067;
                setting.verticalweight = 1.0;
                setting.weight = 0.024450720409526075;
                result.Add(setting);

                setting = new FeatureSettings();
                // The angle values on the left are exact binary fractions: bad_left is 30644.53125
                // and good_left is 22769.53125, exactly 7875 apart.
                setting.id = FEATURE_ANGLE;
                setting.bad_left_weight = 30644.53125;
                // On the right side bad (about 19031.3) is slightly below good (about 19124.9),
                // the reverse of the left side, so the code keeps no rule that bad must exceed
                // good. The two right-hand values add to exactly 38156.25.
                setting.bad_right_weight = 19031.314300411523;
                setting.good_right_weight = 19124.935699588477;
                setting.good_left_weight = 22769.53125;
                setting.init_left_weight = 24886.815200617282;
                setting.init_right_weight = 19030.4795417083;
                setting.verticalweight = 1.0;
                setting.weight = 0.032730008226740395;
                result.Add(setting);

                setting = new FeatureSettings();
                // Exit-angle row, with a literal id. Its weight of about 0.62 is the second
                // largest among the first seven rows, behind only the pressure row.
                setting.id = "exitangle";
                setting.bad_left_weight = 56282.5072832638;
                setting.bad_right_weight = 39480.81853600635;
                setting.good_right_weight = 38045.147055070556;
                // Init nearly equals good on each side: init_left about 55345.17 against good_left
                // about 55353.46, and init_right about 38032.35 against good_right about 38045.15.
                setting.good_left_weight = 55353.45527537393;
                setting.init_left_weight = 55345.171546908525;
                setting.init_right_weight = 38032.346143374976;
                setting.verticalweight = 1.0;
                setting.weight = 0.6189771215016496;
                result.Add(setting);

                setting = new FeatureSettings();
                // Sequence values sit near a thousand, far below the angle rows' tens of
                // thousands. Each row's numbers belong to its own measurement and cannot be copied
                // to another row as they stand.
                setting.id = FEATURE_SEQUENCE;
                setting.bad_left_weight = 1013.1687242798353;
                setting.bad_right_weight = 949.2116716625175;
                // good_right (about 384) is well under half of good_left (about 988), so this
                // row's good value on the right is much smaller than on the left.
                setting.good_right_weight = 383.7795728970855;
                // good_left is exactly 25 below bad_left: 1013.1687242798353 minus 25 gives
                // 988.1687242798353.
                setting.good_left_weight = 988.1687242798353;
                setting.init_left_weight = 1013.3916323731137;
                setting.init_right_weight = 954.253247303087;
                setting.verticalweight = 1.0;
                setting.weight = 0.039357730513447486;
                result.Add(setting);

                setting = new FeatureSettings();
                // On the right, init (about 24507) falls just under good (about 24545). On the
                // left, init (about 22311) lies between good (about 20833) and bad (about 27226).
                setting.id = FEATURE_ACCELEROMETER;
                setting.bad_left_weight = 27226.143657836074;
                setting.bad_right_weight = 28766.85084322184;
                setting.good_right_weight = 24544.892308784336;
                setting.good_left_weight = 20833.266396604937;
                setting.init_left_weight = 22310.906751224204;
                setting.init_right_weight = 24507.24795971185;
                setting.verticalweight = 1.0;
                setting.weight = 0.26576426605350123;
                result.Add(setting);

                setting = new FeatureSettings();
                // Gyroscope's bad values (about 44348 left, 55833 right) are roughly 3.1 and 4.0
                // times its good values (about 14081 and 13898).
                setting.id = FEATURE_GYROSCOPE;
                setting.bad_left_weight = 44347.555772569445;
                setting.bad_right_weight = 55832.78920717593;
                setting.good_right_weight = 13897.9338911394;
                setting.good_left_weight = 14081.178168402781;
                setting.init_left_weight = 18482.050632108767;
                setting.init_right_weight = 17119.267084140833;
                setting.verticalweight = 1.0;
                setting.weight = 0.02068720660828843;
                result.Add(setting);

                // "prmax", "prmin" and "prvar" share identical band values and differ only in
                // weight (about 0.17, 0.11 and 0.19). A band value edited in one of them is not
                // carried over to the other two.
                setting = new FeatureSettings();
                setting.id = "prmax";
                setting.bad_left_weight = 51142.89804778459;
                setting.bad_right_weight = 36052.225385520185;
                setting.good_right_weight = 26051.997673052967;
                setting.good_left_weight = 35795.06871647873;
                setting.init_left_weight = 50663.27838118128;
                setting.init_right_weight = 35739.71826950558;
                setting.verticalweight = 1.0;
                setting.weight = 0.17241631475372443;
                result.Add(setting);

                setting = new FeatureSettings();
                setting.id = "prmin";
                setting.bad_left_weight = 51142.89804778459;
                setting.bad_right_weight = 36052.225385520185;
                setting.good_right_weight = 26051.997673052967;
                setting.good_left_weight = 35795.06871647873;
                setting.init_left_weight = 50663.27838118128;
                setting.init_right_weight = 35739.71826950558;
                setting.verticalweight = 1.0;
                setting.weight = 0.11020669139098636;
                result.Add(setting);

                setting = new FeatureSettings();
                setting.id = "prvar";
                setting.bad_left_weight = 51142.89804778459;
                setting.bad_right_weight = 36052.225385520185;
                setting.good_right_weight = 26051.997673052967;
                setting.good_left_weight = 35795.06871647873;
                setting.init_left_weight = 50663.27838118128;
                setting.init_right_weight = 35739.71826950558;
                setting.verticalweight = 1.0;
                setting.weight = 0.1877389378992641;
                result.Add(setting);

                // Unlike the other gyroscope rows, "gyvar" uses much smaller band values, e.g.
                // good_left about 80 against about 7182 for "gymax".
                setting = new FeatureSettings();
                // gyvar's weight of about 0.9775 is slightly above gymax's 0.9770, even though its
                // band values are far smaller.
                setting.id = "gyvar";
                setting.bad_left_weight = 1883.1071181474250;
                setting.bad_right_weight = 2227.6492655060000;
                // good_right (about 405) is roughly five times good_left (about 80), and
                // init_right (about 1200) is above init_left (about 900).
                setting.good_right_weight = 404.98643359216;
                setting.good_left_weight = 79.64687710907;
                setting.init_left_weight = 900.34627470642;
                setting.init_right_weight = 1200.2564280733;
                setting.verticalweight = 1.0;
                setting.weight = 0.9774802366488502;
                result.Add(setting);

                // "gymax" and "gymin" share identical band values and differ only in weight (about
                // 0.98 and 0.43).
                setting = new FeatureSettings();
                setting.id = "gymax";
                setting.bad_left_weight = 37008.24205788784;
                setting.bad_right_weight = 42530.8902952928;
                setting.good_right_weight = 6321.98643359216;
                setting.good_left_weight = 7181.9167565899;
                // For gymax and gymin, init lies between good and bad on both sides: left 7182 <
                // 17123 < 37008, right 6322 < 18391 < 42531.
                setting.init_left_weight = 17123.11931689779;
                setting.init_right_weight = 18391.2610841895;
                setting.verticalweight = 1.0;
                setting.weight = 0.9769949601137802;
                result.Add(setting);

                setting = new FeatureSettings();
                setting.id = "gymin";
                setting.bad_left_weight = 37008.24205788784;
                setting.bad_right_weight = 42530.8902952928;
                setting.good_right_weight = 6321.98643359216;
                setting.good_left_weight = 7181.9167565899;
                setting.init_left_weight = 17123.11931689779;
                setting.init_right_weight = 18391.2610841895;
                setting.verticalweight = 1.0;
                setting.weight = 0.4271138581013741;
                result.Add(setting);

                setting = new FeatureSettings();
                // acmin's good values (about 1166 left, 745 right) are only about 3% of its bad
                // values (about 40705 and 29248). Its weight of about 0.978 is the highest of the
                // three ac rows.
                setting.id = "acmin";
                setting.bad_left_weight = 40704.63482857852;
                setting.bad_right_weight = 29248.2704192075;
                setting.good_right_weight = 745.270221663;
                setting.good_left_weight = 1165.547120393705;
                setting.init_left_weight = 24300.6578559362;
                setting.init_right_weight = 23579.27030191553;
                setting.verticalweight = 1.0;
                setting.weight = 0.977803021613977;
                result.Add(setting);

                setting = new FeatureSettings();
                // acmax keeps acmin's layout at a larger bad scale: about 53001 left and 55000
                // right, against good values near 1247 and 2000.
                setting.id = "acmax";
                setting.bad_left_weight = 53000.819047439916;
                setting.bad_right_weight = 55000.2704192075;
                // Here good_right (about 2000) is larger than good_left (about 1247), the reverse
                // of acmin, where the left good value is the larger.
                setting.good_right_weight = 2000.270036465;
                setting.good_left_weight = 1246.547120393705;
                setting.init_left_weight = 27027.90429971972;
                setting.init_right_weight = 33822.0826201899;
                setting.verticalweight = 1.0;
                setting.weight = 0.9708228394183074;
                result.Add(setting);

                // In "acvar", good_left (about 50) is below good_right (about 114), and init_right
                // (about 327) is more than twice init_left (about 156).
                setting = new FeatureSettings();
                // acvar is the last row of level 0. After its Add the list holds exactly 16 rows,
                // in the order built above.
                setting.id = "acvar";
                setting.bad_left_weight = 368.634828578520;
                setting.bad_right_weight = 754.270419207500;
                setting.good_right_weight = 114.270221663;
                setting.good_left_weight = 50.22913863216;
                setting.init_left_weight = 155.8957282811;
                setting.init_right_weight = 327.2702401828;
                setting.verticalweight = 1.0;
                setting.weight = 0.9699539653941015;
                result.Add(setting);
            }
            else if (aggro == 1)
            {
                // Every anti-mimicry row uses the same weight of 0.99 and sets enabled to true.
                // Rows here differ only in id and band size.
                FeatureSettings antiMimicry = new FeatureSettings
                {
                id = "Pressure_linearAverage",
                bad_left_weight = 0.12536558643105583,
                bad_right_weight = 0.12536558643105583,
                good_right_weight = 0.041788528810351944,
                good_left_weight = 0.041788528810351944,
                init_left_weight = 0.041788528810351944,
                init_right_weight = 0.041788528810351944,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            // The object initializer assigns its values after the constructor runs, so every
            // listed property replaces whatever the constructor set. verticalweight = 1 is an int
            // literal that C# widens to the double 1.0, the same value used in level 0. Worked
            // shape: good and init are 0.041788528810351944 on both sides, and three times that
            // gives the bad value 0.12536558643105583.
            result.Add(antiMimicry);

            // This id is the same string as FEATURE_QUOTA. Its values span a very different scale
            // from the broad set's quota row (good about 5.1 million against a few thousand), so
            // rows from different levels cannot be swapped.
            antiMimicry = new FeatureSettings
            {
                id = "quota",
                bad_left_weight = 15360932.76894733,
                bad_right_weight = 15360932.76894733,
                good_right_weight = 5120310.922982443,
                good_left_weight = 5120310.922982443,
                init_left_weight = 5120310.922982443,
                init_right_weight = 5120310.922982443,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            // Quota keeps the three-to-one shape at a much larger scale: 5120310.922982443 × 3 =
            // 15360932.76894733.
            result.Add(antiMimicry);

            // gyroRadY_linearAverage is the first of four gyroRadY or gyroRadX rows in this level.
            // They are spread through the list, not grouped, so code that reads rows by position
            // depends on this exact order.
            antiMimicry = new FeatureSettings
            {
                id = "gyroRadY_linearAverage",
                bad_left_weight = 0.3518819910308492,
                bad_right_weight = 0.3518819910308492,
                good_right_weight = 0.11729399701028308,
                good_left_weight = 0.11729399701028308,
                init_left_weight = 0.11729399701028308,
                init_right_weight = 0.11729399701028308,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // Band sizes in this level range over many orders of magnitude, from about 0.011
            // (Pressure_std) to about 163377 (velocity_X_max) for good. Each band is on the scale
            // of its own measurement.
            antiMimicry = new FeatureSettings
            {
                id = "velocity_X_Skewness",
                bad_left_weight = 159289.26338591264,
                bad_right_weight = 159289.26338591264,
                good_right_weight = 53096.42112863754,
                good_left_weight = 53096.42112863754,
                init_left_weight = 53096.42112863754,
                init_right_weight = 53096.42112863754,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            // Worked check: 53096.42112863754 × 3 gives 159289.2633859126, the bad value set here,
            // to within the last digit of double rounding.
            result.Add(antiMimicry);

            // This id is the same string as FEATURE_GYROSCOPE.
            antiMimicry = new FeatureSettings
            {
                id = "gyroscope",
                bad_left_weight = 66698.85703340957,
                bad_right_weight = 66698.85703340957,
                good_right_weight = 22232.952344469857,
                good_left_weight = 22232.952344469857,
                init_left_weight = 22232.952344469857,
                init_right_weight = 22232.952344469857,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            // Here gyroscope has good 22232.95 on both sides, against 14081 and 13898 in level 0.
            // The literal "gyroscope" is used instead of the FEATURE_GYROSCOPE constant used in
            // level 0.
            result.Add(antiMimicry);

            // gyroRadY_positive has the second-smallest bands in this level, good about 0.0229;
            // only Pressure_std (about 0.0111) is smaller.
            antiMimicry = new FeatureSettings
            {
                id = "gyroRadY_positive",
                bad_left_weight = 0.06878398441984886,
                bad_right_weight = 0.06878398441984886,
                good_right_weight = 0.022927994806616284,
                good_left_weight = 0.022927994806616284,
                init_left_weight = 0.022927994806616284,
                init_right_weight = 0.022927994806616284,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // flight has good and init about 48.2 and bad about 144.6, since 48.20255746806857 × 3
            // = 144.6076724042057.
            antiMimicry = new FeatureSettings
            {
                id = "flight",
                bad_left_weight = 144.60767240420572,
                bad_right_weight = 144.60767240420572,
                good_right_weight = 48.20255746806857,
                good_left_weight = 48.20255746806857,
                init_left_weight = 48.20255746806857,
                init_right_weight = 48.20255746806857,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // accVel_sum (good about 10.80) is about fifty times larger than accVelY_positive
            // (good about 0.217), which follows it, yet both keep the same three-to-one ratio.
            antiMimicry = new FeatureSettings
            {
                id = "accVel_sum",
                bad_left_weight = 32.39061531472257,
                bad_right_weight = 32.39061531472257,
                good_right_weight = 10.796871771574189,
                good_left_weight = 10.796871771574189,
                init_left_weight = 10.796871771574189,
                init_right_weight = 10.796871771574189,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            antiMimicry = new FeatureSettings
            {
                id = "accVelY_positive",
                bad_left_weight = 0.6517279223511907,
                bad_right_weight = 0.6517279223511907,
                good_right_weight = 0.21724264078373023,
                good_left_weight = 0.21724264078373023,
                init_left_weight = 0.21724264078373023,
                init_right_weight = 0.21724264078373023,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // velocity_Y_average (good about 22058) is close in size to the gyroscope row (about
            // 22233). Both are separate literals, so changing one leaves the other as it is.
            antiMimicry = new FeatureSettings
            {
                id = "velocity_Y_average",
                bad_left_weight = 66174.07185617744,
                bad_right_weight = 66174.07185617744,
                good_right_weight = 22058.02395205915,
                good_left_weight = 22058.02395205915,
                init_left_weight = 22058.02395205915,
                init_right_weight = 22058.02395205915,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // gyroRadX_positive's good value (about 0.0327) is about 1.4 times gyroRadY_positive's
            // (about 0.0229). Each axis has its own values.
            antiMimicry = new FeatureSettings
            {
                id = "gyroRadX_positive",
                bad_left_weight = 0.09818750038744255,
                bad_right_weight = 0.09818750038744255,
                good_right_weight = 0.03272916679581418,
                good_left_weight = 0.03272916679581418,
                init_left_weight = 0.03272916679581418,
                init_right_weight = 0.03272916679581418,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // Pressure_average (good about 0.0447) is close to Pressure_linearAverage (about
            // 0.0418), the first row of this level, but each has its own id and values.
            antiMimicry = new FeatureSettings
            {
                id = "Pressure_average",
                bad_left_weight = 0.13395565446216431,
                bad_right_weight = 0.13395565446216431,
                good_right_weight = 0.04465188482072144,
                good_left_weight = 0.04465188482072144,
                init_left_weight = 0.04465188482072144,
                init_right_weight = 0.04465188482072144,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // Largest bands in this level: good about 163377 and bad about 490132, still in the
            // three-to-one ratio.
            antiMimicry = new FeatureSettings
            {
                id = "velocity_X_max",
                bad_left_weight = 490131.9657623111,
                bad_right_weight = 490131.9657623111,
                good_right_weight = 163377.32192077037,
                good_left_weight = 163377.32192077037,
                init_left_weight = 163377.32192077037,
                init_right_weight = 163377.32192077037,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // Pressure_std has the smallest bands in this level: 0.011061986718408209 × 3 =
            // 0.033185960155224627, which matches the bad value up to rounding.
            antiMimicry = new FeatureSettings
            {
                id = "Pressure_std",
                bad_left_weight = 0.033185960155224625,
                bad_right_weight = 0.033185960155224625,
                good_right_weight = 0.011061986718408209,
                good_left_weight = 0.011061986718408209,
                init_left_weight = 0.011061986718408209,
                init_right_weight = 0.011061986718408209,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // accVelX_std has good about 0.387 and bad about 1.162, again three times good.
            antiMimicry = new FeatureSettings
            {
                id = "accVelX_std",
                bad_left_weight = 1.1616424764084954,
                bad_right_weight = 1.1616424764084954,
                good_right_weight = 0.38721415880283183,
                good_left_weight = 0.38721415880283183,
                init_left_weight = 0.38721415880283183,
                init_right_weight = 0.38721415880283183,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // gyroRadY_quadraticAverage's good value (about 0.1273) is slightly above that of
            // gyroRadY_linearAverage (about 0.1173), the third row of this level.
            antiMimicry = new FeatureSettings
            {
                id = "gyroRadY_quadraticAverage",
                bad_left_weight = 0.38200053866686945,
                bad_right_weight = 0.38200053866686945,
                good_right_weight = 0.12733351288895647,
                good_left_weight = 0.12733351288895647,
                init_left_weight = 0.12733351288895647,
                init_right_weight = 0.12733351288895647,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // Same id as a broad-set row but with different bands (good 29470.09…, bad three times
            // that). Rows from the two sets are not interchangeable.
            antiMimicry = new FeatureSettings
            {
                id = "gymax",
                bad_left_weight = 88410.27216376422,
                bad_right_weight = 88410.27216376422,
                good_right_weight = 29470.09072125474,
                good_left_weight = 29470.09072125474,
                init_left_weight = 29470.09072125474,
                init_right_weight = 29470.09072125474,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            // gymax is the last of the 17 rows appended in this level, so code that reads by index
            // finds it at zero-based position 16.
            result.Add(antiMimicry);
            }
            else if (aggro == 2)
            {
                // Same three-to-one bad-to-good ratio and the same left-equals-right,
                // good-equals-init shape as level 1.
                FeatureSettings antiMimicry = new FeatureSettings
                {
                id = "Pressure_linearAverage",
                bad_left_weight = 0.12536558643105583,
                bad_right_weight = 0.12536558643105583,
                good_right_weight = 0.041788528810351944,
                good_left_weight = 0.041788528810351944,
                init_left_weight = 0.041788528810351944,
                init_right_weight = 0.041788528810351944,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            // Level 2 builds its own new instances, and none are shared with level 1. A value
            // edited here leaves level 1 unchanged, so the two levels stay equal only while both
            // are edited together.
            result.Add(antiMimicry);

            // Quota matches level 1 exactly: good and init are 5120310.922982443 and bad is
            // 15360932.76894733 on both sides.
            antiMimicry = new FeatureSettings
            {
                id = "quota",
                bad_left_weight = 15360932.76894733,
                bad_right_weight = 15360932.76894733,
                good_right_weight = 5120310.922982443,
                good_left_weight = 5120310.922982443,
                init_left_weight = 5120310.922982443,
                init_right_weight = 5120310.922982443,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // The rows come in the same order as in level 1, so an index names the same id in both
            // levels. For example, index 2 is gyroRadY_linearAverage in each.
            antiMimicry = new FeatureSettings
            {
                id = "gyroRadY_linearAverage",
                bad_left_weight = 0.3518819910308492,
                bad_right_weight = 0.3518819910308492,
                good_right_weight = 0.11729399701028308,
                good_left_weight = 0.11729399701028308,
                init_left_weight = 0.11729399701028308,
                init_right_weight = 0.11729399701028308,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // velocity_X_Skewness keeps level 1's values here: 53096.42 good, three times that as
            // bad.
            antiMimicry = new FeatureSettings
            {
                id = "velocity_X_Skewness",
                bad_left_weight = 159289.26338591264,
                bad_right_weight = 159289.26338591264,
                good_right_weight = 53096.42112863754,
                good_left_weight = 53096.42112863754,
                init_left_weight = 53096.42112863754,
                init_right_weight = 53096.42112863754,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // The literal "gyroscope" id appears again here with level 1's value of 22232.95.
            // Level 0 uses the FEATURE_GYROSCOPE constant instead.
            antiMimicry = new FeatureSettings
            {
                id = "gyroscope",
                bad_left_weight = 66698.85703340957,
                bad_right_weight = 66698.85703340957,
                good_right_weight = 22232.952344469857,
                good_left_weight = 22232.952344469857,
                init_left_weight = 22232.952344469857,
                init_right_weight = 22232.952344469857,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            antiMimicry = new FeatureSettings
            {
                id = "gyroRadY_positive",
                bad_left_weight = 0.06878398441984886,
                bad_right_weight = 0.06878398441984886,
                good_right_weight = 0.022927994806616284,
                good_left_weight = 0.022927994806616284,
                init_left_weight = 0.022927994806616284,
                init_right_weight = 0.022927994806616284,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // flight: 48.20255746806857 for good and init, and 144.60767240420572 for bad, the
            // same as in level 1.
            antiMimicry = new FeatureSettings
            {
                id = "flight",
                bad_left_weight = 144.60767240420572,
                bad_right_weight = 144.60767240420572,
                good_right_weight = 48.20255746806857,
                good_left_weight = 48.20255746806857,
                init_left_weight = 48.20255746806857,
                init_right_weight = 48.20255746806857,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            antiMimicry = new FeatureSettings
            {
                id = "accVel_sum",
                bad_left_weight = 32.39061531472257,
                bad_right_weight = 32.39061531472257,
                good_right_weight = 10.796871771574189,
                good_left_weight = 10.796871771574189,
                init_left_weight = 10.796871771574189,
                init_right_weight = 10.796871771574189,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // accVelY_positive sits at zero-based index 8 in both level 1 and level 2, after
            // accVel_sum.
            antiMimicry = new FeatureSettings
            {
                id = "accVelY_positive",
                bad_left_weight = 0.6517279223511907,
                bad_right_weight = 0.6517279223511907,
                good_right_weight = 0.21724264078373023,
                good_left_weight = 0.21724264078373023,
                init_left_weight = 0.21724264078373023,
                init_right_weight = 0.21724264078373023,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            antiMimicry = new FeatureSettings
            {
                id = "velocity_Y_average",
                bad_left_weight = 66174.07185617744,
                bad_right_weight = 66174.07185617744,
                good_right_weight = 22058.02395205915,
                good_left_weight = 22058.02395205915,
                init_left_weight = 22058.02395205915,
                init_right_weight = 22058.02395205915,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            antiMimicry = new FeatureSettings
            {
                id = "gyroRadX_positive",
                bad_left_weight = 0.09818750038744255,
                bad_right_weight = 0.09818750038744255,
                good_right_weight = 0.03272916679581418,
                good_left_weight = 0.03272916679581418,
                init_left_weight = 0.03272916679581418,
                init_right_weight = 0.03272916679581418,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // Pressure_average again follows gyroRadX_positive, keeping the order that
            // position-based readers depend on.
            antiMimicry = new FeatureSettings
            {
                id = "Pressure_average",
                bad_left_weight = 0.13395565446216431,
                bad_right_weight = 0.13395565446216431,
                good_right_weight = 0.04465188482072144,
                good_left_weight = 0.04465188482072144,
                init_left_weight = 0.04465188482072144,
                init_right_weight = 0.04465188482072144,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // velocity_X_max again has the largest bands of the level: 163377.32 good and
            // 490131.97 bad.
            antiMimicry = new FeatureSettings
            {
                id = "velocity_X_max",
                bad_left_weight = 490131.9657623111,
                bad_right_weight = 490131.9657623111,
                good_right_weight = 163377.32192077037,
                good_left_weight = 163377.32192077037,
                init_left_weight = 163377.32192077037,
                init_right_weight = 163377.32192077037,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // Pressure_std again has the smallest bands, 0.0111 good and 0.0332 bad.
            antiMimicry = new FeatureSettings
            {
                id = "Pressure_std",
                bad_left_weight = 0.033185960155224625,
                bad_right_weight = 0.033185960155224625,
                good_right_weight = 0.011061986718408209,
                good_left_weight = 0.011061986718408209,
                init_left_weight = 0.011061986718408209,
                init_right_weight = 0.011061986718408209,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            antiMimicry = new FeatureSettings
            {
                id = "accVelX_std",
                bad_left_weight = 1.1616424764084954,
                bad_right_weight = 1.1616424764084954,
                good_right_weight = 0.38721415880283183,
                good_left_weight = 0.38721415880283183,
                init_left_weight = 0.38721415880283183,
                init_right_weight = 0.38721415880283183,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            // gyroRadY_quadraticAverage is at zero-based index 15 here, as in level 1, just before
            // gymax.
            antiMimicry = new FeatureSettings
            {
                id = "gyroRadY_quadraticAverage",
                bad_left_weight = 0.38200053866686945,
                bad_right_weight = 0.38200053866686945,
                good_right_weight = 0.12733351288895647,
                good_left_weight = 0.12733351288895647,
                init_left_weight = 0.12733351288895647,
                init_right_weight = 0.12733351288895647,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            result.Add(antiMimicry);

            antiMimicry = new FeatureSettings
            {
                id = "gymax",
                bad_left_weight = 88410.27216376422,
                bad_right_weight = 88410.27216376422,
                good_right_weight = 29470.09072125474,
                good_left_weight = 29470.09072125474,
                init_left_weight = 29470.09072125474,
                init_right_weight = 29470.09072125474,
                verticalweight = 1,
                weight = 0.99,
                enabled = true
            };
            // gymax, with good 29470.09 and bad 88410.27, is the 17th and last row of level 2.
            // After this Add the branch ends and the method returns the filled list.
            result.Add(antiMimicry);
            }

            // Empty for any unmatched level. Callers that expect rows must handle an empty list.
            return result;
        }
    }
}
