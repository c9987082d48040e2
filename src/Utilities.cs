using System.Collections.Generic;
using System;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Helper class for some common operations that don't easily fit elsewhere.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Dispose of the Disposable if it is not null. Disposable is set to null afterwards.
        /// </summary>
        /// <typeparam name="TDisposable">Generic type</typeparam>
        /// <param name="disposable">A value that might be null</param>
        public static void SafeDispose<TDisposable>(ref TDisposable disposable) where TDisposable : class, IDisposable
        {
            if(disposable != null)
            {
                disposable.Dispose();
                // The caller's variable is cleared through ref, so a second call is a no-op
                // instead of a double dispose.
                disposable = null;
            }
        }

        /// <summary>
        /// Disposes of every value in a dictionary, then clears the dictionary out.
        /// </summary>
        /// <typeparam name="TKey">Dictionary's TKey type</typeparam>
        /// <typeparam name="TValue">Dictionary's TValue type</typeparam>
        /// <param name="dict">Dictionary to dispose of and clear. Null is allowed and will have no effect.</param>
        public static void DisposeDictionary<TKey, TValue>(Dictionary<TKey, TValue> dict) where TValue : IDisposable
        {
            if(dict == null)
            {
                return;
            }

            foreach(TValue value in dict.Values)
            {
                // Values are disposed before Clear, and each value must be non-null or this throws
                // partway, leaving the dictionary uncleared.
                value.Dispose();
            }
            dict.Clear();
        }

        /// <summary>
        /// Disposes of every object in a list, then clears the list out.
        /// </summary>
        /// <typeparam name="TDisposable">list's value type</typeparam>
        /// <param name="list">list to dispose of and clear. Null is allowed and will have no effect.</param>
        public static void DisposeList<TDisposable>(IList<TDisposable> list) where TDisposable : IDisposable
        {
            if(list == null)
            {
                return;
            }

            foreach(TDisposable obj in list)
            {
                // Every element must be non-null; a null element throws here and the list is left
                // uncleared.
                obj.Dispose();
            }
            list.Clear();
        }
    }
}
