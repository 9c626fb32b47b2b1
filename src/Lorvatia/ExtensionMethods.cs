/*
 * In-place Fisher-Yates shuffle for any list: each pass swaps a random item from the first n into
 * slot n-1, and lists with fewer than two items stay unchanged.
 */
using System.Collections.Generic;

namespace Lorvatia
{
    public static class ExtensionMethods
    {
        private static readonly System.Random rnd = new System.Random();

        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                int k = rnd.Next(0, n) % n;
                n--;
                T obj = list[k];
                list[k] = list[n];
                list[n] = obj;
            }
        }
    }
}
