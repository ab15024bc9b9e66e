/*
 * Holds a user name, a validity flag and an object of the imported library's TSdkSesion type.
 */
using SDKCONTPAQNGLib;

namespace MiraRio.Core.Schema
{
   public class Session
    {
        public string Username { get; set; }
        public bool IsValid { get; set; }
        public TSdkSesion LegacySession { get; set; }
    }
}
