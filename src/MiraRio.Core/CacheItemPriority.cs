/*
 * Lists cache entry priority levels in order: Low, Normal, High and NeverRemove.
 */
namespace MiraRio.Core
{
    public enum CacheItemPriority
    {
        Low,
        Normal,
        High,
        NeverRemove
    }
}
