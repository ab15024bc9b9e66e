/*
 * Describes a JSON object that Newtonsoft.Json maps onto EnvironmentInformation through explicit
 * key attributes, turning the spacehdmb array into Spacehdmb objects. Keys missing from the JSON
 * leave their property null, so one instance can hold any mix of the listed keys.
 */
using System;
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class EnvironmentInformation
    {
        /// <summary>
        /// Typed as System.Guid rather than string, so the JSON text must parse as a GUID for
        /// deserialization to succeed.
        /// </summary>
        [JsonProperty("guid")]
        public Guid Guid { get; set; }
        [JsonProperty("addversion")]
        public string Addversion { get; set; }
        [JsonProperty("provider")]
        public string Provider { get; set; }
        [JsonProperty("providerversion")]
        public string Providerversion { get; set; }
        [JsonProperty("spacehdmb")]
        public Spacehdmb[] Spacehdmb { get; set; }
        [JsonProperty("lastengineupdate")]
        public string Lastengineupdate { get; set; }
        [JsonProperty("code")]

        public string Code { get; set; }
        [JsonProperty("message")]

        public string Message { get; set; }
        [JsonProperty("cause")]
        public string Cause { get; set; }
        [JsonProperty("clientMessage")]
        public string ClientMessage { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("category")]
        public string Category { get; set; }
    }

    /// <summary>
    /// One element of the spacehdmb array, with Size kept as text rather than a number.
    /// </summary>
    public class Spacehdmb
    {
        [JsonProperty("storage")]
        public string Storage { get; set; }
        [JsonProperty("size")]
        public string Size { get; set; }
    }
}
