/*
 * Lists three system kinds with explicit values zero, one and two.
 */
namespace MiraRio.Dialogs.Utilities
{
    enum SystemType
    {
        COMERCIAL = 0,
        CONTABILIDAD = 1,
        NOMINAS = 2
    }
}
