using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Calleria.Combinatorics
{
    /// <summary>
    /// All orderings of a list of values, in lexicographic order of the values' positions: the first one is the
    /// list as given. Values that are equal are still told apart by position (n! orderings for n values).
    /// DateString.validate walks these to find the day/month/year order that parses.
    /// </summary>
    public class Permutations<T> : IEnumerable<IList<T>>
    {
        private readonly List<T> values;

        public Permutations(IEnumerable<T> values)
        {
            this.values = new List<T>(values);
        }

        public IEnumerator<IList<T>> GetEnumerator()
        {
            int[] order = Enumerable.Range(0, values.Count).ToArray();
            while (true)
            {
                yield return order.Select(i => values[i]).ToList();

                // next position order: the rightmost rise, swap with the smallest larger on its right, reverse the tail
                int k = order.Length - 2;
                while (k >= 0 && order[k] > order[k + 1]) { k--; }
                if (k < 0) { yield break; }
                int l = order.Length - 1;
                while (order[l] < order[k]) { l--; }
                int swap = order[k]; order[k] = order[l]; order[l] = swap;
                Array.Reverse(order, k + 1, order.Length - k - 1);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
