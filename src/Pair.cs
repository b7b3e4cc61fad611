using System.Collections.Generic;

namespace JalneTec
{
    /// <summary>
    /// Two values compared by value, so a fresh pair finds the dictionary entry of an equal one.
    /// </summary>
    internal class Pair<T1, T2>
    {
        internal T1 first;
        internal T2 second;

        internal Pair(T1 first, T2 second)
        {
            this.first = first;
            this.second = second;
        }

        internal static Pair<T1, T2> Create(T1 first, T2 second)
        {
            return new Pair<T1, T2>(first, second);
        }

        public override bool Equals(object obj)
        {
            Pair<T1, T2> other = obj as Pair<T1, T2>;
            return other != null && EqualityComparer<T1>.Default.Equals(first, other.first) && EqualityComparer<T2>.Default.Equals(second, other.second);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(first, second);
        }
    }
}
