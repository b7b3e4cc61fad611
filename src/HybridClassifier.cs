namespace JalneTec
{
    /// <summary>
    /// The hybrid combiner: a Bayesian score with a confidence that mixes the Bayesian and the
    /// weighted-sum parts, which is what NorveraClassifier computes.
    /// </summary>
    class HybridClassifier : NorveraClassifier
    {
    }
}
