/*
 * Builds two fixed tables of per-feature settings, each returned as a new list of 26
 * FeatureSettings objects whose fields come from literal constants. Both methods add the same 26
 * ids in the same order, keyflight first and gymin last. Each entry gets six left/right weights, a
 * verticalweight of 1.0 and a weight, and is then added to the list. reference_value is assigned
 * only afterwards, through the locals that still point at the listed objects. GetAndroidPin also
 * sets enabled to true on every entry and gives all 26 a reference_value, while GetIosText sets no
 * enabled field and assigns reference_value to only 12 entries.
 */
using System.Collections.Generic;

namespace JalneTec
{
    internal partial class FeatureSettings
    {
        /// <summary>
        /// Returns the ios-text table. The result depends only on the constants below, so two calls
        /// give lists with equal contents but distinct objects, and changing an entry in one
        /// returned list does not reach another call's list.
        /// </summary>
        internal static List<FeatureSettings> GetIosText(int aggro)
        {
            // The list starts empty and grows only through the Add calls below, so its order is
            // the order of those calls. Moving a block changes the index of every entry after it,
            // which matters to any caller that reads entries by position rather than by id.
            List<FeatureSettings> features = new List<FeatureSettings>();

            // Feature weights for ios-text
            FeatureSettings keyflightFeature = new FeatureSettings();
            // Each block follows the same steps: create, set id, set the six left/right weights,
            // verticalweight and weight, then Add. id is the only field that names the entry; the
            // local variable names are not stored anywhere.
            keyflightFeature.id = "keyflight";
            // For keyflight the init value sits between the good and bad values on each side:
            // init_left 45.61 lies between good_left 32.65 and bad_left 78.73, and init_right
            // 71.84 lies between good_right 54.70 and bad_right 72.39.
            keyflightFeature.bad_left_weight = 78.72716124589842;
            keyflightFeature.bad_right_weight = 72.39344619075584;
            keyflightFeature.good_right_weight = 54.70054691806602;
            keyflightFeature.good_left_weight = 32.6507770029297;
            keyflightFeature.init_left_weight = 45.609760071264645;
            keyflightFeature.init_right_weight = 71.84054308848428;
            // Every entry in both lists sets verticalweight to 1.0, so across these tables only
            // weight and the six left/right values vary from feature to feature.
            keyflightFeature.verticalweight = 1.0;
            keyflightFeature.weight = 0.9947450227738639;
            features.Add(keyflightFeature);
            FeatureSettings keypressFeature = new FeatureSettings();
            // keypress uses far smaller numbers than keyflight: bad_left 11.07 against 78.73.
            keypressFeature.id = "keypress";
            keypressFeature.bad_left_weight = 11.069868459702962;
            keypressFeature.bad_right_weight = 20.51425864879294;
            keypressFeature.good_right_weight = 2.930608378398991;
            // good_left_weight is exactly 0.0 here, below init_left 5.19 and bad_left 11.07.
            // Several later entries also carry a 0.0 good value on one side.
            keypressFeature.good_left_weight = 0.0;
            keypressFeature.init_left_weight = 5.189000840485764;
            keypressFeature.init_right_weight = 12.271922584545777;
            keypressFeature.verticalweight = 1.0;
            keypressFeature.weight = 0.9918239502113225;
            features.Add(keypressFeature);
            FeatureSettings shortsequencesFeature = new FeatureSettings();
            // Magnitudes differ widely between entries. Here bad_right is 9737.60, while
            // keyflight's is 72.39, so the six values are not on one shared scale across features.
            shortsequencesFeature.id = "shortsequences";
            shortsequencesFeature.bad_left_weight = 4381.903279261536;
            shortsequencesFeature.bad_right_weight = 9737.59679900469;
            shortsequencesFeature.good_right_weight = 5673.101320454688;
            shortsequencesFeature.good_left_weight = 804.8393778235472;
            shortsequencesFeature.init_left_weight = 916.6226247434848;
            shortsequencesFeature.init_right_weight = 5800.116804159376;
            shortsequencesFeature.verticalweight = 1.0;
            // At 0.627 this weight is well below the near-0.99 weights of keyflight and keypress.
            shortsequencesFeature.weight = 0.6267348496453693;
            features.Add(shortsequencesFeature);
            FeatureSettings accelerometerFeature = new FeatureSettings();
            // accelerometer has the smallest nonzero weight in this list, 0.049, set below. Its
            // left values run from good_left 20.47 through init_left 496.44 to bad_left 511.79.
            accelerometerFeature.id = "accelerometer";
            accelerometerFeature.bad_left_weight = 511.79414700265414;
            accelerometerFeature.bad_right_weight = 314.8485900674332;
            accelerometerFeature.good_right_weight = 10.856847933359763;
            accelerometerFeature.good_left_weight = 20.47176588010616;
            accelerometerFeature.init_left_weight = 496.4403225925745;
            accelerometerFeature.init_right_weight = 305.3488481257434;
            accelerometerFeature.verticalweight = 1.0;
            accelerometerFeature.weight = 0.04899656838548873;
            features.Add(accelerometerFeature);
            FeatureSettings acminFeature = new FeatureSettings();
            // Like acmax, acmin has a good_right_weight of exactly 0.0. Its right side runs 0.0,
            // init 1260.58, bad 13446.14.
            acminFeature.id = "acmin";
            acminFeature.bad_left_weight = 43090.07414093262;
            acminFeature.bad_right_weight = 13446.141926992193;
            // This 0.0 right-side good value is shared with acmax, while both entries keep a
            // nonzero good_left.
            acminFeature.good_right_weight = 0.0;
            acminFeature.good_left_weight = 21344.215747895498;
            acminFeature.init_left_weight = 22023.773822677907;
            acminFeature.init_right_weight = 1260.5758056555183;
            acminFeature.verticalweight = 1.0;
            acminFeature.weight = 0.7896789517453898;
            features.Add(acminFeature);
            FeatureSettings acvarFeature = new FeatureSettings();
            // acvar's right values exceed its left ones on every pair, for example bad_right
            // 1580.97 against bad_left 653.20.
            acvarFeature.id = "acvar";
            acvarFeature.bad_left_weight = 653.1981663962498;
            acvarFeature.bad_right_weight = 1580.9667926921877;
            acvarFeature.good_right_weight = 821.0170897671876;
            acvarFeature.good_left_weight = 320.88143008024997;
            acvarFeature.init_left_weight = 642.8132683863748;
            acvarFeature.init_right_weight = 1557.2183644757813;
            acvarFeature.verticalweight = 1.0;
            acvarFeature.weight = 0.1400247516880347;
            features.Add(acvarFeature);
            FeatureSettings acmaxFeature = new FeatureSettings();
            // acmax mirrors acmin's shape: good_right 0.0 and left values in the tens of
            // thousands, with bad_left 46755.21.
            acmaxFeature.id = "acmax";
            acmaxFeature.bad_left_weight = 46755.21133181274;
            acmaxFeature.bad_right_weight = 19624.18366250977;
            acmaxFeature.good_right_weight = 0.0;
            acmaxFeature.good_left_weight = 26268.91022699585;
            acmaxFeature.init_left_weight = 26909.10713652138;
            acmaxFeature.init_right_weight = 1839.767218360291;
            acmaxFeature.verticalweight = 1.0;
            acmaxFeature.weight = 0.5137916806706011;
            features.Add(acmaxFeature);
            FeatureSettings pressureFeature = new FeatureSettings();
            // pressure holds the largest numbers in this list, with bad_left 94423.44 and
            // init_left 93469.96.
            pressureFeature.id = "pressure";
            pressureFeature.bad_left_weight = 94423.436938125;
            pressureFeature.bad_right_weight = 52673.180823125;
            pressureFeature.good_right_weight = 35694.652272125;
            pressureFeature.good_left_weight = 63912.193275125;
            pressureFeature.init_left_weight = 93469.96057365625;
            pressureFeature.init_right_weight = 52142.601805906255;
            pressureFeature.verticalweight = 1.0;
            pressureFeature.weight = 0.9913641481619913;
            features.Add(pressureFeature);
            FeatureSettings prmaxFeature = new FeatureSettings();
            // prmax, prvar and prmin carry identical six left/right values and differ only in
            // weight (0.99379, 0.99307, 0.99335). Changing one of the three ranges without the
            // others makes them diverge.
            prmaxFeature.id = "prmax";
            prmaxFeature.bad_left_weight = 58337.19304683421;
            prmaxFeature.bad_right_weight = 40739.832125739194;
            prmaxFeature.good_right_weight = 30739.604413271976;
            prmaxFeature.good_left_weight = 42989.36371552835;
            prmaxFeature.init_left_weight = 57857.573380230904;
            prmaxFeature.init_right_weight = 40427.32500972459;
            prmaxFeature.verticalweight = 1.0;
            prmaxFeature.weight = 0.99379395001351;
            features.Add(prmaxFeature);
            FeatureSettings prvarFeature = new FeatureSettings();
            // Same six values as prmax above; only the weight below differs.
            prvarFeature.id = "prvar";
            prvarFeature.bad_left_weight = 58337.19304683421;
            prvarFeature.bad_right_weight = 40739.832125739194;
            prvarFeature.good_right_weight = 30739.604413271976;
            prvarFeature.good_left_weight = 42989.36371552835;
            prvarFeature.init_left_weight = 57857.573380230904;
            prvarFeature.init_right_weight = 40427.32500972459;
            prvarFeature.verticalweight = 1.0;
            prvarFeature.weight = 0.9930688958835227;
            features.Add(prvarFeature);
            FeatureSettings prminFeature = new FeatureSettings();
            // Third copy of the prmax values; its weight is 0.99335.
            prminFeature.id = "prmin";
            prminFeature.bad_left_weight = 58337.19304683421;
            prminFeature.bad_right_weight = 40739.832125739194;
            prminFeature.good_right_weight = 30739.604413271976;
            prminFeature.good_left_weight = 42989.36371552835;
            prminFeature.init_left_weight = 57857.573380230904;
            prminFeature.init_right_weight = 40427.32500972459;
            prminFeature.verticalweight = 1.0;
            prminFeature.weight = 0.9933531739654725;
            features.Add(prminFeature);
            FeatureSettings sequenceFeature = new FeatureSettings();
            // For sequence, good_left 284.2534560736084 is exactly one fifth of bad_left
            // 1421.267280368042.
            sequenceFeature.id = "sequence";
            sequenceFeature.bad_left_weight = 1421.267280368042;
            sequenceFeature.bad_right_weight = 1446.7782607948093;
            sequenceFeature.good_right_weight = 1352.8639601186771;
            sequenceFeature.good_left_weight = 284.2534560736084;
            sequenceFeature.init_left_weight = 959.3554142484282;
            sequenceFeature.init_right_weight = 1432.1041513141633;
            sequenceFeature.verticalweight = 1.0;
            // At 0.110, sequence is among the lowest-weighted entries in this list, along with
            // accelerometer, gymax and gyvar.
            sequenceFeature.weight = 0.10972377188211649;
            features.Add(sequenceFeature);
            FeatureSettings xbuttonFeature = new FeatureSettings();
            // xbutton keeps the init values inside the good/bad span on each side: init_right 8.92
            // lies between good_right 8.83 and bad_right 11.70.
            xbuttonFeature.id = "xbutton";
            xbuttonFeature.bad_left_weight = 17.38492588510707;
            xbuttonFeature.bad_right_weight = 11.695741262799233;
            xbuttonFeature.good_right_weight = 8.831847624189583;
            xbuttonFeature.good_left_weight = 3.7952330907404246;
            xbuttonFeature.init_left_weight = 4.219910990564382;
            xbuttonFeature.init_right_weight = 8.921344300396134;
            xbuttonFeature.verticalweight = 1.0;
            xbuttonFeature.weight = 0.5538420842908424;
            features.Add(xbuttonFeature);
            FeatureSettings ybuttonFeature = new FeatureSettings();
            // Unlike xbutton, ybutton has a larger good value on the left (6.46) than on the right
            // (5.03).
            ybuttonFeature.id = "ybutton";
            ybuttonFeature.bad_left_weight = 13.70198387371643;
            ybuttonFeature.bad_right_weight = 10.99832001730408;
            ybuttonFeature.good_right_weight = 5.026995268408815;
            ybuttonFeature.good_left_weight = 6.458955149242554;
            ybuttonFeature.init_left_weight = 8.043367682721216;
            ybuttonFeature.init_right_weight = 5.586806963617745;
            ybuttonFeature.verticalweight = 1.0;
            ybuttonFeature.weight = 0.6716363221717797;
            features.Add(ybuttonFeature);
            FeatureSettings shapeyminFeature = new FeatureSettings();
            // shapeymin, shapeymax, shapeyvar, shapexmax, shapexmin and shapexvar share the same
            // six values in this list (bad_right 412.43, good_right 312.47). Only their weights
            // differ, each between 0.9926 and 0.9945.
            shapeyminFeature.id = "shapeymin";
            shapeyminFeature.bad_left_weight = 38.74883515924905;
            shapeyminFeature.bad_right_weight = 412.4337335896169;
            shapeyminFeature.good_right_weight = 312.4696144423969;
            shapeyminFeature.good_left_weight = 37.828353082539046;
            shapeyminFeature.init_left_weight = 38.72007009435186;
            shapeyminFeature.init_right_weight = 409.30985486626633;
            shapeyminFeature.verticalweight = 1.0;
            shapeyminFeature.weight = 0.9937579318986831;
            features.Add(shapeyminFeature);
            FeatureSettings shapeyFeature = new FeatureSettings();
            // shapey and shapex share bad_left 79.44, good_left 31.75 and init_left 77.95 but
            // differ on the right: bad_right here is 322.30, against 35.90 for shapex.
            shapeyFeature.id = "shapey";
            shapeyFeature.bad_left_weight = 79.44209564670709;
            shapeyFeature.bad_right_weight = 322.3038335908773;
            shapeyFeature.good_right_weight = 105.32177401726724;
            shapeyFeature.good_left_weight = 31.751734089174597;
            shapeyFeature.init_left_weight = 77.95177184803418;
            shapeyFeature.init_right_weight = 315.52314422920193;
            shapeyFeature.verticalweight = 1.0;
            shapeyFeature.weight = 0.9946525204838269;
            features.Add(shapeyFeature);
            FeatureSettings shapeymaxFeature = new FeatureSettings();
            shapeymaxFeature.id = "shapeymax";
            shapeymaxFeature.bad_left_weight = 38.74883515924905;
            shapeymaxFeature.bad_right_weight = 412.4337335896169;
            shapeymaxFeature.good_right_weight = 312.4696144423969;
            shapeymaxFeature.good_left_weight = 37.828353082539046;
            shapeymaxFeature.init_left_weight = 38.72007009435186;
            shapeymaxFeature.init_right_weight = 409.30985486626633;
            shapeymaxFeature.verticalweight = 1.0;
            shapeymaxFeature.weight = 0.9934042153797858;
            features.Add(shapeymaxFeature);
            FeatureSettings shapeyvarFeature = new FeatureSettings();
            shapeyvarFeature.id = "shapeyvar";
            shapeyvarFeature.bad_left_weight = 38.74883515924905;
            shapeyvarFeature.bad_right_weight = 412.4337335896169;
            shapeyvarFeature.good_right_weight = 312.4696144423969;
            shapeyvarFeature.good_left_weight = 37.828353082539046;
            shapeyvarFeature.init_left_weight = 38.72007009435186;
            shapeyvarFeature.init_right_weight = 409.30985486626633;
            shapeyvarFeature.verticalweight = 1.0;
            shapeyvarFeature.weight = 0.9926136941535493;
            features.Add(shapeyvarFeature);
            FeatureSettings shapexFeature = new FeatureSettings();
            // shapex's right values are roughly a tenth of shapey's: good_right 13.92 against
            // 105.32.
            shapexFeature.id = "shapex";
            shapexFeature.bad_left_weight = 79.44209564670709;
            shapexFeature.bad_right_weight = 35.89758359087732;
            shapexFeature.good_right_weight = 13.91552401726725;
            shapexFeature.good_left_weight = 31.751734089174597;
            shapexFeature.init_left_weight = 77.95177184803418;
            shapexFeature.init_right_weight = 35.210644229201996;
            shapexFeature.verticalweight = 1.0;
            shapexFeature.weight = 0.9939556415129583;
            features.Add(shapexFeature);
            FeatureSettings shapexmaxFeature = new FeatureSettings();
            // Another copy of the shared shape min/max/var values; weight 0.99333.
            shapexmaxFeature.id = "shapexmax";
            shapexmaxFeature.bad_left_weight = 38.74883515924905;
            shapexmaxFeature.bad_right_weight = 412.4337335896169;
            shapexmaxFeature.good_right_weight = 312.4696144423969;
            shapexmaxFeature.good_left_weight = 37.828353082539046;
            shapexmaxFeature.init_left_weight = 38.72007009435186;
            shapexmaxFeature.init_right_weight = 409.30985486626633;
            shapexmaxFeature.verticalweight = 1.0;
            shapexmaxFeature.weight = 0.9933333243430835;
            features.Add(shapexmaxFeature);
            FeatureSettings shapexminFeature = new FeatureSettings();
            shapexminFeature.id = "shapexmin";
            shapexminFeature.bad_left_weight = 38.74883515924905;
            shapexminFeature.bad_right_weight = 412.4337335896169;
            shapexminFeature.good_right_weight = 312.4696144423969;
            shapexminFeature.good_left_weight = 37.828353082539046;
            shapexminFeature.init_left_weight = 38.72007009435186;
            shapexminFeature.init_right_weight = 409.30985486626633;
            shapexminFeature.verticalweight = 1.0;
            shapexminFeature.weight = 0.9944430913876358;
            features.Add(shapexminFeature);
            FeatureSettings shapexvarFeature = new FeatureSettings();
            shapexvarFeature.id = "shapexvar";
            shapexvarFeature.bad_left_weight = 38.74883515924905;
            shapexvarFeature.bad_right_weight = 412.4337335896169;
            shapexvarFeature.good_right_weight = 312.4696144423969;
            shapexvarFeature.good_left_weight = 37.828353082539046;
            shapexvarFeature.init_left_weight = 38.72007009435186;
            shapexvarFeature.init_right_weight = 409.30985486626633;
            shapexvarFeature.verticalweight = 1.0;
            shapexvarFeature.weight = 0.993839280748465;
            features.Add(shapexvarFeature);
            FeatureSettings gyroscopeFeature = new FeatureSettings();
            // gyroscope has good_left 0.0 while bad_left is 30160.19, and its weight is 0.338.
            gyroscopeFeature.id = "gyroscope";
            gyroscopeFeature.bad_left_weight = 30160.19127061632;
            gyroscopeFeature.bad_right_weight = 36175.8257777838;
            gyroscopeFeature.good_right_weight = 4724.6842907564105;
            gyroscopeFeature.good_left_weight = 0.0;
            gyroscopeFeature.init_left_weight = 942.50597720676;
            gyroscopeFeature.init_right_weight = 5707.532462226019;
            gyroscopeFeature.verticalweight = 1.0;
            gyroscopeFeature.weight = 0.33801321641188403;
            features.Add(gyroscopeFeature);
            FeatureSettings gymaxFeature = new FeatureSettings();
            // gymax is the only entry in this list with both good weights at 0.0. Its init_left is
            // 12006.57, while its init_right is only 809.81.
            gymaxFeature.id = "gymax";
            gymaxFeature.bad_left_weight = 20221.59160691015;
            gymaxFeature.bad_right_weight = 25913.83876558594;
            gymaxFeature.good_right_weight = 0.0;
            gymaxFeature.good_left_weight = 0.0;
            gymaxFeature.init_left_weight = 12006.570016602904;
            gymaxFeature.init_right_weight = 809.8074614245606;
            gymaxFeature.verticalweight = 1.0;
            gymaxFeature.weight = 0.11840141302384728;
            features.Add(gymaxFeature);
            FeatureSettings gyvarFeature = new FeatureSettings();
            // gyvar has the largest right-side spread among the gy entries relative to its left
            // side: bad_right 8190.39 against bad_left 1056.06.
            gyvarFeature.id = "gyvar";
            gyvarFeature.bad_left_weight = 1056.0610951074223;
            gyvarFeature.bad_right_weight = 8190.39343716211;
            gyvarFeature.good_right_weight = 4587.649680169922;
            gyvarFeature.good_left_weight = 62.1212408886719;
            gyvarFeature.init_left_weight = 93.18186133300783;
            gyvarFeature.init_right_weight = 4700.235422575927;
            gyvarFeature.verticalweight = 1.0;
            // gyvar is the only entry in this list with a weight of exactly 0.0; its other values
            // are still filled in.
            gyvarFeature.weight = 0.0;
            features.Add(gyvarFeature);
            FeatureSettings gyminFeature = new FeatureSettings();
            // gymin, like gyroscope, has good_left 0.0 and a bad_left above 23000.
            gyminFeature.id = "gymin";
            gyminFeature.bad_left_weight = 23027.152072904428;
            gyminFeature.bad_right_weight = 25557.96661012062;
            gyminFeature.good_right_weight = 5657.641228390724;
            gyminFeature.good_left_weight = 0.0;
            gyminFeature.init_left_weight = 719.5985022782634;
            gyminFeature.init_right_weight = 6279.526396569782;
            gyminFeature.verticalweight = 1.0;
            gyminFeature.weight = 0.18326712552121496;
            features.Add(gyminFeature);
            // reference_value is set only after every entry is in the list. FeatureSettings is a
            // class, so the list holds the same objects these locals point at, and writing through
            // a local updates the listed entry. Only 12 entries get a value here. The 14 entries
            // accelerometer, acmin, acvar, acmax, pressure, prmax, prvar, prmin, shapeymin,
            // shapeymax, shapeyvar, shapexmax, shapexmin and shapexvar keep whatever value the
            // class otherwise gives them.
            keyflightFeature.reference_value = 452.7771102666161;
            keypressFeature.reference_value = 94.64158992975844;
            gyroscopeFeature.reference_value = 14747.957551562826;
            gyvarFeature.reference_value = 6247.45606333217;
            gymaxFeature.reference_value = 38852.32163438598;
            gyminFeature.reference_value = 4023.6366220107757;
            xbuttonFeature.reference_value = 242.5590010019783;
            ybuttonFeature.reference_value = 33.56629707607218;
            // shortsequences is assigned 0.0 explicitly rather than being left out like the 14
            // entries above.
            shortsequencesFeature.reference_value = 0.0;
            sequenceFeature.reference_value = 2076.5263157894738;
            shapexFeature.reference_value = 25.647583007812493;
            shapeyFeature.reference_value = 12.823791503906254;
            // No field in this class keeps the list, so the caller holds the only reference to it.
            return features;
        }

