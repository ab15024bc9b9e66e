/*
 * Plain data holders for a bank account, a bank document and a company. Each has only settable
 * properties and an empty constructor. BankDocument keeps every value as a string, including its
 * date, and its property names equal the SchemaProperty values in TagDomain.BankDocumentFields.
 */
using System;
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class BankAccount
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public BankAccount()
        { }
    }

    public class BankDocument
    {
        public string Date { get; set; }

        public string BankAccount { get; set; }

        public string BankDocumentType { get; set; }

        public string DocumentType { get; set; }

        public string Number { get; set; }

        public string Guid { get; set; }

        public string UUIDReferences { get; set; }

        public BankDocument()
        { }
    }

    public class Company
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string DataPath { get; set; }

        public string BackupPath { get; set; }

        /// <summary>
        /// This is a DateTime, so a company never backed up reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime LastBackup { get; set; }

        public DateTime LastRestore { get; set; }

        public string LastRestoreFile { get; set; }

        public string DBName { get; set; }

        public Company()
        { }
    }
}
