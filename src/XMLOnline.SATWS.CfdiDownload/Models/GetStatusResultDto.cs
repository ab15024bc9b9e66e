/*
 * One request's status as returned by the service: an integer StatusID and an enum StatusId, a
 * document count, an error code and message, and the CFDI URLs.
 */
using System;
using System.Collections.Generic;
using XMLOnline.SATWS.CfdiDownload.Clients.DataLake.Entities;

namespace XMLOnline.SATWS.CfdiDownload.Models
{
    public class GetStatusResultDto
    {
        public Guid RequestID { get; set; }
        public int StatusID { get; set; }
        public string Errormessage { get; set; }
        public string Status { get; set; }
        public int NumberDocuments { get; set; }
        public string Count { get; set; }
        public CFDIRequestStatusEnum StatusId { get; set; }
        public string CodeError { get; set; }
        public List<string> CfdisURLs { get; set; }
    }
}
