/*
 * Adds allocation-free iteration and predicate queries to Dictionary. Each wraps the dictionary's
 * struct enumerator in a struct whose GetEnumerator returns itself, so foreach binds to it by
 * pattern without boxing. Count, All, Any and FirstOrDefault walk the pairs through that wrapper
 * in the dictionary's enumeration order. ToStringFull formats the pairs as "{ key=value, ... }".
 * As with the underlying enumerator, the dictionary must not be modified while a walk is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace BravoVio.ZenBox.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The reason we return a struct enumerator here is so that the
        /// foreach call doesn't allocate GC like it does with
        /// IEnumerable, IEnumerator, IDisposable, etc
        /// </summary>
        public static GCFreeEnumerator<TKey, TValue> Each<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            return new GCFreeEnumerator<TKey, TValue>(collection);
        }

        /// <summary>
        /// Holds the Dictionary enumerator by value in a mutable field. Copying the struct copies
        /// the iteration position, so it must live in a non-readonly variable for MoveNext to
        /// advance it.
        /// </summary>
        public struct GCFreeEnumerator<TKey, TValue>
        {
            private Dictionary<TKey, TValue>.Enumerator enumerator;

            public KeyValuePair<TKey, TValue> Current
            {
                get { return this.enumerator.Current; }
            }

            public GCFreeEnumerator(Dictionary<TKey, TValue> collection)
            {
                this.enumerator = collection.GetEnumerator();
            }

            /// <summary>
            /// foreach only needs public GetEnumerator, MoveNext and Current. The copy returned
            /// here is taken before any MoveNext, so iteration starts from the beginning.
            /// </summary>
            public GCFreeEnumerator<TKey, TValue> GetEnumerator()
            {
                return this;
            }

            public bool MoveNext()
            {
                return this.enumerator.MoveNext();
            }
        }

        public static int Count<TKey, TValue>(this Dictionary<TKey, TValue> collection, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            // A null predicate counts nothing instead of throwing.
            if (predicate == null)
            {
                return 0;
            }

            var i = 0;
            var enumerator = new GCFreeEnumerator<TKey, TValue>(collection);
            while (enumerator.MoveNext())
            {
                if (predicate(enumerator.Current))
                {
                    i++;
                }
            }

            return i;
        }

        /// <summary>
        /// All objects respond to the predicate
        /// </summary>
        public static bool All<TKey, TValue>(this Dictionary<TKey, TValue> collection, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            // A null predicate counts as failing. An empty dictionary with a real predicate
            // returns true, because no pair can fail.
            if (predicate == null)
            {
                return false;
            }

            var enumerator = new GCFreeEnumerator<TKey, TValue>(collection);
            while (enumerator.MoveNext())
            {
                if (!predicate(enumerator.Current))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// At least 1 objects responds to the predicate
        /// </summary>
        public static bool Any<TKey, TValue>(this Dictionary<TKey, TValue> collection, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            // Both a null predicate and an empty dictionary give false.
            if (predicate == null)
            {
                return false;
            }

            var enumerator = new GCFreeEnumerator<TKey, TValue>(collection);
            while (enumerator.MoveNext())
            {
                if (predicate(enumerator.Current))
                {
                    return true;
                }
            }

            return false;
        }

        public static KeyValuePair<TKey, TValue> FirstOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            var enumerator = new GCFreeEnumerator<TKey, TValue>(collection);
            if (enumerator.MoveNext())
            {
                return enumerator.Current;
            }

            // For an empty dictionary this is a pair of default key and default value. It can't be
            // told apart from a real entry holding those same defaults.
            return default(KeyValuePair<TKey, TValue>);
        }

        public static KeyValuePair<TKey, TValue> FirstOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> collection, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            var enumerator = new GCFreeEnumerator<TKey, TValue>(collection);
            while (enumerator.MoveNext())
            {
                if (predicate(enumerator.Current))
                {
                    return enumerator.Current;
                }
            }

            // When nothing matches, the same default pair is returned as for an empty dictionary.
            return default(KeyValuePair<TKey, TValue>);
        }

        /// <summary>
        /// Uses a StringBuilder to create a nicer version
        /// of the Dictionary's ToString() method
        /// </summary>
        public static string ToStringFull<TKey, TValue>(this Dictionary<TKey, TValue> collection)
        {
            if (collection == null)
            {
                return "null";
            }

            // Null and empty dictionaries get fixed strings, so the trailing-separator trim below
            // always has two characters to remove.
            if (collection.Count <= 0)
            {
                return "{}";
            }

            var builder = new StringBuilder();
            builder.Append("{ ");

            var enumerator = new GCFreeEnumerator<TKey, TValue>(collection);
            while (enumerator.MoveNext())
            {
                // Keys and values go through StringBuilder.Append(object), which uses each value's
                // ToString and writes nothing for a null value.
                builder.Append(enumerator.Current.Key);
                builder.Append("=");
                builder.Append(enumerator.Current.Value);
                builder.Append(", ");
            }

            // Drops the ", " left after the last pair. For example, two pairs build "{ a=1, b=2, "
            // and end as "{ a=1, b=2 }".
            builder.Remove(builder.Length - 2, 2);
            builder.Append(" }");
            return builder.ToString();
        }
    }
}
