/*
 * Builds and returns a new list of FeatureSettings filled with fixed per-feature numbers for one
 * mode chosen by the integer aggro. A value of 0, or any value other than 1 or 2, gives the same
 * 16 entries covering touch, motion and sensor-statistic ids; their left and right values differ
 * and their weights spread from about 0.02 to 0.99. Values 1 and 2 give the same 17 entries. In
 * each of those entries left equals right, init equals good, bad is three times good, weight is
 * 0.99 and enabled is true. Nothing is cached, so every call builds new objects that the caller
 * may change freely. Some ids come from the class's FEATURE_ constants and others are string
 * literals.
 */
using System.Collections.Generic;

namespace JalneTec
{
    internal partial class FeatureSettings
    {

        /// <summary>
        /// The result depends only on aggro and is never null or empty, because every one of the
        /// four branches appends at least 16 entries before the single return. After 0, only 1 and
        /// 2 are matched exactly. So -1, 3 or int.MaxValue all reach the last else and get the
        /// mode-0 numbers. To add a new mode, put another branch before that else; otherwise the
        /// new value quietly gets the fallback list.
        /// </summary>
        internal static List<FeatureSettings> GetMobileGestureMode(int aggro)
        {
            // The list is created on each call and filled in place, and its entries keep the order
            // of their Add calls. In mode 0, index 0 is the pressure entry and index 15 is acvar.
            // In modes 1 and 2, index 0 is Pressure_linearAverage and index 16 is gymax. No
            // reference to the list or its objects is kept here after the return.
            List<FeatureSettings> fs = new List<FeatureSettings>();

            // Mode 0 and the last else branch hold identical ids, order and numbers. A change to
            // any value in this block has to be made in the fallback block as well. Otherwise
            // callers passing 0 and callers passing, say, 5 would get different settings.
            if (aggro == 0)
            {
                // Every entry follows one pattern. It is constructed, given an id, given six
                // left/right numbers in bad, good and init pairs, given verticalweight and weight,
                // and then appended. In this branch enabled is never assigned, so it keeps
                // whatever value a new FeatureSettings starts with, unlike modes 1 and 2, which
                // set it to true.
                FeatureSettings touch_Pressure = new FeatureSettings();
                touch_Pressure.id = FEATURE_PRESSURE;
                // On the left the values rise from good 1861.81 to init 2672.98 to bad 4878.89, a
                // spread of about 3017. On the right the same order holds but the values sit close
                // together: good 7337.12, init 7516.80, bad 7615.51, a spread of only about 278.
                touch_Pressure.bad_left_weight = 4878.885791179077;
                touch_Pressure.bad_right_weight = 7615.5132813426135;
                touch_Pressure.good_right_weight = 7337.118219614219;
                touch_Pressure.good_left_weight = 1861.8076018786658;
                touch_Pressure.init_left_weight = 2672.9836308263757;
                touch_Pressure.init_right_weight = 7516.795690866907;
                // Every entry in all four branches sets verticalweight to 1. This branch writes it
                // as the double literal 1d and modes 1 and 2 write it as the integer 1, and both
                // produce the same stored value.
                touch_Pressure.verticalweight = 1d;
                // At 0.99013 this is the largest weight in the method. The other weights in this
                // branch go down to 0.02069 for the gyroscope entry, whereas modes 1 and 2 give
                // every feature a flat 0.99.
                touch_Pressure.weight = 0.9901304280476337;
                fs.Add(touch_Pressure);

                FeatureSettings touch_Quota = new FeatureSettings();
                touch_Quota.id = FEATURE_QUOTA;
                // Quota's weight, 0.02445, is about a fortieth of pressure's 0.99013. On its left
                // side the order is good 4784.54, init 7921.30, bad 9074.79. On the right,
                // init_right 3729.45 falls slightly below good_right 3791.50, so the good < init <
                // bad order seen for pressure does not hold on every side.
                touch_Quota.bad_left_weight = 9074.785524169194;
                touch_Quota.bad_right_weight = 10751.350889315558;
                touch_Quota.good_right_weight = 3791.5029323354447;
                touch_Quota.good_left_weight = 4784.541250522166;
                touch_Quota.init_left_weight = 7921.304210541186;
                touch_Quota.init_right_weight = 3729.4466748315067;
                touch_Quota.verticalweight = 1d;
                touch_Quota.weight = 0.024450720409526075;
                fs.Add(touch_Quota);

                FeatureSettings touch_Angle = new FeatureSettings();
                touch_Angle.id = FEATURE_ANGLE;
                // bad_left and good_left share the fraction .53125 and differ by exactly 7875. On
                // the right the order flips: good_right 19124.94 is about 93.62 above bad_right
                // 19031.31. The two right values add up to exactly 38156.25.
                touch_Angle.bad_left_weight = 30644.53125;
                touch_Angle.bad_right_weight = 19031.314300411523;
                touch_Angle.good_right_weight = 19124.935699588477;
                touch_Angle.good_left_weight = 22769.53125;
                touch_Angle.init_left_weight = 24886.815200617282;
                touch_Angle.init_right_weight = 19030.4795417083;
                touch_Angle.verticalweight = 1d;
                touch_Angle.weight = 0.032730008226740395;
                fs.Add(touch_Angle);

                FeatureSettings touch_ExitAngle = new FeatureSettings();
                // Unlike the entries around it, this id is a string literal rather than a FEATURE_
                // constant, so any lookup by id has to match this exact lowercase text. The
                // fallback branch repeats the same literal, and the two must stay identical for
                // mode 0 and the fallback to agree.
                touch_ExitAngle.id = "exitangle";
                touch_ExitAngle.bad_left_weight = 56282.5072832638;
                touch_ExitAngle.bad_right_weight = 39480.81853600635;
                touch_ExitAngle.good_right_weight = 38045.147055070556;
                touch_ExitAngle.good_left_weight = 55353.45527537393;
                // init_left 55345.17 is only about 8.28 below good_left 55353.46, and init_right
                // 38032.35 is about 12.80 below good_right 38045.15. Here the init values nearly
                // coincide with the good values rather than sitting between good and bad.
                touch_ExitAngle.init_left_weight = 55345.171546908525;
                touch_ExitAngle.init_right_weight = 38032.346143374976;
                touch_ExitAngle.verticalweight = 1d;
                touch_ExitAngle.weight = 0.6189771215016496;
                fs.Add(touch_ExitAngle);


                FeatureSettings touch_Sequence = new FeatureSettings();
                touch_Sequence.id = FEATURE_SEQUENCE;
                // bad_left and good_left differ by exactly 25 (1013.1687… against 988.1687…). Both
                // init values lie slightly above the matching bad values: init_left by about 0.22
                // and init_right 954.25 by about 5.04 over bad_right 949.21. good_right 383.78 is
                // far below all of them.
                touch_Sequence.bad_left_weight = 1013.1687242798353;
                touch_Sequence.bad_right_weight = 949.2116716625175;
                touch_Sequence.good_right_weight = 383.7795728970855;
                touch_Sequence.good_left_weight = 988.1687242798353;
                touch_Sequence.init_left_weight = 1013.3916323731137;
                touch_Sequence.init_right_weight = 954.253247303087;
                touch_Sequence.verticalweight = 1d;
                touch_Sequence.weight = 0.039357730513447486;
                fs.Add(touch_Sequence);


                FeatureSettings motion_Accel = new FeatureSettings();
                motion_Accel.id = FEATURE_ACCELEROMETER;
                // On the left the values rise from good 20833.27 to init 22310.91 to bad 27226.14.
                // On the right, init 24507.25 sits about 37.64 under good 24544.89, and bad is
                // 28766.85. The weight, 0.26576, is in the middle of this branch's range.
                motion_Accel.bad_left_weight = 27226.143657836074;
                motion_Accel.bad_right_weight = 28766.85084322184;
                motion_Accel.good_right_weight = 24544.892308784336;
                motion_Accel.good_left_weight = 20833.266396604937;
                motion_Accel.init_left_weight = 22310.906751224204;
                motion_Accel.init_right_weight = 24507.24795971185;
                motion_Accel.verticalweight = 1d;
                motion_Accel.weight = 0.26576426605350123;
                fs.Add(motion_Accel);


                FeatureSettings motion_Gyro = new FeatureSettings();
                motion_Gyro.id = FEATURE_GYROSCOPE;
                // Both bad values, 44347.56 and 55832.79, are about 3.1 and 4.0 times the good
                // ones, 14081.18 and 13897.93. Even so, at 0.02069 this entry has the smallest
                // weight anywhere in the method.
                motion_Gyro.bad_left_weight = 44347.555772569445;
                motion_Gyro.bad_right_weight = 55832.78920717593;
                motion_Gyro.good_right_weight = 13897.9338911394;
                motion_Gyro.good_left_weight = 14081.178168402781;
                motion_Gyro.init_left_weight = 18482.050632108767;
                motion_Gyro.init_right_weight = 17119.267084140833;
                motion_Gyro.verticalweight = 1d;
                motion_Gyro.weight = 0.02068720660828843;
                fs.Add(motion_Gyro);


                // prmax, prmin and prvar use exactly the same six numbers: bad 51142.90/36052.23,
                // good 35795.07/26052.00, init 50663.28/35739.72. They differ only in weight:
                // 0.17242, 0.11021 and 0.18774. Editing one of the three without the other two
                // makes their shared numbers diverge, in this branch and in the fallback.
                FeatureSettings feat_prmax = new FeatureSettings();
                feat_prmax.id = "prmax";
                feat_prmax.bad_left_weight = 51142.89804778459;
                feat_prmax.bad_right_weight = 36052.225385520185;
                feat_prmax.good_right_weight = 26051.997673052967;
                feat_prmax.good_left_weight = 35795.06871647873;
                feat_prmax.init_left_weight = 50663.27838118128;
                feat_prmax.init_right_weight = 35739.71826950558;
                feat_prmax.verticalweight = 1d;
                feat_prmax.weight = 0.17241631475372443;
                fs.Add(feat_prmax);

                FeatureSettings feat_prmin = new FeatureSettings();
                feat_prmin.id = "prmin";
                feat_prmin.bad_left_weight = 51142.89804778459;
                feat_prmin.bad_right_weight = 36052.225385520185;
                feat_prmin.good_right_weight = 26051.997673052967;
                feat_prmin.good_left_weight = 35795.06871647873;
                feat_prmin.init_left_weight = 50663.27838118128;
                feat_prmin.init_right_weight = 35739.71826950558;
                feat_prmin.verticalweight = 1d;
                feat_prmin.weight = 0.11020669139098636;
                fs.Add(feat_prmin);

                // prvar's weight of 0.18774 is the highest of the three pressure statistics, yet
                // it is still far below the weights of about 0.97 that the gyroscope and
                // accelerometer statistics after it carry.
                FeatureSettings feat_prvar = new FeatureSettings();
                feat_prvar.id = "prvar";
                feat_prvar.bad_left_weight = 51142.89804778459;
                feat_prvar.bad_right_weight = 36052.225385520185;
                feat_prvar.good_right_weight = 26051.997673052967;
                feat_prvar.good_left_weight = 35795.06871647873;
                feat_prvar.init_left_weight = 50663.27838118128;
                feat_prvar.init_right_weight = 35739.71826950558;
                feat_prvar.verticalweight = 1d;
                feat_prvar.weight = 0.1877389378992641;
                fs.Add(feat_prvar);

                FeatureSettings feat_gyvar = new FeatureSettings();
                feat_gyvar.id = "gyvar";
                // gyvar has the widest relative spread on the left in this branch: bad_left
                // 1883.11 is about 24 times good_left 79.65, with init_left 900.35 between them.
                // On the right the order is good 404.99, init 1200.26, bad 2227.65.
                feat_gyvar.bad_left_weight = 1883.107118147425;
                feat_gyvar.bad_right_weight = 2227.649265506;
                feat_gyvar.good_right_weight = 404.98643359216;
                feat_gyvar.good_left_weight = 79.64687710907;
                feat_gyvar.init_left_weight = 900.34627470642;
                feat_gyvar.init_right_weight = 1200.2564280733;
                feat_gyvar.verticalweight = 1d;
                feat_gyvar.weight = 0.9774802366488502;
                fs.Add(feat_gyvar);

                // gymax and gymin share the same six numbers: bad 37008.24/42530.89, good
                // 7181.92/6321.99, init 17123.12/18391.26. They differ only in weight, 0.97699
                // against 0.42711. The id "gymax" comes back in modes 1 and 2 with different,
                // symmetric numbers, so the id alone does not pin down one parameter set across
                // modes.
                FeatureSettings feat_gymax = new FeatureSettings();
                feat_gymax.id = "gymax";
                feat_gymax.bad_left_weight = 37008.24205788784;
                feat_gymax.bad_right_weight = 42530.8902952928;
                feat_gymax.good_right_weight = 6321.98643359216;
                feat_gymax.good_left_weight = 7181.9167565899;
                feat_gymax.init_left_weight = 17123.11931689779;
                feat_gymax.init_right_weight = 18391.2610841895;
                feat_gymax.verticalweight = 1d;
                feat_gymax.weight = 0.9769949601137802;
                fs.Add(feat_gymax);

                FeatureSettings feat_gymin = new FeatureSettings();
                feat_gymin.id = "gymin";
                feat_gymin.bad_left_weight = 37008.24205788784;
                feat_gymin.bad_right_weight = 42530.8902952928;
                feat_gymin.good_right_weight = 6321.98643359216;
                feat_gymin.good_left_weight = 7181.9167565899;
                feat_gymin.init_left_weight = 17123.11931689779;
                feat_gymin.init_right_weight = 18391.2610841895;
                feat_gymin.verticalweight = 1d;
                feat_gymin.weight = 0.4271138581013741;
                fs.Add(feat_gymin);

                FeatureSettings feat_acmin = new FeatureSettings();
                feat_acmin.id = "acmin";
                // For acmin the good values, 1165.55 and 745.27, are far below both init
                // (24300.66/23579.27) and bad (40704.63/29248.27). Init therefore sits much nearer
                // bad than good on both sides, unlike the pressure entry.
                feat_acmin.bad_left_weight = 40704.63482857852;
                feat_acmin.bad_right_weight = 29248.2704192075;
                feat_acmin.good_right_weight = 745.270221663;
                feat_acmin.good_left_weight = 1165.547120393705;
                feat_acmin.init_left_weight = 24300.6578559362;
                feat_acmin.init_right_weight = 23579.27030191553;
                feat_acmin.verticalweight = 1d;
                feat_acmin.weight = 0.977803021613977;
                fs.Add(feat_acmin);

                FeatureSettings feat_acmax = new FeatureSettings();
                feat_acmax.id = "acmax";
                // acmax's bad values, 53000.82 and 55000.27, are exceeded in this branch only by
                // the gyroscope's bad_right 55832.79 and exitangle's bad_left 56282.51. Its
                // good_left, 1246.55, is exactly 81 above acmin's good_left of 1165.55.
                feat_acmax.bad_left_weight = 53000.819047439916;
                feat_acmax.bad_right_weight = 55000.2704192075;
                feat_acmax.good_right_weight = 2000.270036465;
                feat_acmax.good_left_weight = 1246.547120393705;
                feat_acmax.init_left_weight = 27027.90429971972;
                feat_acmax.init_right_weight = 33822.0826201899;
                feat_acmax.verticalweight = 1d;
                feat_acmax.weight = 0.9708228394183074;
                fs.Add(feat_acmax);

                // acvar works on a much smaller scale than the two ac entries before it, with all
                // six numbers between 50.23 and 754.27. Like gyvar beside gymax and gymin, it
                // still has a weight near the top of the range, 0.96995.
                FeatureSettings feat_acvar = new FeatureSettings();
                feat_acvar.id = "acvar";
                feat_acvar.bad_left_weight = 368.63482857852;
                feat_acvar.bad_right_weight = 754.2704192075;
                feat_acvar.good_right_weight = 114.270221663;
                feat_acvar.good_left_weight = 50.22913863216;
                feat_acvar.init_left_weight = 155.8957282811;
                feat_acvar.init_right_weight = 327.2702401828;
                feat_acvar.verticalweight = 1d;
                feat_acvar.weight = 0.9699539653941015;
                // This add brings the mode-0 list to 16 entries, after which control jumps
                // straight to the return.
                fs.Add(feat_acvar);
            }
            else if (aggro == 1)
            {
                // Modes 1 and 2 use one scheme for all 17 entries. Left equals right, init equals
                // good, and bad is three times good to within double rounding; here
                // 0.041788528810351944 × 3 gives 0.12536558643105583. Every entry also gets weight
                // 0.99 and has enabled set to true explicitly.
                FeatureSettings Pressure_linearAverage = new FeatureSettings();
                Pressure_linearAverage.id = "Pressure_linearAverage";
                Pressure_linearAverage.bad_left_weight = 0.12536558643105583;
                Pressure_linearAverage.bad_right_weight = 0.12536558643105583;
                Pressure_linearAverage.good_right_weight = 0.041788528810351944;
                Pressure_linearAverage.good_left_weight = 0.041788528810351944;
                Pressure_linearAverage.init_left_weight = 0.041788528810351944;
                Pressure_linearAverage.init_right_weight = 0.041788528810351944;
                Pressure_linearAverage.verticalweight = 1;
                Pressure_linearAverage.weight = 0.99;
                Pressure_linearAverage.enabled = true;
                fs.Add(Pressure_linearAverage);

                FeatureSettings quota = new FeatureSettings();
                quota.id = FEATURE_QUOTA;
                // Quota has by far the largest numbers in this mode: good 5120310.92 and bad
                // 15360932.77, about 31 times velocity_X_max's. Each entry's scale follows its own
                // feature rather than a range shared across the list. FEATURE_QUOTA also appears
                // in mode 0, but with values near 3700–10800 and a weight of 0.02445.
                quota.bad_left_weight = 15360932.76894733;
                quota.bad_right_weight = 15360932.76894733;
                quota.good_right_weight = 5120310.922982443;
                quota.good_left_weight = 5120310.922982443;
                quota.init_left_weight = 5120310.922982443;
                quota.init_right_weight = 5120310.922982443;
                quota.verticalweight = 1;
                quota.weight = 0.99;
                quota.enabled = true;
                fs.Add(quota);

                FeatureSettings gyroRadY_linearAverage = new FeatureSettings();
                gyroRadY_linearAverage.id = "gyroRadY_linearAverage";
                // Three ids in this mode start with gyroRadY_: linearAverage, positive and
                // quadraticAverage. Their good values are 0.11729, 0.02293 and 0.12733, and each
                // is tripled for bad. Each of the three has its own numbers, and nothing in the
                // method links them, so changing one leaves the others unchanged.
                gyroRadY_linearAverage.bad_left_weight = 0.3518819910308492;
                gyroRadY_linearAverage.bad_right_weight = 0.3518819910308492;
                gyroRadY_linearAverage.good_right_weight = 0.11729399701028308;
                gyroRadY_linearAverage.good_left_weight = 0.11729399701028308;
                gyroRadY_linearAverage.init_left_weight = 0.11729399701028308;
                gyroRadY_linearAverage.init_right_weight = 0.11729399701028308;
                gyroRadY_linearAverage.verticalweight = 1;
                gyroRadY_linearAverage.weight = 0.99;
                gyroRadY_linearAverage.enabled = true;
                fs.Add(gyroRadY_linearAverage);

                FeatureSettings velocity_X_Skewness = new FeatureSettings();
                velocity_X_Skewness.id = "velocity_X_Skewness";
                // For velocity_X_Skewness, good is 53096.42 and bad is 159289.26, which is 3 ×
                // 53096.42. Together with velocity_Y_average (22058.02/66174.07) and
                // velocity_X_max (163377.32/490131.97), the velocity ids hold the largest numbers
                // in this mode after quota.
                velocity_X_Skewness.bad_left_weight = 159289.26338591264;
                velocity_X_Skewness.bad_right_weight = 159289.26338591264;
                velocity_X_Skewness.good_right_weight = 53096.42112863754;
                velocity_X_Skewness.good_left_weight = 53096.42112863754;
                velocity_X_Skewness.init_left_weight = 53096.42112863754;
                velocity_X_Skewness.init_right_weight = 53096.42112863754;
                velocity_X_Skewness.verticalweight = 1;
                velocity_X_Skewness.weight = 0.99;
                velocity_X_Skewness.enabled = true;
                fs.Add(velocity_X_Skewness);

                FeatureSettings gyro = new FeatureSettings();
                // FEATURE_GYROSCOPE is used in mode 0 as well, but here it has good 22232.95 and
                // bad 66698.86 on both sides. That replaces mode 0's uneven good 14081.18/13897.93
                // and bad 44347.56/55832.79, and the weight is 0.99 instead of 0.02069.
                gyro.id = FEATURE_GYROSCOPE;
                gyro.bad_left_weight = 66698.85703340957;
                gyro.bad_right_weight = 66698.85703340957;
                gyro.good_right_weight = 22232.952344469857;
                gyro.good_left_weight = 22232.952344469857;
                gyro.init_left_weight = 22232.952344469857;
                gyro.init_right_weight = 22232.952344469857;
                gyro.verticalweight = 1;
                gyro.weight = 0.99;
                gyro.enabled = true;
                fs.Add(gyro);

                FeatureSettings gyroRadY_positive = new FeatureSettings();
                gyroRadY_positive.id = "gyroRadY_positive";
                // 0.022927994806616284 × 3 is 0.06878398441984885, which differs from the bad
                // value stored here only in the last digit. That is double rounding, not a
                // separately tuned setting.
                gyroRadY_positive.bad_left_weight = 0.06878398441984886;
                gyroRadY_positive.bad_right_weight = 0.06878398441984886;
                gyroRadY_positive.good_right_weight = 0.022927994806616284;
                gyroRadY_positive.good_left_weight = 0.022927994806616284;
                gyroRadY_positive.init_left_weight = 0.022927994806616284;
                gyroRadY_positive.init_right_weight = 0.022927994806616284;
                gyroRadY_positive.verticalweight = 1;
                gyroRadY_positive.weight = 0.99;
                gyroRadY_positive.enabled = true;
                fs.Add(gyroRadY_positive);

                FeatureSettings flight = new FeatureSettings();
                flight.id = "flight";
                // flight's good value of 48.20 and bad value of 144.61 put it mid-range in this
                // mode. It is well above the below-1 pressure and gyroRad statistics and the
                // accVel_sum entry's 10.80, but far below the gyro and velocity entries, which are
                // in the tens of thousands and more.
                flight.bad_left_weight = 144.60767240420572;
                flight.bad_right_weight = 144.60767240420572;
                flight.good_right_weight = 48.20255746806857;
                flight.good_left_weight = 48.20255746806857;
                flight.init_left_weight = 48.20255746806857;
                flight.init_right_weight = 48.20255746806857;
                flight.verticalweight = 1;
                flight.weight = 0.99;
                flight.enabled = true;
                fs.Add(flight);

                FeatureSettings accVel_sum = new FeatureSettings();
                accVel_sum.id = "accVel_sum";
                // Three accVel ids appear in this mode: accVel_sum, accVelY_positive and
                // accVelX_std. Their good values are 10.79687, 0.21724 and 0.38721, and their bad
                // values of 32.39, 0.65 and 1.16 follow the threefold rule.
                accVel_sum.bad_left_weight = 32.39061531472257;
                accVel_sum.bad_right_weight = 32.39061531472257;
                accVel_sum.good_right_weight = 10.796871771574189;
                accVel_sum.good_left_weight = 10.796871771574189;
                accVel_sum.init_left_weight = 10.796871771574189;
                accVel_sum.init_right_weight = 10.796871771574189;
                accVel_sum.verticalweight = 1;
                accVel_sum.weight = 0.99;
                accVel_sum.enabled = true;
                fs.Add(accVel_sum);

                FeatureSettings accVelY_positive = new FeatureSettings();
                accVelY_positive.id = "accVelY_positive";
                accVelY_positive.bad_left_weight = 0.6517279223511907;
                accVelY_positive.bad_right_weight = 0.6517279223511907;
                accVelY_positive.good_right_weight = 0.21724264078373023;
                accVelY_positive.good_left_weight = 0.21724264078373023;
                accVelY_positive.init_left_weight = 0.21724264078373023;
                accVelY_positive.init_right_weight = 0.21724264078373023;
                accVelY_positive.verticalweight = 1;
                accVelY_positive.weight = 0.99;
                accVelY_positive.enabled = true;
                fs.Add(accVelY_positive);

                FeatureSettings velocity_Y_average = new FeatureSettings();
                velocity_Y_average.id = "velocity_Y_average";
                velocity_Y_average.bad_left_weight = 66174.07185617744;
                velocity_Y_average.bad_right_weight = 66174.07185617744;
                velocity_Y_average.good_right_weight = 22058.02395205915;
                velocity_Y_average.good_left_weight = 22058.02395205915;
                velocity_Y_average.init_left_weight = 22058.02395205915;
                velocity_Y_average.init_right_weight = 22058.02395205915;
                velocity_Y_average.verticalweight = 1;
                velocity_Y_average.weight = 0.99;
                velocity_Y_average.enabled = true;
                fs.Add(velocity_Y_average);

                FeatureSettings gyroRadX_positive = new FeatureSettings();
                gyroRadX_positive.id = "gyroRadX_positive";
                // gyroRadX_positive is the only gyroRadX id in this mode. Its good value of
                // 0.03273 is about 1.43 times gyroRadY_positive's 0.02293.
                gyroRadX_positive.bad_left_weight = 0.09818750038744255;
                gyroRadX_positive.bad_right_weight = 0.09818750038744255;
                gyroRadX_positive.good_right_weight = 0.03272916679581418;
                gyroRadX_positive.good_left_weight = 0.03272916679581418;
                gyroRadX_positive.init_left_weight = 0.03272916679581418;
                gyroRadX_positive.init_right_weight = 0.03272916679581418;
                gyroRadX_positive.verticalweight = 1;
                gyroRadX_positive.weight = 0.99;
                gyroRadX_positive.enabled = true;
                fs.Add(gyroRadX_positive);

                FeatureSettings Pressure_average = new FeatureSettings();
                Pressure_average.id = "Pressure_average";
                // Pressure_average is close to Pressure_linearAverage but separate from it: good
                // 0.04465 against 0.04179, and bad 0.13396 against 0.12537. Pressure_std, further
                // down, is smaller still at 0.01106 good, the smallest number anywhere in the
                // method.
                Pressure_average.bad_left_weight = 0.13395565446216431;
                Pressure_average.bad_right_weight = 0.13395565446216431;
                Pressure_average.good_right_weight = 0.04465188482072144;
                Pressure_average.good_left_weight = 0.04465188482072144;
                Pressure_average.init_left_weight = 0.04465188482072144;
                Pressure_average.init_right_weight = 0.04465188482072144;
                Pressure_average.verticalweight = 1;
                Pressure_average.weight = 0.99;
                Pressure_average.enabled = true;
                fs.Add(Pressure_average);

                FeatureSettings velocity_X_max = new FeatureSettings();
                velocity_X_max.id = "velocity_X_max";
                // 163377.32192077037 × 3 = 490131.9657623111. That makes this the second-largest
                // bad value in the mode, after quota's 15360932.77.
                velocity_X_max.bad_left_weight = 490131.9657623111;
                velocity_X_max.bad_right_weight = 490131.9657623111;
                velocity_X_max.good_right_weight = 163377.32192077037;
                velocity_X_max.good_left_weight = 163377.32192077037;
                velocity_X_max.init_left_weight = 163377.32192077037;
                velocity_X_max.init_right_weight = 163377.32192077037;
                velocity_X_max.verticalweight = 1;
                velocity_X_max.weight = 0.99;
                velocity_X_max.enabled = true;
                fs.Add(velocity_X_max);

                FeatureSettings Pressure_std = new FeatureSettings();
                Pressure_std.id = "Pressure_std";
                Pressure_std.bad_left_weight = 0.033185960155224625;
                Pressure_std.bad_right_weight = 0.033185960155224625;
                Pressure_std.good_right_weight = 0.011061986718408209;
                Pressure_std.good_left_weight = 0.011061986718408209;
                Pressure_std.init_left_weight = 0.011061986718408209;
                Pressure_std.init_right_weight = 0.011061986718408209;
                Pressure_std.verticalweight = 1;
                Pressure_std.weight = 0.99;
                Pressure_std.enabled = true;
                fs.Add(Pressure_std);

                FeatureSettings accVelX_std = new FeatureSettings();
                accVelX_std.id = "accVelX_std";
                accVelX_std.bad_left_weight = 1.1616424764084954;
                accVelX_std.bad_right_weight = 1.1616424764084954;
                accVelX_std.good_right_weight = 0.38721415880283183;
                accVelX_std.good_left_weight = 0.38721415880283183;
                accVelX_std.init_left_weight = 0.38721415880283183;
                accVelX_std.init_right_weight = 0.38721415880283183;
                accVelX_std.verticalweight = 1;
                accVelX_std.weight = 0.99;
                accVelX_std.enabled = true;
                fs.Add(accVelX_std);

                FeatureSettings gyroRadY_quadraticAverage = new FeatureSettings();
                gyroRadY_quadraticAverage.id = "gyroRadY_quadraticAverage";
                // 0.12733351288895647 × 3 = 0.3820005386668694, matching the stored bad value to
                // within the last digit. The result is slightly above gyroRadY_linearAverage's bad
                // value of 0.35188.
                gyroRadY_quadraticAverage.bad_left_weight = 0.38200053866686945;
                gyroRadY_quadraticAverage.bad_right_weight = 0.38200053866686945;
                gyroRadY_quadraticAverage.good_right_weight = 0.12733351288895647;
                gyroRadY_quadraticAverage.good_left_weight = 0.12733351288895647;
                gyroRadY_quadraticAverage.init_left_weight = 0.12733351288895647;
                gyroRadY_quadraticAverage.init_right_weight = 0.12733351288895647;
                gyroRadY_quadraticAverage.verticalweight = 1;
                gyroRadY_quadraticAverage.weight = 0.99;
                gyroRadY_quadraticAverage.enabled = true;
                fs.Add(gyroRadY_quadraticAverage);

                FeatureSettings gymax = new FeatureSettings();
                gymax.id = "gymax";
                // gymax ends modes 1 and 2 with good 29470.09 and bad 88410.27. These replace mode
                // 0's gymax numbers of good 7181.92/6321.99, bad 37008.24/42530.89 and weight
                // 0.97699. These modes have no gymin, gyvar, pr* or ac* entries.
                gymax.bad_left_weight = 88410.27216376422;
                gymax.bad_right_weight = 88410.27216376422;
                gymax.good_right_weight = 29470.09072125474;
                gymax.good_left_weight = 29470.09072125474;
                gymax.init_left_weight = 29470.09072125474;
                gymax.init_right_weight = 29470.09072125474;
                gymax.verticalweight = 1;
                gymax.weight = 0.99;
                gymax.enabled = true;
                // This add brings the mode-1 list to 17 entries, with gymax at index 16.
                fs.Add(gymax);
            }
            else if (aggro == 2)
            {
                // Mode 2 repeats mode 1 entry for entry, with the same ids, order and numbers, so
                // at present the two values select identical settings. Editing only this block is
                // enough to make mode 2 differ from mode 1, and editing only the mode-1 block
                // makes them differ the other way.
                FeatureSettings Pressure_linearAverage = new FeatureSettings();
                Pressure_linearAverage.id = "Pressure_linearAverage";
                Pressure_linearAverage.bad_left_weight = 0.12536558643105583;
                Pressure_linearAverage.bad_right_weight = 0.12536558643105583;
                Pressure_linearAverage.good_right_weight = 0.041788528810351944;
                Pressure_linearAverage.good_left_weight = 0.041788528810351944;
                Pressure_linearAverage.init_left_weight = 0.041788528810351944;
                Pressure_linearAverage.init_right_weight = 0.041788528810351944;
                Pressure_linearAverage.verticalweight = 1;
                Pressure_linearAverage.weight = 0.99;
                Pressure_linearAverage.enabled = true;
                fs.Add(Pressure_linearAverage);

                FeatureSettings quota = new FeatureSettings();
                // As in mode 1, this is index 1 of the returned list, and its numbers are far
                // larger than those of every other entry in this mode.
                quota.id = FEATURE_QUOTA;
                quota.bad_left_weight = 15360932.76894733;
                quota.bad_right_weight = 15360932.76894733;
                quota.good_right_weight = 5120310.922982443;
                quota.good_left_weight = 5120310.922982443;
                quota.init_left_weight = 5120310.922982443;
                quota.init_right_weight = 5120310.922982443;
                quota.verticalweight = 1;
                quota.weight = 0.99;
                quota.enabled = true;
                fs.Add(quota);

                FeatureSettings gyroRadY_linearAverage = new FeatureSettings();
                gyroRadY_linearAverage.id = "gyroRadY_linearAverage";
                gyroRadY_linearAverage.bad_left_weight = 0.3518819910308492;
                gyroRadY_linearAverage.bad_right_weight = 0.3518819910308492;
                gyroRadY_linearAverage.good_right_weight = 0.11729399701028308;
                gyroRadY_linearAverage.good_left_weight = 0.11729399701028308;
                gyroRadY_linearAverage.init_left_weight = 0.11729399701028308;
                gyroRadY_linearAverage.init_right_weight = 0.11729399701028308;
                gyroRadY_linearAverage.verticalweight = 1;
                gyroRadY_linearAverage.weight = 0.99;
                gyroRadY_linearAverage.enabled = true;
                fs.Add(gyroRadY_linearAverage);

                FeatureSettings velocity_X_Skewness = new FeatureSettings();
                velocity_X_Skewness.id = "velocity_X_Skewness";
                velocity_X_Skewness.bad_left_weight = 159289.26338591264;
                velocity_X_Skewness.bad_right_weight = 159289.26338591264;
                velocity_X_Skewness.good_right_weight = 53096.42112863754;
                velocity_X_Skewness.good_left_weight = 53096.42112863754;
                velocity_X_Skewness.init_left_weight = 53096.42112863754;
                velocity_X_Skewness.init_right_weight = 53096.42112863754;
                velocity_X_Skewness.verticalweight = 1;
                velocity_X_Skewness.weight = 0.99;
                velocity_X_Skewness.enabled = true;
                fs.Add(velocity_X_Skewness);

                FeatureSettings gyro = new FeatureSettings();
                // gyro keeps index 4 here, the same position as in mode 1, so a caller reading by
                // position sees the same feature in either mode.
                gyro.id = FEATURE_GYROSCOPE;
                gyro.bad_left_weight = 66698.85703340957;
                gyro.bad_right_weight = 66698.85703340957;
                gyro.good_right_weight = 22232.952344469857;
                gyro.good_left_weight = 22232.952344469857;
                gyro.init_left_weight = 22232.952344469857;
                gyro.init_right_weight = 22232.952344469857;
                gyro.verticalweight = 1;
                gyro.weight = 0.99;
                gyro.enabled = true;
                fs.Add(gyro);

                FeatureSettings gyroRadY_positive = new FeatureSettings();
                gyroRadY_positive.id = "gyroRadY_positive";
                gyroRadY_positive.bad_left_weight = 0.06878398441984886;
                gyroRadY_positive.bad_right_weight = 0.06878398441984886;
                gyroRadY_positive.good_right_weight = 0.022927994806616284;
                gyroRadY_positive.good_left_weight = 0.022927994806616284;
                gyroRadY_positive.init_left_weight = 0.022927994806616284;
                gyroRadY_positive.init_right_weight = 0.022927994806616284;
                gyroRadY_positive.verticalweight = 1;
                gyroRadY_positive.weight = 0.99;
                gyroRadY_positive.enabled = true;
                fs.Add(gyroRadY_positive);

                FeatureSettings flight = new FeatureSettings();
                // flight, index 6, uses the same literal id and the same 48.20/144.61 pair as in
                // mode 1.
                flight.id = "flight";
                flight.bad_left_weight = 144.60767240420572;
                flight.bad_right_weight = 144.60767240420572;
                flight.good_right_weight = 48.20255746806857;
                flight.good_left_weight = 48.20255746806857;
                flight.init_left_weight = 48.20255746806857;
                flight.init_right_weight = 48.20255746806857;
                flight.verticalweight = 1;
                flight.weight = 0.99;
                flight.enabled = true;
                fs.Add(flight);

                FeatureSettings accVel_sum = new FeatureSettings();
                accVel_sum.id = "accVel_sum";
                accVel_sum.bad_left_weight = 32.39061531472257;
                accVel_sum.bad_right_weight = 32.39061531472257;
                accVel_sum.good_right_weight = 10.796871771574189;
                accVel_sum.good_left_weight = 10.796871771574189;
                accVel_sum.init_left_weight = 10.796871771574189;
                accVel_sum.init_right_weight = 10.796871771574189;
                accVel_sum.verticalweight = 1;
                accVel_sum.weight = 0.99;
                accVel_sum.enabled = true;
                fs.Add(accVel_sum);

                FeatureSettings accVelY_positive = new FeatureSettings();
                accVelY_positive.id = "accVelY_positive";
                accVelY_positive.bad_left_weight = 0.6517279223511907;
                accVelY_positive.bad_right_weight = 0.6517279223511907;
                accVelY_positive.good_right_weight = 0.21724264078373023;
                accVelY_positive.good_left_weight = 0.21724264078373023;
                accVelY_positive.init_left_weight = 0.21724264078373023;
                accVelY_positive.init_right_weight = 0.21724264078373023;
                accVelY_positive.verticalweight = 1;
                accVelY_positive.weight = 0.99;
                accVelY_positive.enabled = true;
                fs.Add(accVelY_positive);

                FeatureSettings velocity_Y_average = new FeatureSettings();
                velocity_Y_average.id = "velocity_Y_average";
                velocity_Y_average.bad_left_weight = 66174.07185617744;
                velocity_Y_average.bad_right_weight = 66174.07185617744;
                velocity_Y_average.good_right_weight = 22058.02395205915;
                velocity_Y_average.good_left_weight = 22058.02395205915;
                velocity_Y_average.init_left_weight = 22058.02395205915;
                velocity_Y_average.init_right_weight = 22058.02395205915;
                velocity_Y_average.verticalweight = 1;
                velocity_Y_average.weight = 0.99;
                velocity_Y_average.enabled = true;
                fs.Add(velocity_Y_average);

                FeatureSettings gyroRadX_positive = new FeatureSettings();
                gyroRadX_positive.id = "gyroRadX_positive";
                gyroRadX_positive.bad_left_weight = 0.09818750038744255;
                gyroRadX_positive.bad_right_weight = 0.09818750038744255;
                gyroRadX_positive.good_right_weight = 0.03272916679581418;
                gyroRadX_positive.good_left_weight = 0.03272916679581418;
                gyroRadX_positive.init_left_weight = 0.03272916679581418;
                gyroRadX_positive.init_right_weight = 0.03272916679581418;
                gyroRadX_positive.verticalweight = 1;
                gyroRadX_positive.weight = 0.99;
                gyroRadX_positive.enabled = true;
                fs.Add(gyroRadX_positive);

                FeatureSettings Pressure_average = new FeatureSettings();
                Pressure_average.id = "Pressure_average";
                Pressure_average.bad_left_weight = 0.13395565446216431;
                Pressure_average.bad_right_weight = 0.13395565446216431;
                Pressure_average.good_right_weight = 0.04465188482072144;
                Pressure_average.good_left_weight = 0.04465188482072144;
                Pressure_average.init_left_weight = 0.04465188482072144;
                Pressure_average.init_right_weight = 0.04465188482072144;
                Pressure_average.verticalweight = 1;
                Pressure_average.weight = 0.99;
                Pressure_average.enabled = true;
                fs.Add(Pressure_average);

                FeatureSettings velocity_X_max = new FeatureSettings();
                // velocity_X_max is index 12 in both mode 1 and mode 2.
                velocity_X_max.id = "velocity_X_max";
                velocity_X_max.bad_left_weight = 490131.9657623111;
                velocity_X_max.bad_right_weight = 490131.9657623111;
                velocity_X_max.good_right_weight = 163377.32192077037;
                velocity_X_max.good_left_weight = 163377.32192077037;
                velocity_X_max.init_left_weight = 163377.32192077037;
                velocity_X_max.init_right_weight = 163377.32192077037;
                velocity_X_max.verticalweight = 1;
                velocity_X_max.weight = 0.99;
                velocity_X_max.enabled = true;
                fs.Add(velocity_X_max);

                FeatureSettings Pressure_std = new FeatureSettings();
                Pressure_std.id = "Pressure_std";
                Pressure_std.bad_left_weight = 0.033185960155224625;
                Pressure_std.bad_right_weight = 0.033185960155224625;
                Pressure_std.good_right_weight = 0.011061986718408209;
                Pressure_std.good_left_weight = 0.011061986718408209;
                Pressure_std.init_left_weight = 0.011061986718408209;
                Pressure_std.init_right_weight = 0.011061986718408209;
                Pressure_std.verticalweight = 1;
                Pressure_std.weight = 0.99;
                Pressure_std.enabled = true;
                fs.Add(Pressure_std);

                FeatureSettings accVelX_std = new FeatureSettings();
                accVelX_std.id = "accVelX_std";
                accVelX_std.bad_left_weight = 1.1616424764084954;
                accVelX_std.bad_right_weight = 1.1616424764084954;
                accVelX_std.good_right_weight = 0.38721415880283183;
                accVelX_std.good_left_weight = 0.38721415880283183;
                accVelX_std.init_left_weight = 0.38721415880283183;
                accVelX_std.init_right_weight = 0.38721415880283183;
                accVelX_std.verticalweight = 1;
                accVelX_std.weight = 0.99;
                accVelX_std.enabled = true;
                fs.Add(accVelX_std);

                FeatureSettings gyroRadY_quadraticAverage = new FeatureSettings();
                gyroRadY_quadraticAverage.id = "gyroRadY_quadraticAverage";
                gyroRadY_quadraticAverage.bad_left_weight = 0.38200053866686945;
                gyroRadY_quadraticAverage.bad_right_weight = 0.38200053866686945;
                gyroRadY_quadraticAverage.good_right_weight = 0.12733351288895647;
                gyroRadY_quadraticAverage.good_left_weight = 0.12733351288895647;
                gyroRadY_quadraticAverage.init_left_weight = 0.12733351288895647;
                gyroRadY_quadraticAverage.init_right_weight = 0.12733351288895647;
                gyroRadY_quadraticAverage.verticalweight = 1;
                gyroRadY_quadraticAverage.weight = 0.99;
                gyroRadY_quadraticAverage.enabled = true;
                fs.Add(gyroRadY_quadraticAverage);

                FeatureSettings gymax = new FeatureSettings();
                // As in mode 1, gymax is the last entry, index 16, with good 29470.09 and bad
                // 88410.27 on both sides.
                gymax.id = "gymax";
                gymax.bad_left_weight = 88410.27216376422;
                gymax.bad_right_weight = 88410.27216376422;
                gymax.good_right_weight = 29470.09072125474;
                gymax.good_left_weight = 29470.09072125474;
                gymax.init_left_weight = 29470.09072125474;
                gymax.init_right_weight = 29470.09072125474;
                gymax.verticalweight = 1;
                gymax.weight = 0.99;
                gymax.enabled = true;
                fs.Add(gymax);
            }
            else
            {
                // This fallback handles every aggro other than 0, 1 and 2 and rebuilds exactly the
                // mode-0 list: the same 16 ids in the same order with the same numbers, and with
                // enabled again left unassigned.
                FeatureSettings touch_Pressure = new FeatureSettings();
                touch_Pressure.id = FEATURE_PRESSURE;
                touch_Pressure.bad_left_weight = 4878.885791179077;
                touch_Pressure.bad_right_weight = 7615.5132813426135;
                touch_Pressure.good_right_weight = 7337.118219614219;
                touch_Pressure.good_left_weight = 1861.8076018786658;
                touch_Pressure.init_left_weight = 2672.9836308263757;
                touch_Pressure.init_right_weight = 7516.795690866907;
                touch_Pressure.verticalweight = 1d;
                touch_Pressure.weight = 0.9901304280476337;
                fs.Add(touch_Pressure);

                FeatureSettings touch_Quota = new FeatureSettings();
                touch_Quota.id = FEATURE_QUOTA;
                touch_Quota.bad_left_weight = 9074.785524169194;
                touch_Quota.bad_right_weight = 10751.350889315558;
                touch_Quota.good_right_weight = 3791.5029323354447;
                touch_Quota.good_left_weight = 4784.541250522166;
                touch_Quota.init_left_weight = 7921.304210541186;
                touch_Quota.init_right_weight = 3729.4466748315067;
                touch_Quota.verticalweight = 1d;
                touch_Quota.weight = 0.024450720409526075;
                fs.Add(touch_Quota);

                FeatureSettings touch_Angle = new FeatureSettings();
                touch_Angle.id = FEATURE_ANGLE;
                touch_Angle.bad_left_weight = 30644.53125;
                touch_Angle.bad_right_weight = 19031.314300411523;
                touch_Angle.good_right_weight = 19124.935699588477;
                touch_Angle.good_left_weight = 22769.53125;
                touch_Angle.init_left_weight = 24886.815200617282;
                touch_Angle.init_right_weight = 19030.4795417083;
                touch_Angle.verticalweight = 1d;
                touch_Angle.weight = 0.032730008226740395;
                fs.Add(touch_Angle);

                FeatureSettings touch_ExitAngle = new FeatureSettings();
                // This literal must stay spelled exactly as in the mode-0 block for the fallback
                // list to match mode 0 id for id.
                touch_ExitAngle.id = "exitangle";
                touch_ExitAngle.bad_left_weight = 56282.5072832638;
                touch_ExitAngle.bad_right_weight = 39480.81853600635;
                touch_ExitAngle.good_right_weight = 38045.147055070556;
                touch_ExitAngle.good_left_weight = 55353.45527537393;
                touch_ExitAngle.init_left_weight = 55345.171546908525;
                touch_ExitAngle.init_right_weight = 38032.346143374976;
                touch_ExitAngle.verticalweight = 1d;
                touch_ExitAngle.weight = 0.6189771215016496;
                fs.Add(touch_ExitAngle);


                FeatureSettings touch_Sequence = new FeatureSettings();
                touch_Sequence.id = FEATURE_SEQUENCE;
                touch_Sequence.bad_left_weight = 1013.1687242798353;
                touch_Sequence.bad_right_weight = 949.2116716625175;
                touch_Sequence.good_right_weight = 383.7795728970855;
                touch_Sequence.good_left_weight = 988.1687242798353;
                touch_Sequence.init_left_weight = 1013.3916323731137;
                touch_Sequence.init_right_weight = 954.253247303087;
                touch_Sequence.verticalweight = 1d;
                touch_Sequence.weight = 0.039357730513447486;
                fs.Add(touch_Sequence);


                FeatureSettings motion_Accel = new FeatureSettings();
                motion_Accel.id = FEATURE_ACCELEROMETER;
                motion_Accel.bad_left_weight = 27226.143657836074;
                motion_Accel.bad_right_weight = 28766.85084322184;
                motion_Accel.good_right_weight = 24544.892308784336;
                motion_Accel.good_left_weight = 20833.266396604937;
                motion_Accel.init_left_weight = 22310.906751224204;
                motion_Accel.init_right_weight = 24507.24795971185;
                motion_Accel.verticalweight = 1d;
                motion_Accel.weight = 0.26576426605350123;
                fs.Add(motion_Accel);


                FeatureSettings motion_Gyro = new FeatureSettings();
                motion_Gyro.id = FEATURE_GYROSCOPE;
                motion_Gyro.bad_left_weight = 44347.555772569445;
                motion_Gyro.bad_right_weight = 55832.78920717593;
                motion_Gyro.good_right_weight = 13897.9338911394;
                motion_Gyro.good_left_weight = 14081.178168402781;
                motion_Gyro.init_left_weight = 18482.050632108767;
                motion_Gyro.init_right_weight = 17119.267084140833;
                motion_Gyro.verticalweight = 1d;
                motion_Gyro.weight = 0.02068720660828843;
                fs.Add(motion_Gyro);


                // The shared numbers of prmax, prmin and prvar repeat here as well, so within this
                // branch the three again differ only in weight: 0.17242, 0.11021 and 0.18774.
                FeatureSettings feat_prmax = new FeatureSettings();
                feat_prmax.id = "prmax";
                feat_prmax.bad_left_weight = 51142.89804778459;
                feat_prmax.bad_right_weight = 36052.225385520185;
                feat_prmax.good_right_weight = 26051.997673052967;
                feat_prmax.good_left_weight = 35795.06871647873;
                feat_prmax.init_left_weight = 50663.27838118128;
                feat_prmax.init_right_weight = 35739.71826950558;
                feat_prmax.verticalweight = 1d;
                feat_prmax.weight = 0.17241631475372443;
                fs.Add(feat_prmax);

                FeatureSettings feat_prmin = new FeatureSettings();
                feat_prmin.id = "prmin";
                feat_prmin.bad_left_weight = 51142.89804778459;
                feat_prmin.bad_right_weight = 36052.225385520185;
                feat_prmin.good_right_weight = 26051.997673052967;
                feat_prmin.good_left_weight = 35795.06871647873;
                feat_prmin.init_left_weight = 50663.27838118128;
                feat_prmin.init_right_weight = 35739.71826950558;
                feat_prmin.verticalweight = 1d;
                feat_prmin.weight = 0.11020669139098636;
                fs.Add(feat_prmin);

                FeatureSettings feat_prvar = new FeatureSettings();
                feat_prvar.id = "prvar";
                feat_prvar.bad_left_weight = 51142.89804778459;
                feat_prvar.bad_right_weight = 36052.225385520185;
                feat_prvar.good_right_weight = 26051.997673052967;
                feat_prvar.good_left_weight = 35795.06871647873;
                feat_prvar.init_left_weight = 50663.27838118128;
                feat_prvar.init_right_weight = 35739.71826950558;
                feat_prvar.verticalweight = 1d;
                feat_prvar.weight = 0.1877389378992641;
                fs.Add(feat_prvar);

                FeatureSettings feat_gyvar = new FeatureSettings();
                feat_gyvar.id = "gyvar";
                feat_gyvar.bad_left_weight = 1883.107118147425;
                feat_gyvar.bad_right_weight = 2227.649265506;
                feat_gyvar.good_right_weight = 404.98643359216;
                feat_gyvar.good_left_weight = 79.64687710907;
                feat_gyvar.init_left_weight = 900.34627470642;
                feat_gyvar.init_right_weight = 1200.2564280733;
                feat_gyvar.verticalweight = 1d;
                feat_gyvar.weight = 0.9774802366488502;
                fs.Add(feat_gyvar);

                FeatureSettings feat_gymax = new FeatureSettings();
                // gymax and gymin again share all six numbers here and differ only in weight,
                // 0.97699 and 0.42711, as in mode 0.
                feat_gymax.id = "gymax";
                feat_gymax.bad_left_weight = 37008.24205788784;
                feat_gymax.bad_right_weight = 42530.8902952928;
                feat_gymax.good_right_weight = 6321.98643359216;
                feat_gymax.good_left_weight = 7181.9167565899;
                feat_gymax.init_left_weight = 17123.11931689779;
                feat_gymax.init_right_weight = 18391.2610841895;
                feat_gymax.verticalweight = 1d;
                feat_gymax.weight = 0.9769949601137802;
                fs.Add(feat_gymax);

                FeatureSettings feat_gymin = new FeatureSettings();
                feat_gymin.id = "gymin";
                feat_gymin.bad_left_weight = 37008.24205788784;
                feat_gymin.bad_right_weight = 42530.8902952928;
                feat_gymin.good_right_weight = 6321.98643359216;
                feat_gymin.good_left_weight = 7181.9167565899;
                feat_gymin.init_left_weight = 17123.11931689779;
                feat_gymin.init_right_weight = 18391.2610841895;
                feat_gymin.verticalweight = 1d;
                feat_gymin.weight = 0.4271138581013741;
                fs.Add(feat_gymin);

                FeatureSettings feat_acmin = new FeatureSettings();
                feat_acmin.id = "acmin";
                feat_acmin.bad_left_weight = 40704.63482857852;
                feat_acmin.bad_right_weight = 29248.2704192075;
                feat_acmin.good_right_weight = 745.270221663;
                feat_acmin.good_left_weight = 1165.547120393705;
                feat_acmin.init_left_weight = 24300.6578559362;
                feat_acmin.init_right_weight = 23579.27030191553;
                feat_acmin.verticalweight = 1d;
                feat_acmin.weight = 0.977803021613977;
                fs.Add(feat_acmin);

                FeatureSettings feat_acmax = new FeatureSettings();
                feat_acmax.id = "acmax";
                feat_acmax.bad_left_weight = 53000.819047439916;
                feat_acmax.bad_right_weight = 55000.2704192075;
                feat_acmax.good_right_weight = 2000.270036465;
                feat_acmax.good_left_weight = 1246.547120393705;
                feat_acmax.init_left_weight = 27027.90429971972;
                feat_acmax.init_right_weight = 33822.0826201899;
                feat_acmax.verticalweight = 1d;
                feat_acmax.weight = 0.9708228394183074;
                fs.Add(feat_acmax);

                // acvar is again the last entry, index 15, matching its position in mode 0.
                FeatureSettings feat_acvar = new FeatureSettings();
                feat_acvar.id = "acvar";
                feat_acvar.bad_left_weight = 368.63482857852;
                feat_acvar.bad_right_weight = 754.2704192075;
                feat_acvar.good_right_weight = 114.270221663;
                feat_acvar.good_left_weight = 50.22913863216;
                feat_acvar.init_left_weight = 155.8957282811;
                feat_acvar.init_right_weight = 327.2702401828;
                feat_acvar.verticalweight = 1d;
                feat_acvar.weight = 0.9699539653941015;
                fs.Add(feat_acvar);
            }

            // This is the only exit point. Whichever branch ran, the caller receives the list it
            // just filled, and no branch returns early.
            return fs;
        }
    }
}
