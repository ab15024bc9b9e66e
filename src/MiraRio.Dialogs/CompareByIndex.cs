/*
 * Orders ListView items by their current position in the list's Items collection, so sorting with
 * it keeps the existing order.
 */
using System.Collections;
using System.Windows.Forms;

namespace MiraRio.Dialogs
{
    internal class CompareByIndex : IComparer
    {
        private readonly ListView _listView;

        public CompareByIndex(ListView listView)
        {
            _listView = listView;
        }

        public int Compare(object x, object y)
        {
            var xIndex = _listView.Items.IndexOf((ListViewItem)x);
            var yIndex = _listView.Items.IndexOf((ListViewItem)y);
            // An item missing from the list has index -1, so it sorts first.
            return xIndex - yIndex;
        }
    }
}
