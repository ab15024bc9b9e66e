/*
 * Declares the ADDocumentType choice and document service calls that each return a string.
 * Metadata searches take tags, query sets and the page and page size as strings, in a regular and
 * a Sync form. Separate calls look up tags, document types, content, references and the
 * environment.
 */
using System;
using System.Collections.Generic;
using MiraRio.Schema;


namespace MiraRio.Core
{
    public enum ADDocumentType
    {
        document,
        other
    }
    public interface IDocumentServices
    {
        string GetMedatadaDocument(Guid guidCompany, List<TagDomain> tags, List<QuerySet> querySets, string page, string rowsPerPage, ADDocumentType docType);
        string GetMedatadaDocumentSync(Guid guidDSL, List<TagDomain> tags, List<QuerySet> querySets, string page, string rowsPerPage, ADDocumentType docType);
        string GetTags(Guid guidDSL, string document);
        string GetDocumentTypes(Guid guidCompany);
        string GetDocumentContent(Guid guidCompany, Guid documentID);
        string GetReferences(Guid guidCompany, Guid documentID);
        string GetDSLEnvironment(Guid guidDSL);
    }
}
