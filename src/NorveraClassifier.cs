using System;
using System.Collections.Generic;
using System.Linq;


namespace JalneTec
{
    /**
     * Norvera Classifier, creates probability and confidence information from primitive observations
     */
    class NorveraClassifier : Classifier
    {

        //---- NORVERA PRIVATE CONSTANTS
        private const double NORVERA_BAYESIAN_PRECISION_FIX_CONSTANT = 0.000001;
        private const double NORVERA_BAYESIAN_PRECISION_FIX_MULTIPLIER = 100.0;
        private const double NORVERA_CONFIDENCE_MINIMUM = 0.05;
        private const double NORVERA_CONFIDENCE_BAYESIAN_PART = 0.2;
        private const double NORVERA_CONFIDENCE_WEIGHTED_SUM_PART = 0.8;
        private const int NORVERA_CONFIDENCE_LENGTH_AMOUNT = 10;



        //---- INTERNAL VARIABLES
        internal int amount;
        internal double probability;
        internal double confidence;
        internal double weight;
        internal double staticWeight;

        private double bayesian_probability_a;
        private double bayesian_probability_b;
        private double bayesian_probability;
        private double bayesian_confidence_a;
        private double bayesian_confidence_b;
        private double bayesian_confidence;
        private double weighted_confidence;
        private double weighted_confidence_sum;
        private double weighted_confidence_amount;


        private void Init()
        {
            probability = 0.5;
            confidence = 0.0;
            weight = 0.0;
            // Equal sides give a neutral prior of 0.5.
            bayesian_probability_a = 1.0;
            bayesian_probability_b = 1.0;
            bayesian_probability = 0.5;
            amount = 0;

            bayesian_confidence_a = 1.0;
            bayesian_confidence_b = 1.0;
            bayesian_confidence = 0.5;

            weighted_confidence = 0.5;
            // Sum and amount start at 1.0, like a prior entry of confidence 1.0 and weight 1.0
            // that every later average includes. Example: one entry of confidence 0.6 and weight 1
            // gives (1+0.6)/2 = 0.8.
            weighted_confidence_sum = 1.0;
            weighted_confidence_amount = 1.0;

            staticWeight = 1.0;
        }


        // - constructors

        internal NorveraClassifier()
        {
            Init();
        }

        internal NorveraClassifier(double probability, double confidence, double weight)
        {
            // Init must run first because AddObservation multiplies into the prior state.
            Init();
            AddObservation(probability, confidence, weight);
        }




        // - internal functions

        private double weightProbability(double probability, double weight)
        {
            // Maps a probability toward 0.5 by strength weight: 0.5 + weight*(2p-1)/2. With weight
            // 0 the result is always 0.5 and with weight 1 it is p. Example: p=0.9, weight=0.5
            // gives 0.5+0.5*0.8/2 = 0.7.
            return Math.Abs(0.5 + ((probability * weight) - ((1.0 - probability) * weight)) / 2.0);
        }



        private double fixValuation(double valuation)
        {
            // Comparisons with NaN are false, so NaN falls through to the NaN check and returns 0.
            // Positive infinity returns 1 through the first check.
            if (valuation > 1.0)
            {
                return 1.0;
            }
            if (valuation < 0.0)
            {
                return 0.0;
            }
            if (Double.IsInfinity(valuation))
            {
                return 0.0;
            }
            if (Double.IsNaN(valuation))
            {
                return 0.0;
            }

            return valuation;
        }


        private double fixBayesian_input(double valuation)
        {
            // Clamps to [0.01,0.99] so a factor can never zero out one Bayesian side, and NaN
            // becomes 0.01.
            if (valuation > 0.99)
            {
                return 0.99;
            }
            if (valuation < 0.01)
            {
                return 0.01;
            }
            if (Double.IsInfinity(valuation))
            {
                return 0.01;
            }
            if (Double.IsNaN(valuation))
            {
                return 0.01;
            }

            return valuation;
        }

