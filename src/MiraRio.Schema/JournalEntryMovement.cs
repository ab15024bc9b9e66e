/*
 * Plain classes with no JsonProperty attributes, so Newtonsoft binds them by property name,
 * ignoring case.
 */
using System;
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class JournalEntryMovement
    {
        public int Id { get; set; }
        public string Date { get; set; }
        public string JournalEntryType { get; set; }
        public int JournalEntryNumber { get; set; }
        public string JournalEntryGuid { get; set; }
        public string JournalEntryUUIDReferences { get; set; }
        public int MovementNumber { get; set; }
        public string Account { get; set; }
        public string JournalEntryMovementGuid { get; set; }
        public string JournalEntryMovementUUIDReferences { get; set; }
        /// <summary>
        /// Debits and Credits are decimal, unlike Global's string amounts, so they arrive parsed
        /// and a missing key leaves 0.
        /// </summary>
        public decimal Debits { get; set; }
        public decimal Credits { get; set; }
        public string Guid { get; set; }
        public string UUIDReferences { get; set; }
        /// <summary>
        /// An untyped System.Array kept apart from the UUIDReferences string; nothing keeps the two
        /// in step.
        /// </summary>
        public Array UUIDReferencesList { get; set; }
    }

    public class JournalEntryType
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
    }
}
