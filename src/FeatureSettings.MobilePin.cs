/*
 * Builds the list of per-feature scoring settings that the pin mode works from, picking one of two
 * fixed tables by the aggro argument. Each entry is a new FeatureSettings whose id, bad, good and
 * init weights, vertical weight, weight and enabled flag are assigned from literals, then appended
 * to the list. The value 4 selects the first table, which also sets both training limits on every
 * entry. Every other value selects the second table, which sets no training limits but, once all
 * entries are added, assigns a reference_value to each one. Nothing is cached or shared between
 * calls; each call builds fresh objects.
 */
using System.Collections.Generic;

namespace JalneTec
{
    internal partial class FeatureSettings
    {
        /// <summary>
        /// Returns settings for pin mode
        /// </summary>
        /// <param name="aggro">Aggro = 4, otherwise Mobile</param>
        internal static List<FeatureSettings> GetMobilePin(int aggro)
        {
            // A new list is created on every call, and every entry is a new object, so a caller
            // may change or reorder what it gets back without affecting any later call.
            List<FeatureSettings> fs = new List<FeatureSettings>();

            // Only the exact value 4 takes this branch; 0, negative numbers and every other value
            // fall through to the else branch. Both branches add 26 entries with the same 26 ids,
            // but in a different order, so code that looks entries up by position rather than by
            // id will see different features in the two modes.
            if (aggro == 4)
            {
                // Each entry starts from the parameterless constructor, and only the fields
                // assigned below are set. In this branch every entry sets both training limits and
                // none sets reference_value, so reference_value keeps whatever default the class
                // gives it. Here init_left_weight is exactly 0 while init_right_weight is not.
                var flight = new FeatureSettings();
                flight.id = FEATURE_KEYFLIGHT;
                flight.bad_left_weight = 417.50227340042613;
                flight.bad_right_weight = 556.6696978672348;
                flight.good_right_weight = 185.55656595574493;
                flight.good_left_weight = 11.597285372234026;
                flight.init_left_weight = 0;
                flight.init_right_weight = 2.8993213430584404;
                flight.left_training_limit = 100.11719012748934;
                flight.right_training_limit = 98.66752945596009;
                flight.verticalweight = 1;
                // Many weights in this branch are 0.99 times a fraction whose denominator is a
                // power of two. For example, 0.2475 = 0.99/4, 0.12375 = 0.99/8, 0.061875 =
                // 0.99/16, 0.0309375 = 0.99/32 and 0.01546875 = 0.99/64. Keeping that scale makes
                // the weights easy to compare with each other.
                flight.weight = 0.99;
                flight.enabled = true;
                fs.Add(flight);


                var keypress = new FeatureSettings();
                // Five ids come from constants (key flight, pressure, accelerometer, gyroscope,
                // sequence); the rest are string literals. A change to one of those constants
                // therefore renames only those five entries in both branches, and the literal ids
                // have to be edited by hand in both places.
                keypress.id = "keypress";
                keypress.bad_left_weight = 88.09061549252968;
                keypress.bad_right_weight = 88.09061549252968;
                keypress.good_right_weight = 0;
                keypress.good_left_weight = 0;
                keypress.init_left_weight = 45.421723613335615;
                // This value is about 3.6e-15, not an exact zero, so a comparison for exactly 0 on
                // this field will not match even though it is numerically negligible.
                keypress.init_right_weight = 3.552713678800501E-15;
                keypress.left_training_limit = 20.93657572802189;
                keypress.right_training_limit = 20.717926332471578;
                keypress.verticalweight = 1;
                // 0.804375 equals 0.99 × 13/16, which follows the same power-of-two scaling as the
                // smaller weights in this branch.
                keypress.weight = 0.804375;
                keypress.enabled = true;
                fs.Add(keypress);


                var pressure = new FeatureSettings();
                pressure.id = FEATURE_PRESSURE;
                // The pressure entry is symmetric. Left and right share each value, and each good
                // weight is half the bad weight: 76128.13 / 2 ≈ 38064.07.
                pressure.bad_left_weight = 76128.13015979031;
                pressure.bad_right_weight = 76128.13015979031;
                pressure.good_right_weight = 38064.065079895154;
                pressure.good_left_weight = 38064.065079895154;
                pressure.init_left_weight = 14472.274743918464;
                pressure.init_right_weight = 14769.65025235514;
                pressure.left_training_limit = 13493.413695314399;
                pressure.right_training_limit = 13902.305019414829;
                pressure.verticalweight = 1;
                pressure.weight = 0.34945312500000003;
                pressure.enabled = true;
                fs.Add(pressure);


                var prmax = new FeatureSettings();
                prmax.id = "prmax";
                prmax.bad_left_weight = 33629.62565199954;
                prmax.bad_right_weight = 33629.62565199954;
                // The parentheses around these literals have no effect on the value.
                // good_left_weight is bad/2 (33629.63 / 2 ≈ 16814.81), and good_right_weight is
                // bad/3 (33629.63 / 3 ≈ 11209.88).
                prmax.good_right_weight = (11209.87521733318);
                prmax.good_left_weight = (16814.81282599977);
                prmax.init_left_weight = 15063.26982329146;
                // init_right_weight and both training limits are the same literal, 22419.75. That
                // is twice good_right_weight: 2 × 11209.88 ≈ 22419.75.
                prmax.init_right_weight = 22419.75043466636;
                prmax.left_training_limit = 22419.75043466636;
                prmax.right_training_limit = 22419.75043466636;
                prmax.verticalweight = 1;
                prmax.weight = 0.01546875;
                prmax.enabled = true;
                fs.Add(prmax);


                var prmin = new FeatureSettings();
                prmin.id = "prmin";
                // prmin uses the same split as prmax. good_left_weight is bad/2 (37534.47 / 2 ≈
                // 18767.23), and good_right_weight is bad/3 (≈ 12511.49).
                prmin.bad_left_weight = 37534.468073110715;
                prmin.bad_right_weight = 37534.468073110715;
                prmin.good_right_weight = 12511.489357703571;
                prmin.good_left_weight = 18767.234036555357;
                prmin.init_left_weight = 16812.313824414174;
                prmin.init_right_weight = 14075.425527416515;
                // left_training_limit and init_right_weight agree except in the last printed
                // digits. right_training_limit is twice good_right_weight: 2 × 12511.49 ≈
                // 25022.98.
                prmin.left_training_limit = 14075.425527416519;
                prmin.right_training_limit = 25022.978715407142;
                prmin.verticalweight = 1;
                prmin.weight = 0.0309375;
                prmin.enabled = true;
                fs.Add(prmin);


                var prvar = new FeatureSettings();
                prvar.id = "prvar";
                prvar.bad_left_weight = 1225.875899858664;
                prvar.bad_right_weight = 1225.875899858664;
                // For prvar the good weights are bad/6 on the right (1225.88 / 6 ≈ 204.31) and
                // bad/3 on the left (≈ 408.63). right_training_limit is twice the left good
                // weight: 2 × 408.63 ≈ 817.25.
                prvar.good_right_weight = 204.31264997644396;
                prvar.good_left_weight = 408.625299952888;
                prvar.init_left_weight = 612.9379499293319;
                prvar.init_right_weight = 370.31667808230463;
                prvar.left_training_limit = 434.1643811999436;
                prvar.right_training_limit = 817.250599905776;
                prvar.verticalweight = 1;
                prvar.weight = 0.01546875;
                prvar.enabled = true;
                fs.Add(prvar);


                var accelerometer = new FeatureSettings();
                accelerometer.id = FEATURE_ACCELEROMETER;
                // The accelerometer entry is strongly asymmetric, unlike most entries in this
                // branch. bad_left is about four times bad_right, good_right and init_left are
                // both 0, and init_right is the largest of its init values.
                accelerometer.bad_left_weight = 140001.082723962;
                accelerometer.bad_right_weight = 35376.25015119645;
                accelerometer.good_right_weight = 0;
                accelerometer.good_left_weight = 23333.513787327;
                accelerometer.init_left_weight = 0;
                accelerometer.init_right_weight = 76610.08954844247;
                accelerometer.left_training_limit = 24438.665563386923;
                accelerometer.right_training_limit = 24814.645033592875;
                accelerometer.verticalweight = 1;
                accelerometer.weight = 0.98328125;
                accelerometer.enabled = true;
                fs.Add(accelerometer);


                var acmax = new FeatureSettings();
                acmax.id = "acmax";
                acmax.bad_left_weight = 229369.09124021174;
                acmax.bad_right_weight = 222622.94149785256;
                acmax.good_right_weight = 26984.59896943669;
                acmax.good_left_weight = 26984.59896943669;
                acmax.init_left_weight = 215876.79175549344;
                acmax.init_right_weight = 215876.79175549344;
                acmax.left_training_limit = 111311.47074892628;
                acmax.right_training_limit = 134922.99484718338;
                acmax.verticalweight = 1;
                acmax.weight = 0.0309375;
                acmax.enabled = true;
                fs.Add(acmax);


                var acmin = new FeatureSettings();
                acmin.id = "acmin";
                // acmin follows a pattern repeated for gymin, shapexmax, shapexmin, shapeymax and
                // sequence in this branch. Left and right are equal, the good weight is bad/3, and
                // both init values and both training limits are twice the good weight. Worked:
                // 63467.83 × 3 ≈ 190403.49, and 63467.83 × 2 ≈ 126935.66.
                acmin.bad_left_weight = 190403.48872171197;
                acmin.bad_right_weight = 190403.48872171197;
                acmin.good_right_weight = 63467.82957390399;
                acmin.good_left_weight = 63467.82957390399;
                acmin.init_left_weight = 126935.65914780798;
                acmin.init_right_weight = 126935.65914780798;
                acmin.left_training_limit = 126935.65914780798;
                acmin.right_training_limit = 126935.65914780798;
                acmin.verticalweight = 1;
                // 0.2475 is 0.99/4, the largest of the power-of-two-scaled weights here.
                acmin.weight = 0.2475;
                acmin.enabled = true;
                fs.Add(acmin);

                var acvar = new FeatureSettings();
                acvar.id = "acvar";
                // In acvar, good_right_weight is half of good_left_weight (12806.80 / 2 ≈
                // 6403.40). right_training_limit is ten times good_left_weight (≈ 128068.04),
                // which makes it much larger than left_training_limit.
                acvar.bad_left_weight = 108857.83541336108;
                acvar.bad_right_weight = 105656.13437179165;
                acvar.good_right_weight = 6403.402083138893;
                acvar.good_left_weight = 12806.80416627778;
                acvar.init_left_weight = 60432.10715962325;
                acvar.init_right_weight = 77641.25025805901;
                acvar.left_training_limit = 52828.067185895816;
                acvar.right_training_limit = 128068.04166277774;
                acvar.verticalweight = 1;
                acvar.weight = 0.007734375;
                acvar.enabled = true;
                fs.Add(acvar);


                var gyroscope = new FeatureSettings();
                gyroscope.id = FEATURE_GYROSCOPE;
                // The gyroscope good weights are in a 2:1 ratio (8577.18 × 2 ≈ 17154.35).
                // init_right_weight is twice good_left_weight again (≈ 34308.70).
                gyroscope.bad_left_weight = 51463.05133275565;
                gyroscope.bad_right_weight = 36452.994694035246;
                gyroscope.good_right_weight = 8577.175222125941;
                gyroscope.good_left_weight = 17154.350444251882;
                gyroscope.init_left_weight = 9649.322124891682;
                gyroscope.init_right_weight = 34308.700888503765;
                gyroscope.left_training_limit = 11056.514934771718;
                gyroscope.right_training_limit = 13669.873010263218;
                gyroscope.verticalweight = 1;
                gyroscope.weight = 0.162421875;
                gyroscope.enabled = true;
                fs.Add(gyroscope);


                var gyvar = new FeatureSettings();
                gyvar.id = "gyvar";
                // gyvar values are multiples of the shared good weight 5078.84. bad_right is 5×
                // that (≈ 25394.22) and bad_left is 6× (≈ 30473.06). Both training limits are half
                // of bad_right (≈ 12697.11).
                gyvar.bad_left_weight = 30473.061248589693;
                gyvar.bad_right_weight = 25394.217707158077;
                gyvar.good_right_weight = 5078.843541431615;
                gyvar.good_left_weight = 5078.843541431615;
                gyvar.init_left_weight = 9205.403918844802;
                gyvar.init_right_weight = 20315.37416572646;
                gyvar.left_training_limit = 12697.108853579039;
                gyvar.right_training_limit = 12697.108853579039;
                gyvar.verticalweight = 1;
                gyvar.weight = 0.011601562499999999;
                gyvar.enabled = true;
                fs.Add(gyvar);


                var gymax = new FeatureSettings();
                gymax.id = "gymax";
                // gymax values are multiples of good_left_weight 8675.64. good_right is 2×,
                // init_left and init_right are 8× (≈ 69405.14), bad_left is 9× (≈ 78080.79) and
                // bad_right is 10× (≈ 86756.43). Both limits are bad_left/2 (≈ 39040.39).
                gymax.bad_left_weight = 78080.7857707162;
                gymax.bad_right_weight = 86756.42863412912;
                gymax.good_right_weight = 17351.285726825823;
                gymax.good_left_weight = 8675.642863412912;
                gymax.init_left_weight = 69405.14290730329;
                gymax.init_right_weight = 69405.14290730329;
                gymax.left_training_limit = 39040.3928853581;
                gymax.right_training_limit = 39040.3928853581;
                gymax.verticalweight = 1;
                gymax.weight = 0.061875;
                gymax.enabled = true;
                fs.Add(gymax);


                var gymin = new FeatureSettings();
                gymin.id = "gymin";
                gymin.bad_left_weight = 37578.54128879479;
                gymin.bad_right_weight = 37578.54128879479;
                gymin.good_right_weight = 12526.180429598262;
                gymin.good_left_weight = 12526.180429598262;
                gymin.init_left_weight = 25052.360859196524;
                gymin.init_right_weight = 25052.360859196524;
                gymin.left_training_limit = 25052.360859196524;
                gymin.right_training_limit = 25052.360859196524;
                gymin.verticalweight = 1;
                // 0.12375 is 0.99/8, half of acmin's 0.2475.
                gymin.weight = 0.12375;
                gymin.enabled = true;
                fs.Add(gymin);

                var xbutton = new FeatureSettings();
                xbutton.id = "xbutton";
                xbutton.bad_left_weight = 165.09802880616667;
                xbutton.bad_right_weight = 130.7026061382153;
                // As with accelerometer, one good weight is exactly 0 here. xbutton's weight of
                // 0.995 is the largest in this branch, slightly above the 0.99 used elsewhere.
                xbutton.good_right_weight = 0;
                xbutton.good_left_weight = 55.03267626872223;
                xbutton.init_left_weight = 44.71404946833682;
                xbutton.init_right_weight = 65.99621724413174;
                xbutton.left_training_limit = 39.90406457961547;
                xbutton.right_training_limit = 37.68717210297017;
                xbutton.verticalweight = 1;
                xbutton.weight = 0.995;
                xbutton.enabled = true;
                fs.Add(xbutton);


                var ybutton = new FeatureSettings();
                ybutton.id = "ybutton";
                // ybutton values are multiples of good_right_weight 17.10. good_left is 2×,
                // init_right is 2.5× (≈ 42.75), init_left is 3× (≈ 51.30), bad_right is 5× (≈
                // 85.50) and bad_left is 6× (≈ 102.60).
                ybutton.bad_left_weight = 102.59693140546531;
                ybutton.bad_right_weight = 85.49744283788776;
                ybutton.good_right_weight = 17.099488567577552;
                ybutton.good_left_weight = 34.198977135155104;
                ybutton.init_left_weight = 51.298465702732656;
                ybutton.init_right_weight = 42.74872141894388;
                ybutton.left_training_limit = 32.06154106420791;
                ybutton.right_training_limit = 28.855386957787122;
                ybutton.verticalweight = 1;
                // 0.185625 is 0.99 × 3/16. It is printed as 0.18562499999999998 because that
                // product is not exact in binary floating point.
                ybutton.weight = 0.18562499999999998;
                ybutton.enabled = true;
                fs.Add(ybutton);


                var shapex = new FeatureSettings();
                shapex.id = "shapex";
                // shapex uses the same multiples as ybutton around good_right_weight 5.54.
                // good_left is 2×, bad_right is 5× (≈ 27.68) and bad_left is 6× (≈ 33.22); its
                // init values do not follow that pattern.
                shapex.bad_left_weight = 33.21638287626243;
                shapex.bad_right_weight = 27.680319063552023;
                shapex.good_right_weight = 5.536063812710403;
                shapex.good_left_weight = 11.072127625420809;
                shapex.init_left_weight = 2.9410339005023984;
                shapex.init_right_weight = 1.7300199414719966;
                shapex.left_training_limit = 11.418131613715211;
                shapex.right_training_limit = 12.456143578598413;
                shapex.verticalweight = 1;
                shapex.weight = 0.0812109375;
                shapex.enabled = true;
                fs.Add(shapex);


                var shapexvar = new FeatureSettings();
                shapexvar.id = "shapexvar";
                // In shapexvar, good_right_weight is 4× good_left_weight (143.18 × 4 ≈ 572.71).
                // init_right_weight and both training limits are 16× (≈ 2290.84).
                shapexvar.bad_left_weight = 2577.2003871546985;
                shapexvar.bad_right_weight = 2434.0225878683264;
                shapexvar.good_right_weight = 572.7111971454888;
                shapexvar.good_left_weight = 143.17779928637236;
                shapexvar.init_left_weight = 2899.3504355490363;
                shapexvar.init_right_weight = 2290.8447885819546;
                shapexvar.left_training_limit = 2290.8447885819546;
                shapexvar.right_training_limit = 2290.8447885819546;
                shapexvar.verticalweight = 1;
                // 0.0038671875 is 0.99/256.
                shapexvar.weight = 0.0038671875;
                shapexvar.enabled = true;
                fs.Add(shapexvar);

                var shapexmax = new FeatureSettings();
                shapexmax.id = "shapexmax";
                // shapexmax uses the acmin pattern: good is bad/3 (75.98 / 3 ≈ 25.33), and init
                // and limits are twice good (≈ 50.65). Its weight of 0.99 is the unscaled top
                // value.
                shapexmax.bad_left_weight = 75.97706554469437;
                shapexmax.bad_right_weight = 75.97706554469437;
                shapexmax.good_right_weight = 25.325688514898122;
                shapexmax.good_left_weight = 25.325688514898122;
                shapexmax.init_left_weight = 50.651377029796244;
                shapexmax.init_right_weight = 50.651377029796244;
                shapexmax.left_training_limit = 50.651377029796244;
                shapexmax.right_training_limit = 50.651377029796244;
                shapexmax.verticalweight = 1;
                shapexmax.weight = 0.99;
                shapexmax.enabled = true;
                fs.Add(shapexmax);

                var shapexmin = new FeatureSettings();
                shapexmin.id = "shapexmin";
                // shapexmin repeats that pattern at a much smaller scale: 3.5567 / 3 ≈ 1.1856, and
                // twice that is ≈ 2.3711.
                shapexmin.bad_left_weight = 3.556691762484741;
                shapexmin.bad_right_weight = 3.556691762484741;
                shapexmin.good_right_weight = 1.185563920828247;
                shapexmin.good_left_weight = 1.185563920828247;
                shapexmin.init_left_weight = 2.371127841656494;
                shapexmin.init_right_weight = 2.371127841656494;
                shapexmin.left_training_limit = 2.371127841656494;
                shapexmin.right_training_limit = 2.371127841656494;
                shapexmin.verticalweight = 1;
                shapexmin.weight = 0.99;
                shapexmin.enabled = true;
                fs.Add(shapexmin);


                var shapey = new FeatureSettings();
                shapey.id = "shapey";
                // shapey follows shapex's multiples around good_right_weight 5.56. good_left is
                // 2×, bad_right is 5× (≈ 27.81) and bad_left is 6× (≈ 33.38).
                shapey.bad_left_weight = 33.37580566911364;
                shapey.bad_right_weight = 27.813171390928034;
                shapey.good_right_weight = 5.562634278185605;
                shapey.good_left_weight = 11.125268556371212;
                shapey.init_left_weight = 11.47293319875781;
                shapey.init_right_weight = 1.0429939271597963;
                shapey.left_training_limit = 7.0619380484778205;
                shapey.right_training_limit = 11.820597841144414;
                shapey.verticalweight = 1;
                shapey.weight = 0.09281249999999999;
                shapey.enabled = true;
                fs.Add(shapey);


                var shapeyvar = new FeatureSettings();
                shapeyvar.id = "shapeyvar";
                // shapeyvar values are multiples of the shared good weight 573.61. bad_right is
                // 4.5× (≈ 2581.26), bad_left is 6× (≈ 3441.68), left_training_limit is 4× (≈
                // 2294.45) and right_training_limit is 5× (≈ 2868.07).
                shapeyvar.bad_left_weight = 3441.6820587262255;
                shapeyvar.bad_right_weight = 2581.2615440446693;
                shapeyvar.good_right_weight = 573.6136764543708;
                shapeyvar.good_left_weight = 573.6136764543708;
                shapeyvar.init_left_weight = 3011.471801385447;
                shapeyvar.init_right_weight = 2796.366672715058;
                shapeyvar.left_training_limit = 2294.4547058174835;
                shapeyvar.right_training_limit = 2868.0683822718543;
                shapeyvar.verticalweight = 1;
                // 0.00193359375 is 0.99/512, the smallest nonzero weight in this branch.
                shapeyvar.weight = 0.00193359375;
                shapeyvar.enabled = true;
                fs.Add(shapeyvar);

                var shapeymax = new FeatureSettings();
                shapeymax.id = "shapeymax";
                shapeymax.bad_left_weight = 63.332864288683695;
                shapeymax.bad_right_weight = 63.332864288683695;
                shapeymax.good_right_weight = 21.110954762894565;
                shapeymax.good_left_weight = 21.110954762894565;
                shapeymax.init_left_weight = 42.22190952578913;
                shapeymax.init_right_weight = 42.22190952578913;
                shapeymax.left_training_limit = 42.22190952578913;
                shapeymax.right_training_limit = 42.22190952578913;
                shapeymax.verticalweight = 1;
                shapeymax.weight = 0.99;
                shapeymax.enabled = true;
                fs.Add(shapeymax);

                var shapeymin = new FeatureSettings();
                shapeymin.id = "shapeymin";
                // shapeymin follows the acmin pattern on the left: 1.1482 × 3 ≈ 3.4445 for
                // bad_left, and 2 × 1.1482 ≈ 2.2963 for init and limits. bad_right is a little
                // lower than bad_left, so this entry is not fully symmetric.
                shapeymin.bad_left_weight = 3.4445086730916;
                shapeymin.bad_right_weight = 3.4086283744135626;
                shapeymin.good_right_weight = 1.1481695576972;
                shapeymin.good_left_weight = 1.1481695576972;
                shapeymin.init_left_weight = 2.2963391153944;
                shapeymin.init_right_weight = 2.2963391153944;
                shapeymin.left_training_limit = 2.2963391153944;
                shapeymin.right_training_limit = 2.2963391153944;
                shapeymin.verticalweight = 1;
                shapeymin.weight = 0.99;
                shapeymin.enabled = true;
                fs.Add(shapeymin);


                var shortsequences = new FeatureSettings();
                shortsequences.id = "shortsequences";
                // These values are around 1e10, several orders above any other entry, yet still
                // far within double range. They are multiples of good_left_weight 3075878515:
                // good_right is 2×, init_left is 3.75×, init_right and both limits are 4×, and
                // bad_left is 5×. bad_right is 3× good_right.
                shortsequences.bad_left_weight = 15379392575.065979;
                shortsequences.bad_right_weight = 18455271090.079174;
                shortsequences.good_right_weight = 6151757030.026391;
                shortsequences.good_left_weight = 3075878515.013195;
                shortsequences.init_left_weight = 11534544431.299482;
                shortsequences.init_right_weight = 12303514060.052782;
                shortsequences.left_training_limit = 12303514060.052782;
                shortsequences.right_training_limit = 12303514060.052782;
                shortsequences.verticalweight = 1;
                shortsequences.weight = 0.0309375;
                shortsequences.enabled = true;
                fs.Add(shortsequences);

                var sequence = new FeatureSettings();
                sequence.id = FEATURE_SEQUENCE;
                // sequence uses the acmin pattern: 133272.37 / 3 ≈ 44424.12 for the good weights,
                // and twice that, ≈ 88848.25, for init and limits.
                sequence.bad_left_weight = 133272.3718165684;
                sequence.bad_right_weight = 133272.3718165684;
                sequence.good_right_weight = 44424.12393885613;
                sequence.good_left_weight = 44424.12393885613;
                sequence.init_left_weight = 88848.24787771226;
                sequence.init_right_weight = 88848.24787771226;
                sequence.left_training_limit = 88848.24787771226;
                sequence.right_training_limit = 88848.24787771226;
                sequence.verticalweight = 1;
                sequence.weight = 0.0309375;
                sequence.enabled = true;
                // This is the last addition in this branch, which leaves 26 entries in the list.
                fs.Add(sequence);
            }
            else // mobile
            {
                // These locals are scoped to the else block, so they do not clash with the same
                // names above. No entry in this branch sets left_training_limit or
                // right_training_limit, so those keep the class defaults. Each entry here receives
                // its reference_value at the end of the block instead.
                var flight = new FeatureSettings();
                flight.id = FEATURE_KEYFLIGHT;
                flight.bad_left_weight = 99.87550166991727;
                flight.bad_right_weight = 80.89433138818103;
                flight.good_right_weight = 61.54272280867654;
                flight.good_left_weight = 0;
                flight.init_left_weight = 65.54329797088319;
                flight.init_right_weight = 68.1948382578812;
                flight.verticalweight = 1;
                // Weights in this branch do not follow the power-of-two scaling of the other
                // table. Most lie between about 0.97 and 0.995, with a few in between and three
                // that are exactly 0.
                flight.weight = 0.9929545131285479;
                flight.enabled = true;
                fs.Add(flight);


                var keypress = new FeatureSettings();
                keypress.id = "keypress";
                keypress.bad_left_weight = 21.685699345863416;
                keypress.bad_right_weight = 28.08118106333096;
                keypress.good_right_weight = 5.758187555994893;
                keypress.good_left_weight = 0;
                keypress.init_left_weight = 14.231240195722867;
                keypress.init_right_weight = 17.617277856767178;
                keypress.verticalweight = 1;
                keypress.weight = 0.9936081503493167;
                keypress.enabled = true;
                fs.Add(keypress);


                var shortsequences = new FeatureSettings();
                shortsequences.id = "shortsequences";
                shortsequences.bad_left_weight = 7735.400686859652;
                shortsequences.bad_right_weight = 13548.061310145318;
                shortsequences.good_right_weight = 9483.565831595315;
                shortsequences.good_left_weight = 4158.336785421662;
                shortsequences.init_left_weight = 7623.617439939715;
                shortsequences.init_right_weight = 13421.04582644063;
                shortsequences.verticalweight = 1;
                // A weight of exactly 0 here, as for acmin and shapexvar below. These are the same
                // three entries whose reference_value is set to 0 at the end of the block.
                shortsequences.weight = 0;
                shortsequences.enabled = true;
                fs.Add(shortsequences);


                var accelerometer = new FeatureSettings();
                accelerometer.id = FEATURE_ACCELEROMETER;
                accelerometer.bad_left_weight = 683.5650575904202;
                accelerometer.bad_right_weight = 214.50756580833473;
                accelerometer.good_right_weight = 175.32113029886432;
                accelerometer.good_left_weight = 409.11544626024676;
                accelerometer.init_left_weight = 657.8354065282166;
                accelerometer.init_right_weight = 213.28298969866378;
                accelerometer.verticalweight = 1;
                accelerometer.weight = 0.9695150918028247;
                accelerometer.enabled = true;
                fs.Add(accelerometer);


                var acmin = new FeatureSettings();
                acmin.id = "acmin";
                acmin.bad_left_weight = 72396.01611592405;
                acmin.bad_right_weight = 6407.9270120822175;
                // good_right_weight is exactly 0 while bad_left_weight (≈ 72396) is more than ten
                // times bad_right_weight (≈ 6408).
                acmin.good_right_weight = 0;
                acmin.good_left_weight = 1274.171390217019;
                acmin.init_left_weight = 56838.112582175636;
                acmin.init_right_weight = 6207.679292954648;
                acmin.verticalweight = 1;
                acmin.weight = 0;
                acmin.enabled = true;
                fs.Add(acmin);


                var acvar = new FeatureSettings();
                acvar.id = "acvar";
                acvar.bad_left_weight = 723.296227962906;
                acvar.bad_right_weight = 1260.3630117707032;
                acvar.good_right_weight = 904.1365885246096;
                acvar.good_left_weight = 318.28520557778114;
                acvar.init_left_weight = 685.3264446143005;
                acvar.init_right_weight = 1249.230936044263;
                acvar.verticalweight = 1;
                acvar.weight = 0.991656315713431;
                acvar.enabled = true;
                fs.Add(acvar);

                var acmax = new FeatureSettings();
                acmax.id = "acmax";
                acmax.bad_left_weight = 54717.66039403648;
                acmax.bad_right_weight = 10118.7197009816;
                acmax.good_right_weight = 5212.673785354158;
                acmax.good_left_weight = 13665.03357071202;
                acmax.init_left_weight = 27776.8740412298;
                acmax.init_right_weight = 9965.405766118243;
                acmax.verticalweight = 1;
                acmax.weight = 0.9933823073758219;
                acmax.enabled = true;
                fs.Add(acmax);


                var pressure = new FeatureSettings();
                pressure.id = FEATURE_PRESSURE;
                pressure.bad_left_weight = 123027.7278721875;
                pressure.bad_right_weight = 53004.792708886715;
                pressure.good_right_weight = 46637.844502261716;
                pressure.good_left_weight = 92516.4842091875;
                pressure.init_left_weight = 118260.34604984376;
                pressure.init_right_weight = 50418.21999994531;
                pressure.verticalweight = 1;
                pressure.weight = 0.9901091659062972;
                pressure.enabled = true;
                fs.Add(pressure);


                var prmax = new FeatureSettings();
                prmax.id = "prmax";
                // prmax, prvar and prmin in this branch carry identical bad and good weights, and
                // prmax and prmin also share their init values. Only prvar's init values and the
                // three weights differ. Each is a separate literal, so changing one entry does not
                // change the others.
                prmax.bad_left_weight = 72725.78304493344;
                prmax.bad_right_weight = 50115.04560617721;
                prmax.good_right_weight = 40114.817893709995;
                prmax.good_left_weight = 57377.95371362759;
                prmax.init_left_weight = 72246.16337833012;
                prmax.init_right_weight = 49802.53849016261;
                prmax.verticalweight = 1;
                prmax.weight = 0.9938260648417091;
                prmax.enabled = true;
                fs.Add(prmax);


                var prvar = new FeatureSettings();
                prvar.id = "prvar";
                prvar.bad_left_weight = 72725.78304493344;
                prvar.bad_right_weight = 50115.04560617721;
                prvar.good_right_weight = 40114.817893709995;
                prvar.good_left_weight = 57377.95371362759;
                prvar.init_left_weight = 58816.81271343752;
                prvar.init_right_weight = 40427.32500972459;
                prvar.verticalweight = 1;
                // prvar's weight of about 0.09 is far below the roughly 0.99 given to prmax and
                // prmin, despite their shared bad and good weights.
                prvar.weight = 0.090230072600525;
                prvar.enabled = true;
                fs.Add(prvar);


                var prmin = new FeatureSettings();
                prmin.id = "prmin";
                prmin.bad_left_weight = 72725.78304493344;
                prmin.bad_right_weight = 50115.04560617721;
                prmin.good_right_weight = 40114.817893709995;
                prmin.good_left_weight = 57377.95371362759;
                prmin.init_left_weight = 72246.16337833012;
                prmin.init_right_weight = 49802.53849016261;
                prmin.verticalweight = 1;
                prmin.weight = 0.9919814649015966;
                prmin.enabled = true;
                fs.Add(prmin);


                var sequence = new FeatureSettings();
                sequence.id = FEATURE_SEQUENCE;
                sequence.bad_left_weight = 886.0713201044512;
                sequence.bad_right_weight = 1534.822917678683;
                sequence.good_right_weight = 1417.430041833518;
                sequence.good_left_weight = 819.4494163371992;
                sequence.init_left_weight = 850.6784337280985;
                sequence.init_right_weight = 1421.0985692036795;
                sequence.verticalweight = 1;
                sequence.weight = 0.9949767337213058;
                sequence.enabled = true;
                fs.Add(sequence);


                var xbutton = new FeatureSettings();
                xbutton.id = "xbutton";
                xbutton.bad_left_weight = 20.980577224001365;
                xbutton.bad_right_weight = 11.52234145264904;
                xbutton.good_right_weight = 8.66963489856521;
                xbutton.good_left_weight = 3.11453020063294;
                xbutton.init_left_weight = 15.955751498678996;
                xbutton.init_right_weight = 11.076606053573444;
                xbutton.verticalweight = 1;
                xbutton.weight = 0.9912433485637671;
                xbutton.enabled = true;
                fs.Add(xbutton);


                var ybutton = new FeatureSettings();
                ybutton.id = "ybutton";
                ybutton.bad_left_weight = 20.237685574315897;
                ybutton.bad_right_weight = 9.505488830080266;
                ybutton.good_right_weight = 2.414540690767136;
                ybutton.good_left_weight = 10.900968859173796;
                ybutton.init_left_weight = 17.0281892034858;
                ybutton.init_right_weight = 9.283896700726729;
                ybutton.verticalweight = 1;
                ybutton.weight = 0.9928942820992294;
                ybutton.enabled = true;
                fs.Add(ybutton);


                var shapeymin = new FeatureSettings();
                shapeymin.id = "shapeymin";
                // shapeymin, shapeymax, shapexmax and shapexmin in this branch all share the same
                // bad, good and init literals and differ only in weight. shapeyvar and shapexvar
                // share their own set in the same way.
                shapeymin.bad_left_weight = 39.61178710616466;
                shapeymin.bad_right_weight = 506.15009529013565;
                shapeymin.good_right_weight = 406.18597614291565;
                shapeymin.good_left_weight = 38.69130502945466;
                shapeymin.init_left_weight = 39.583022041267476;
                shapeymin.init_right_weight = 503.0262165667851;
                shapeymin.verticalweight = 1;
                shapeymin.weight = 0.9934968784827327;
                shapeymin.enabled = true;
                fs.Add(shapeymin);


                var shapey = new FeatureSettings();
                shapey.id = "shapey";
                shapey.bad_left_weight = 124.15180960689378;
                shapey.bad_right_weight = 525.7245144411366;
                shapey.good_right_weight = 308.74245486752665;
                shapey.good_left_weight = 76.4614480493613;
                shapey.init_left_weight = 95.83565743210887;
                shapey.init_right_weight = 356.20728039925376;
                shapey.verticalweight = 1;
                shapey.weight = 0.08435951714221125;
                shapey.enabled = true;
                fs.Add(shapey);

                var shapeymax = new FeatureSettings();
                shapeymax.id = "shapeymax";
                shapeymax.bad_left_weight = 39.61178710616466;
                shapeymax.bad_right_weight = 506.15009529013565;
                shapeymax.good_right_weight = 406.18597614291565;
                shapeymax.good_left_weight = 38.69130502945466;
                shapeymax.init_left_weight = 39.583022041267476;
                shapeymax.init_right_weight = 503.0262165667851;
                shapeymax.verticalweight = 1;
                shapeymax.weight = 0.9942066793188777;
                shapeymax.enabled = true;
                fs.Add(shapeymax);


                var shapeyvar = new FeatureSettings();
                shapeyvar.id = "shapeyvar";
                shapeyvar.bad_left_weight = 39.49672684657592;
                shapeyvar.bad_right_weight = 506.15009529013565;
                shapeyvar.good_right_weight = 406.18597614291565;
                shapeyvar.good_left_weight = 38.00094347192216;
                shapeyvar.init_left_weight = 39.26301069428626;
                shapeyvar.init_right_weight = 465.53967188657754;
                shapeyvar.verticalweight = 1;
                // shapeyvar keeps a weight of about 0.74, while shapexvar, with the same bad, good
                // and init values, has weight 0.
                shapeyvar.weight = 0.7430969233394412;
                shapeyvar.enabled = true;
                fs.Add(shapeyvar);

                var shapex = new FeatureSettings();
                shapex.id = "shapex";
                shapex.bad_left_weight = 124.15180960689378;
                shapex.bad_right_weight = 56.50576444113675;
                shapex.good_right_weight = 34.52370486752668;
                shapex.good_left_weight = 76.4614480493613;
                shapex.init_left_weight = 101.79695262680043;
                shapex.init_right_weight = 35.210644229202;
                shapex.verticalweight = 1;
                shapex.weight = 0.2826387545819374;
                shapex.enabled = true;
                fs.Add(shapex);


                var shapexmax = new FeatureSettings();
                shapexmax.id = "shapexmax";
                shapexmax.bad_left_weight = 39.61178710616466;
                shapexmax.bad_right_weight = 506.15009529013565;
                shapexmax.good_right_weight = 406.18597614291565;
                shapexmax.good_left_weight = 38.69130502945466;
                shapexmax.init_left_weight = 39.583022041267476;
                shapexmax.init_right_weight = 503.0262165667851;
                shapexmax.verticalweight = 1;
                shapexmax.weight = 0.9943768637760462;
                shapexmax.enabled = true;
                fs.Add(shapexmax);


                var shapexmin = new FeatureSettings();
                shapexmin.id = "shapexmin";
                shapexmin.bad_left_weight = 39.61178710616466;
                shapexmin.bad_right_weight = 506.15009529013565;
                shapexmin.good_right_weight = 406.18597614291565;
                shapexmin.good_left_weight = 38.69130502945466;
                shapexmin.init_left_weight = 39.583022041267476;
                shapexmin.init_right_weight = 503.0262165667851;
                shapexmin.verticalweight = 1;
                shapexmin.weight = 0.9947553872501522;
                shapexmin.enabled = true;
                fs.Add(shapexmin);


                var shapexvar = new FeatureSettings();
                shapexvar.id = "shapexvar";
                shapexvar.bad_left_weight = 39.49672684657592;
                shapexvar.bad_right_weight = 506.15009529013565;
                shapexvar.good_right_weight = 406.18597614291565;
                shapexvar.good_left_weight = 38.00094347192216;
                shapexvar.init_left_weight = 39.26301069428626;
                shapexvar.init_right_weight = 465.53967188657754;
                shapexvar.verticalweight = 1;
                // This is the third mobile entry with weight exactly 0; its reference_value below
                // is also 0.
                shapexvar.weight = 0;
                shapexvar.enabled = true;
                fs.Add(shapexvar);


                var gyroscope = new FeatureSettings();
                gyroscope.id = FEATURE_GYROSCOPE;
                gyroscope.bad_left_weight = 54665.34667799208;
                gyroscope.bad_right_weight = 64494.13871825184;
                gyroscope.good_right_weight = 31077.300888285226;
                gyroscope.good_left_weight = 3770.023908827041;
                gyroscope.init_left_weight = 40351.03714916441;
                gyroscope.init_right_weight = 57184.205442946644;
                gyroscope.verticalweight = 1;
                gyroscope.weight = 0.8500109926382284;
                gyroscope.enabled = true;
                fs.Add(gyroscope);

                var gymax = new FeatureSettings();
                gymax.id = "gymax";
                // gymax is asymmetric the other way from accelerometer: bad_right (≈ 55902) is
                // nearly three times bad_left (≈ 19748).
                gymax.bad_left_weight = 19747.648053623194;
                gymax.bad_right_weight = 55902.02132146421;
                gymax.good_right_weight = 1189.4047089673236;
                gymax.good_left_weight = 5529.341455014494;
                gymax.init_left_weight = 15748.749322764495;
                gymax.init_right_weight = 47353.17497576157;
                gymax.verticalweight = 1;
                gymax.weight = 0.9945238224597235;
                gymax.enabled = true;
                fs.Add(gymax);

                var gyvar = new FeatureSettings();
                gyvar.id = "gyvar";
                gyvar.bad_left_weight = 1710.2754132162481;
                gyvar.bad_right_weight = 11237.245091024644;
                gyvar.good_right_weight = 7859.672818844468;
                // gyvar has good_left_weight exactly 0 and a weight of about 0.59, one of the
                // lower nonzero weights in this branch.
                gyvar.good_left_weight = 0;
                gyvar.init_left_weight = 1656.8293065532403;
                gyvar.init_right_weight = 11131.695957519014;
                gyvar.verticalweight = 1;
                gyvar.weight = 0.5851721040355692;
                gyvar.enabled = true;
                fs.Add(gyvar);


                var gymin = new FeatureSettings();
                gymin.id = "gymin";
                gymin.bad_left_weight = 36069.87492669796;
                gymin.bad_right_weight = 25130.42055699752;
                gymin.good_right_weight = 21165.902609856013;
                gymin.good_left_weight = 10883.927346958733;
                gymin.init_left_weight = 17967.475103760393;
                gymin.init_right_weight = 25006.529371149347;
                gymin.verticalweight = 1;
                gymin.weight = 0.6175109943606962;
                gymin.enabled = true;
                fs.Add(gymin);

                // These assignments run after every entry has been added. Because FeatureSettings
                // is a class, the list holds references to these same objects, so setting fields
                // here changes the entries already in the list. Each of the 26 mobile entries gets
                // exactly one assignment.
                flight.reference_value = 388.47101907421023;
                keypress.reference_value = 82.76293054400986;
                pressure.reference_value = 20927.96011864674;
                prmax.reference_value = 5720.439235118343;
                prmin.reference_value = 6186.098725925099;
                xbutton.reference_value = 196.19464577834404;
                ybutton.reference_value = 104.69218010080704;
                shapex.reference_value = 7.198725932660428;
                // Zero is used for shapexvar, shortsequences and acmin, the same three entries
                // that have weight 0 in this branch.
                shapexvar.reference_value = 0;
                shapey.reference_value = 6.907109942507594;
                shapeyvar.reference_value = 336.380733771738;
                shortsequences.reference_value = 0;
                sequence.reference_value = 5195.465902626945;
                gyroscope.reference_value = 24621.923576190686;
                gyvar.reference_value = 6717.001271246849;
                gymax.reference_value = 55748.899385130084;
                gymin.reference_value = 11641.68892758682;
                accelerometer.reference_value = 65476.39451838038;
                acmax.reference_value = 177851.76015739414;
                acmin.reference_value = 0;
                acvar.reference_value = 22679.25032131708;
                shapexmax.reference_value = 13.273711854219945;
                shapexmin.reference_value = 0.4991186969584539;
                shapeymax.reference_value = 9.649535208983908;
                shapeymin.reference_value = 0.4453063777970656;
                prvar.reference_value = 187.3220905659206;

            }

            // Both branches return the same local list, filled with 26 entries that are all
            // enabled and all have verticalweight 1.
            return fs;
        }
    }
}
