using System.Web;
using DSLCommon;

namespace HttpDefault.App_Code
{
    public class Service
    {
        #region Methods

        /// <summary>
        /// Consulta los metadatos de un servicio en concreto
        /// </summary>
        /// <param name="guidSession"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetMetadataApp(string guidSession, string guidDocument, MetadataAppType type)
        {
            return string.Empty;
        }
        #endregion
    }
}
