/*
 * Describes a disposable cache entry: its key and value, and absolute, relative and sliding
 * expirations. It also holds change tokens, post-eviction callbacks, a priority and an optional
 * size.
 */
using System;
using System.Collections.Generic;


namespace MiraRio.Core
{
    public interface ICacheEntry : IDisposable
    {
        object Key { get; }

        object Value { get; set; }

        DateTimeOffset? AbsoluteExpiration { get; set; }

        TimeSpan? AbsoluteExpirationRelativeToNow { get; set; }

        TimeSpan? SlidingExpiration { get; set; }

        IList<IChangeToken> ExpirationTokens { get; }

        IList<PostEvictionCallbackRegistration> PostEvictionCallbacks { get; }

        CacheItemPriority Priority { get; set; }

        long? Size { get; set; }
    }
}
