/*
 * Converts objects to and from XML strings with DataContractSerializer, as extension methods, so
 * calls read obj.Serialize() or text.Deserialize<T>(). Serialize's output reads back through
 * Deserialize<T> when T is the object's runtime type.
 */
using System.IO;
using System.Xml;
using System.Runtime.Serialization;

namespace HttpDefault.App_Code
{
    public static class SerializationExtensions
    {
        #region Methods

        /// <summary>
        /// Serialize an object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string Serialize<T>(this T obj)
        {
            // Uses the runtime type rather than T, so a null obj throws NullReferenceException
            // before anything is written.
            var dcs = new DataContractSerializer(obj.GetType());
            using (var sw = new StringWriter())
            {
                using (var writer = new XmlTextWriter(sw))
                {
                    dcs.WriteObject(writer, obj);
                    return sw.ToString();
                }
            }
        }


        /// <summary>
        /// Deserialize an object serialized
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="serialized"></param>
        /// <returns></returns>
        public static T Deserialize<T>(this string serialized)
        {
            var dcs = new DataContractSerializer(typeof(T));
            using (var sr = new StringReader(serialized))
            {
                using (var reader = new XmlTextReader(sr))
                {
                    // DTD declarations in the input are skipped instead of processed.
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    return (T)dcs.ReadObject(reader);
                }
            }
        }

        #endregion
    }
}
