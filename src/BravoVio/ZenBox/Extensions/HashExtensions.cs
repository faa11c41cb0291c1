using System.Collections.Generic;

namespace BravoVio.ZenBox.Extensions
{
    public static class HashExtensions
    {
        /// <summary>
        /// The reason we return a struct enumerator here is so that the
        /// foreach call doesn't allocate GC like it does with
        /// IEnumerable, IEnumerator, IDisposable, etc
        /// </summary>
        public static GCFreeEnumerator<T> Each<T>(this HashSet<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        /// <summary>
        /// Copying this struct copies the enumerator state. Returning itself from GetEnumerator
        /// lets foreach avoid allocating.
        /// </summary>
        public struct GCFreeEnumerator<T>
        {
            private HashSet<T>.Enumerator enumerator;

            public T Current
            {
                get { return this.enumerator.Current; }
            }

            public GCFreeEnumerator(HashSet<T> collection)
            {
                this.enumerator = collection.GetEnumerator();
            }

            public GCFreeEnumerator<T> GetEnumerator()
            {
                return this;
            }

            public bool MoveNext()
            {
                return this.enumerator.MoveNext();
            }
        }
    }
}
