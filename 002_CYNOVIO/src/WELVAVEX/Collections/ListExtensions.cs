using System;
using System.Collections.Generic;
using System.Linq;

namespace WELVAVEX.Collections {
    public static class ListExtensions {
        /// <summary>
        /// adds a range of values to the list that doesnt already exist in it
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="aList"></param>
        /// <param name="aAdd"></param>
        public static void AddRangeUnique<T>(this List<T> aList, IEnumerable<T> aAdd) {
            if (aList == null) {
                // Null is reported as ArgumentException, not ArgumentNullException.
                throw new ArgumentException("list cannot be null");
            }
            if (aAdd != null) {
                foreach (T o in aAdd) {
                    // The check is a linear search using the default equality comparer, so each
                    // add costs O(n). Duplicates within aAdd are also skipped, because earlier
                    // additions are already in the list.
                    if (!aList.Contains(o)) {
                        aList.Add(o);
                    }
                }
            }
        }

    }
}
