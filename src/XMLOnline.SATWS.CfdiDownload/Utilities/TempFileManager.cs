/*
 * Keeps small text values in an XmlEnLinea folder under the temp path, stored as Base64 of their
 * UTF-8 bytes. SaveFile writes, GetFileContent reads back and DeleteFile removes, each by file
 * name.
 */
using System;
using System.IO;
using System.Text;

namespace XMLOnline.SATWS.CfdiDownload.Utilities
{
    internal static class TempFileManager
    {
        public static void SaveFile(string fileName, string content)
        {
            try
            {
                var basePath = Path.GetTempPath();
                var path = Path.Combine(basePath, "XmlEnLinea");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Overwrites any existing file; for example, "abc" is stored as YWJj. Any
                // exception is swallowed, so a failed save raises nothing.
                File.WriteAllText(path + "\\" + fileName,
                    Convert.ToBase64String(Encoding.UTF8.GetBytes(content)));
            }
            catch (Exception)
            {
            }
        }
        public static string GetFileContent(string fileName)
        {
            try
            {
                var basePath = Path.GetTempPath();
                var path = Path.Combine(basePath, "XmlEnLinea");

                var temp = File.ReadAllText(path + "\\" + fileName);

                // A missing file and text that is not valid Base64 both return null.
                return Encoding.UTF8.GetString(Convert.FromBase64String(temp));
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static void DeleteFile(string fileName)
        {
            try
            {
                var basePath = Path.GetTempPath();
                var path = Path.Combine(basePath, "XmlEnLinea");

                // Deleting a missing file inside an existing folder does not throw; other failures
                // are ignored.
                if (Directory.Exists(path))
                {
                    File.Delete(path + "\\" + fileName);
                }
            }
            catch (Exception)
            {

            }

        }
    }
}
