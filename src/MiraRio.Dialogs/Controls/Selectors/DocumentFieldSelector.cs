/*
 * Lets the user pick and order fields by moving rows between an available list and a selected
 * list. The sectioned FillListViewSection puts one row per TagDomain into a list view group named
 * by its section key, with subitems for description, three-digit order text, section key, lowered
 * name and table name. Buttons, double-click and Enter move rows across through MoveSelectedItems
 * or MoveAllItems, and the up and down buttons reorder the selected list through
 * MoveListViewItems. The available list is kept in order-text order by GetInsertPosition and
 * DocumentFieldSelectorCompare, while the selected list keeps the order the user builds. Callers
 * check IsValidInput, then read SelectedItems or SelectedItemsLowered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MiraRio.Schema;
using System.Collections;

namespace MiraRio.Dialogs.Controls.Selectors
{
    public partial class DocumentFieldSelector : UserControl, ICustomControl
    {
        /// <summary>
        /// Column index passed to DocumentFieldSelectorCompare. Subitem 1 holds the zero-padded
        /// order text, so the available list is sorted by that order, not by description.
        /// </summary>
        private const int _alphabeticOrderColumnId = 1;

        /// <summary>
        /// Explicit interface member that forwards to the control's own Enabled property.
        /// </summary>
        bool ICustomControl.Enabled => Enabled;

        /// <summary>
        /// The enum values are used as index offsets by MoveListViewItems: -1 moves a row up one
        /// place, +1 moves it down one.
        /// </summary>
        enum MoveDirection
        {
            Up = -1,
            Down = 1
        }

        /// <summary>
        /// Descriptions (subitem 0) of the selected rows, in the order shown in the selected list.
        /// </summary>
        public List<string> SelectedItems
        {
            get
            {
                List<string> list = new List<string>();
                foreach (ListViewItem item in lvCamposSeleccionados.Items)
                {
                    list.Add(item.Text);
                }
                return list;
            }
        }

        /// <summary>
        /// Builds "table.field" from subitem 4 and subitem 3, or just the field when subitem 4 is
        /// blank. It relies on rows with five subitems, which only the sectioned
        /// FillListViewSection creates.
        /// </summary>
        public List<string> SelectedItemsLowered
        {
            get
            {
                List<string> list = new List<string>();
                foreach (ListViewItem item in lvCamposSeleccionados.Items)
                {
                    string fieldName = item.SubItems[3]?.Text;
                    if (item.SubItems[4] != null && !string.IsNullOrWhiteSpace(item.SubItems[4].Text))
                        fieldName = $"{item.SubItems[4].Text}.{fieldName}";
                    list.Add(fieldName);
                }
                return list;
            }
        }

        public DocumentFieldSelector()
        {
            InitializeComponent();
            // Replaces the designer's placeholder letters on the up and down buttons with
            // characters given by code point.
            btnMoverArriba.Text = char.ConvertFromUtf32(8593);
            btnMoverAbajo.Text = char.ConvertFromUtf32(8595);
        }

        /// <summary>
        /// Uses id through id+7: available list, &gt;&gt;, &gt;, &lt;, &lt;&lt;, selected list, up,
        /// down. The group box shares id with the available list, as they sit in different
        /// containers; the next control after this one should start at id+8.
        /// </summary>
        public void SetTabIndex(int id)
        {
            gbCampos.TabIndex = id;
            lvCamposDisponibles.TabIndex = id;
            btnMoverDerechaTodos.TabIndex = id + 1;
            btnMoverDerecha.TabIndex = id + 2;
            btnMoverIzquierda.TabIndex = id + 3;
            btnMoverIzquierdaTodos.TabIndex = id + 4;
            lvCamposSeleccionados.TabIndex = id + 5;
            btnMoverArriba.TabIndex = id + 6;
            btnMoverAbajo.TabIndex = id + 7;
        }

        private void lvCamposDisponibles_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter on the available list behaves like the > button; Enter on the selected list,
            // below, behaves like the < button.
            if (e.KeyChar == (char)Keys.Enter) MoveSelectedItems(lvCamposDisponibles, lvCamposSeleccionados);
        }

        private void lvCamposSeleccionados_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter) MoveSelectedItems(lvCamposSeleccionados, lvCamposDisponibles);
        }

        private void lvCamposSeleccionados_DoubleClick(object sender, EventArgs e) => MoveSelectedItems(lvCamposSeleccionados, lvCamposDisponibles);
        private void lvCamposDisponibles_DoubleClick(object sender, EventArgs e) => MoveSelectedItems(lvCamposDisponibles, lvCamposSeleccionados);
        private void btnMoverDerecha_Click(object sender, EventArgs e) => MoveSelectedItems(lvCamposDisponibles, lvCamposSeleccionados);
        private void btnMoverIzquierda_Click(object sender, EventArgs e) => MoveSelectedItems(lvCamposSeleccionados, lvCamposDisponibles);
        private void btnMoverDerechaTodos_Click(object sender, EventArgs e) => MoveAllItems(lvCamposDisponibles, lvCamposSeleccionados);
        private void btnMoverIzquierdaTodos_Click(object sender, EventArgs e) => MoveAllItems(lvCamposSeleccionados, lvCamposDisponibles);
        private void btnMoverArriba_Click(object sender, EventArgs e) => MoveListViewItems(lvCamposSeleccionados, MoveDirection.Up);
        private void btnMoverAbajo_Click(object sender, EventArgs e) => MoveListViewItems(lvCamposSeleccionados, MoveDirection.Down);

        /// <summary>
        /// Shows a message and focuses the selected list when it is empty, so the caller can stop
        /// before using an empty selection.
        /// </summary>
        public bool IsValidInput()
        {
            if (lvCamposSeleccionados.Items.Count == 0)
            {
                string sMsg = "Debe seleccionar al menos una etiqueta.";
                string sTitle = "Campos a Imprimir";
                MessageBox.Show(sMsg, sTitle);
                lvCamposSeleccionados.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rows built here carry only description and order text, with no section key or group.
        /// </summary>
        public void FillListViewSection(IEnumerable<TagDomain> tagDomainFields)
        {
            foreach (TagDomain tagDomainField in tagDomainFields)
            {
                int iOrder = 0;
                // Order is scaled to an integer and padded, e.g. 0.25 becomes 25 and then "025",
                // so that comparing the text follows numeric order while values stay within three
                // digits.
                iOrder = Convert.ToInt32(Convert.ToDouble(tagDomainField.Order) * 100);
                var item = new ListViewItem(
                    new string[] {
                        tagDomainField.Description,
                        iOrder.ToString("D3")
                    });

                this.lvCamposDisponibles.Items.Insert(GetInsertPosition(item, this.lvCamposDisponibles), item);
            }

            // Sorting by column 1 orders the whole list by order text, including rows added
            // earlier.
            this.lvCamposDisponibles.ListViewItemSorter = new DocumentFieldSelectorCompare(_alphabeticOrderColumnId);
            this.lvCamposDisponibles.Sort();
        }

        /// <summary>
        /// Prebuilt rows are added as given and the list is then sorted by their subitem 1.
        /// </summary>
        public void FillListViewSection(List<ListViewItem> items)
        {
             this.lvCamposDisponibles.Items.AddRange(items.ToArray());
        
             lvCamposDisponibles.ListViewItemSorter = new DocumentFieldSelectorCompare(_alphabeticOrderColumnId);
             lvCamposDisponibles.Sort();
        }

        public void FillListViewSection(string sectionKey, string sectionHeaderText, IEnumerable<TagDomain> tagDomainFields, int columnOrder = 1)
        {
            // A section key that already has a group is ignored, so loading the same section twice
            // adds no duplicate rows.
            if (this.lvCamposDisponibles.Groups[sectionKey] != null) return;//SI YA EXISTE EL GRUPO, EN ESTE CASO LO EVITAMOS
            ListViewGroup lvGroup = new ListViewGroup(sectionKey, sectionHeaderText);
            this.lvCamposDisponibles.Groups.Add(lvGroup);
             
            var currentOrder = 0;

            foreach (TagDomain tagDomainField in tagDomainFields)
            {
                int iOrder = 0;
                // For this section the order is the position in the input sequence (0, 1, 2 gives
                // "000", "001", "002"), so those fields keep the order they were passed in.
                if (sectionKey == "Campos Principales")
                {
                    iOrder = currentOrder;
                }
                else
                {
                    iOrder = Convert.ToInt32(Convert.ToDouble(tagDomainField.Order) * 100);
                }

                // Subitem 2 is the section key that MoveSelectedItems, MoveAllItems and
                // RemoveGroupList use to find the row's group; subitems 3 and 4 feed
                // SelectedItemsLowered.
                ListViewItem item = new ListViewItem(
                    new string[] {
                        tagDomainField.Description,
                        iOrder.ToString("D3"),
                        sectionKey,
                        tagDomainField.LoweredName,
                        tagDomainField.TableName
                    });
                item.Group = lvGroup;

                this.lvCamposDisponibles.Items.Insert(GetInsertPosition(item, this.lvCamposDisponibles), item);

                currentOrder++;
            }
            lvGroup = null;

            // columnOrder picks the subitem to sort by; the default 1 sorts by order text, while 0
            // would sort by description.
            lvCamposDisponibles.ListViewItemSorter = new DocumentFieldSelectorCompare(columnOrder);
            lvCamposDisponibles.Sort();
        }

        /// <summary>
        /// Every row of this section gets the same order text, columnOrder formatted to three
        /// digits, so rows keep the input order. No sort is applied and no check is made for an
        /// existing group with the same key.
        /// </summary>
        public void FillListViewSectionByName(string sectionKey, string sectionHeaderText, IEnumerable<TagDomain> tagDomainFields, int columnOrder = 1)
        {
            var lvGroup = new ListViewGroup(sectionKey, sectionHeaderText);

            var itemsToAdd = tagDomainFields.Select(x =>
                new ListViewItem(new string[]
                    {
                        x.Name,
                        columnOrder.ToString("D3"),
                        sectionKey
                    }, lvGroup))
                .ToArray();

            lvCamposDisponibles.Items.AddRange(itemsToAdd);

            this.lvCamposDisponibles.Groups.Add(lvGroup);
        }

        /// <summary>
        /// Empties both lists and the sections, for a dialog whose fields change with the kind of document.
        /// </summary>
        public void ClearListViewSections()
        {
            lvCamposDisponibles.Items.Clear();
            lvCamposDisponibles.Groups.Clear();
            lvCamposSeleccionados.Items.Clear();
        }

        /// <summary>
        /// Only heights of the lists change; their widths and the button positions stay. For 500 by
        /// 400 the group box becomes 493 by 394 and each list 370 high.
        /// </summary>
        public void ResizeSelectors(int width, int height)
        {
            this.lvCamposDisponibles.Height = height - 30;
            this.lvCamposSeleccionados.Height = height - 30;
            this.gbCampos.Width = width - 7;
            this.gbCampos.Height = height - 6;
            this.Size = new System.Drawing.Size(width, height);
        }

        /// <summary>
        /// Fields of the section are dropped from both lists before the group itself is removed. Each
        /// list is walked over a copy, so that a removal skips no field.
        /// </summary>
        public void RemoveGroupList(string sectionKey)
        {
            foreach (var item in lvCamposDisponibles.Items.Cast<ListViewItem>().ToList())
            {
                if (item.SubItems[2].Text == sectionKey)
                    lvCamposDisponibles.Items.Remove(item);
            }

            foreach (var item in lvCamposSeleccionados.Items.Cast<ListViewItem>().ToList())
            {
                if (item.SubItems[2].Text == sectionKey)
                    lvCamposSeleccionados.Items.Remove(item);
            }

            // Only the available list is given groups by the fill methods, so only it has a group
            // to remove.
            ListViewGroup lvGroup = lvCamposDisponibles.Groups[sectionKey];
            if (lvGroup != null)
                lvCamposDisponibles.Groups.Remove(lvGroup);
        }

        /// <summary>
        /// Shifts every selected row of the list one place up or down and then selects those rows
        /// again.
        /// </summary>
        private static void MoveListViewItems(ListView sender, MoveDirection direction)
        {
            var offset = (int)direction;
            // Nothing moves when no row is selected, when moving down and the last selected row is
            // already at the bottom, or when moving up and the first selected row is at the top.
            var canMove = sender.SelectedItems.Count > 0 && (direction == MoveDirection.Down && sender.SelectedItems[sender.SelectedItems.Count - 1].Index < (sender.Items.Count - 1) || direction == MoveDirection.Up && sender.SelectedItems[0].Index > 0);
            if (canMove)
            {
                ListViewItem[] selectedItems = sender.SelectedItems.Cast<ListViewItem>().ToArray();
                IEnumerable<ListViewItem> iterate;
                // Rows nearest the direction of travel move first. With rows 2 and 3 selected and
                // moving down, 3 goes to 4 before 2 goes to 3; in forward order row 2 would take
                // the place of row 3, which then moves back.
                if (direction == MoveDirection.Down) iterate = selectedItems.Reverse();
                else iterate = selectedItems;

                var movedItems = new List<ListViewItem>();
                int newIndex;
                foreach (ListViewItem item in iterate)
                {
                    newIndex = item.Index + offset;
                    sender.Items.RemoveAt(item.Index);
                    sender.Items.Insert(newIndex, item);
                    movedItems.Add(item);
                }

                // Focuses the list and sets selection on the moved rows again. Focus ends on the
                // last moved row in list order, which is the one MoveSelectedItems acts on.
                sender.Select();

                foreach (ListViewItem itemCheck in sender.Items)
                {
                    if (movedItems.Any(x => x == itemCheck))
                    {
                        itemCheck.Selected = true;
                        itemCheck.Focused = true;
                    }
                }

            }
        }

        /// <summary>
        /// Moves every row of source into target. When both are empty nothing happens.
        /// </summary>
        private static void MoveAllItems(ListView source, ListView target)
        {
            if (source.Items.Count > 0)
            {
                List<ListViewItem> itemsToMove = new List<ListViewItem>();

                // Clearing the sorter lets AddRange keep the collected order; the available list
                // is sorted again at the end.
                target.ListViewItemSorter = null;
                // A grouped source is read group by group, and its rows are moved as the same
                // objects.
                if (source.Groups.Count > 0)
                {
                    //Items agrupados                    
                    foreach (var group in source.Groups)
                    {
                        ListViewGroup lvGroup = group as ListViewGroup;
                        foreach (var item in lvGroup.Items)
                        {
                            ListViewItem lvItem = item as ListViewItem;
                            itemsToMove.Add(lvItem);
                            if (target.Groups.Count != 0)
                            {
                                // The row joins the target group named by its section key; a key
                                // with no group there leaves the row ungrouped.
                                lvItem.Group = target.Groups[lvItem.SubItems[2].Text];
                            }
                        }
                    }
                }
                else
                {
                    //Items sin agrupar
                    for (int index = 0; index < source.Items.Count; index++)
                    {
                        // Rows of an ungrouped source are copied with Clone before the source is
                        // cleared.
                        var item = (ListViewItem)source.Items[index].Clone();
                        itemsToMove.Add(item);
                        if (target.Groups.Count != 0)
                        {
                            item.Group = target.Groups[item.SubItems[2].Text];
                        }
                    }
                }

                source.Items.Clear();
                target.Items.AddRange(itemsToMove.ToArray());
                if (target.Groups.Count != 0)
                {

                    // The method is static, so the target is told apart by its control name; only
                    // the available list is re-sorted by order text.
                    if (target.Name.Equals("lvCamposDisponibles"))
                    {
                        target.ListViewItemSorter = new DocumentFieldSelectorCompare(_alphabeticOrderColumnId);
                        target.Sort();
                    }
                }
            }
        }

        /// <summary>
        /// Moves selected rows of source into target, placing them by order text when target has
        /// groups and appending otherwise.
        /// </summary>
        private static void MoveSelectedItems(ListView source, ListView target)
        {
            foreach (ListViewItem selectedItem in source.SelectedItems)
            {
                // Only the focused row among the selected ones moves; other selected rows stay in
                // source.
                if (!selectedItem.Focused) continue;
                source.Items.Remove(selectedItem);
                // A row returning to the available list gets back the group for its section key
                // and its place by order text.
                if (target.Groups.Count > 0)
                {
                    selectedItem.Group = target.Groups[selectedItem.SubItems[2].Text];
                    target.Items.Insert(GetInsertPosition(selectedItem, target), selectedItem);
                }
                else
                {
                    // The selected list has no groups, so rows are appended and the user's order
                    // is the order of moving.
                    target.Items.Add(selectedItem);
                }
            }
        }

        /// <summary>
        /// Linear scan for the first row whose order text is greater than the new row's. Existing
        /// "010", "020", "030" with new "025" gives index 2; equal texts place the new row after
        /// the existing ones, and no greater text gives Count, an append.
        /// </summary>
        private static int GetInsertPosition(ListViewItem item, ListView target)
        {
            for (int index = 0; index < target.Items.Count; index++)
            {
                if (target.Items[index].SubItems[1].Text.CompareTo(item.SubItems[1].Text) > 0)
                {
                    return target.Items[index].Index;
                }
            }
            return target.Items.Count;
        }

    }

    /// <summary>
    /// Sorter for list views that compares the text of one subitem column without regard to case.
    /// </summary>
    internal class DocumentFieldSelectorCompare : IComparer
    {

        private CaseInsensitiveComparer _objectCompare;

        private int _compareColumn;

        public DocumentFieldSelectorCompare(int compareColumn)
        {
            this._compareColumn = compareColumn;

            this._objectCompare = new CaseInsensitiveComparer();
        }

        public int Compare(object x, object y)
        {
            ListViewItem item1, item2;
            item1 = (ListViewItem)x;
            item2 = (ListViewItem)y;

            // Both arguments are cast to ListViewItem, and each must have a subitem at the chosen
            // column.
            return _objectCompare.Compare(item1.SubItems[_compareColumn].Text, item2.SubItems[_compareColumn].Text);
        }
    }
}
