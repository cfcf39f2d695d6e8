/*
 * A culture-sensitive string comparer that treats a null on either side as equal.
 */
using System.Collections.Generic;

class ListSort : IComparer<string>
{
    public int Compare(string x, string y)
    {
        if (x == null || y == null)
        {
            return 0;
        }
        return x.CompareTo(y);
    }
}
