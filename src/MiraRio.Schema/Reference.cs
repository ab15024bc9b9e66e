/*
 * Link record whose lowercase properties carry no JsonProperty names; only fecha is typed
 * DateTime, and every other field is a string.
 */
using System;

namespace MiraRio.Schema
{
    public class Reference
    {
        public string guid { get; set; }
        public string tipodoc { get; set; }
        public DateTime fecha { get; set; }
        public string aplicationtype { get; set; }
        public string comment { get; set; }
        public string guidrelacionado { get; set; }
    }
}
