/*
 * Lets a connector say whether it serves a given SystemName value.
 */
namespace MiraRio.Schema.Framework.Schemas.AddConnection
{
    public interface ITypeOf
    {
        bool IsTypeOf(SystemName systemName);
    }
}
