/*
 * Ties a TagDomain value to a description and a database column name.
 */
using MiraRio.Schema;

namespace MiraRio.Schema.Framework.Schemas
{
    public class CustomTag
    {
        public TagDomain Tag { get; set; }
        public string TagDescription { get; set; }
        public string DbColumnName { get; set; }
    }
}
