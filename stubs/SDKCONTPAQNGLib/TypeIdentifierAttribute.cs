// Stand-in for the accounting SDK (COM library SDKCONTPAQNGLib): lets the project's interop files build as this library's own types.
namespace System.Runtime.InteropServices
{
    /// <summary>
    /// The interop files of src/MiraRio.Core/SDKCONTPAQNGLib mark their types [TypeIdentifier], as
    /// copies embedded from the library. Built here they are the library's own types, so this
    /// attribute of the same name (with another constructor) takes the framework's place: compilers
    /// that reference this assembly then see them as ordinary types, not embedded copies.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute(params string[] scopeAndIdentifier) { }
    }
}
