/*
 * Accumulates running statistics for a stream of doubles. Add updates an incremental mean and
 * sample variance, which can be capped to act like a moving average. It also averages outliers
 * beyond 1.5 standard deviations into max and min, counts swings above and below the mean, and
 * tracks the absolute extremes. Remove reverses only the mean and variance update. Values passed
 * to AddToList are handled separately: calculateAndGetHistogramOfFeature bins those lying between
 * the 10th and 90th percentiles.
 */
using System;
using System.Collections.Generic;

namespace JalneTec
{
    class Statistics
    {
        const int MAX_LIMIT = int.MaxValue;
        /// <summary>
        /// Multiplier of the standard deviation beyond which a value counts as an outlier and is
        /// folded into max or min.
        /// </summary>
        const double STDDEVIATIONS = 1.5;
        internal double average;
        internal double variance;
        internal long amount;
        /// <summary>
        /// max and min are means of the high and low outliers, not extremes; totalmax and totalmin
        /// hold the extremes.
        /// </summary>
        internal double max;
        internal double min;
        internal long minamount = 0;
        internal long maxamount = 0;
        internal double totalmax;
        internal double totalmin;
        internal double percentile10;
        internal double percentile90;
        internal bool histogramStatsSet = false;
        /// <summary>
        /// freqAmount counts runs of values on the same side of the mean.
        /// </summary>
        internal long freqAmount;
        internal long lowerFreqAmount;
        /// <summary>
        /// Side of the current run: true above the mean, false below, null before the first run.
        /// </summary>
        internal bool? freqAmountSet = null;
        internal int totalCount;
        internal List<double> valueList = new List<double>();
        internal double binsize;
        internal int[] histogram;
        internal int classBins = 50;
        double EPSILON = 0.0001;

        internal Statistics()
        {
            average = 0;
            variance = 0;
            amount = 0;
            max = 0;
            min = 0;
            maxamount = 0;
            minamount = 0;
            // Start at opposite extremes so the first Add overwrites both.
            totalmax = long.MinValue;
            totalmin = long.MaxValue;
            freqAmount = 0;
            lowerFreqAmount = 0;
            freqAmountSet = null;
            histogram = new int[classBins];
        }

        /// <summary>
        /// Fixes the percentile bounds, so calculateAndGetHistogramOfFeature uses them instead of
        /// deriving them from the data.
        /// </summary>
        internal Statistics(double percentile10, double percentile90, int bins)
            : this()
        {
            this.percentile10 = percentile10;
            this.percentile90 = percentile90;
            classBins = bins;
            histogram = new int[bins];
            this.histogramStatsSet = true;
        }

        internal void AddToList(double value)
        {
            this.valueList.Add(value);
        }

        private void calculatePercentilesFromData()
        {
            int index = 0;
            if (valueList.Count > 0)
            {
                // With 25 sorted values, index is 2 and lastIndex is 22.
                index = valueList.Count / 10;
            }
            int lastIndex = valueList.Count - 1 - index;
            this.percentile10 = valueList[index];
            percentile90 = valueList[lastIndex];
        }

        internal int[] calculateAndGetHistogramOfFeature()
        {
            valueList.Sort();
            if (!histogramStatsSet)
            {
                calculatePercentilesFromData();
            }

            this.binsize = (percentile90 - percentile10) / classBins;

            foreach (double d in valueList)
            {
                if (d < percentile90 && d > percentile10)
                {
                    // Discard 20% of samples, 10% in each side.
                    histogram[(int)((d - percentile10) / binsize)]++;
                    // Neither histogram nor totalCount is reset, so calling this again adds the
                    // same values a second time.
                    totalCount++;
                }
            }

            return this.histogram;
        }

