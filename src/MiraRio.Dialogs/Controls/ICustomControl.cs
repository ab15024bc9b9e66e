/*
 * Contract for controls that report their enabled state and validate input.
 */
namespace MiraRio.Dialogs.Controls
{
    interface ICustomControl
    {
        bool Enabled { get; }
        bool IsValidInput();
    }
}
