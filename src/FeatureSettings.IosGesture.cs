/*
 * Builds a hard-coded table of per-feature settings for a mode picked by an integer, and returns
 * it as a new list. The single static method branches on aggro. The chosen branch creates one
 * FeatureSettings per feature, gives it an id, six bounds in bad, good and init groups with left
 * and right sides, a verticalweight and a weight, and appends it. Apart from the FEATURE_ id
 * constants of the partial class, nothing outside is read, and no state survives a call. Values 0,
 * 1 and 2 pick distinct tables; any other value gets a copy of the aggro 0 table.
 */
using System.Collections.Generic;

namespace JalneTec {
	partial class FeatureSettings {
		/// <summary>
		/// The list's size and contents depend only on aggro: 16 entries for 0, 20 for 1, 17 for 2,
		/// and 16 for any other value, negatives included. The result is never null or empty. Each
		/// call creates a new list and new objects. A caller that changes an entry's weight or
		/// bounds therefore alters only its own copy, and the next call with the same aggro returns
		/// the constants as written.
		/// </summary>
		internal static List<FeatureSettings> GetIosGestureMode(int aggro) {
			// The list starts empty and only the Add calls of the chosen branch fill it, so an
			// entry's index is the position of its block in the code. A caller that reads entries
			// by index rather than by id relies on the blocks keeping this order, and inserting a
			// block shifts every later index by one.
			var features = new List<FeatureSettings>();
			// Exactly one branch runs per call, and the tests compare aggro with 0, 1 and 2 in
			// turn. The aggro 0 table and the final else table are equal field for field. A change
			// made to an entry here but not copied below makes aggro 0 and every unmatched value,
			// such as 3 or -1, return different settings.
			if (aggro == 0) {
				// Each block follows the same steps: construct with defaults, assign id, the six
				// bounds, verticalweight and weight, then Add. Fields not assigned keep what the
				// class sets on construction. In this branch that includes enabled, which only the
				// aggro 2 branch assigns.
				var aFeature = new FeatureSettings();
				aFeature.id = FEATURE_PRESSURE;
				// The six bounds follow no shared ordering across entries. Here good_left 1861.8 <
				// init_left 2672.98 < bad_left 4878.89. For FEATURE_SEQUENCE below, good_left
				// 988.17 < bad_left 1013.17 < init_left 1013.39, so init is not always between
				// good and bad. Left and right also differ freely: this entry's right bounds, 7337
				// to 7616, sit far above its left ones.
				aFeature.bad_left_weight = 4878.885791179077;
				aFeature.bad_right_weight = 7615.5132813426135;
				aFeature.good_right_weight = 7337.118219614219;
				aFeature.good_left_weight = 1861.8076018786658;
				aFeature.init_left_weight = 2672.9836308263757;
				aFeature.init_right_weight = 7516.795690866907;
				// verticalweight is 1 in every entry of every branch of this method, so it never
				// tells features or modes apart here; only weight and the six bounds vary.
				aFeature.verticalweight = 1;
				// Weights in this table are not normalised. The sixteen values of this branch add
				// up to about 7.76. They range from 0.0207 for FEATURE_GYROSCOPE to 0.9901 here,
				// the largest in the branch.
				aFeature.weight = 0.9901304280476337;
				features.Add(aFeature);
				var aFeature1 = new FeatureSettings();
				// FEATURE_QUOTA keeps these exact bounds in the aggro 1 branch but gets weight
				// 0.1825 there instead of 0.0245. In the aggro 2 branch it has wholly different
				// bounds, near 5.12 million and 15.36 million.
				aFeature1.id = FEATURE_QUOTA;
				aFeature1.bad_left_weight = 9074.785524169194;
				aFeature1.bad_right_weight = 10751.350889315558;
				aFeature1.good_right_weight = 3791.5029323354447;
				aFeature1.good_left_weight = 4784.541250522166;
				aFeature1.init_left_weight = 7921.304210541186;
				aFeature1.init_right_weight = 3729.4466748315067;
				aFeature1.verticalweight = 1;
				aFeature1.weight = 0.024450720409526075;
				features.Add(aFeature1);
				var aFeature2 = new FeatureSettings();
				// FEATURE_ANGLE's bounds are shared with aggro 1, where its weight rises from
				// 0.0327 to 0.1511. Its right side is nearly flat: bad_right 19031.31, good_right
				// 19124.94 and init_right 19030.48 lie within about 95 of each other.
				aFeature2.id = FEATURE_ANGLE;
				aFeature2.bad_left_weight = 30644.53125;
				aFeature2.bad_right_weight = 19031.314300411523;
				aFeature2.good_right_weight = 19124.935699588477;
				aFeature2.good_left_weight = 22769.53125;
				aFeature2.init_left_weight = 24886.815200617282;
				aFeature2.init_right_weight = 19030.4795417083;
				aFeature2.verticalweight = 1;
				aFeature2.weight = 0.032730008226740395;
				features.Add(aFeature2);
				var aFeature3 = new FeatureSettings();
				// This id is written as a literal rather than a FEATURE_ constant, so only an edit
				// to these blocks changes it. Its good and init bounds almost coincide: left
				// 55353.46 vs 55345.17, right 38045.15 vs 38032.35. Its weight falls from 0.619
				// here to 0.204 in aggro 1.
				aFeature3.id = "exitangle";
				aFeature3.bad_left_weight = 56282.5072832638;
				aFeature3.bad_right_weight = 39480.81853600635;
				aFeature3.good_right_weight = 38045.147055070556;
				aFeature3.good_left_weight = 55353.45527537393;
				aFeature3.init_left_weight = 55345.171546908525;
				aFeature3.init_right_weight = 38032.346143374976;
				aFeature3.verticalweight = 1;
				aFeature3.weight = 0.6189771215016496;
				features.Add(aFeature3);
				var aFeature4 = new FeatureSettings();
				// FEATURE_SEQUENCE is one of the entries whose init_left (1013.39) exceeds
				// bad_left (1013.17). In aggro 1 the same bounds carry the method's only negative
				// weight.
				aFeature4.id = FEATURE_SEQUENCE;
				aFeature4.bad_left_weight = 1013.1687242798353;
				aFeature4.bad_right_weight = 949.2116716625175;
				aFeature4.good_right_weight = 383.7795728970855;
				aFeature4.good_left_weight = 988.1687242798353;
				aFeature4.init_left_weight = 1013.3916323731137;
				aFeature4.init_right_weight = 954.253247303087;
				aFeature4.verticalweight = 1;
				aFeature4.weight = 0.039357730513447486;
				features.Add(aFeature4);
				var aFeature5 = new FeatureSettings();
				// FEATURE_ACCELEROMETER has the same bounds in aggro 1, with weight 0.1773 there
				// against 0.2658 here.
				aFeature5.id = FEATURE_ACCELEROMETER;
				aFeature5.bad_left_weight = 27226.143657836074;
				aFeature5.bad_right_weight = 28766.85084322184;
				aFeature5.good_right_weight = 24544.892308784336;
				aFeature5.good_left_weight = 20833.266396604937;
				aFeature5.init_left_weight = 22310.906751224204;
				aFeature5.init_right_weight = 24507.24795971185;
				aFeature5.verticalweight = 1;
				aFeature5.weight = 0.26576426605350123;
				features.Add(aFeature5);
				var aFeature6 = new FeatureSettings();
				// FEATURE_GYROSCOPE has the lowest weight of this branch, 0.0207, and weight 0 in
				// aggro 1. Aggro 2 gives it weight 0.99 with symmetric bounds of 22232.95 and
				// 66698.86.
				aFeature6.id = FEATURE_GYROSCOPE;
				aFeature6.bad_left_weight = 44347.555772569445;
				aFeature6.bad_right_weight = 55832.78920717593;
				aFeature6.good_right_weight = 13897.9338911394;
				aFeature6.good_left_weight = 14081.178168402781;
				aFeature6.init_left_weight = 18482.050632108767;
				aFeature6.init_right_weight = 17119.267084140833;
				aFeature6.verticalweight = 1;
				aFeature6.weight = 0.02068720660828843;
				features.Add(aFeature6);
				var aFeature7 = new FeatureSettings();
				// prmax, prmin and prvar carry identical bounds and differ only in weight: 0.1724,
				// 0.1102 and 0.1877. The same holds in aggro 1 and in the fallback, so a bound
				// change meant for all three has to be made in nine blocks.
				aFeature7.id = "prmax";
				aFeature7.bad_left_weight = 51142.89804778459;
				aFeature7.bad_right_weight = 36052.225385520185;
				aFeature7.good_right_weight = 26051.997673052967;
				aFeature7.good_left_weight = 35795.06871647873;
				aFeature7.init_left_weight = 50663.27838118128;
				aFeature7.init_right_weight = 35739.71826950558;
				aFeature7.verticalweight = 1;
				aFeature7.weight = 0.17241631475372443;
				features.Add(aFeature7);
				var aFeature8 = new FeatureSettings();
				aFeature8.id = "prmin";
				aFeature8.bad_left_weight = 51142.89804778459;
				aFeature8.bad_right_weight = 36052.225385520185;
				aFeature8.good_right_weight = 26051.997673052967;
				aFeature8.good_left_weight = 35795.06871647873;
				aFeature8.init_left_weight = 50663.27838118128;
				aFeature8.init_right_weight = 35739.71826950558;
				aFeature8.verticalweight = 1;
				aFeature8.weight = 0.11020669139098636;
				features.Add(aFeature8);
				var aFeature9 = new FeatureSettings();
				aFeature9.id = "prvar";
				aFeature9.bad_left_weight = 51142.89804778459;
				aFeature9.bad_right_weight = 36052.225385520185;
				aFeature9.good_right_weight = 26051.997673052967;
				aFeature9.good_left_weight = 35795.06871647873;
				aFeature9.init_left_weight = 50663.27838118128;
				aFeature9.init_right_weight = 35739.71826950558;
				aFeature9.verticalweight = 1;
				aFeature9.weight = 0.1877389378992641;
				features.Add(aFeature9);
				var aFeature10 = new FeatureSettings();
				aFeature10.id = "gyvar";
				// gyvar's groups nest on both sides: good_left 79.6 < init_left 900.3 < bad_left
				// 1883.1, and good_right 405.0 < init_right 1200.3 < bad_right 2227.6. The same
				// nesting holds for gymax, gymin and the three ac entries, unlike
				// FEATURE_SEQUENCE. Its weight is 0.9775 here and 0.4573 in aggro 1.
				aFeature10.bad_left_weight = 1883.107118147425;
				aFeature10.bad_right_weight = 2227.649265506;
				aFeature10.good_right_weight = 404.98643359216;
				aFeature10.good_left_weight = 79.64687710907;
				aFeature10.init_left_weight = 900.34627470642;
				aFeature10.init_right_weight = 1200.2564280733;
				aFeature10.verticalweight = 1;
				aFeature10.weight = 0.9774802366488502;
				features.Add(aFeature10);
				var aFeature11 = new FeatureSettings();
				// gymax and gymin share bounds here, in aggro 1 and in the fallback, but not
				// weights: 0.9770 versus 0.4271 in this branch. In aggro 1 both weights are 0.
				// Aggro 2 keeps only gymax, with bounds of its own.
				aFeature11.id = "gymax";
				aFeature11.bad_left_weight = 37008.24205788784;
				aFeature11.bad_right_weight = 42530.8902952928;
				aFeature11.good_right_weight = 6321.98643359216;
				aFeature11.good_left_weight = 7181.9167565899;
				aFeature11.init_left_weight = 17123.11931689779;
				aFeature11.init_right_weight = 18391.2610841895;
				aFeature11.verticalweight = 1;
				aFeature11.weight = 0.9769949601137802;
				features.Add(aFeature11);
				var aFeature12 = new FeatureSettings();
				aFeature12.id = "gymin";
				aFeature12.bad_left_weight = 37008.24205788784;
				aFeature12.bad_right_weight = 42530.8902952928;
				aFeature12.good_right_weight = 6321.98643359216;
				aFeature12.good_left_weight = 7181.9167565899;
				aFeature12.init_left_weight = 17123.11931689779;
				aFeature12.init_right_weight = 18391.2610841895;
				aFeature12.verticalweight = 1;
				aFeature12.weight = 0.4271138581013741;
				features.Add(aFeature12);
				var aFeature13 = new FeatureSettings();
				// The last six entries, gyvar through acvar, carry most of this branch's weight.
				// Five of them are above 0.97, with gymin at 0.4271 the exception. Together they
				// account for about 5.30 of the 7.76 total.
				aFeature13.id = "acmin";
				aFeature13.bad_left_weight = 40704.63482857852;
				aFeature13.bad_right_weight = 29248.2704192075;
				aFeature13.good_right_weight = 745.270221663;
				aFeature13.good_left_weight = 1165.547120393705;
				aFeature13.init_left_weight = 24300.6578559362;
				aFeature13.init_right_weight = 23579.27030191553;
				aFeature13.verticalweight = 1;
				aFeature13.weight = 0.977803021613977;
				features.Add(aFeature13);
				var aFeature14 = new FeatureSettings();
				// acmax keeps weight 0.9708 here but gets 0 in aggro 1, where acmin is the only ac
				// entry with a nonzero weight.
				aFeature14.id = "acmax";
				aFeature14.bad_left_weight = 53000.819047439916;
				aFeature14.bad_right_weight = 55000.2704192075;
				aFeature14.good_right_weight = 2000.270036465;
				aFeature14.good_left_weight = 1246.547120393705;
				aFeature14.init_left_weight = 27027.90429971972;
				aFeature14.init_right_weight = 33822.0826201899;
				aFeature14.verticalweight = 1;
				aFeature14.weight = 0.9708228394183074;
				features.Add(aFeature14);
				var aFeature15 = new FeatureSettings();
				// acvar closes this branch at index 15. Its bounds are far smaller than those of
				// acmin and acmax, for example bad_right 754.27 against 29248.27 and 55000.27.
				// Bounds are therefore not on one common scale across ids.
				aFeature15.id = "acvar";
				aFeature15.bad_left_weight = 368.63482857852;
				aFeature15.bad_right_weight = 754.2704192075;
				aFeature15.good_right_weight = 114.270221663;
				aFeature15.good_left_weight = 50.22913863216;
				aFeature15.init_left_weight = 155.8957282811;
				aFeature15.init_right_weight = 327.2702401828;
				aFeature15.verticalweight = 1;
				aFeature15.weight = 0.9699539653941015;
				features.Add(aFeature15);
			} else if (aggro == 1) {
				var aFeature = new FeatureSettings();
				aFeature.id = "flight";
				aFeature.bad_left_weight = 36.198896020442525;
				aFeature.bad_right_weight = 38.155399658663896;
				aFeature.good_right_weight = 20.116848283722934;
				// Zero bounds are explicit values. flight has good_left_weight and
				// init_left_weight of 0, while its right side is positive: good 20.12, init 28.98,
				// bad 38.16. intraflight below has good_right_weight 0 instead, so a zero can sit
				// on either side.
				aFeature.good_left_weight = 0;
				aFeature.init_left_weight = 0;
				aFeature.init_right_weight = 28.975286407493666;
				aFeature.verticalweight = 1;
				aFeature.weight = 0.05647678310780306;
				features.Add(aFeature);
				var aFeature1 = new FeatureSettings();
				aFeature1.id = "intraflight";
				aFeature1.bad_left_weight = 36.09315727192671;
				aFeature1.bad_right_weight = 62.82435571913791;
				aFeature1.good_right_weight = 0;
				aFeature1.good_left_weight = 16.89900879460279;
				aFeature1.init_left_weight = 16.727867553035427;
				aFeature1.init_right_weight = 4.826013608054491;
				aFeature1.verticalweight = 1;
				// intraflight gets 0.5070, the third-largest weight in this branch after acmin
				// (0.9383) and FEATURE_PRESSURE (0.5727).
				aFeature1.weight = 0.507041062747154;
				features.Add(aFeature1);
				var aFeature2 = new FeatureSettings();
				aFeature2.id = FEATURE_PRESSURE;
				aFeature2.bad_left_weight = 4878.885791179077;
				aFeature2.bad_right_weight = 7615.5132813426135;
				aFeature2.good_right_weight = 7337.118219614219;
				aFeature2.good_left_weight = 1861.8076018786658;
				aFeature2.init_left_weight = 2672.9836308263757;
				aFeature2.init_right_weight = 7516.795690866907;
				aFeature2.verticalweight = 1;
				aFeature2.weight = 0.5727287159239027;
				features.Add(aFeature2);
				var aFeature3 = new FeatureSettings();
				aFeature3.id = FEATURE_VELOCITY;
				aFeature3.bad_left_weight = 86640.24743354037;
				// For FEATURE_VELOCITY, good_right_weight (767000) is more than three times
				// bad_right_weight (200000). On its left side, good_left 54856.75 is below
				// bad_left 86640.25. The good group is therefore not always inside the bad group.
				aFeature3.bad_right_weight = 200000;
				aFeature3.good_right_weight = 767000;
				aFeature3.good_left_weight = 54856.754956688506;
				aFeature3.init_left_weight = 86923.63934177019;
				aFeature3.init_right_weight = 194944.44444444444;
				aFeature3.verticalweight = 1;
				aFeature3.weight = 0.14932460907541226;
				features.Add(aFeature3);
				var aFeature4 = new FeatureSettings();
				aFeature4.id = FEATURE_ACCELERATION;
				aFeature4.bad_left_weight = 61460.32305914485;
				aFeature4.bad_right_weight = 102713.89280512795;
				aFeature4.good_right_weight = 56606.639718708204;
				aFeature4.good_left_weight = 15021.727004679262;
				// FEATURE_ACCELERATION's init_left (14607.67) is slightly below its good_left
				// (15021.73), another case where init does not lie between good and bad.
				aFeature4.init_left_weight = 14607.665448638068;
				aFeature4.init_right_weight = 63310.849358160194;
				aFeature4.verticalweight = 1;
				aFeature4.weight = 0.33861556877166743;
				features.Add(aFeature4);
				var aFeature5 = new FeatureSettings();
				aFeature5.id = FEATURE_QUOTA;
				aFeature5.bad_left_weight = 9074.785524169194;
				aFeature5.bad_right_weight = 10751.350889315558;
				aFeature5.good_right_weight = 3791.5029323354447;
				aFeature5.good_left_weight = 4784.541250522166;
				aFeature5.init_left_weight = 7921.304210541186;
				aFeature5.init_right_weight = 3729.4466748315067;
				aFeature5.verticalweight = 1;
				aFeature5.weight = 0.18248551468211247;
				features.Add(aFeature5);
				var aFeature6 = new FeatureSettings();
				aFeature6.id = FEATURE_ANGLE;
				aFeature6.bad_left_weight = 30644.53125;
				aFeature6.bad_right_weight = 19031.314300411523;
				aFeature6.good_right_weight = 19124.935699588477;
				aFeature6.good_left_weight = 22769.53125;
				aFeature6.init_left_weight = 24886.815200617282;
				aFeature6.init_right_weight = 19030.4795417083;
				aFeature6.verticalweight = 1;
				aFeature6.weight = 0.15107287570786737;
				features.Add(aFeature6);
				var aFeature7 = new FeatureSettings();
				aFeature7.id = "exitangle";
				aFeature7.bad_left_weight = 56282.5072832638;
				aFeature7.bad_right_weight = 39480.81853600635;
				aFeature7.good_right_weight = 38045.147055070556;
				aFeature7.good_left_weight = 55353.45527537393;
				aFeature7.init_left_weight = 55345.171546908525;
				aFeature7.init_right_weight = 38032.346143374976;
				aFeature7.verticalweight = 1;
				aFeature7.weight = 0.20388181847198159;
				features.Add(aFeature7);
				var aFeature8 = new FeatureSettings();
				aFeature8.id = FEATURE_SEQUENCE;
				aFeature8.bad_left_weight = 1013.1687242798353;
				aFeature8.bad_right_weight = 949.2116716625175;
				aFeature8.good_right_weight = 383.7795728970855;
				aFeature8.good_left_weight = 988.1687242798353;
				aFeature8.init_left_weight = 1013.3916323731137;
				aFeature8.init_right_weight = 954.253247303087;
				aFeature8.verticalweight = 1;
				// This is the only negative weight in the method. FEATURE_SEQUENCE gets -0.01136
				// here against 0.03936 in aggro 0 and the fallback, with unchanged bounds, so
				// weights in these tables are not bounded below by zero.
				aFeature8.weight = -0.01136264846165076;
				features.Add(aFeature8);
				var aFeature9 = new FeatureSettings();
				aFeature9.id = FEATURE_ACCELEROMETER;
				aFeature9.bad_left_weight = 27226.143657836074;
				aFeature9.bad_right_weight = 28766.85084322184;
				aFeature9.good_right_weight = 24544.892308784336;
				aFeature9.good_left_weight = 20833.266396604937;
				aFeature9.init_left_weight = 22310.906751224204;
				aFeature9.init_right_weight = 24507.24795971185;
				aFeature9.verticalweight = 1;
				aFeature9.weight = 0.17731609905569212;
				features.Add(aFeature9);
				var aFeature10 = new FeatureSettings();
				aFeature10.id = FEATURE_GYROSCOPE;
				aFeature10.bad_left_weight = 44347.555772569445;
				aFeature10.bad_right_weight = 55832.78920717593;
				aFeature10.good_right_weight = 13897.9338911394;
				aFeature10.good_left_weight = 14081.178168402781;
				aFeature10.init_left_weight = 18482.050632108767;
				aFeature10.init_right_weight = 17119.267084140833;
				aFeature10.verticalweight = 1;
				// Six entries of this branch get weight 0: FEATURE_GYROSCOPE, prvar, gymax, gymin,
				// acmax and acvar. They are still built with full bounds and added, so the list
				// keeps 20 entries and these ids remain present despite their zero weight.
				aFeature10.weight = 0;
				features.Add(aFeature10);
				var aFeature11 = new FeatureSettings();
				aFeature11.id = "prmax";
				aFeature11.bad_left_weight = 51142.89804778459;
				aFeature11.bad_right_weight = 36052.225385520185;
				aFeature11.good_right_weight = 26051.997673052967;
				aFeature11.good_left_weight = 35795.06871647873;
				aFeature11.init_left_weight = 50663.27838118128;
				aFeature11.init_right_weight = 35739.71826950558;
				aFeature11.verticalweight = 1;
				// prmax and prmin keep the shared bounds and get 0.2391 and 0.1418, both higher
				// than in aggro 0, while prvar drops to 0.
				aFeature11.weight = 0.2391025135690834;
				features.Add(aFeature11);
				var aFeature12 = new FeatureSettings();
				aFeature12.id = "prmin";
				aFeature12.bad_left_weight = 51142.89804778459;
				aFeature12.bad_right_weight = 36052.225385520185;
				aFeature12.good_right_weight = 26051.997673052967;
				aFeature12.good_left_weight = 35795.06871647873;
				aFeature12.init_left_weight = 50663.27838118128;
				aFeature12.init_right_weight = 35739.71826950558;
				aFeature12.verticalweight = 1;
				aFeature12.weight = 0.14180983460533925;
				features.Add(aFeature12);
				var aFeature13 = new FeatureSettings();
				aFeature13.id = "prvar";
				aFeature13.bad_left_weight = 51142.89804778459;
				aFeature13.bad_right_weight = 36052.225385520185;
				aFeature13.good_right_weight = 26051.997673052967;
				aFeature13.good_left_weight = 35795.06871647873;
				aFeature13.init_left_weight = 50663.27838118128;
				aFeature13.init_right_weight = 35739.71826950558;
				aFeature13.verticalweight = 1;
				aFeature13.weight = 0;
				features.Add(aFeature13);
				var aFeature14 = new FeatureSettings();
				aFeature14.id = "gyvar";
				aFeature14.bad_left_weight = 1883.107118147425;
				aFeature14.bad_right_weight = 2227.649265506;
				aFeature14.good_right_weight = 404.98643359216;
				aFeature14.good_left_weight = 79.64687710907;
				aFeature14.init_left_weight = 900.34627470642;
				aFeature14.init_right_weight = 1200.2564280733;
				aFeature14.verticalweight = 1;
				// Among gyvar, gymax, gymin and FEATURE_GYROSCOPE, only gyvar has a nonzero weight
				// in this mode. Its 0.4573 is about half of its 0.9775 in aggro 0.
				aFeature14.weight = 0.4572639465332031;
				features.Add(aFeature14);
				var aFeature15 = new FeatureSettings();
				aFeature15.id = "gymax";
				aFeature15.bad_left_weight = 37008.24205788784;
				aFeature15.bad_right_weight = 42530.8902952928;
				aFeature15.good_right_weight = 6321.98643359216;
				aFeature15.good_left_weight = 7181.9167565899;
				aFeature15.init_left_weight = 17123.11931689779;
				aFeature15.init_right_weight = 18391.2610841895;
				aFeature15.verticalweight = 1;
				aFeature15.weight = 0;
				features.Add(aFeature15);
				var aFeature16 = new FeatureSettings();
				aFeature16.id = "gymin";
				aFeature16.bad_left_weight = 37008.24205788784;
				aFeature16.bad_right_weight = 42530.8902952928;
				aFeature16.good_right_weight = 6321.98643359216;
				aFeature16.good_left_weight = 7181.9167565899;
				aFeature16.init_left_weight = 17123.11931689779;
				aFeature16.init_right_weight = 18391.2610841895;
				aFeature16.verticalweight = 1;
				aFeature16.weight = 0;
				features.Add(aFeature16);
				var aFeature17 = new FeatureSettings();
				aFeature17.id = "acmin";
				aFeature17.bad_left_weight = 40704.63482857852;
				aFeature17.bad_right_weight = 29248.2704192075;
				aFeature17.good_right_weight = 745.270221663;
				aFeature17.good_left_weight = 1165.547120393705;
				aFeature17.init_left_weight = 24300.6578559362;
				aFeature17.init_right_weight = 23579.27030191553;
				aFeature17.verticalweight = 1;
				// acmin's 0.9383 is the largest weight of this branch. It is also the only ac
				// entry here with a nonzero weight, since acmax and acvar get 0.
				aFeature17.weight = 0.9383236310936542;
				features.Add(aFeature17);
				var aFeature18 = new FeatureSettings();
				aFeature18.id = "acmax";
				aFeature18.bad_left_weight = 53000.819047439916;
				aFeature18.bad_right_weight = 55000.2704192075;
				aFeature18.good_right_weight = 2000.270036465;
				aFeature18.good_left_weight = 1246.547120393705;
				aFeature18.init_left_weight = 27027.90429971972;
				aFeature18.init_right_weight = 33822.0826201899;
				aFeature18.verticalweight = 1;
				aFeature18.weight = 0;
				features.Add(aFeature18);
				var aFeature19 = new FeatureSettings();
				aFeature19.id = "acvar";
				aFeature19.bad_left_weight = 368.63482857852;
				aFeature19.bad_right_weight = 754.2704192075;
				aFeature19.good_right_weight = 114.270221663;
				aFeature19.good_left_weight = 50.22913863216;
				aFeature19.init_left_weight = 155.8957282811;
				aFeature19.init_right_weight = 327.2702401828;
				aFeature19.verticalweight = 1;
				// acvar closes the branch at index 19. The twenty weights of this mode sum to
				// about 4.10, against about 7.76 for aggro 0.
				aFeature19.weight = 0;
				features.Add(aFeature19);
			} else if (aggro == 2) {
				var aFeature = new FeatureSettings();
				// Most ids in this branch are string literals used nowhere else in the method.
				// Only FEATURE_QUOTA, FEATURE_GYROSCOPE, flight and gymax also occur in other
				// branches, and all four get new bounds here.
				aFeature.id = "Pressure_linearAverage";
				aFeature.bad_left_weight = 0.12536558643105583;
				aFeature.bad_right_weight = 0.12536558643105583;
				aFeature.good_right_weight = 0.041788528810351944;
				aFeature.good_left_weight = 0.041788528810351944;
				aFeature.init_left_weight = 0.041788528810351944;
				aFeature.init_right_weight = 0.041788528810351944;
				aFeature.verticalweight = 1;
				// Every weight in this branch is 0.99, so weight is the same for all 17 features
				// and only the bounds set them apart. The weights sum to 16.83.
				aFeature.weight = 0.99;
				// enabled is assigned only in this branch, and to true on every entry. The other
				// branches leave it at the value the class gives a new instance.
				aFeature.enabled = true;
				features.Add(aFeature);
				var aFeature1 = new FeatureSettings();
				aFeature1.id = FEATURE_QUOTA;
				// Here FEATURE_QUOTA's bounds are roughly a thousand times the ones it has in
				// aggro 0 and 1, for example good 5120310.92 against a good_left of 4784.54 there.
				// Settings for the same id are specific to the mode, so values cannot be moved
				// between branches unchanged.
				aFeature1.bad_left_weight = 15360932.76894733;
				aFeature1.bad_right_weight = 15360932.76894733;
				aFeature1.good_right_weight = 5120310.922982443;
				aFeature1.good_left_weight = 5120310.922982443;
				aFeature1.init_left_weight = 5120310.922982443;
				aFeature1.init_right_weight = 5120310.922982443;
				aFeature1.verticalweight = 1;
				aFeature1.weight = 0.99;
				aFeature1.enabled = true;
				features.Add(aFeature1);
				var aFeature2 = new FeatureSettings();
				aFeature2.id = "gyroRadY_linearAverage";
				aFeature2.bad_left_weight = 0.3518819910308492;
				aFeature2.bad_right_weight = 0.3518819910308492;
				aFeature2.good_right_weight = 0.11729399701028308;
				aFeature2.good_left_weight = 0.11729399701028308;
				aFeature2.init_left_weight = 0.11729399701028308;
				aFeature2.init_right_weight = 0.11729399701028308;
				aFeature2.verticalweight = 1;
				aFeature2.weight = 0.99;
				aFeature2.enabled = true;
				features.Add(aFeature2);
				var aFeature3 = new FeatureSettings();
				aFeature3.id = "velocity_X_Skewness";
				// This entry keeps the bad = 3 × good relation: 3 × 53096.42112863754 gives
				// 159289.2633859126, matching bad_left and bad_right to the last digits. Keeping
				// the pattern for a new entry in this branch means deriving bad from good the same
				// way.
				aFeature3.bad_left_weight = 159289.26338591264;
				aFeature3.bad_right_weight = 159289.26338591264;
				aFeature3.good_right_weight = 53096.42112863754;
				aFeature3.good_left_weight = 53096.42112863754;
				aFeature3.init_left_weight = 53096.42112863754;
				aFeature3.init_right_weight = 53096.42112863754;
				aFeature3.verticalweight = 1;
				aFeature3.weight = 0.99;
				aFeature3.enabled = true;
				features.Add(aFeature3);
				var aFeature4 = new FeatureSettings();
				aFeature4.id = FEATURE_GYROSCOPE;
				// FEATURE_GYROSCOPE here has weight 0.99 and symmetric bounds of 22232.95 and
				// 66698.86. Aggro 0 gives it weight 0.0207 with asymmetric bounds, and aggro 1
				// gives it weight 0.
				aFeature4.bad_left_weight = 66698.85703340957;
				aFeature4.bad_right_weight = 66698.85703340957;
				aFeature4.good_right_weight = 22232.952344469857;
				aFeature4.good_left_weight = 22232.952344469857;
				aFeature4.init_left_weight = 22232.952344469857;
				aFeature4.init_right_weight = 22232.952344469857;
				aFeature4.verticalweight = 1;
				aFeature4.weight = 0.99;
				aFeature4.enabled = true;
				features.Add(aFeature4);
				var aFeature5 = new FeatureSettings();
				aFeature5.id = "gyroRadY_positive";
				aFeature5.bad_left_weight = 0.06878398441984886;
				aFeature5.bad_right_weight = 0.06878398441984886;
				aFeature5.good_right_weight = 0.022927994806616284;
				aFeature5.good_left_weight = 0.022927994806616284;
				aFeature5.init_left_weight = 0.022927994806616284;
				aFeature5.init_right_weight = 0.022927994806616284;
				aFeature5.verticalweight = 1;
				aFeature5.weight = 0.99;
				aFeature5.enabled = true;
				features.Add(aFeature5);
				var aFeature6 = new FeatureSettings();
				aFeature6.id = "flight";
				// flight reappears with symmetric bounds, good and init 48.20 and bad 144.61. In
				// aggro 1 it had a zero left side and right values from 20.12 to 38.16.
				aFeature6.bad_left_weight = 144.60767240420572;
				aFeature6.bad_right_weight = 144.60767240420572;
				aFeature6.good_right_weight = 48.20255746806857;
				aFeature6.good_left_weight = 48.20255746806857;
				aFeature6.init_left_weight = 48.20255746806857;
				aFeature6.init_right_weight = 48.20255746806857;
				aFeature6.verticalweight = 1;
				aFeature6.weight = 0.99;
				aFeature6.enabled = true;
				features.Add(aFeature6);
				var aFeature7 = new FeatureSettings();
				aFeature7.id = "accVel_sum";
				aFeature7.bad_left_weight = 32.39061531472257;
				aFeature7.bad_right_weight = 32.39061531472257;
				aFeature7.good_right_weight = 10.796871771574189;
				aFeature7.good_left_weight = 10.796871771574189;
				aFeature7.init_left_weight = 10.796871771574189;
				aFeature7.init_right_weight = 10.796871771574189;
				aFeature7.verticalweight = 1;
				aFeature7.weight = 0.99;
				aFeature7.enabled = true;
				features.Add(aFeature7);
				var aFeature8 = new FeatureSettings();
				aFeature8.id = "accVelY_positive";
				aFeature8.bad_left_weight = 0.6517279223511907;
				aFeature8.bad_right_weight = 0.6517279223511907;
				aFeature8.good_right_weight = 0.21724264078373023;
				aFeature8.good_left_weight = 0.21724264078373023;
				aFeature8.init_left_weight = 0.21724264078373023;
				aFeature8.init_right_weight = 0.21724264078373023;
				aFeature8.verticalweight = 1;
				aFeature8.weight = 0.99;
				aFeature8.enabled = true;
				features.Add(aFeature8);
				var aFeature9 = new FeatureSettings();
				aFeature9.id = "velocity_Y_average";
				aFeature9.bad_left_weight = 66174.07185617744;
				aFeature9.bad_right_weight = 66174.07185617744;
				aFeature9.good_right_weight = 22058.02395205915;
				aFeature9.good_left_weight = 22058.02395205915;
				aFeature9.init_left_weight = 22058.02395205915;
				aFeature9.init_right_weight = 22058.02395205915;
				aFeature9.verticalweight = 1;
				aFeature9.weight = 0.99;
				aFeature9.enabled = true;
				features.Add(aFeature9);
				var aFeature10 = new FeatureSettings();
				aFeature10.id = "gyroRadX_positive";
				aFeature10.bad_left_weight = 0.09818750038744255;
				aFeature10.bad_right_weight = 0.09818750038744255;
				aFeature10.good_right_weight = 0.03272916679581418;
				aFeature10.good_left_weight = 0.03272916679581418;
				aFeature10.init_left_weight = 0.03272916679581418;
				aFeature10.init_right_weight = 0.03272916679581418;
				aFeature10.verticalweight = 1;
				aFeature10.weight = 0.99;
				aFeature10.enabled = true;
				features.Add(aFeature10);
				var aFeature11 = new FeatureSettings();
				aFeature11.id = "Pressure_average";
				aFeature11.bad_left_weight = 0.13395565446216431;
				aFeature11.bad_right_weight = 0.13395565446216431;
				aFeature11.good_right_weight = 0.04465188482072144;
				aFeature11.good_left_weight = 0.04465188482072144;
				aFeature11.init_left_weight = 0.04465188482072144;
				aFeature11.init_right_weight = 0.04465188482072144;
				aFeature11.verticalweight = 1;
				aFeature11.weight = 0.99;
				aFeature11.enabled = true;
				features.Add(aFeature11);
				var aFeature12 = new FeatureSettings();
				aFeature12.id = "velocity_X_max";
				// velocity_X_max has the largest bounds of this branch apart from FEATURE_QUOTA:
				// good 163377.32, bad 490131.97. Good values across this branch span from about
				// 0.011 for Pressure_std up to 5.12 million for FEATURE_QUOTA.
				aFeature12.bad_left_weight = 490131.9657623111;
				aFeature12.bad_right_weight = 490131.9657623111;
				aFeature12.good_right_weight = 163377.32192077037;
				aFeature12.good_left_weight = 163377.32192077037;
				aFeature12.init_left_weight = 163377.32192077037;
				aFeature12.init_right_weight = 163377.32192077037;
				aFeature12.verticalweight = 1;
				aFeature12.weight = 0.99;
				aFeature12.enabled = true;
				features.Add(aFeature12);
				var aFeature13 = new FeatureSettings();
				aFeature13.id = "Pressure_std";
				aFeature13.bad_left_weight = 0.033185960155224625;
				aFeature13.bad_right_weight = 0.033185960155224625;
				aFeature13.good_right_weight = 0.011061986718408209;
				aFeature13.good_left_weight = 0.011061986718408209;
				aFeature13.init_left_weight = 0.011061986718408209;
				aFeature13.init_right_weight = 0.011061986718408209;
				aFeature13.verticalweight = 1;
				aFeature13.weight = 0.99;
				aFeature13.enabled = true;
				features.Add(aFeature13);
				var aFeature14 = new FeatureSettings();
				aFeature14.id = "accVelX_std";
				aFeature14.bad_left_weight = 1.1616424764084954;
				aFeature14.bad_right_weight = 1.1616424764084954;
				aFeature14.good_right_weight = 0.38721415880283183;
				aFeature14.good_left_weight = 0.38721415880283183;
				aFeature14.init_left_weight = 0.38721415880283183;
				aFeature14.init_right_weight = 0.38721415880283183;
				aFeature14.verticalweight = 1;
				aFeature14.weight = 0.99;
				aFeature14.enabled = true;
				features.Add(aFeature14);
				var aFeature15 = new FeatureSettings();
				aFeature15.id = "gyroRadY_quadraticAverage";
				aFeature15.bad_left_weight = 0.38200053866686945;
				aFeature15.bad_right_weight = 0.38200053866686945;
				aFeature15.good_right_weight = 0.12733351288895647;
				aFeature15.good_left_weight = 0.12733351288895647;
				aFeature15.init_left_weight = 0.12733351288895647;
				aFeature15.init_right_weight = 0.12733351288895647;
				aFeature15.verticalweight = 1;
				aFeature15.weight = 0.99;
				aFeature15.enabled = true;
				features.Add(aFeature15);
				var aFeature16 = new FeatureSettings();
				aFeature16.id = "gymax";
				// gymax is the last entry, at index 16. Its bounds (good 29470.09, bad 88410.27)
				// replace the asymmetric ones it has in aggro 0 and 1, and its weight of 0.99
				// replaces 0.9770 and 0.
				aFeature16.bad_left_weight = 88410.27216376422;
				aFeature16.bad_right_weight = 88410.27216376422;
				aFeature16.good_right_weight = 29470.09072125474;
				aFeature16.good_left_weight = 29470.09072125474;
				aFeature16.init_left_weight = 29470.09072125474;
				aFeature16.init_right_weight = 29470.09072125474;
				aFeature16.verticalweight = 1;
				aFeature16.weight = 0.99;
				aFeature16.enabled = true;
				features.Add(aFeature16);
			} else {
				var aFeature = new FeatureSettings();
				aFeature.id = FEATURE_PRESSURE;
				aFeature.bad_left_weight = 4878.885791179077;
				aFeature.bad_right_weight = 7615.5132813426135;
				aFeature.good_right_weight = 7337.118219614219;
				aFeature.good_left_weight = 1861.8076018786658;
				aFeature.init_left_weight = 2672.9836308263757;
				aFeature.init_right_weight = 7516.795690866907;
				aFeature.verticalweight = 1;
				aFeature.weight = 0.9901304280476337;
				features.Add(aFeature);
				var aFeature1 = new FeatureSettings();
				aFeature1.id = FEATURE_QUOTA;
				aFeature1.bad_left_weight = 9074.785524169194;
				aFeature1.bad_right_weight = 10751.350889315558;
				aFeature1.good_right_weight = 3791.5029323354447;
				aFeature1.good_left_weight = 4784.541250522166;
				aFeature1.init_left_weight = 7921.304210541186;
				aFeature1.init_right_weight = 3729.4466748315067;
				aFeature1.verticalweight = 1;
				aFeature1.weight = 0.024450720409526075;
				features.Add(aFeature1);
				var aFeature2 = new FeatureSettings();
				aFeature2.id = FEATURE_ANGLE;
				aFeature2.bad_left_weight = 30644.53125;
				aFeature2.bad_right_weight = 19031.314300411523;
				aFeature2.good_right_weight = 19124.935699588477;
				aFeature2.good_left_weight = 22769.53125;
				aFeature2.init_left_weight = 24886.815200617282;
				aFeature2.init_right_weight = 19030.4795417083;
				aFeature2.verticalweight = 1;
				aFeature2.weight = 0.032730008226740395;
				features.Add(aFeature2);
				var aFeature3 = new FeatureSettings();
				aFeature3.id = "exitangle";
				aFeature3.bad_left_weight = 56282.5072832638;
				aFeature3.bad_right_weight = 39480.81853600635;
				aFeature3.good_right_weight = 38045.147055070556;
				aFeature3.good_left_weight = 55353.45527537393;
				aFeature3.init_left_weight = 55345.171546908525;
				aFeature3.init_right_weight = 38032.346143374976;
				aFeature3.verticalweight = 1;
				aFeature3.weight = 0.6189771215016496;
				features.Add(aFeature3);
				var aFeature4 = new FeatureSettings();
				aFeature4.id = FEATURE_SEQUENCE;
				aFeature4.bad_left_weight = 1013.1687242798353;
				aFeature4.bad_right_weight = 949.2116716625175;
				aFeature4.good_right_weight = 383.7795728970855;
				aFeature4.good_left_weight = 988.1687242798353;
				aFeature4.init_left_weight = 1013.3916323731137;
				aFeature4.init_right_weight = 954.253247303087;
				aFeature4.verticalweight = 1;
				aFeature4.weight = 0.039357730513447486;
				features.Add(aFeature4);
				var aFeature5 = new FeatureSettings();
				aFeature5.id = FEATURE_ACCELEROMETER;
				aFeature5.bad_left_weight = 27226.143657836074;
				aFeature5.bad_right_weight = 28766.85084322184;
				aFeature5.good_right_weight = 24544.892308784336;
				aFeature5.good_left_weight = 20833.266396604937;
				aFeature5.init_left_weight = 22310.906751224204;
				aFeature5.init_right_weight = 24507.24795971185;
				aFeature5.verticalweight = 1;
				aFeature5.weight = 0.26576426605350123;
				features.Add(aFeature5);
				var aFeature6 = new FeatureSettings();
				aFeature6.id = FEATURE_GYROSCOPE;
				aFeature6.bad_left_weight = 44347.555772569445;
				aFeature6.bad_right_weight = 55832.78920717593;
				aFeature6.good_right_weight = 13897.9338911394;
				aFeature6.good_left_weight = 14081.178168402781;
				aFeature6.init_left_weight = 18482.050632108767;
				aFeature6.init_right_weight = 17119.267084140833;
				aFeature6.verticalweight = 1;
				aFeature6.weight = 0.02068720660828843;
				features.Add(aFeature6);
				var aFeature7 = new FeatureSettings();
				// prmax, prmin and prvar again share one set of bounds. These three blocks are the
				// last of the nine that hold it.
				aFeature7.id = "prmax";
				aFeature7.bad_left_weight = 51142.89804778459;
				aFeature7.bad_right_weight = 36052.225385520185;
				aFeature7.good_right_weight = 26051.997673052967;
				aFeature7.good_left_weight = 35795.06871647873;
				aFeature7.init_left_weight = 50663.27838118128;
				aFeature7.init_right_weight = 35739.71826950558;
				aFeature7.verticalweight = 1;
				aFeature7.weight = 0.17241631475372443;
				features.Add(aFeature7);
				var aFeature8 = new FeatureSettings();
				aFeature8.id = "prmin";
				aFeature8.bad_left_weight = 51142.89804778459;
				aFeature8.bad_right_weight = 36052.225385520185;
				aFeature8.good_right_weight = 26051.997673052967;
				aFeature8.good_left_weight = 35795.06871647873;
				aFeature8.init_left_weight = 50663.27838118128;
				aFeature8.init_right_weight = 35739.71826950558;
				aFeature8.verticalweight = 1;
				aFeature8.weight = 0.11020669139098636;
				features.Add(aFeature8);
				var aFeature9 = new FeatureSettings();
				aFeature9.id = "prvar";
				aFeature9.bad_left_weight = 51142.89804778459;
				aFeature9.bad_right_weight = 36052.225385520185;
				aFeature9.good_right_weight = 26051.997673052967;
				aFeature9.good_left_weight = 35795.06871647873;
				aFeature9.init_left_weight = 50663.27838118128;
				aFeature9.init_right_weight = 35739.71826950558;
				aFeature9.verticalweight = 1;
				aFeature9.weight = 0.1877389378992641;
				features.Add(aFeature9);
				var aFeature10 = new FeatureSettings();
				aFeature10.id = "gyvar";
				aFeature10.bad_left_weight = 1883.107118147425;
				aFeature10.bad_right_weight = 2227.649265506;
				aFeature10.good_right_weight = 404.98643359216;
				aFeature10.good_left_weight = 79.64687710907;
				aFeature10.init_left_weight = 900.34627470642;
				aFeature10.init_right_weight = 1200.2564280733;
				aFeature10.verticalweight = 1;
				aFeature10.weight = 0.9774802366488502;
				features.Add(aFeature10);
				var aFeature11 = new FeatureSettings();
				// gymax keeps the bounds it has in aggro 0 and aggro 1. Of the four gymax entries
				// in the method, only the aggro 2 one has other bounds.
				aFeature11.id = "gymax";
				aFeature11.bad_left_weight = 37008.24205788784;
				aFeature11.bad_right_weight = 42530.8902952928;
				aFeature11.good_right_weight = 6321.98643359216;
				aFeature11.good_left_weight = 7181.9167565899;
				aFeature11.init_left_weight = 17123.11931689779;
				aFeature11.init_right_weight = 18391.2610841895;
				aFeature11.verticalweight = 1;
				aFeature11.weight = 0.9769949601137802;
				features.Add(aFeature11);
				var aFeature12 = new FeatureSettings();
				aFeature12.id = "gymin";
				aFeature12.bad_left_weight = 37008.24205788784;
				aFeature12.bad_right_weight = 42530.8902952928;
				aFeature12.good_right_weight = 6321.98643359216;
				aFeature12.good_left_weight = 7181.9167565899;
				aFeature12.init_left_weight = 17123.11931689779;
				aFeature12.init_right_weight = 18391.2610841895;
				aFeature12.verticalweight = 1;
				aFeature12.weight = 0.4271138581013741;
				features.Add(aFeature12);
				var aFeature13 = new FeatureSettings();
				aFeature13.id = "acmin";
				aFeature13.bad_left_weight = 40704.63482857852;
				aFeature13.bad_right_weight = 29248.2704192075;
				aFeature13.good_right_weight = 745.270221663;
				aFeature13.good_left_weight = 1165.547120393705;
				aFeature13.init_left_weight = 24300.6578559362;
				aFeature13.init_right_weight = 23579.27030191553;
				aFeature13.verticalweight = 1;
				aFeature13.weight = 0.977803021613977;
				features.Add(aFeature13);
				var aFeature14 = new FeatureSettings();
				aFeature14.id = "acmax";
				aFeature14.bad_left_weight = 53000.819047439916;
				aFeature14.bad_right_weight = 55000.2704192075;
				aFeature14.good_right_weight = 2000.270036465;
				aFeature14.good_left_weight = 1246.547120393705;
				aFeature14.init_left_weight = 27027.90429971972;
				aFeature14.init_right_weight = 33822.0826201899;
				aFeature14.verticalweight = 1;
				aFeature14.weight = 0.9708228394183074;
				features.Add(aFeature14);
				var aFeature15 = new FeatureSettings();
				aFeature15.id = "acvar";
				aFeature15.bad_left_weight = 368.63482857852;
				aFeature15.bad_right_weight = 754.2704192075;
				aFeature15.good_right_weight = 114.270221663;
				aFeature15.good_left_weight = 50.22913863216;
				aFeature15.init_left_weight = 155.8957282811;
				aFeature15.init_right_weight = 327.2702401828;
				aFeature15.verticalweight = 1;
				aFeature15.weight = 0.9699539653941015;
				// acvar closes the fallback at index 15, the same position as in aggro 0, so
				// index-based access gives the same entries for both.
				features.Add(aFeature15);
			}
			// The list is returned as built, without sorting or removing duplicate ids. The caller
			// sees entries in the order of the Add calls in the branch that ran.
			return features;
		}
	}
}
