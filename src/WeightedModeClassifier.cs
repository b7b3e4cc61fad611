using System.Collections.Generic;

namespace JalneTec
{
    /// <summary>
    /// It's not thread safe.
    /// scores are placed in histograms, mode value is returned.
    /// </summary>
    class WeightedModeClassifier
    {
        //this implementation is non-thread-safe (since keeping all data in one place doesn't seem practical)...
       
        private static readonly double EPSILON = 0.000001;

        private int[] probabilities;
        private int[] confidence;

        private int amount;  //#updates
        private double weight;

        /// <summary>
        /// statistic weight should be based on the type of events used.
        /// higher is better, means better separation between user and impostors.
        /// </summary>
        private double staticWeight;


        public WeightedModeClassifier()
        {
            Init();
        }

        private void Init()
        {
            // Size 100 matches the 0..99 range of score2Index.
            probabilities = new int[100];
            confidence = new int[100];

            for (int i = 0; i < 100; i++)
            {
                probabilities[i] = 0; // everything is 0
                confidence[i] = 0; // everything is 0
            }
            amount = 0;
            weight = 0;    

            // Clear also resets staticWeight to 1.0.
            staticWeight = 1.0;

        }

        /// <summary>
        /// Mode from a histogram of uniformly distributed events
        /// </summary>
        /// <param name="histogram"></param>
        /// <returns></returns>
        private double GetMode(int[] histogram)
        {
            // Strict > keeps the lowest bucket on ties, and an empty histogram reports 0. The
            // result is the bucket's lower edge, so index 37 gives 0.37.
            double ret = 0;
            int maxCount = 0;
            for (int i = 0; i < histogram.Length; i++)
            {
                if (histogram[i] > maxCount)
                {
                    maxCount = histogram[i];
                    ret = i;
                }
            }

            return ret / 100.0;
        }

        public double Score
        {
            get
            {
                return GetMode(probabilities);
            }
        }

        public double Confidence
        {
            get
            {
                return GetMode(confidence);
            }
        }

        public double Trust
        {
            get 
            { 
                return 0; 
            }        
        }

        //statistic weight should be based on the type of events used
        //higher is better, means better separation between user and impostors        
        public double StaticWeight
        {
            get { return staticWeight; }            
        }

        public double Weight
        {
            get { return weight; }
        }

        public void ModWeight(double weight)
        {
        }

        public double Amount
        {
            get { return amount; }
        }

        public void AddClassifier(Classifier c)
        {
            // Each merged classifier adds one entry per histogram however many events it holds.
            // Its Amount is truncated to int when added.
            this.probabilities[score2Index(c.Score)] += 1;
            this.confidence[score2Index(c.Confidence)] += 1;

            weight += c.Weight;
            this.amount += (int)c.Amount;
        }

        /// <summary>
        /// Truncates to bucket (int)(score*100), so 0.257 gives 25. Values at or above 1.0 go to 99
        /// and values at or below 0 go to 0, which keeps every index inside the arrays.
        /// </summary>
        private int score2Index(double score)
        {
            int ret = (int) (score* 100);

            if (ret >= 100)
                return 99;

            if (ret <= 0)
                return 0;

            return ret;
        }

        /// <summary>
        /// adds a new observation - ignores non-significant observations 
        /// increments the amount of events
        /// 
        /// example of use for touch: probability= 0.1, confidence = 1.0, weight=0.3.
        /// example of use for letter gap: probability= 0.9, confidence = 0.01, weight=0.1.
        /// </summary>
        /// <param name="probability"></param>
        /// <param name="confidence"></param>
        /// <param name="testweight"></param>
        private void AddObservation(double probability, double confidence, double testweight)
        {   
            //these cases should not be added
            if (probability == 0.5 || probability < EPSILON || confidence < EPSILON || testweight < EPSILON)
                return;

            // Observations skipped above change neither weight nor amount.
            double applicable = testweight * confidence;

            // Score bucket uses testweight*confidence*probability. Touch example: 0.3*1.0*0.1 =
            // 0.03 gives bucket 3, and the confidence bucket 0.3 gives 30. Letter gap example:
            // 0.1*0.01*0.9 = 0.0009 and 0.001 both land in bucket 0.
            this.probabilities[score2Index(applicable * probability)] += 1;
            this.confidence[score2Index(applicable)] += 1;

            this.weight += testweight;
            this.amount += 1;
        }

        public void AddObservation(Observation obs)
        {
            AddObservation(obs.probability, obs.confidence, obs.weight);
        }

        public void AddObservations(List<Observation> obs)
        {
            foreach (Observation observation in obs)
                AddObservation(observation);
        }

        public void Clear()
        {
            Init();
        }

    }
}
