/*
 * Maps an error code to a message; every code gets the same fixed text.
 */
namespace XMLOnline.SATWS.CfdiDownload.Models
{
    public class ErrorDictionary
    {
        public static string GetMessageFromCode(string code)
        {
            return "El código de error no ha sido registrado.";
        }
    }
}
