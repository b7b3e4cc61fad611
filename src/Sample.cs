namespace JalneTec
{
    /// <summary>
    /// One measured value of a feature, indexed by one or two longs (key codes, zones, slots).
    /// </summary>
    internal class Sample
    {
        internal long index1;
        internal long index2;
        internal double value;

        internal Sample()
        {
        }

        internal Sample(long index1, long index2, double value)
        {
            this.index1 = index1;
            this.index2 = index2;
            this.value = value;
        }
    }
}
