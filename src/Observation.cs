namespace JalneTec
{
    /// <summary>
    /// One scored input for a classifier.
    /// </summary>
    internal class Observation
    {
        internal double probability;
        internal double confidence;
        internal double weight;
        internal double trust;

        internal Observation()
        {
        }

        /// <summary>
        /// id names the feature that was scored; it is not kept.
        /// </summary>
        internal Observation(double probability, double confidence, double weight, string id) : this(probability, confidence, weight, 0.0)
        {
        }

        internal Observation(double probability, double confidence, double weight, double trust)
        {
            this.probability = probability;
            this.confidence = confidence;
            this.weight = weight;
            this.trust = trust;
        }
    }
}
