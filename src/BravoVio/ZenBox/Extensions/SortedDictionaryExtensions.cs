/*
 * Gives allocation-free foreach over a SortedDictionary. Each returns a struct that holds the
 * collection's enumerator and returns itself from GetEnumerator, so pairs arrive in key order
 * without the enumerator being boxed.
 */
using System.Collections.Generic;

namespace BravoVio.ZenBox.Extensions
{
    public static class SortedDictionaryExtensions
    {
        public static GCFreeEnumerator<TKey, TValue> Each<TKey, TValue>(this SortedDictionary<TKey, TValue> collection)
        {
            return new GCFreeEnumerator<TKey, TValue>(collection);
        }

        public struct GCFreeEnumerator<TKey, TValue>
        {
            /// <summary>
            /// Must not be readonly, because copying or freezing the struct would keep MoveNext
            /// from advancing the stored position.
            /// </summary>
            private SortedDictionary<TKey, TValue>.Enumerator _enumerator;

            public KeyValuePair<TKey, TValue> Current => _enumerator.Current;

            public GCFreeEnumerator(SortedDictionary<TKey, TValue> collection)
            {
                this._enumerator = collection.GetEnumerator();
            }

            public GCFreeEnumerator<TKey, TValue> GetEnumerator()
            {
                return this;
            }

            public bool MoveNext()
            {
                return _enumerator.MoveNext();
            }
        }
    }
}
