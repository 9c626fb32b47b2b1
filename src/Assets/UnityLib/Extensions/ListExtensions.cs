/*
 * Adds a Shuffle extension that orders items by random keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.UnityLib.Extensions
{
    public static class ListExtensions
    {
        public static System.Collections.Generic.IEnumerable<T> Shuffle<T>(this System.Collections.Generic.IEnumerable<T> list)
        {
            Random rng = new System.Random();
            // OrderBy is deferred, so each enumeration draws new keys and can give a different
            // order.
            return list.OrderBy(x => rng.Next());
        }
    }
}
