/*
 * Maintains an asymmetric fuzzy membership set over one numeric value: a center (average),
 * separate left and right widths, and a running variance, all trained one observation at a time.
 * Update folds each value into the average and variance, scores it with GetScore, and when the
 * score falls outside the target band pulls the width on the value's side toward the width that
 * would have produced the target score. Early values are also buffered in samples; once ten are
 * held, the set is reseeded from their median and extremes. Save and Load convert this state to
 * and from a flat JArray.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace JalneTec {
  internal class FuzzySet {
    internal string VERSION = "Fuzzy Set 2.3";
    /// <summary>
    /// Caps the count used as an averaging weight, so after 30 insertions each new value still
    /// moves the average by about 1/31 of its distance from it.
    /// </summary>
    internal const int FS_MAXINSERTIONS = 30;
    const double FS_OLDPARTCAP = 0.85;
    const double FS_OLDPARTCAP_END = 0.99;
    /// <summary>
    /// Blend share for older terms: 25% of GetScore comes from the variance-based curve, and the
    /// reseed keeps 25% of the old average and widths.
    /// </summary>
    const double FS_FILTERPART = 0.25;
    const double FS_VARIANCE_MULTIPLIER = 1;
    const int FS_SAMPLE_AMOUNT = 10;
    const double FS_SAMPLE_PART = 0.75;
    const bool FS_SAMPLING_ENABLED = true;
    const double FS_ANTI_OT_PART = 0.01;
    const bool FS_REFERENCE_CONFIDENCE = false;
    const bool FS_OLDPARTCAP_EXTENSION_ENABLED = false;
    const bool FS_TRAINING_LIMIT_ENABLED = true;
    internal double average = 0;
    internal int amount = 0;
    internal double variance = 0;
    internal double leftweight = 1.0;
    internal double rightweight = 1.0;
    internal int notused = 0;
    internal List<double> samples;
    internal FuzzySet() {
      this.average = 0;
      this.amount = 0;
      this.leftweight = 1.0;
      this.rightweight = 1.0;
      this.variance = 1.0;
      this.notused = 0;
      this.samples = new List<double>();
    }
    internal FuzzySet(JArray jarray) {
      this.Load(jarray);
    }
    internal FuzzySet(double average, int amount, double leftweight, double rightweight, double variance, int notused) {
      this.average = average;
      this.amount = amount;
      this.leftweight = leftweight;
      this.rightweight = rightweight;
      this.variance = variance;
      this.notused = notused;
      this.samples = new List<double>();
    }
    /// <summary>
    /// Accepts arrays of 7 entries (with samples), 6, or 5 (notused becomes 0); any other length
    /// resets to defaults. Samples are cleared first, so 5- and 6-entry arrays leave the buffer
    /// empty.
    /// </summary>
    internal void Load(JArray item) {
      this.samples = new List<double>();
      int len = item.Count;
      if (len == 7) {
        average = item[0].Value<double>();
        amount = item[1].Value<int>();
        leftweight = item[2].Value<double>();
        rightweight = item[3].Value<double>();
        variance = item[4].Value<double>();
        notused = item[5].Value<int>();
        JArray tmparr = item[6].Value<JArray>();
        foreach (JToken tmpval in tmparr) {
          samples.Add(tmpval.Value<double>());
        }
      } else if (len == 6) {
        average = item[0].Value<double>();
        amount = item[1].Value<int>();
        leftweight = item[2].Value<double>();
        rightweight = item[3].Value<double>();
        variance = item[4].Value<double>();
        notused = item[5].Value<int>();
      } else if (len == 5) {
        average = item[0].Value<double>();
        amount = item[1].Value<int>();
        leftweight = item[2].Value<double>();
        rightweight = item[3].Value<double>();
        variance = item[4].Value<double>();
        notused = 0;
      } else {
        average = 0;
        amount = 0;
        leftweight = 1.0;
        rightweight = 1.0;
        variance = 1.0;
        notused = 0;
      }
    }
    internal JArray Save() {
      JArray output = new JArray();
      output.Add(average);
      output.Add(amount);
      output.Add(leftweight);
      output.Add(rightweight);
      output.Add(variance);
      output.Add(notused);
      // Samples are written only while amount is at most FS_SAMPLE_AMOUNT and the buffer is
      // non-empty, giving a 7-entry array that Load reads back; otherwise 6 entries.
      if (amount <= FS_SAMPLE_AMOUNT && samples.Count > 0) {
        JArray tmparr = new JArray();
        foreach (double sample in samples) {
          tmparr.Add(sample);
        }
        output.Add(tmparr);
      }
      return output;
    }
    /// <summary>
    /// Variance becomes the square of the mean width, e.g. widths 2 and 4 give variance 9.
    /// </summary>
    internal void InitWeights(double leftweight, double rightweight) {
      this.leftweight = leftweight;
      this.rightweight = rightweight;
      this.variance = Math.Pow((leftweight + rightweight) / 2, 2);
    }
    /// <summary>
    /// Equals tanh(2z).
    /// </summary>
    double DoubleHyperbolicTangent(double z) {
      double tmpe = Math.Exp(4 * z);
      return (tmpe - 1) / (tmpe + 1);
    }

    /// <summary>
    /// The value only selects a side. The side width is averaged with the standard deviation,
    /// divided by the average, capped at 1 and inverted. Example: average 10, leftweight 2,
    /// variance 4, value 5 gives (2+2)/2/10 = 0.2, so confidence 0.8.
    /// </summary>
    internal double EstimateConfidence(double value) {
      double confidence = 0;
      double tmpweight = 1;
      double tmpposition = 1;
      double tvar = variance;
      // A zero variance is replaced by the square of the mean width, as in InitWeights.
      if (tvar == 0) {
        tvar = Math.Pow((leftweight + rightweight) / 2, 2);
      }
      if (value < average) {
        tmpweight = (leftweight + Math.Sqrt(tvar)) / 2;
        tmpposition = average;
        confidence = tmpweight / tmpposition;
      } else {
        tmpweight = (rightweight + Math.Sqrt(tvar)) / 2;
        tmpposition = average;
        confidence = tmpweight / tmpposition;
      }
      if (confidence > 1.0)
        confidence = 1.0;
      // Inverse the dependency between value and confidence.
      confidence = 1.0 - confidence;
      return confidence;
    }

    /// <summary>
    /// Gaussian of how far the side width exceeds the good width, scaled by the gap between the
    /// good and bad widths; widths at or below good give 1. Example: leftweight 5, leftgood 3,
    /// leftbad 7 gives exp(-4/16) ≈ 0.78.
    /// </summary>
    internal double GetConfidence(double value, double leftgood, double rightgood, double leftbad, double rightbad, double reference) {
      double confidence = 0;
      double tmpweight, tmpposition = 0;
      double tmp1 = 1;
      double tmp2 = 1;
      if (value < average) {
        tmpweight = leftweight - leftgood;
        if (tmpweight < 0)
          tmpweight = 0;
        tmpposition = Math.Abs(leftgood - leftbad);
        tmp1 = Math.Pow(tmpweight, 2);
        tmp2 = Math.Pow(tmpposition, 2);
        confidence = Math.Exp((-1) * (tmp1 / tmp2));
      } else {
        tmpweight = rightweight - rightgood;
        if (tmpweight < 0)
          tmpweight = 0;
        tmpposition = Math.Abs(rightgood - rightbad);
        tmp1 = Math.Pow(tmpweight, 2);
        tmp2 = Math.Pow(tmpposition, 2);
        confidence = Math.Exp((-1) * (tmp1 / tmp2));
      }
      return confidence;
    }

    /// <summary>
    /// Asymmetric Gaussian using the side width, blended 75/25 with a Gaussian using the variance,
    /// scaled by verticalweight and clamped to [0,1]. Example: average 10, rightweight 2, variance
    /// 4, value 12, weight 1: both terms are exp(-1) ≈ 0.37.
    /// </summary>
    internal double GetScore(double value, double verticalweight) {
      double score = 0;
      double tmp1 = 1;
      double tmp2 = 1;
      double oldscore = 0;
      double tmpvariance = variance;
      if (tmpvariance == 0) {
        tmpvariance = Math.Pow((leftweight + rightweight) / 2, 2);
      }
      if (value < average) {
        tmp1 = Math.Pow(value - average, 2);
        tmp2 = Math.Pow(leftweight, 2);
        score = verticalweight * Math.Exp((-1) * (tmp1 / tmp2));
      } else {
        tmp1 = Math.Pow(value - average, 2);
        tmp2 = Math.Pow(rightweight, 2);
        score = verticalweight * Math.Exp((-1) * (tmp1 / tmp2));
      }

      oldscore = verticalweight * Math.Exp((-1) * (tmp1 / (tmpvariance * FS_VARIANCE_MULTIPLIER)));
      score = score * (1 - FS_FILTERPART) + oldscore * FS_FILTERPART;

      if (score > 1)
        score = 1;
      if (score < 0)
        score = 0;
      return score;
    }


    /// <summary>
    /// Polynomial approximation evaluated for |z|, then mirrored, since erf is odd.
    /// </summary>
    internal static double Erf(double z) {
      double t = 1.0 / (1.0 + 0.5 * Math.Abs(z));

      // use Horner's method
      double ans = 1 - t * Math.Exp(-z * z - 1.26551223 + t * (1.00002368 + t * (0.37409196 +
      t * (0.09678418 + t * (-0.18628806 + t * (0.27886807 + t * (-1.13520398 + t * (1.48851587 +
      t * (-0.82215223 + t * 0.17087277)))))))));
      if (z >= 0)
        return ans;
      return -ans;
    }

    internal void Update(double value, double lower_bound_target, double upper_bound_target, double left_training_limit, double right_training_limit, double verticalweight) {
      double tmpweight = 1;
      double tmp1 = 1;
      double tmp2 = 1;
      double tmpscore = 1;
      double tmpscoretarget = 0.6;
      double oldmax = 0;
      double tmpmultiplier = 1;
      // Count is capped for averaging; amount itself keeps growing.
      int tmpamount = amount;
      if (tmpamount > FS_MAXINSERTIONS) {
        tmpamount = FS_MAXINSERTIONS;
      }
      // Checked before amount is incremented. After a reseed sets amount to 10, exactly one more
      // value enters the buffer before amount passes 10.
      if (amount <= FS_SAMPLE_AMOUNT) {
        samples.Add(value);
      }
      // The first value only sets the center; returning here also avoids dividing by a zero count
      // below.
      if (amount == 0) {
        average = value;
        amount++;
        return;
      }
      // Incremental variance with the capped count. Example: n 1, average 10, variance 1, value
      // 12: new mean 11, so (0 + 1·2)/1 = 2.
      variance = ((tmpamount - 1) * variance + (value - (average * tmpamount + value) / (tmpamount + 1)) * (value - average)) / tmpamount;
      // After five values, only values strictly inside the current left/right span move the
      // center, so outliers adjust widths but not the average.
      if (amount < 5 || (value > (average - leftweight) && value < (average + rightweight)))
        average = (average * tmpamount + value) / (tmpamount + 1);
      amount++;
      tmpscore = GetScore(value, verticalweight);
      // A score below the band aims for the upper bound (widening); a score above it aims for the
      // lower bound (narrowing).
      if (tmpscore < lower_bound_target || tmpscore > upper_bound_target) {
        if (tmpscore < lower_bound_target)
          tmpscoretarget = upper_bound_target;
        else if (tmpscore > upper_bound_target)
          tmpscoretarget = lower_bound_target;
        tmp1 = Math.Pow(value - average, 2);
        // Solves verticalweight·exp(-d²/w²) = target for w. Example: d 2, target 0.6, weight 1: ln
        // 0.6 ≈ -0.51, so w ≈ 2.80. Abs absorbs the log's sign.
        tmp2 = Math.Log(tmpscoretarget / verticalweight);
        tmpweight = Math.Sqrt(Math.Abs(tmp1 / tmp2));
        tmp1 = Math.Pow(tmpamount - FS_MAXINSERTIONS, 2);
        tmp2 = Math.Pow(FS_MAXINSERTIONS, 2);
        // Old-width share rises with count: about 0.33 at n 1 and 0.85 at n 30. The step is
        // therefore capped near 0.67 early and 0.15 later.
        oldmax = FS_OLDPARTCAP * Math.Exp((-1) * (tmp1 / tmp2));
        tmpmultiplier = Math.Abs(tmpscore - tmpscoretarget);
        if (tmpmultiplier > (1 - oldmax))
          tmpmultiplier = 1 - oldmax;
        oldmax = 1 - tmpmultiplier;
        if (value < average) {
          if (tmpscore > upper_bound_target) {
            // While narrowing a width still below its positive training limit, the step is scaled
            // by the target width over that limit.
            if (leftweight < left_training_limit && left_training_limit > 0 && FS_TRAINING_LIMIT_ENABLED) {
              tmpmultiplier *= (tmpweight / left_training_limit);
              oldmax = 1 - tmpmultiplier;
            }
          }
          // Convex blend: the step share plus the kept share sum to 1.
          leftweight = (tmpweight) * tmpmultiplier + leftweight * (oldmax);
        } else {
          if (tmpscore > upper_bound_target) {
            if (rightweight < right_training_limit && right_training_limit > 0 && FS_TRAINING_LIMIT_ENABLED) {
              tmpmultiplier *= (tmpweight / right_training_limit);
              oldmax = 1 - tmpmultiplier;
            }
          }
          rightweight = (tmpweight) * (tmpmultiplier) + rightweight * (oldmax);
        }
      }
      // Reseed from the ten buffered values; amount is reset to 10.
      if (samples.Count == FS_SAMPLE_AMOUNT) {
        samples.Sort();
        amount = FS_SAMPLE_AMOUNT;
        // samples[5] is the upper of the two middle values after sorting; the weights 0.25 and
        // 0.75 sum to 1.
        average = average * FS_FILTERPART + FS_SAMPLE_PART * samples[FS_SAMPLE_AMOUNT / 2];
        tmp1 = Math.Pow(samples[0] - average, 2);
        // Width at which the smallest sample would score exactly lower_bound_target; the largest
        // sample sets the right width the same way.
        tmp2 = Math.Log(lower_bound_target / verticalweight);
        tmpweight = Math.Sqrt(Math.Abs(tmp1 / tmp2));
        leftweight = leftweight * FS_FILTERPART + tmpweight * FS_SAMPLE_PART;
        tmp1 = Math.Pow(samples[samples.Count - 1] - average, 2);
        tmp2 = Math.Log(lower_bound_target / verticalweight);
        tmpweight = Math.Sqrt(Math.Abs(tmp1 / tmp2));
        rightweight = rightweight * FS_FILTERPART + tmpweight * FS_SAMPLE_PART;
        // Variance blends toward the product of the new widths.
        variance = variance * FS_FILTERPART + FS_SAMPLE_PART * leftweight * rightweight;
        samples.Clear();
      }
    }
  }
}
