using System.Collections.Generic;

namespace BravoVio.ZenBox.Extensions
{
    public static class QueueExtensions
    {
        /// <summary>
        /// The reason we return a struct enumerator here is so that the
        /// foreach call doesn't allocate GC like it does with
        /// IEnumerable, IEnumerator, IDisposable, etc
        /// </summary>
        public static GCFreeEnumerator<T> Each<T>(this Queue<T> collection)
        {
            return new GCFreeEnumerator<T>(collection);
        }

        /// <summary>
        /// Copying this struct copies the enumerator state. Returning itself from GetEnumerator
        /// lets foreach avoid allocating.
        /// </summary>
        public struct GCFreeEnumerator<T>
        {
            private Queue<T>.Enumerator _enumerator;

            public T Current => _enumerator.Current;

            public GCFreeEnumerator(Queue<T> collection)
            {
                this._enumerator = collection.GetEnumerator();
            }

            public GCFreeEnumerator<T> GetEnumerator()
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
