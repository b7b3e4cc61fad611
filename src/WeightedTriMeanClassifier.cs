/*
 * Collects scores and confidences from sub-classifiers or single observations into two lists, and
 * reports each list's result from BehavioMath.triMean as Score and Confidence. Each added entry
 * also adds to a running weight total and an entry count. Clear rebuilds all state through Init,
 * the same path the constructor uses.
 */
using System.Collections.Generic;

namespace JalneTec
{
    internal class WeightedTriMeanClassifier
    {
        /// <summary>
        /// Threshold below which a probability, confidence or weight counts as too small, so the
        /// observation is dropped.
        /// </summary>
        private static readonly double EPSILON = 1E-06;

        /// <summary>
        /// Runs parallel to confidence: each add appends one value to both lists, so index i in
        /// each belongs to the same entry.
        /// </summary>
        private List<double> probabilities;
        private List<double> confidence;
        
        private int amount;
        
        private double weight;
        private double staticWeight;

        public WeightedTriMeanClassifier()
        {
            Init();
        }

        private void Init()
        {
            probabilities = new List<double>();
            confidence = new List<double>();

            amount = 0;

            weight = 0;
            staticWeight = 1;   
        }

        public double Score
        {
            get
            {
                return BehavioMath.triMean(probabilities);
            }
        }

        public double Confidence
        {
            get
            {
                return BehavioMath.triMean(confidence);
            }
        }

        public double Trust
        {
            get
            {
                return 0;
            }
        }

        public double StaticWeight
        {
            get
            {
                return staticWeight;
            }
        }

        public double Weight
        {
            get
            {
                return weight;
            }
        }

        public void ModWeight(double weight)
        {
        }

        public double Amount
        {
            get
            {
                return amount;
            }
        }

        public void AddClassifier(Classifier c)
        {  
            this.probabilities.Add(c.Score);
            this.confidence.Add(c.Confidence);
            this.weight += c.Weight;
            // A classifier can add more than one to the count, while each observation adds exactly
            // one.
            this.amount += (int)c.Amount;
        }

        private void AddObservation(double probability, double confidence, double testweight)
        {
            // A dropped observation changes no list, weight or count. A probability of exactly 0.5
            // is skipped as well.
            if (probability == 0.5 || probability < EPSILON || confidence < EPSILON || testweight < EPSILON)
                return;

            // Example: probability 0.8, confidence 0.5 and weight 2 store 0.8 and 1.0, raise the
            // weight by 2 and the count by 1.
            double weight = testweight * confidence;

            // The probability is stored as it is, as AddClassifier stores a score, and the
            // confidence list holds the weight.
            this.probabilities.Add(probability);
            this.confidence.Add(weight);
         
            this.weight += testweight;
            this.amount++;
        }

        public void AddObservation(Observation obs)
        {
            AddObservation(obs.probability, obs.confidence, obs.weight);
        }

        public void AddObservations(List<Observation> obs)
        {
            foreach (Observation o in obs)
            {
                AddObservation(o);
            }
        }

        public void Clear()
        {
            Init();
        }
    }

}
