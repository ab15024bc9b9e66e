using System.Drawing;

namespace MiraRio.Addin.Properties
{
    /// <summary>
    /// The images of the ribbon's buttons. They did not come with the add-in: each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap FAC => Blank();
        internal static Bitmap Recurso_3Ícono => Blank();
        internal static Bitmap NOM => Blank();
        internal static Bitmap CONT => Blank();
        internal static Bitmap BAN => Blank();
        internal static Bitmap COM => Blank();
        internal static Bitmap NOMINAS => Blank();
        internal static Bitmap AYUDA => Blank();

        private static Bitmap Blank() => new Bitmap(32, 32);
    }
}
