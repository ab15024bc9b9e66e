using Microsoft.Extensions.Caching.Memory;

namespace MiraRio.Core
{
    /// <summary>
    /// HEManager's in-process cache: the MemoryCache of Microsoft.Extensions.Caching.Memory.
    /// </summary>
    public class LocalMemoryCache : MemoryCache
    {
        public LocalMemoryCache(MemoryCacheOptions options) : base(options)
        {
        }
    }
}