        // scales up the bayesian components when both become very small, to keep precision
        private Boolean fixBayesian_internal()
        {
            Boolean retval = false;

            // perform precision fix
            if (bayesian_probability_a < NORVERA_BAYESIAN_PRECISION_FIX_CONSTANT && bayesian_probability_b < NORVERA_BAYESIAN_PRECISION_FIX_CONSTANT)
            {
                bayesian_probability_a *= NORVERA_BAYESIAN_PRECISION_FIX_MULTIPLIER;
                bayesian_probability_b *= NORVERA_BAYESIAN_PRECISION_FIX_MULTIPLIER;
                retval = true;
            }
            if (bayesian_confidence_a < NORVERA_BAYESIAN_PRECISION_FIX_CONSTANT && bayesian_confidence_b < NORVERA_BAYESIAN_PRECISION_FIX_CONSTANT)
            {
                bayesian_confidence_a *= NORVERA_BAYESIAN_PRECISION_FIX_MULTIPLIER;
                bayesian_confidence_b *= NORVERA_BAYESIAN_PRECISION_FIX_MULTIPLIER;
                retval = true;
            }

            return retval;
        }



        // - public functions

        public void AddClassifier(Classifier c)
        {

            // get the values from the classifier
            double c_Score = c.Score;
            double c_Confidence = c.Confidence;
            double c_Weight = c.Weight;
            double c_StaticWeight = c.StaticWeight;
            double c_Amount = c.Amount;

            // perform some early safe-checks to see if or if not to bother with the computations
            if (c_Weight == 0.0 || c_Confidence == 0.0)
            {
                return;
            }

            // calculate current static-weighted score and confidence in local variables
            double sweighted_Score = Math.Max(Math.Min(Math.Pow(c_Score, c_StaticWeight), 0.9999), 0.00001);
            double sweighted_Confidence = Math.Max(Math.Min(c_Confidence, 0.9999), 0.00001);

            // check for collision
            if ((bayesian_probability_a > 0.99 && bayesian_probability_b < 0.01 && sweighted_Score < 0.01)
                || (bayesian_probability_a < 0.01 && bayesian_probability_b > 0.99 && sweighted_Score > 0.99))
            {
                sweighted_Score = fixBayesian_input(sweighted_Score);
                bayesian_probability_a = fixBayesian_input(bayesian_probability_a);
                bayesian_probability_b = fixBayesian_input(bayesian_probability_b);
            }
            bayesian_probability_a *= sweighted_Score;
            bayesian_probability_b *= (1.0 - sweighted_Score);


            // check for collision
            if ((bayesian_confidence_a > 0.99 && bayesian_confidence_b < 0.01 && sweighted_Confidence < 0.01)
                || (bayesian_confidence_a < 0.01 && bayesian_confidence_b > 0.99 && sweighted_Confidence > 0.99))
            {
                sweighted_Confidence = fixBayesian_input(sweighted_Confidence);
                bayesian_confidence_a = fixBayesian_input(bayesian_confidence_a);
                bayesian_confidence_b = fixBayesian_input(bayesian_confidence_b);
            }
            bayesian_confidence_a *= sweighted_Confidence;
            bayesian_confidence_b *= (1.0 - sweighted_Confidence);

            // perform precision fix
            fixBayesian_internal();

            // calculate new bayesian score
            bayesian_probability = bayesian_probability_a / (bayesian_probability_a + bayesian_probability_b);

            // calculate new bayesian confidence
            bayesian_confidence = bayesian_confidence_a / (bayesian_confidence_a + bayesian_confidence_b);


            // calculate new weighted part of confidence
            weighted_confidence_sum += c_Confidence * c_Weight;
            weighted_confidence_amount += c_Weight;
            weighted_confidence = weighted_confidence_sum / weighted_confidence_amount;




            //---- update the forementioned shared data
            amount += (int)c_Amount;

            // calculate confidence from bayes and weighted parts
            probability = bayesian_probability;
            weight += c_Weight;
            // As in AddObservation, the length factor uses the accumulated weight. Example:
            // bayesian 0.7 and weighted 0.8 give 0.14+0.64 = 0.78, and weight 5 halves this to 0.39.
            confidence = fixValuation(((bayesian_confidence * NORVERA_CONFIDENCE_BAYESIAN_PART)
                + (weighted_confidence * NORVERA_CONFIDENCE_WEIGHTED_SUM_PART)) * fixValuation(weight / NORVERA_CONFIDENCE_LENGTH_AMOUNT));
        }



