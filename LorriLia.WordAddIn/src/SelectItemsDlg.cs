/*
 * Shows a two-list picker: the caller sets captions, an optional organization list and an item
 * collection, which is rendered into the left (available) and right (selected) list boxes, then
 * reads SelectedItems after the dialog closes. Items move between the lists either as a
 * highlighted group or all at once, and both lists stay sorted by display text. Clicking one list
 * clears the highlight in the other, so the highlights stay on one side. Done and Cancel set
 * DialogResult to OK or Cancel for the caller to check.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using LorriLia.Tools.Utility;

namespace LorriLia.WordAddIn
{
    public partial class SelectItemsDlg : Form
    {
        /// <summary>
        /// Both lists are sorted, so each Add inserts an item at its alphabetical place by display
        /// text rather than at the end. The click handlers are wired here, not in
        /// InitializeComponent.
        /// </summary>
        public SelectItemsDlg()
        {
            Connect.LogFunction("SelectItemsDlg::SelectItemsDlg", string.Empty, string.Empty, string.Empty);
            InitializeComponent();
            lbAvailable.Sorted = true;
            lbSelected.Sorted = true;

            lbAvailable.Click += new EventHandler(OnAvailableClick);
            lbSelected.Click += new EventHandler(OnSelectedClick);

            // The tooltips are kept in components, so disposing the dialog disposes them.
            components = new System.ComponentModel.Container();
            ToolTip tt = new ToolTip(components);
            tt.SetToolTip(this.btnAddContact, "Add Selected Contacts");
            
            tt = new ToolTip(components);
            tt.SetToolTip(this.btnRemoveContact, "Remove Selected Contacts");
            
            tt = new ToolTip(components);
            tt.SetToolTip(this.btnSelectAll, "Add All Contacts");

            tt = new ToolTip(components);
            tt.SetToolTip(this.btnDeselectAll, "Remove All Contacts");
            
            // MultiSimple lets each click toggle an item's highlight without Ctrl or Shift. The
            // SelectionMode property can replace this later for both lists.
            lbAvailable.SelectionMode = SelectionMode.MultiSimple;
            lbSelected.SelectionMode = SelectionMode.MultiSimple;
        }

        /// <summary>
        /// Write-only. False hides both the add-all and remove-all buttons, which leaves
        /// single-group moves only.
        /// </summary>
        public bool SelectAllButtonsVisible
        {
            set
            {
                btnSelectAll.Visible = value;
                btnDeselectAll.Visible = value;
            }
        }

        /// <summary>
        /// Applies one mode to both lists and overrides the MultiSimple mode set in the
        /// constructor.
        /// </summary>
        public SelectionMode SelectionMode
        {
            set
            {
                lbAvailable.SelectionMode = value;
                lbSelected.SelectionMode = value;
            }
        }

        public string LeftListBoxTitleText
        {
            set { lblLeftText.Text = value; }
        }

        public string RightListBoxTitleText
        {
            set { lblRightText.Text = value; }
        }

        public string ButtonDoneText
        {
            set { btnDone.Text = value; }
        }

        public string ButtonCancelText
        {
            set { btnCancel.Text = value; }
        }

        public ComboBox cbOrgs
        {
            get { return cbOrg; }
        }

        /// <summary>
        /// Appends each org to the combo box without clearing earlier entries. The index of the
        /// last org flagged IsDefault becomes the selection: with defaults at positions 1 and 3,
        /// index 3 ends up selected. If no org is flagged, the selection is not set here.
        /// </summary>
        public List<Org> MemberOrgs
        {
            set
            {
                for (int i = 0; i < value.Count; i++)
                {
                    cbOrg.Items.Add(value[i]);
                    if (value[i].IsDefault) cbOrg.SelectedIndex = i;
                }
            }
        }

        /// <summary>
        /// Replacing the collection empties both lists before Render fills them from the new
        /// collection, which is kept in _cc. The first item of each non-empty list is then
        /// highlighted; under MultiSimple this adds item 0 to the highlight.
        /// </summary>
        public SelectItemsDlgCollection Items
        {
            set
            {
                lbAvailable.Items.Clear();
                lbSelected.Items.Clear();

                _cc = value;
                _cc.Render(lbAvailable, lbSelected);
                if (lbAvailable.Items.Count > 0) lbAvailable.SelectedIndex = 0;
                if (lbSelected.Items.Count > 0) lbSelected.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a new list from every item in the right-hand list, whatever its highlight, in the
        /// list's sorted order. Each entry must be a SelectItemsDlgItem, or the cast throws.
        /// </summary>
        public List<SelectItemsDlgItem> SelectedItems
        {
            get
            {
                List<SelectItemsDlgItem> selectedItems = new List<SelectItemsDlgItem>();
                foreach (object item in lbSelected.Items)
                    selectedItems.Add((SelectItemsDlgItem)item);

                return selectedItems;
            }
        }

        #region EventHandler Methods

        /// <summary>
        /// Clearing the other list's highlight keeps highlights only on the side the user last
        /// clicked.
        /// </summary>
        private void OnSelectedClick(object sender, EventArgs e)
        {
            lbAvailable.SelectedIndex = -1;
        }

        /// <summary>
        /// Mirror of OnSelectedClick for the left list.
        /// </summary>
        private void OnAvailableClick(object sender, EventArgs e)
        {
            lbSelected.SelectedIndex = -1;
        }

        /// <summary>
        /// Setting DialogResult before closing lets the caller tell Cancel apart from Done.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Moves each highlighted item one at a time. The highlighted items are listed first, as
        /// removing an item may clear the highlight of the others (Mono's ListBox does).
        /// A SelectedIndex of -1 means nothing is highlighted and there is nothing to move.
        /// </summary>
        private void btnAddContact_Click(object sender, EventArgs e)
        {
            int idx = lbAvailable.SelectedIndex;
            if (idx.Equals(-1)) return;
            object[] selItems = new object[lbAvailable.SelectedItems.Count];
            lbAvailable.SelectedItems.CopyTo(selItems, 0);
            foreach (object selItem in selItems)
            {
                lbAvailable.Items.Remove(selItem);
                lbSelected.Items.Add(selItem);
            }
        }

        /// <summary>
        /// Mirror of btnAddContact_Click. It moves highlighted items from the right list back to
        /// the left, where sorting puts them back in order.
        /// </summary>
        private void btnRemoveContact_Click(object sender, EventArgs e)
        {
            int idx = lbSelected.SelectedIndex;
            if (idx.Equals(-1)) return;
            object[] selItems = new object[lbSelected.SelectedItems.Count];
            lbSelected.SelectedItems.CopyTo(selItems, 0);
            foreach (object selItem in selItems)
            {
                lbSelected.Items.Remove(selItem);
                lbAvailable.Items.Add(selItem);
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Always takes item 0 until the right list is empty, so no entry is skipped as the list
        /// shrinks. Each item lands at its sorted place on the left.
        /// </summary>
        private void btnDeselectAll_Click(object sender, EventArgs e)
        {
            while (lbSelected.Items.Count > 0)
            {
                object selItem = lbSelected.Items[0];
                lbSelected.Items.Remove(selItem);
                lbAvailable.Items.Add(selItem);
            }
        }

        /// <summary>
        /// Same loop as btnDeselectAll_Click, in the other direction. An empty left list ends the
        /// loop at once.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            while (lbAvailable.Items.Count > 0)
            {
                object selItem = lbAvailable.Items[0];
                lbAvailable.Items.Remove(selItem);
                lbSelected.Items.Add(selItem);
            }
        }
        #endregion
    }
}
