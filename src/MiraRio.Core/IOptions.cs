/*
 * Exposes a settings object, whose class must have a parameterless constructor, through Value;
 * covariant in TOptions.
 */
namespace MiraRio.Core
{
    public interface IOptions<out TOptions> where TOptions : class, new()
    {
        TOptions Value { get; }
    }
}