        /// <summary>
        /// Returns the android-pin table with the same 26 ids in the same order as GetIosText but
        /// different constants. Every entry here is also marked enabled, and every entry receives a
        /// reference_value. As with the iOS table, each call builds new objects.
        /// </summary>
        internal static List<FeatureSettings> GetAndroidPin(int aggro)
        {
            // Entries are appended in the same order as in GetIosText, so index i names the same
            // feature in both lists.
            List<FeatureSettings> features = new List<FeatureSettings>();

            // Here keyflight has good_left_weight 0.0, whereas the ios-text keyflight has 32.65.
            // Its init_left 65.54 lies between that 0.0 and bad_left 99.88.
            FeatureSettings keyflightFeature = new FeatureSettings();
            keyflightFeature.id = "keyflight";
            keyflightFeature.bad_left_weight = 99.87550166991727;
            keyflightFeature.bad_right_weight = 80.89433138818103;
            keyflightFeature.good_right_weight = 61.54272280867654;
            keyflightFeature.good_left_weight = 0.0;
            keyflightFeature.init_left_weight = 65.54329797088319;
            keyflightFeature.init_right_weight = 68.1948382578812;
            keyflightFeature.verticalweight = 1.0;
            keyflightFeature.weight = 0.9929545131285479;
            // Every entry in this list sets enabled to true, including those whose weight is 0.0
            // (shortsequences, acmin and shapexvar). GetIosText never assigns enabled.
            keyflightFeature.enabled = true;
            features.Add(keyflightFeature);
            FeatureSettings keypressFeature = new FeatureSettings();
            // keypress again has good_left 0.0, as in the ios-text table, with bad_left 21.69.
            keypressFeature.id = "keypress";
            keypressFeature.bad_left_weight = 21.685699345863416;
            keypressFeature.bad_right_weight = 28.08118106333096;
            keypressFeature.good_right_weight = 5.758187555994893;
            keypressFeature.good_left_weight = 0.0;
            keypressFeature.init_left_weight = 14.231240195722867;
            keypressFeature.init_right_weight = 17.617277856767178;
            keypressFeature.verticalweight = 1.0;
            keypressFeature.weight = 0.9936081503493167;
            keypressFeature.enabled = true;
            features.Add(keypressFeature);
            FeatureSettings shortsequencesFeature = new FeatureSettings();
            // shortsequences is filled with full left/right values even though its weight below is
            // 0.0.
            shortsequencesFeature.id = "shortsequences";
            shortsequencesFeature.bad_left_weight = 7735.400686859652;
            shortsequencesFeature.bad_right_weight = 13548.061310145318;
            shortsequencesFeature.good_right_weight = 9483.565831595315;
            shortsequencesFeature.good_left_weight = 4158.336785421662;
            shortsequencesFeature.init_left_weight = 7623.617439939715;
            shortsequencesFeature.init_right_weight = 13421.04582644063;
            shortsequencesFeature.verticalweight = 1.0;
            // One of three entries in this list with a weight of exactly 0.0, alongside acmin and
            // shapexvar.
            shortsequencesFeature.weight = 0.0;
            shortsequencesFeature.enabled = true;
            features.Add(shortsequencesFeature);
            FeatureSettings accelerometerFeature = new FeatureSettings();
            // accelerometer's left side runs good 409.12, init 657.84, bad 683.57, and its right
            // side runs good 175.32, init 213.28, bad 214.51.
            accelerometerFeature.id = "accelerometer";
            accelerometerFeature.bad_left_weight = 683.5650575904202;
            accelerometerFeature.bad_right_weight = 214.50756580833473;
            accelerometerFeature.good_right_weight = 175.32113029886432;
            accelerometerFeature.good_left_weight = 409.11544626024676;
            accelerometerFeature.init_left_weight = 657.8354065282166;
            accelerometerFeature.init_right_weight = 213.28298969866378;
            accelerometerFeature.verticalweight = 1.0;
            accelerometerFeature.weight = 0.9695150918028247;
            accelerometerFeature.enabled = true;
            features.Add(accelerometerFeature);
            FeatureSettings acminFeature = new FeatureSettings();
            // acmin combines good_right 0.0, weight 0.0 and, further down, a reference_value of
            // 0.0.
            acminFeature.id = "acmin";
            acminFeature.bad_left_weight = 72396.01611592405;
            acminFeature.bad_right_weight = 6407.9270120822175;
            acminFeature.good_right_weight = 0.0;
            acminFeature.good_left_weight = 1274.171390217019;
            acminFeature.init_left_weight = 56838.112582175636;
            acminFeature.init_right_weight = 6207.679292954648;
            acminFeature.verticalweight = 1.0;
            // Second 0.0 weight in this list, after shortsequences.
            acminFeature.weight = 0.0;
            acminFeature.enabled = true;
            features.Add(acminFeature);
            FeatureSettings acvarFeature = new FeatureSettings();
            acvarFeature.id = "acvar";
            acvarFeature.bad_left_weight = 723.296227962906;
            acvarFeature.bad_right_weight = 1260.3630117707032;
            acvarFeature.good_right_weight = 904.1365885246096;
            acvarFeature.good_left_weight = 318.28520557778114;
            acvarFeature.init_left_weight = 685.3264446143005;
            acvarFeature.init_right_weight = 1249.230936044263;
            acvarFeature.verticalweight = 1.0;
            acvarFeature.weight = 0.991656315713431;
            acvarFeature.enabled = true;
            features.Add(acvarFeature);
            FeatureSettings acmaxFeature = new FeatureSettings();
            acmaxFeature.id = "acmax";
            // Unlike the ios-text acmax, this one has a nonzero good_right of 5212.67.
            acmaxFeature.bad_left_weight = 54717.66039403648;
            acmaxFeature.bad_right_weight = 10118.7197009816;
            acmaxFeature.good_right_weight = 5212.673785354158;
            acmaxFeature.good_left_weight = 13665.03357071202;
            acmaxFeature.init_left_weight = 27776.8740412298;
            acmaxFeature.init_right_weight = 9965.405766118243;
            acmaxFeature.verticalweight = 1.0;
            acmaxFeature.weight = 0.9933823073758219;
            acmaxFeature.enabled = true;
            features.Add(acmaxFeature);
            FeatureSettings pressureFeature = new FeatureSettings();
            // pressure holds the largest values in this list, with bad_left 123027.73 and
            // init_left 118260.35.
            pressureFeature.id = "pressure";
            pressureFeature.bad_left_weight = 123027.7278721875;
            pressureFeature.bad_right_weight = 53004.792708886715;
            pressureFeature.good_right_weight = 46637.844502261716;
            pressureFeature.good_left_weight = 92516.4842091875;
            pressureFeature.init_left_weight = 118260.34604984376;
            pressureFeature.init_right_weight = 50418.21999994531;
            pressureFeature.verticalweight = 1.0;
            pressureFeature.weight = 0.9901091659062972;
            pressureFeature.enabled = true;
            features.Add(pressureFeature);
            FeatureSettings prmaxFeature = new FeatureSettings();
            // prmax and prmin share all six left/right values here. prvar shares their four
            // bad/good values but uses init_left 58816.81 and init_right 40427.33 instead of
            // 72246.16 and 49802.54.
            prmaxFeature.id = "prmax";
            prmaxFeature.bad_left_weight = 72725.78304493344;
            prmaxFeature.bad_right_weight = 50115.04560617721;
            prmaxFeature.good_right_weight = 40114.817893709995;
            prmaxFeature.good_left_weight = 57377.95371362759;
            prmaxFeature.init_left_weight = 72246.16337833012;
            prmaxFeature.init_right_weight = 49802.53849016261;
            prmaxFeature.verticalweight = 1.0;
            prmaxFeature.weight = 0.9938260648417091;
            prmaxFeature.enabled = true;
            features.Add(prmaxFeature);
            FeatureSettings prvarFeature = new FeatureSettings();
            // prvar is weighted 0.090 here, far below prmax's 0.994 and prmin's 0.992.
            prvarFeature.id = "prvar";
            prvarFeature.bad_left_weight = 72725.78304493344;
            prvarFeature.bad_right_weight = 50115.04560617721;
            prvarFeature.good_right_weight = 40114.817893709995;
            prvarFeature.good_left_weight = 57377.95371362759;
            // This init_left 58816.81 is the value that sets prvar apart from prmax and prmin; it
            // still lies between good_left 57377.95 and bad_left 72725.78.
            prvarFeature.init_left_weight = 58816.81271343752;
            prvarFeature.init_right_weight = 40427.32500972459;
            prvarFeature.verticalweight = 1.0;
            prvarFeature.weight = 0.090230072600525;
            prvarFeature.enabled = true;
            features.Add(prvarFeature);
            FeatureSettings prminFeature = new FeatureSettings();
            prminFeature.id = "prmin";
            prminFeature.bad_left_weight = 72725.78304493344;
            prminFeature.bad_right_weight = 50115.04560617721;
            prminFeature.good_right_weight = 40114.817893709995;
            prminFeature.good_left_weight = 57377.95371362759;
            prminFeature.init_left_weight = 72246.16337833012;
            prminFeature.init_right_weight = 49802.53849016261;
            prminFeature.verticalweight = 1.0;
            prminFeature.weight = 0.9919814649015966;
            prminFeature.enabled = true;
            features.Add(prminFeature);
            FeatureSettings sequenceFeature = new FeatureSettings();
            // sequence's init_right 1421.10 lies between good_right 1417.43 and bad_right 1534.82.
            sequenceFeature.id = "sequence";
            sequenceFeature.bad_left_weight = 886.0713201044512;
            sequenceFeature.bad_right_weight = 1534.822917678683;
            sequenceFeature.good_right_weight = 1417.430041833518;
            sequenceFeature.good_left_weight = 819.4494163371992;
            sequenceFeature.init_left_weight = 850.6784337280985;
            sequenceFeature.init_right_weight = 1421.0985692036795;
            sequenceFeature.verticalweight = 1.0;
            sequenceFeature.weight = 0.9949767337213058;
            sequenceFeature.enabled = true;
            features.Add(sequenceFeature);
            FeatureSettings xbuttonFeature = new FeatureSettings();
            // xbutton and ybutton both carry weights near 0.99 here, against 0.55 and 0.67 in the
            // ios-text table.
            xbuttonFeature.id = "xbutton";
            xbuttonFeature.bad_left_weight = 20.980577224001365;
            xbuttonFeature.bad_right_weight = 11.52234145264904;
            xbuttonFeature.good_right_weight = 8.66963489856521;
            xbuttonFeature.good_left_weight = 3.11453020063294;
            xbuttonFeature.init_left_weight = 15.955751498678996;
            xbuttonFeature.init_right_weight = 11.076606053573444;
            xbuttonFeature.verticalweight = 1.0;
            xbuttonFeature.weight = 0.9912433485637671;
            xbuttonFeature.enabled = true;
            features.Add(xbuttonFeature);
            FeatureSettings ybuttonFeature = new FeatureSettings();
            // For ybutton, good_left 10.90 is larger than good_right 2.41, while bad_left 20.24 is
            // also larger than bad_right 9.51.
            ybuttonFeature.id = "ybutton";
            ybuttonFeature.bad_left_weight = 20.237685574315897;
            ybuttonFeature.bad_right_weight = 9.505488830080266;
            ybuttonFeature.good_right_weight = 2.414540690767136;
            ybuttonFeature.good_left_weight = 10.900968859173796;
            ybuttonFeature.init_left_weight = 17.0281892034858;
            ybuttonFeature.init_right_weight = 9.283896700726729;
            ybuttonFeature.verticalweight = 1.0;
            ybuttonFeature.weight = 0.9928942820992294;
            ybuttonFeature.enabled = true;
            features.Add(ybuttonFeature);
            FeatureSettings shapeyminFeature = new FeatureSettings();
            // shapeymin, shapeymax, shapexmax and shapexmin share identical six values here.
            // shapeyvar and shapexvar share only bad_right 506.15 and good_right 406.19 with them,
            // and use their own left and init values.
            shapeyminFeature.id = "shapeymin";
            shapeyminFeature.bad_left_weight = 39.61178710616466;
            shapeyminFeature.bad_right_weight = 506.15009529013565;
            shapeyminFeature.good_right_weight = 406.18597614291565;
            shapeyminFeature.good_left_weight = 38.69130502945466;
            shapeyminFeature.init_left_weight = 39.583022041267476;
            shapeyminFeature.init_right_weight = 503.0262165667851;
            shapeyminFeature.verticalweight = 1.0;
            shapeyminFeature.weight = 0.9934968784827327;
            shapeyminFeature.enabled = true;
            features.Add(shapeyminFeature);
            FeatureSettings shapeyFeature = new FeatureSettings();
            // shapey and shapex share bad_left 124.15 and good_left 76.46, but init_left differs:
            // 95.84 here against 101.80 for shapex.
            shapeyFeature.id = "shapey";
            shapeyFeature.bad_left_weight = 124.15180960689378;
            shapeyFeature.bad_right_weight = 525.7245144411366;
            shapeyFeature.good_right_weight = 308.74245486752665;
            shapeyFeature.good_left_weight = 76.4614480493613;
            shapeyFeature.init_left_weight = 95.83565743210887;
            shapeyFeature.init_right_weight = 356.20728039925376;
            shapeyFeature.verticalweight = 1.0;
            // shapey's weight of 0.084 is far below the near-0.99 weights of shapeymin and
            // shapeymax.
            shapeyFeature.weight = 0.08435951714221125;
            shapeyFeature.enabled = true;
            features.Add(shapeyFeature);
            FeatureSettings shapeymaxFeature = new FeatureSettings();
            shapeymaxFeature.id = "shapeymax";
            shapeymaxFeature.bad_left_weight = 39.61178710616466;
            shapeymaxFeature.bad_right_weight = 506.15009529013565;
            shapeymaxFeature.good_right_weight = 406.18597614291565;
            shapeymaxFeature.good_left_weight = 38.69130502945466;
            shapeymaxFeature.init_left_weight = 39.583022041267476;
            shapeymaxFeature.init_right_weight = 503.0262165667851;
            shapeymaxFeature.verticalweight = 1.0;
            shapeymaxFeature.weight = 0.9942066793188777;
            shapeymaxFeature.enabled = true;
            features.Add(shapeymaxFeature);
            FeatureSettings shapeyvarFeature = new FeatureSettings();
            // shapeyvar and shapexvar use bad_left 39.50 and init_right 465.54 instead of the
            // group's 39.61 and 503.03.
            shapeyvarFeature.id = "shapeyvar";
            shapeyvarFeature.bad_left_weight = 39.49672684657592;
            shapeyvarFeature.bad_right_weight = 506.15009529013565;
            shapeyvarFeature.good_right_weight = 406.18597614291565;
            shapeyvarFeature.good_left_weight = 38.00094347192216;
            shapeyvarFeature.init_left_weight = 39.26301069428626;
            shapeyvarFeature.init_right_weight = 465.53967188657754;
            shapeyvarFeature.verticalweight = 1.0;
            shapeyvarFeature.weight = 0.7430969233394412;
            shapeyvarFeature.enabled = true;
            features.Add(shapeyvarFeature);
            FeatureSettings shapexFeature = new FeatureSettings();
            // shapex's right values stay small: bad_right 56.51 and init_right 35.21.
            shapexFeature.id = "shapex";
            shapexFeature.bad_left_weight = 124.15180960689378;
            shapexFeature.bad_right_weight = 56.50576444113675;
            shapexFeature.good_right_weight = 34.52370486752668;
            shapexFeature.good_left_weight = 76.4614480493613;
            shapexFeature.init_left_weight = 101.79695262680043;
            shapexFeature.init_right_weight = 35.210644229202;
            shapexFeature.verticalweight = 1.0;
            shapexFeature.weight = 0.2826387545819374;
            shapexFeature.enabled = true;
            features.Add(shapexFeature);
            FeatureSettings shapexmaxFeature = new FeatureSettings();
            shapexmaxFeature.id = "shapexmax";
            shapexmaxFeature.bad_left_weight = 39.61178710616466;
            shapexmaxFeature.bad_right_weight = 506.15009529013565;
            shapexmaxFeature.good_right_weight = 406.18597614291565;
            shapexmaxFeature.good_left_weight = 38.69130502945466;
            shapexmaxFeature.init_left_weight = 39.583022041267476;
            shapexmaxFeature.init_right_weight = 503.0262165667851;
            shapexmaxFeature.verticalweight = 1.0;
            shapexmaxFeature.weight = 0.9943768637760462;
            shapexmaxFeature.enabled = true;
            features.Add(shapexmaxFeature);
            FeatureSettings shapexminFeature = new FeatureSettings();
            shapexminFeature.id = "shapexmin";
            shapexminFeature.bad_left_weight = 39.61178710616466;
            shapexminFeature.bad_right_weight = 506.15009529013565;
            shapexminFeature.good_right_weight = 406.18597614291565;
            shapexminFeature.good_left_weight = 38.69130502945466;
            shapexminFeature.init_left_weight = 39.583022041267476;
            shapexminFeature.init_right_weight = 503.0262165667851;
            shapexminFeature.verticalweight = 1.0;
            shapexminFeature.weight = 0.9947553872501522;
            shapexminFeature.enabled = true;
            features.Add(shapexminFeature);
            FeatureSettings shapexvarFeature = new FeatureSettings();
            // shapexvar gets weight 0.0 here and, further down, a reference_value of 0.0, although
            // it shares its six values with shapeyvar.
            shapexvarFeature.id = "shapexvar";
            shapexvarFeature.bad_left_weight = 39.49672684657592;
            shapexvarFeature.bad_right_weight = 506.15009529013565;
            shapexvarFeature.good_right_weight = 406.18597614291565;
            shapexvarFeature.good_left_weight = 38.00094347192216;
            shapexvarFeature.init_left_weight = 39.26301069428626;
            shapexvarFeature.init_right_weight = 465.53967188657754;
            shapexvarFeature.verticalweight = 1.0;
            // Third 0.0 weight in this list.
            shapexvarFeature.weight = 0.0;
            shapexvarFeature.enabled = true;
            features.Add(shapexvarFeature);
            FeatureSettings gyroscopeFeature = new FeatureSettings();
            // Unlike the ios-text gyroscope, every one of the six values here is nonzero, with
            // good_left 3770.02.
            gyroscopeFeature.id = "gyroscope";
            gyroscopeFeature.bad_left_weight = 54665.34667799208;
            gyroscopeFeature.bad_right_weight = 64494.13871825184;
            gyroscopeFeature.good_right_weight = 31077.300888285226;
            gyroscopeFeature.good_left_weight = 3770.023908827041;
            gyroscopeFeature.init_left_weight = 40351.03714916441;
            gyroscopeFeature.init_right_weight = 57184.205442946644;
            gyroscopeFeature.verticalweight = 1.0;
            gyroscopeFeature.weight = 0.8500109926382284;
            gyroscopeFeature.enabled = true;
            features.Add(gyroscopeFeature);
            FeatureSettings gymaxFeature = new FeatureSettings();
            // gymax has nonzero good values on both sides here, where the ios-text gymax has 0.0
            // for both.
            gymaxFeature.id = "gymax";
            gymaxFeature.bad_left_weight = 19747.648053623194;
            gymaxFeature.bad_right_weight = 55902.02132146421;
            gymaxFeature.good_right_weight = 1189.4047089673236;
            gymaxFeature.good_left_weight = 5529.341455014494;
            gymaxFeature.init_left_weight = 15748.749322764495;
            gymaxFeature.init_right_weight = 47353.17497576157;
            gymaxFeature.verticalweight = 1.0;
            gymaxFeature.weight = 0.9945238224597235;
            gymaxFeature.enabled = true;
            features.Add(gymaxFeature);
            FeatureSettings gyvarFeature = new FeatureSettings();
            // gyvar keeps good_left at 0.0, the only gy entry in this list to do so.
            gyvarFeature.id = "gyvar";
            gyvarFeature.bad_left_weight = 1710.2754132162481;
            gyvarFeature.bad_right_weight = 11237.245091024644;
            gyvarFeature.good_right_weight = 7859.672818844468;
            gyvarFeature.good_left_weight = 0.0;
            gyvarFeature.init_left_weight = 1656.8293065532403;
            gyvarFeature.init_right_weight = 11131.695957519014;
            gyvarFeature.verticalweight = 1.0;
            gyvarFeature.weight = 0.5851721040355692;
            gyvarFeature.enabled = true;
            features.Add(gyvarFeature);
            FeatureSettings gyminFeature = new FeatureSettings();
            // gymin's init_left 17967.48 lies between good_left 10883.93 and bad_left 36069.87.
            gyminFeature.id = "gymin";
            gyminFeature.bad_left_weight = 36069.87492669796;
            gyminFeature.bad_right_weight = 25130.42055699752;
            gyminFeature.good_right_weight = 21165.902609856013;
            gyminFeature.good_left_weight = 10883.927346958733;
            gyminFeature.init_left_weight = 17967.475103760393;
            gyminFeature.init_right_weight = 25006.529371149347;
            gyminFeature.verticalweight = 1.0;
            gyminFeature.weight = 0.6175109943606962;
            gyminFeature.enabled = true;
            features.Add(gyminFeature);
            // Every one of the 26 entries gets a reference_value, assigned in an order different
            // from the Add calls. The order of these lines has no effect, since each one writes a
            // different object. Three entries are set to exactly 0.0: shapexvar, shortsequences
            // and acmin.
            keyflightFeature.reference_value = 388.47101907421023;
            keypressFeature.reference_value = 82.76293054400986;
            pressureFeature.reference_value = 20927.96011864674;
            prmaxFeature.reference_value = 5720.439235118343;
            prminFeature.reference_value = 6186.098725925099;
            xbuttonFeature.reference_value = 196.19464577834404;
            ybuttonFeature.reference_value = 104.69218010080704;
            shapexFeature.reference_value = 7.198725932660428;
            shapexvarFeature.reference_value = 0.0;
            shapeyFeature.reference_value = 6.907109942507594;
            shapeyvarFeature.reference_value = 336.380733771738;
            shortsequencesFeature.reference_value = 0.0;
            sequenceFeature.reference_value = 5195.465902626945;
            gyroscopeFeature.reference_value = 24621.923576190686;
            gyvarFeature.reference_value = 6717.001271246849;
            gymaxFeature.reference_value = 55748.899385130084;
            gyminFeature.reference_value = 11641.68892758682;
            // accelerometer's 65476.39 and acmax's 177851.76 below are the largest reference
            // values in this method.
            accelerometerFeature.reference_value = 65476.39451838038;
            acmaxFeature.reference_value = 177851.76015739414;
            acminFeature.reference_value = 0.0;
            acvarFeature.reference_value = 22679.25032131708;
            // shapexmin and shapeymin get values below 1 (0.499 and 0.445), the smallest nonzero
            // reference values here.
            shapexminFeature.reference_value = 0.4991186969584539;
            shapeyminFeature.reference_value = 0.4453063777970656;
            shapexmaxFeature.reference_value = 13.273711854219945;
            shapeymaxFeature.reference_value = 9.649535208983908;
            prvarFeature.reference_value = 187.3220905659206;
            // The returned entries are the same objects updated through the locals above, so all
            // reference_value writes are already visible to the caller.
            return features;
        }
    }
}
