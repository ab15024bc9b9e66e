/*
 * Names the download backends and the contract they share. An implementation reports through
 * IsTypeOf which ClientType it serves, and receives its settings through InitConfiguration before
 * its other calls are used.
 */
using System;
using System.Collections.Generic;
using XMLOnline.SATWS.CfdiDownload.Models;
using CountResponse = XMLOnline.SATWS.CfdiDownload.Clients.DataLake.Entities.CountResponse;

namespace XMLOnline.SATWS.CfdiDownload.Models
{
    public enum ClientType
    {
        SERVICIOS_SAT = 0,
        DATA_LAKE = 1
    }

    public interface IServiceClient
    {
        bool IsTypeOf(ClientType type);

        void InitConfiguration(CfdiDownloadParameter configuration);

        CountResponse Count(CfdiRequestConfig cfdiRequest);

        Guid SendRequest(CfdiRequestConfig cfdiRequest);

        List<string> GetInfoRequest(Guid IdRequest);

        List<string> GetConcurrentInfoRequest(Guid IdRequest, string Rfc, string Token, string PathCer, string PathKey, String Pass);

        List<GetStatusResultDto> GetStatusOfCollection(List<Guid> ids);

        void Login();

        void Logout();

        List<GetStatusResultDto> SendRequestAllInOne(CfdiRequestConfig cfdiRequest);
    }
}
