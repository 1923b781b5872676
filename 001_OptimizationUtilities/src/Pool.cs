/*
 * Hands out pre-built T instances from a fixed array kept per type, with one bit per slot marking
 * it in use; Init must run before Get or Release.
 */
using System;
using System.Collections;

namespace OptimizationUtilities
{
    public static class Pool<T> where T : new()
    {
        private static int _iterator;
        private static T[] _pool;
        private static BitArray _usedElements;


        public static void Init(int poolSize)
        {
            _pool = new T[poolSize];
            for (_iterator = 0; _iterator < poolSize; _iterator++)
            {
                _pool[_iterator] = new T();
             }

            _usedElements =new BitArray(poolSize);
        }

        public static T Get()
        {
            // Stops at the first clear bit; if every bit is set, the index runs past the end and
            // throws.
            for (_iterator = 0; _usedElements[_iterator]; _iterator++)
            {
            }

            _usedElements.Set(_iterator, true);
            return _pool[_iterator];
        }

        public static void Release(T element)
        {
            // Clears the bit of the first slot that Equals the element.
            for (_iterator = 0; !_pool[_iterator].Equals(element); _iterator++)
            {
            }

            _usedElements.Set(_iterator, false);
        }
    }
}
