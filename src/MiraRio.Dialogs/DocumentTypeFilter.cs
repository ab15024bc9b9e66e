/*
 * Data holders pair a document type with its filters, each filter tying an integer ID to a Windows
 * Forms checkbox and group box.
 */
using MiraRio.Core;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraRio.Dialogs;

namespace MiraRio.Dialogs
{
    public class DocumentTypeFilter
    {
        public string DocumentType;
        public List<FormFilter> DocumentTypeFilters;
    }

    public class FormFilter
    {
        public int FilterID;
        public CheckBox Enabler;
        public GroupBox Filter;
    }
}
