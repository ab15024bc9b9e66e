/*
 * Lists the reasons an entry can leave the cache, starting with None.
 */
namespace MiraRio.Core
{
    public enum EvictionReason
    {
        None,
        Removed,
        Replaced,
        Expired,
        TokenExpired,
        Capacity,
    }
}
