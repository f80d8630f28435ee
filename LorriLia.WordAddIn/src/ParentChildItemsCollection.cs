/*
 * Builds parent/child item entries from a data table and drives two linked combo boxes. Parents go
 * into one box in list order, so that box's index picks the matching entry, whose Render fills the
 * child box.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace LorriLia.WordAddIn
{
    public class ParentChildItemsCollection
    {        
        List<ParentChildItems> _arParentChildItems;

        
        public ParentChildItemsCollection()
        {
            _arParentChildItems = new List<ParentChildItems>();
        }


        public ParentChildItemsCollection(DataTable dtParentChildItems)
        {
            _arParentChildItems = new List<ParentChildItems>();
            ParentChildItems child;
            
            foreach (DataRow row in dtParentChildItems.Rows)
            {
                // The cast needs itemConstant to hold an int; only rows with value 1 or 19 become
                // entries, and all others are skipped.
                int tag = (int)row["itemConstant"];
                if (tag == 1 || tag == 19)
                {
                    child = new ParentChildItems(row["name"].ToString(), row["values"].ToString());
                    _arParentChildItems.Add(child);
                }
            }       
        }
        

        public void InitParentChildComboBoxes(ComboBox cbParent, ComboBox cbChild)
        {
            //add parents to parent combobox
            foreach (ParentChildItems parent in _arParentChildItems)
            {
                cbParent.Items.Add(parent.ParentValue);
            }

            // Fills the child box with the first parent's items, which throws if no rows passed
            // the filter.
            RenderChildComboBox(0, cbChild);
        }


        /// <summary>
        /// parentIndex must be a valid list index; it matches the parent box index because parents
        /// were added in list order.
        /// </summary>
        public void RenderChildComboBox(int parentIndex, ComboBox cbChild)
        {            
            _arParentChildItems[parentIndex].Render(cbChild);
        }
    }
}
