namespace MiraRio.Core
{
    /// <summary>
    /// Hands out the client of the document storage server at the given URL.
    /// </summary>
    public static class DocumentServicesFactory
    {
        public static IDocumentServices CreateDocumentServices(string serverURL)
        {
            return new ADDClientFacade { ServerURL = serverURL };
        }
    }
}