        internal void Add(double value)
        {
            Add(value, int.MaxValue);
        }
        internal void Add(double value, long limit)
        {
            double avg = average;
            double var = variance;
            double n = amount;

            // Once amount reaches limit, n is held at limit - 1, so each new value gets weight
            // 1/limit. With limit 10, the mean becomes (avg*9 + value)/10.
            if (n >= limit)
            {
                n = limit - 1;
                amount = limit - 1;
            }

            avg = (avg * n + value) / (n + 1);

            if (n == 0)
            {
                var = 0;
            }
            else
            {
                // Welford update: the deviation from the new mean avg times the deviation from the
                // old mean average gives the sample variance over n + 1 values.
                var = ((n - 1) * var + (value - avg) * (value - average)) / (n);
            }

            // Outlier and run checks need at least two earlier values, and they use the already
            // updated mean and variance.
            if (n > 1)
            {
                double std = Math.Sqrt(var) * STDDEVIATIONS;
                if (value > avg)
                {
                    if (value > avg + std)
                    {
                        double am = max;
                        max = (am * maxamount + value) / (maxamount + 1);
                        maxamount += 1;
                    }
                    // A new run is counted only when the previous run was not above the mean;
                    // values equal to avg touch no counter.
                    if (!freqAmountSet.HasValue || (freqAmountSet.HasValue && !freqAmountSet.Value))
                    {
                        freqAmount += 1;
                        freqAmountSet = true;
                    }
                }
                if (value < avg)
                {
                    if (value < avg - std)
                    {
                        double am = min;
                        min = (am * minamount + value) / (minamount + 1);
                        minamount += 1;
                    }
                    if (!freqAmountSet.HasValue || (freqAmountSet.HasValue && freqAmountSet.Value))
                    {
                        freqAmount += 1;
                        freqAmountSet = false;
                    }
                    lowerFreqAmount += 1;
                }
            }
            if (value > totalmax)
            {
                totalmax = value;
            }
            if (value < totalmin)
            {
                totalmin = value;
            }

            this.amount += 1;

            average = avg;
            variance = var;

        }

        internal void Remove(double value)
        {
            double avg = average;
            double var = variance;
            double n = amount;

            // Reverses Add's mean and variance update; min, max, the extremes and the run counters
            // stay unchanged.
            if (n <= 1)
            {
                average = 0;
                variance = 0;
                amount = 0;
            }
            if (n == 2)
            {
                // With two values, the remaining one becomes the average.
                average = (avg * n - value) / (n - 1);
                variance = 0;
                amount -= 1;
            }
            if (n > 2)
            {
                avg = (avg * n - value) / (n - 1);
                var = ((n - 1) * var - (value - avg) * (value - average)) / (n - 2);
                variance = var;
                average = avg;
                amount -= 1;
            }

        }

        internal bool Match(double value, int multiplier)
        {
            bool res = true;

            // Near-constant data matches anything; otherwise the bounds, average ± multiplier
            // standard deviations, are inclusive.
            if (variance < EPSILON) { return true; }
            if (value < average - Math.Sqrt(variance) * multiplier || value > average + Math.Sqrt(variance) * multiplier)
            {
                res = false;
            }
            return res;
        }

        internal double GetNormalizedAvg()
        {
            return Normalize(average);
        }
        /// <summary>
        /// Divides the mean itself, not a count, by totalAmount.
        /// </summary>
        internal double GetFrequency(long totalAmount)
        {
            return GetFrequency(average, totalAmount);
        }
        internal double GetFrequency(double value, long totalAmount)
        {
            return Frequency(value, totalAmount);
        }
        internal double GetNormalizedVar()
        {
            return Normalize(variance);
        }

        internal double GetLowerFrequency()
        {
            return Frequency(lowerFreqAmount, 0);
        }


        internal double Normalize(double value)
        {
            double res = 0;

            double max = totalmax;
            // With totalmin 2 and totalmax 6, value 5 gives 0.75. Without spread, value becomes
            // the upper end, so the result is 1 if value exceeds totalmin and 0 otherwise.
            if (totalmin >= max)
            {
                max = value;
            }
            if (totalmin < max)
            {
                res = (value - totalmin) / (max - totalmin);
            }

            return res;
        }
        internal double Frequency(double value, long totalAmount)
        {
            double res;
            // A non-positive totalAmount falls back to the number of added values;
            // GetLowerFrequency relies on this by passing 0.
            res = value / (totalAmount > 0 ? totalAmount : amount);

            return res;
        }
    }
}
