/*
 * Company connection record whose Guid is kept as a string rather than System.Guid, with an error
 * code string, a provider error flag and a free string array.
 */
using System;

namespace MiraRio.Schema.Framework.Schemas.AddConnection
{
    public class CompanyInitiator
    {
        public string RFC { get; set; }
        public string Alias { get; set; }
        public string Guid { get; set; }
        public string Path { get; set; }
        public bool IsActive { get; set; }
        public string AddCodeError { get; set; }
        public bool ProviderError { get; set; }
        public string[] Other { get; set; }
    }
}
