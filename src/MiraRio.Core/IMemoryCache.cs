/*
 * Declares a disposable cache with key lookup, entry creation and removal by key.
 */
using System;

namespace MiraRio.Core
{
    public interface IMemoryCache : IDisposable
    {
        bool TryGetValue(object key, out object value);

        ICacheEntry CreateEntry(object key);

        void Remove(object key);
    }
}
