/*
 * Renumbers tag sections in their sorted order, so that each Order sits just above a given index.
 */
using System.Collections.Generic;
using System.Linq;
using MiraRio.Schema;

namespace MiraRio.Dialogs.Helpers
{
    /// <summary>
    /// Ordering of the tag catalogue's sections in the dialogs' field selectors.
    /// </summary>
    public static class TagDomainHelper
    {
        public static IEnumerable<TagDomain> SetOrder(IEnumerable<TagDomain> tagDomains, int index)
        {
            // Order is compared as text, so "10" sorts before "9".
            var chosen = tagDomains.OrderBy(x => x.Order);
            var chosenCopy = new List<TagDomain>();
            // With index 2 and three sections, the Orders become "2.01", "2.02" and "2.03" on the
            // items themselves.
            decimal order = index;
            foreach (var item in chosen)
            {
                order += 0.01M;
                item.Order = order.ToString();
                chosenCopy.Add(item);
            }

            return chosenCopy;
        }
    }
}
