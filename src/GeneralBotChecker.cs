/*
 * Collects numeric samples one at a time and judges whether they look machine-generated. addSample
 * keeps running totals, the longest run of consecutive near-equal values and, when a minimum is
 * set, a count of samples below it. getStd and isBot read only these totals, and isBot applies
 * thresholds that depend on the sensitivity class and the sample count.
 */
using System;
using Newtonsoft.Json.Linq;

namespace JalneTec {
    internal class GeneralBotChecker {

        internal String identifier;

        internal JArray sampleValues = null;

        private double minHumanValue = 0;
        private bool minHumanValueSpecified = false;
        private int samplesWithTooSmallValue = 0;

        private int sampleCount;
        private double sum;
        private double sumSquared;
        internal const int SENSCLASS0 = 0;
        internal const int SENSCLASS1 = 1;
        internal const int SENSCLASS2 = 2;
        private int sensitivityClass;
        /// <summary>
        /// previousValue, valueCount and maxValueCount track the current and the longest run of
        /// consecutive samples that differ by less than EPSILON.
        /// </summary>
        private double previousValue;
        private int valueCount;
        private int maxValueCount;
        private static readonly double EPSILON = 0.00001;

        internal GeneralBotChecker(int sensitivityClass, String identifier, double minHumanValue) {
            this.sensitivityClass = sensitivityClass;
            this.identifier = identifier;
            this.minHumanValue = minHumanValue;
            this.minHumanValueSpecified = true;
            this.sampleValues = new JArray();
        }

        internal GeneralBotChecker(int sensitivityClass, String identifier) {
            this.sensitivityClass = sensitivityClass;
            this.identifier = identifier;
            this.minHumanValue = 0;
            this.minHumanValueSpecified = false;
            this.sampleValues = new JArray();
        }

        internal void addSample(double value) {
            sampleValues.Add(value);
            sum += value;
            sumSquared += value * value;
            sampleCount++;
            // Checking valueCount keeps the first sample from extending a run just because it
            // equals the default previousValue of 0.
            if (Math.Abs(value - previousValue) < EPSILON && valueCount != 0) {
                valueCount++;
            } else {
                valueCount = 1;
            }
            if (valueCount > maxValueCount) {
                maxValueCount = valueCount;
            }
            previousValue = value;

            if (minHumanValueSpecified && value < minHumanValue) {
                samplesWithTooSmallValue++;
            }
        }

        internal double getStd() {
            if (sampleCount < 5) {
                return -1;
            }
            // Population variance as the mean of squares minus the squared mean; for 1,2,3,4,5 it
            // is 55/5 − 3² = 2, giving about 1.414.
            double variance = (sumSquared / sampleCount) - (sum / sampleCount) * (sum / sampleCount);
            // Rounding can leave the variance of equal values just below zero.
            return Math.Sqrt(Math.Max(0, variance));
        }

        internal bool isBot() {
            //not enough data to determine if it is bot
            if (sampleCount == 0) {
                return false;
            }

            if (sampleCount < 2) {
                if (sensitivityClass == SENSCLASS0 || sensitivityClass == SENSCLASS1) {
                    return false;
                }
            }
            // A strict majority below minHumanValue marks a bot once the early class 0 and 1 exit
            // is passed; with 3 samples, 2 low ones are enough.
            if (samplesWithTooSmallValue > sampleCount * 0.5) {
                return true;
            }
            if (sampleCount < 4) {
                if (sensitivityClass == SENSCLASS0 || sensitivityClass == SENSCLASS1) {
                    return false;
                }
            }
            if (sampleCount < 3 && sensitivityClass == SENSCLASS2) {
                return false;
            }
            if (sensitivityClass == SENSCLASS0 || sensitivityClass == SENSCLASS2) {
                if (maxValueCount == sampleCount) {
                    return true;
                }
            }
            // Class 1 allows one differing sample: for 3,3,3,3,7 the longest run is 4 of 5, which
            // is a bot here but not under class 0 or 2.
            if (sensitivityClass == SENSCLASS1 && maxValueCount >= (sampleCount - 1)) {
                return true;
            }
            return false;
        }
    }
}
