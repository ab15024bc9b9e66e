/*
 * Callback signature receiving the evicted key, its value, the eviction reason and caller state.
 */
namespace MiraRio.Core
{
    public delegate void PostEvictionDelegate(object key, object value, EvictionReason reason, object state);
}
