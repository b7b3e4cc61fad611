/*
 * Pins down, through xUnit facts, the scoring rules of the bot checker, the fuzzy set and net, and
 * the two classifiers. Each fact builds fresh instances and feeds them samples or observations in
 * order through their update or add methods. It then reads back the score, confidence, amount or
 * deviation, so no state is shared between facts. A value of -1 serves as the not-enough-data
 * result and 0.5 as the neutral score.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace JalneTec.Tests
{
    public class ScoringRulesTests
    {
        /// <summary>
        /// Feeds the values in the given order to a checker labelled test, so each assertion below
        /// reads as a sensitivity class followed by a sample sequence.
        /// </summary>
        private static GeneralBotChecker Checker(int sensitivityClass, params double[] values)
        {
            GeneralBotChecker checker = new GeneralBotChecker(sensitivityClass, "test");
            foreach (double v in values)
            {
                checker.addSample(v);
            }
            return checker;
        }

        [Fact]
        public void GeneralBotCheckerFlagsRepeatedValuesBySensitivityClass()
        {
            // Class 0 needs every value equal, class 1 tolerates one outlier, class 2 decides from
            // three samples on.
            Assert.True(Checker(0, 120, 120, 120, 120).isBot());
            // A single differing value among four is enough to clear class 0.
            Assert.False(Checker(0, 120, 120, 120, 130).isBot());
            Assert.True(Checker(1, 120, 120, 120, 130).isBot());
            Assert.False(Checker(1, 120, 120, 135, 130).isBot());
            // Three equal values are not yet enough for class 1, while class 2 below already
            // decides on three.
            Assert.False(Checker(1, 120, 120, 120).isBot());
            Assert.True(Checker(2, 80, 80, 80).isBot());
            Assert.False(Checker(2, 80, 80).isBot());
        }

        [Fact]
        public void GeneralBotCheckerFlagsMostlyInhumanlyShortValues()
        {
            GeneralBotChecker fast = new GeneralBotChecker(1, "keypress", 5);
            // Three of these five samples are tiny, against two in the human sequence, so the
            // verdict turns on most values being short rather than on any being short.
            foreach (double v in new double[] { 1, 2, 3, 90, 110 })
            {
                fast.addSample(v);
            }
            Assert.True(fast.isBot());

            GeneralBotChecker human = new GeneralBotChecker(1, "keypress", 5);
            foreach (double v in new double[] { 1, 2, 95, 90, 110 })
            {
                human.addSample(v);
            }
            Assert.False(human.isBot());
            // Two samples give the -1 no-data deviation, while six identical ones give exactly 0.
            Assert.Equal(-1, Checker(1, 1, 2).getStd());
            Assert.Equal(0, Checker(1, 0.7, 0.7, 0.7, 0.7, 0.7, 0.7).getStd());
        }

        [Fact]
        public void FuzzyNetScoresTrainedValueAboveDistantOne()
        {
            FuzzyNet net = new FuzzyNet();
            // The twelve values sum to 1200, so 100 sits on their mean and 300 lies far outside
            // their spread of 96 to 104.
            double[] values = { 98, 103, 100, 97, 102, 101, 99, 104, 96, 100, 101, 99 };
            foreach (double v in values)
            {
                net.Update(v, 0.55, 0.75, 20, 20, 1);
            }
            Observation near = net.GetScore(100, 10, 10, 30, 30, 1, 0);
            Observation far = net.GetScore(300, 10, 10, 30, 30, 1, 0);
            Assert.True(near.probability > 0.8);
            Assert.True(far.probability < 0.01);
            Assert.True(near.confidence > 0);
        }

        [Fact]
        public void FuzzySetRebuiltFromItsSamplesScoresBothPartsOnOneScale()
        {
            FuzzySet set = new FuzzySet();
            foreach (double v in new double[] { 98, 103, 100, 97, 102, 101, 99, 104, 96, 100 })
            {
                set.Update(v, 0.55, 0.75, 20, 20, 1);
            }
            // One weight from the centre the asymmetric part gives exp(-1), and the symmetric part,
            // whose variance is the product of the weights, about the same.
            Assert.InRange(set.GetScore(set.average + set.rightweight, 1), 0.3, Math.Exp(-1));
        }

        [Fact]
        public void FuzzyNetScoresNothingBeforeEnoughObservations()
        {
            FuzzyNet net = new FuzzyNet();
            // Two updates are too few, so the score comes back as the -1 probability marker.
            net.Update(100, 0.55, 0.75, 20, 20, 1);
            net.Update(101, 0.55, 0.75, 20, 20, 1);
            Assert.Equal(-1, net.GetScore(100, 10, 10, 30, 30, 1, 0).probability);
        }

        [Fact]
        public void NorveraClassifierLeansTowardTheObservationsAndGainsConfidenceWithWeight()
        {
            NorveraClassifier genuine = new NorveraClassifier();
            genuine.AddObservations(new List<Observation> { new Observation(0.9, 0.9, 1, "a"), new Observation(0.8, 0.9, 1, "b") });
            NorveraClassifier impostor = new NorveraClassifier();
            impostor.AddObservations(new List<Observation> { new Observation(0.1, 0.9, 1, "a"), new Observation(0.2, 0.9, 1, "b") });
            Assert.True(genuine.Score > 0.7);
            Assert.True(impostor.Score < 0.3);

            // Ten equal observations pile weight on the same side, which is expected to lift
            // confidence above the two-observation classifier.
            NorveraClassifier heavy = new NorveraClassifier();
            for (int i = 0; i < 10; i++)
            {
                heavy.AddObservation(new Observation(0.9, 0.9, 1, "a"));
            }
            Assert.True(heavy.Confidence > genuine.Confidence);

            // Observations at or below the minimum confidence are ignored.
            NorveraClassifier ignored = new NorveraClassifier();
            ignored.AddObservation(new Observation(0.9, 0.05, 1, "a"));
            // With nothing counted, the score stays at the neutral 0.5 and the amount at zero.
            Assert.Equal(0.5, ignored.Score);
            Assert.Equal(0, ignored.Amount);
        }

        [Fact]
        public void WeightedSumClassifierAveragesByWeightAndConfidence()
        {
            WeightedSumClassifier sum = new WeightedSumClassifier();
            Assert.Equal(0.5, sum.Score);
            sum.AddObservation(new Observation(0.9, 1, 1, "a"));
            sum.AddObservation(new Observation(0.3, 0.5, 2, "b"));
            // A neutral 0.5 and a negative score are dropped.
            sum.AddObservation(new Observation(0.5, 1, 1, "c"));
            sum.AddObservation(new Observation(-1, 1, 1, "d"));
            // Score is the sum of score times confidence times weight over the sum of confidence
            // times weight: (0.9·1·1 + 0.3·0.5·2) / (1·1 + 0.5·2) = 1.2 / 2 = 0.6.
            Assert.Equal(0.6, sum.Score, 6);
            // Confidence divides the confidence-weighted total 1·1 + 0.5·2 = 2 by the plain weight
            // total 1 + 2 = 3.
            Assert.Equal(2.0 / 3.0, sum.Confidence, 6);
            Assert.Equal(2, sum.Amount);

            WeightedSumClassifier outer = new WeightedSumClassifier();
            // A nested classifier contributes its own result, so the outer score matches the inner
            // 0.6.
            outer.AddClassifier(sum);
            Assert.Equal(0.6, outer.Score, 6);
        }
    }
}
