/*
 * Adds predicate queries, a duplicate-free add and readable formatting to List. Each returns a
 * struct wrapper around List's own struct enumerator, so foreach runs without boxing. Count, All
 * and Any walk the list by index, and the predicate overload of FirstOrDefault uses List's own
 * enumerator. ToStringFull formats the items as "[ a, b, c ]".
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace BravoVio.ZenBox.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// The reason we return a struct enumerator here is so that the
        /// foreach call doesn't allocate GC like it does with
        /// IEnumerable, IEnumerator, IDisposable, etc
        /// </summary>
        public static GCFreeEnumerator<T> Each<T>(this List<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        /// <summary>
        /// Holds the List enumerator by value in a mutable field. The wrapper must stay in a
        /// non-readonly variable, or MoveNext advances only a copy.
        /// </summary>
        public struct GCFreeEnumerator<T>
        {
            private List<T>.Enumerator enumerator;

            public T Current => enumerator.Current;

            public GCFreeEnumerator(List<T> collection)
            {
                enumerator = collection.GetEnumerator();
            }

            public GCFreeEnumerator<T> GetEnumerator()
            {
                return this;
            }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }
        }

        public static int Count<T>(this List<T> collection, Predicate<T> predicate)
        {
            if (predicate == null)
            {
                return 0;
            }

            var count = 0;
            // Indexing reads Count and the element on each pass, so no enumerator is created.
            // Unlike foreach, changing the list inside the predicate does not throw.
            for (var i = 0; i < collection.Count; i++)
            {
                if (predicate(collection[i]))
                {
                    ++count;
                }
            }

            return count;
        }

        /// <summary>
        /// All objects respond to the predicate
        /// </summary>
        public static bool All<T>(this List<T> collection, Predicate<T> predicate)
        {
            // A null predicate counts as failing. An empty list with a real predicate returns
            // true, because no item can fail.
            if (predicate == null)
            {
                return false;
            }

            for (var i = 0; i < collection.Count; i++)
            {
                if (!predicate(collection[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// At least 1 objects responds to the predicate
        /// </summary>
        public static bool Any<T>(this List<T> collection, Predicate<T> predicate)
        {
            // Both a null predicate and an empty list give false.
            if (predicate == null)
            {
                return false;
            }

            for (var i = 0; i < collection.Count; i++)
            {
                if (predicate(collection[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public static T FirstOrDefault<T>(this List<T> collection)
        {
            // An empty list gives default(T), which is null for reference types and zero for
            // numbers. It can't be told apart from a stored default.
            if (collection.Count > 0)
            {
                return collection[0];
            }

            return default;
        }

        public static T FirstOrDefault<T>(this List<T> collection, Predicate<T> predicate)
        {
            // foreach here uses List's struct enumerator directly, so modifying the list from
            // inside the predicate throws.
            foreach (var obj in collection)
            {
                if (predicate(obj))
                {
                    return obj;
                }
            }

            return default;
        }

        public static List<T> AddUnique<T>(this List<T> collection, T value)
        {
            // Contains is a linear scan using the type's default equality, so each add costs O(n).
            // The list is returned so calls can be chained.
            if (!collection.Contains(value))
            {
                collection.Add(value);
            }
            return collection;    
        }

        /// <summary>
        /// Uses a StringBuilder to create a nicer version
        /// of the List's ToString() method
        /// </summary>
        public static string ToStringFull<T>(this List<T> collection)
        {
            if (collection == null)
            {
                return "null";
            }

            // Null and empty lists get fixed strings, so collection[last] below always has an
            // element.
            if (collection.Count <= 0)
            {
                return "[]";
            }

            var builder = new StringBuilder();
            builder.Append("[ ");

            // The last item is appended outside the loop so no trailing separator needs trimming.
            // For example, [1,2,3] loops over 1 and 2, then appends 3, giving "[ 1, 2, 3 ]".
            var last = collection.Count - 1;
            for (var i = 0; i < last; ++i)
            {
                builder.Append(collection[i]);
                builder.Append(", ");
            }

            builder.Append(collection[last]);
            builder.Append(" ]");

            return builder.ToString();
        }
    }
}
