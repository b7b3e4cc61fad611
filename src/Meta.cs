namespace JalneTec
{
    /// <summary>
    /// Summary of a fuzzy net: the mean of its node averages and how far its left and right widths
    /// lie beyond the good widths.
    /// </summary>
    internal class Meta
    {
        internal double average;
        internal double left;
        internal double right;

        internal Meta(double average, double left, double right)
        {
            this.average = average;
            this.left = left;
            this.right = right;
        }
    }
}
