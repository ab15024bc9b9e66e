/*
 * Defines one Boolean Validate method, which ISearchBuilder inherits.
 */
namespace MiraRio.Core.Framework.Interfaces
{
    public interface IValidator
    {
        bool Validate();
    }
}
