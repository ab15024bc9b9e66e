/*
 * Plain holder for a user, password and RFC, with no logic.
 */
namespace XMLOnline.SATWS.CfdiDownload.Models
{
    public class CredentialsConfig
    {
        public string User { get; set; }
        public string Password { get; set; }
        public string Rfc { get; set; }
    }
}
