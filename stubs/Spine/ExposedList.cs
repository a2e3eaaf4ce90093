// Stand-in for Spine.ExposedList<T> (spine-csharp runtime): a list whose backing array is public.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items;
        public int Count;

        public ExposedList() : this(4) { }
        /// <summary>
        /// A negative capacity gives a one-element array here, unlike spine-csharp, which throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ExposedList(int capacity) { Items = new T[Math.Max(capacity, 1)]; }

        public void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Items.Length * 2);
            Items[Count++] = item;
        }

        public ExposedList<T> Resize(int newSize)
        {
            if (newSize > Items.Length) Array.Resize(ref Items, newSize);
            for (int i = newSize; i < Count; i++) Items[i] = default(T);
            Count = newSize;
            return this;
        }

        public void Clear(bool clearArray = true)
        {
            if (clearArray) Array.Clear(Items, 0, Count);
            Count = 0;
        }

        public IEnumerator<T> GetEnumerator() { for (int i = 0; i < Count; i++) yield return Items[i]; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
