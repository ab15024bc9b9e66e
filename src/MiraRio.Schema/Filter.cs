using MiraRio.Schema;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MiraRio.Schema
{
    public class Filter
    {
        public TagDomain Tag { get; set; }
        public List<TagDomain> MultiTag { get; set; }
        public string Value { get; set; }
        public List<string> MultipleValue { get; set; }
        public int O { get; set; }
        public int? I { get; set; }
        public string S { get; set; }
    }
}
