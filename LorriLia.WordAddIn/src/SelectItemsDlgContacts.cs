/*
 * Keeps dialog items in a list and splits them between two list boxes. Render puts each item
 * marked Selected into the second box and the rest into the first. The contacts subclass builds
 * its items from a DataTable with string sid, firstName and lastName columns, and marks items as
 * selected by SID. Render reads Selected when it runs, so the setters must come before it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace LorriLia.WordAddIn
{
    public abstract class SelectItemsDlgCollection
    {
        protected List<SelectItemsDlgItem> _arItems;

        //-------------------------------------------------------
        // Abstract Properties
        //-------------------------------------------------------
        abstract public DataTable CollectionData { set; }

        //-------------------------------------------------------
        // Constructors
        //-------------------------------------------------------
        public SelectItemsDlgCollection()
        {
            // The list exists from construction, so Add and Count work before any data is
            // assigned.
            _arItems = new List<SelectItemsDlgItem>();
        }

        //-------------------------------------------------------
        // Methods
        //-------------------------------------------------------
        public void Add(SelectItemsDlgItem item)
        {
            _arItems.Add(item);
        }
        //---------------------------------------------------------
        #region properties
        public int Count
        {
            get
            {
                return _arItems.Count;
            }
        }

        #endregion properties &
        #region methods
        //---------------------------------------------------------
        public void Render(ListBox lbAvailable, ListBox lbSelected)
        {
            foreach (SelectItemsDlgItem item in _arItems)
            {
                // Render only appends, so calling it twice without clearing the boxes lists every
                // item twice.
                if(item.Selected == true)
                    lbSelected.Items.Add(item);
                else
                    lbAvailable.Items.Add(item);
            }
        }
        #endregion methods

    } // end of class

    //***************************************************************
    // A collection for SelectItemsDlgContactItem Objects
    //***************************************************************
    public class SelectItemsDlgContactsCollection : SelectItemsDlgCollection
    {
        public override DataTable CollectionData
        {
            set
            {
                // Assigning data replaces every earlier item, including ones added with Add or
                // already marked selected.
                _arItems = new List<SelectItemsDlgItem>();
                foreach (DataRow row in value.Rows)
                {
                    SelectItemsDlgContactItem contactItem;
                    // Each column is cast to string, so a row holding DBNull in sid, firstName or
                    // lastName throws InvalidCastException.
                    contactItem = new SelectItemsDlgContactItem((string)row["sid"],
                                                            (string)row["firstName"],
                                                            (string)row["lastName"]);
                    _arItems.Add(contactItem);
                }
            }

        }
        //-------------------------------------------------------
        // Properties
        //-------------------------------------------------------
        public String Selected
        {
            set
            {
                foreach (SelectItemsDlgItem item in _arItems)
                {
                    // Every item whose SID equals the value gets marked, duplicates included. A
                    // value with no match changes nothing, and this setter only ever sets Selected
                    // to true.
                    if (((SelectItemsDlgContactItem)item).SID.Equals(value) == true)
                        item.Selected = true;
                }
            }
        }
    }
}