        internal void AddObservation(double probability, double confidence, double testweight)
        {

            // exit if weight or confidence is too low
            if (testweight <= 0.0 || confidence <= NORVERA_CONFIDENCE_MINIMUM)
            {
                return;
            }

            // add attempt weight
            weight += testweight;

            // calculate weighted probability from parameter
            double weighted_prob = fixBayesian_input(weightProbability(probability, confidence * fixValuation(testweight)));

            // check for collision
            if ((bayesian_probability_a > 0.99 && bayesian_probability_b < 0.01 && weighted_prob < 0.01)
                || (bayesian_probability_a < 0.01 && bayesian_probability_b > 0.99 && weighted_prob > 0.99))
            {
                weighted_prob = fixBayesian_input(weighted_prob);
                bayesian_probability_a = fixBayesian_input(bayesian_probability_a);
                bayesian_probability_b = fixBayesian_input(bayesian_probability_b);
            }

            // perform precision fix
            fixBayesian_internal();

            // calculate new bayesian sum components
            bayesian_probability_a *= weighted_prob;
            bayesian_probability_b *= (1.0 - weighted_prob);

            // calculate new bayesian score
            bayesian_probability = bayesian_probability_a / (bayesian_probability_a + bayesian_probability_b);

            // check for overflow - can happen with some extremes
            if (Double.IsInfinity(bayesian_probability) || Double.IsNaN(bayesian_probability))
            {
                // perform precision fix - do it again and hope for the best
                fixBayesian_internal();

                // calculate new bayesian score - yet again, hope for the best
                bayesian_probability = bayesian_probability_a / (bayesian_probability_a + bayesian_probability_b);
            }

            // calculate weighted confidence from parameter
            double weighted_conf = fixBayesian_input(weightProbability(confidence, fixValuation(testweight)));

            // perform precision fix
            fixBayesian_internal();

            // calculate (already variable) bayesian sum components
            bayesian_confidence_a *= weighted_conf;
            bayesian_confidence_b *= (1.0 - weighted_conf);

            // calculate (already variable) bayesian confidence
            bayesian_confidence = bayesian_confidence_a / (bayesian_confidence_a + bayesian_confidence_b);

            // check for overflow - can happen with some extremes
            if (Double.IsInfinity(bayesian_confidence) || Double.IsNaN(bayesian_confidence))
            {
                // perform precision fix - do it again and hope for the best
                fixBayesian_internal();

                // calculate new bayesian confidence - yet again, hope for the best
                bayesian_confidence = bayesian_confidence_a / (bayesian_confidence_a + bayesian_confidence_b);
            }

            // calculate new weighted part of confidence
            weighted_confidence_sum += confidence * testweight;
            weighted_confidence_amount += testweight;
            weighted_confidence = weighted_confidence_sum / weighted_confidence_amount;

            // add observation amount
            amount += 1;

            // calculate confidence from bayes and weighted parts
            this.probability = bayesian_probability;
            // Confidence is 20% Bayesian and 80% weighted average, times the accumulated weight
            // over 10 capped at 1. A total weight of 10 or more gives the full value.
            this.confidence = fixValuation(((bayesian_confidence * NORVERA_CONFIDENCE_BAYESIAN_PART)
                + (weighted_confidence * NORVERA_CONFIDENCE_WEIGHTED_SUM_PART)) * fixValuation(weight / NORVERA_CONFIDENCE_LENGTH_AMOUNT));
        }



        // adds an observation: wrapper for the addition function
        public void AddObservation(Observation obs)
        {
            AddObservation(obs.probability, obs.confidence, obs.weight);
        }



        // add many observations in a list, wrapper for the addition function
        public void AddObservations(List<Observation> obs)
        {
            foreach (Observation o in obs)
            {
                AddObservation(o.probability, o.confidence, o.weight);
            }
        }



        // returns the score
        public double Score
        {
            get
            {
                return probability;
            }
        }


        // returns the confidence
        public double Confidence
        {
            get
            {
                return confidence;
            }
        }



        // get the trust index
        public double Trust
        {
            get
            {
                // Low confidence pulls the score toward 0.5. Example: score 0.9 with confidence
                // 0.5 gives 0.7.
                return fixValuation(weightProbability(probability, confidence));
            }
        }


        // return weight
        public double Weight
        {
            get
            {
                return weight;
            }
        }

        // return static weight
        public double StaticWeight
        {
            get
            {
                return staticWeight;
            }
        }


        // modifies the static weight
        public void ModWeight(double weight)
        {
            // Repeated calls compound multiplicatively, and Clear resets the value to 1.0.
            this.staticWeight *= (weight);
        }



        // clears all variables to "defaults"
        public void Clear()
        {
            Init();
        }



        // return the static values of this classifier as a string
        internal string ToString()
        {
            // Field order is probability, confidence, weight, amount.
            return (probability + "," + confidence + "," + weight + "," + amount);
        }


        //---- public getters
        public double Amount
        {
            get
            {
                return amount;
            }
        }
    }
}
