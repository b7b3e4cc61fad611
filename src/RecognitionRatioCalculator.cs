using System;

namespace JalneTec
{
    /// <summary>
    /// Counts the keystroke samples of a match and how many of them the profile had been trained
    /// with.
    /// </summary>
    internal class RecognitionRatioCalculator
    {
        private long amount;
        private long recognized;
        private double truncatedSum;

        /// <summary>
        /// amount is the training count of the profile node that matched the sample, 0 when none
        /// did; limit caps it for the truncated average.
        /// </summary>
        internal void add(int amount, int limit)
        {
            this.amount++;
            if (amount > 0)
            {
                recognized++;
            }
            truncatedSum += Math.Min(amount, limit);
        }

        internal long getAmount()
        {
            return amount;
        }

        internal double getTruncatedAverage()
        {
            return amount == 0 ? 0 : truncatedSum / amount;
        }

        internal double getRecognitionRatio()
        {
            return amount == 0 ? 0 : (double)recognized / amount;
        }
    }
}
