/*
 * Builds a fixed table of feature settings as a list of FeatureSettings objects, one per feature
 * id, with every weight written in as a literal. The single static method creates each object,
 * fills the same eleven fields in the same order, and appends it to the list. The list is returned
 * in insertion order: keyflight, keypress, shortsequences, accelerometer, acmin, acvar, acmax,
 * sequence, gyroscope, gymax, gyvar, gymin. No state is shared between calls.
 */
using System.Collections.Generic;

namespace JalneTec
{
	internal partial class FeatureSettings
	{
		/// <summary>
		/// Returns twelve entries on every call, all enabled, with verticalweight set to 1 and both
		/// training limits set to 0. The aggro argument does not change any value that is produced.
		/// </summary>
		static internal List<FeatureSettings> GetNativeAndroidText(int aggro)
		{
			// A new list is allocated on each call, so a caller can add, remove or edit entries
			// without affecting the result of a later call.
			List<FeatureSettings> list = new List<FeatureSettings>();
			
			// The single variable fs is reused for every entry. Each block must assign a new
			// instance before setting fields, or it would overwrite the object already added to
			// the list.
			FeatureSettings fs = new FeatureSettings();
			fs.id = "keyflight";
			fs.bad_left_weight = 181.950926137920560;
			fs.bad_right_weight = 89.096087368166320;
			fs.good_right_weight = 62.147460576786050;
			// keyflight is the one entry whose good_left_weight is 0; every other entry has a
			// positive value here.
			fs.good_left_weight = 0;
			fs.init_left_weight = 98.20293448420658;
			fs.init_right_weight = 68.1948382578812;
			// Both training limits are 0 for all twelve entries in this table.
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			// Every weight in this table is a fraction between about 0.09 and 0.93. For this entry
			// it is about 0.93, the largest of the twelve.
			fs.weight = 0.92884896832491970;
			fs.enabled = true;
			list.Add(fs);

			// Fresh object for keypress. Without this line, the fields below would overwrite the
			// keyflight entry already in the list.
			fs = new FeatureSettings();
			fs.id = "keypress";
			fs.bad_left_weight = 47.569826323872746;
			fs.bad_right_weight = 29.476368157539460;
			fs.good_right_weight = 5.3875909840957590;
			fs.good_left_weight = 8.6403958331174540;
			fs.init_left_weight = 15.255698892848006;
			fs.init_right_weight = 19.887181859649374;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.8244721113869634;
			fs.enabled = true;
			list.Add(fs);

			fs = new FeatureSettings();
			fs.id = "shortsequences";
			// The magnitudes of the weights vary widely between entries. They run from single
			// digits for keypress up to tens of thousands for acmin, acmax and the gyroscope
			// group, so they are not on a shared scale.
			fs.bad_left_weight = 6170.435229980531;
			fs.bad_right_weight = 13992.615503111725;
			fs.good_right_weight = 8975.5038967765650;
			fs.good_left_weight = 3173.2469219397162;
			fs.init_left_weight = 7669.02938400094;
			fs.init_right_weight = 13421.04582644063;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.09725809147244296;
			fs.enabled = true;
			list.Add(fs);

			fs = new FeatureSettings();
			fs.id = "accelerometer";
			fs.bad_left_weight = 791.3079714133985;
			fs.bad_right_weight = 199.58304447172003;
			fs.good_right_weight = 177.36846848222044;
			fs.good_left_weight = 585.4833262219511;
			fs.init_left_weight = 657.8354065282166;
			fs.init_right_weight = 211.63746555129345;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.09247839469928772;
			fs.enabled = true;
			list.Add(fs);
			
			fs = new FeatureSettings();
			fs.id = "acmin";
			// At about 81286, acmin's bad_left_weight is the largest weight value in the table.
			fs.bad_left_weight = 81286.24670663744;
			fs.bad_right_weight = 4305.325961242739;
			fs.good_right_weight = 1802.2294721481237;
			fs.good_left_weight = 19054.63257164378;
			fs.init_left_weight = 34612.53610539218;
			fs.init_right_weight = 6207.679292954648;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.8975278628653851;
			fs.enabled = true;
			list.Add(fs);

			fs = new FeatureSettings();
			fs.id = "acvar";
			fs.bad_left_weight = 868.8470641325603;
			fs.bad_right_weight = 1260.3630117707032;
			fs.good_right_weight = 1007.8040437270861;
			fs.good_left_weight = 166.40607218335936;
			fs.init_left_weight = 674.3508041150942;
			fs.init_right_weight = 1249.230936044263;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.16317189704567509;
			fs.enabled = true;
			list.Add(fs);
			
			fs = new FeatureSettings();
			// Unlike the entries above it, this id and the next two are written with no space
			// after the equals sign. The string values are the same either way.
			fs.id ="acmax";
			fs.bad_left_weight = 54717.66039403648;
			fs.bad_right_weight = 9198.836091801455;
			fs.good_right_weight = 5044.98666909736;
			fs.good_left_weight = 17513.717335398687;
			fs.init_left_weight = 33589.99014414196;
			fs.init_right_weight = 9782.147703351886;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.10061310469994345;
			fs.enabled = true;
			list.Add(fs);

			fs = new FeatureSettings();
			fs.id ="sequence";
			fs.bad_left_weight = 886.0713201044512;
			fs.bad_right_weight = 1536.6571813637638;
			fs.good_right_weight = 1417.430041833518;
			fs.good_left_weight = 781.97459546812;
			fs.init_left_weight = 850.6784337280985;
			fs.init_right_weight = 1417.3727210933594;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.7268715852595136;
			fs.enabled = true;
			list.Add(fs);

			fs = new FeatureSettings();
			fs.id ="gyroscope";
			fs.bad_left_weight = 57846.30435106489;
			fs.bad_right_weight = 49874.272167641444;
			fs.good_right_weight = 31077.300888285226;
			fs.good_left_weight = 32796.262675616475;
			fs.init_left_weight = 51484.38900491926;
			fs.init_right_weight = 57184.205442946644;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.5435262889097346;
			fs.enabled = true;
			list.Add(fs);

			fs = new FeatureSettings();
			fs.id = "gymax";
			fs.bad_left_weight = 18859.003891210148;
			fs.bad_right_weight = 49062.9442449021;
			fs.good_right_weight = 7240.385013034973;
			fs.good_left_weight = 357.15472846982624;
			fs.init_left_weight = 21023.555358103444;
			fs.init_right_weight = 51358.35957961981;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.0946285082637347;
			fs.enabled = true;
			list.Add(fs);

			fs = new FeatureSettings();
			fs.id = "gyvar";
			fs.bad_left_weight = 2137.84426652031;
			fs.bad_right_weight = 11237.245091024644;
			fs.good_right_weight = 7217.513539801424;
			fs.good_left_weight = 539.4716391297345;
			fs.init_left_weight = 2027.096261075418;
			fs.init_right_weight = 9705.339600633355;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.1749912362363787;
			fs.enabled = true;
			list.Add(fs);

			fs = new FeatureSettings();
			fs.id = "gymin";
			fs.bad_left_weight = 28150.075004162773;
			fs.bad_right_weight = 25873.767672086553;
			fs.good_right_weight = 20174.773123070638;
			fs.good_left_weight = 5768.031744824204;
			fs.init_left_weight = 14770.040352426313;
			fs.init_right_weight = 27143.652327030315;
			fs.left_training_limit = 0;
			fs.right_training_limit = 0;
			fs.verticalweight = 1;
			fs.weight = 0.7955557477915929;
			fs.enabled = true;
			list.Add(fs);
			
			// Entries come back in the order they were added. A caller that indexes by position
			// depends on that order staying the same.
			return list;
		}
	}
}
