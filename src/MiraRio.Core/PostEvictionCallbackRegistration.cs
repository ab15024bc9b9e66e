/*
 * Pairs a PostEvictionDelegate callback with a state object kept alongside it.
 */
namespace MiraRio.Core
{
    public class PostEvictionCallbackRegistration
    {
        public PostEvictionDelegate EvictionCallback { get; set; }
        public object State { get; set; }
    }
}
