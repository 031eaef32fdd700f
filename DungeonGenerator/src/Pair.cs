namespace DungeonGenerator
{
    /// <summary>
    /// Two values kept together, such as a (row, column) position on a map.
    /// </summary>
    public class Pair<T1, T2>
    {
        public T1 First { get; set; }
        public T2 Second { get; set; }

        public Pair()
        {
        }

        public Pair(T1 first, T2 second)
        {
            ChangePair(first, second);
        }

        /// <summary>
        /// Copies the values, so later changes to either pair leave the other as it is.
        /// </summary>
        public Pair(Pair<T1, T2> pair) : this(pair.First, pair.Second)
        {
        }

        public void ChangePair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }
}
