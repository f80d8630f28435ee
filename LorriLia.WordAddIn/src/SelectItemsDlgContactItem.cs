/*
 * Represents one contact in a selectable list: it keeps a sid and a first and last name, inherits
 * the selected flag from SelectItemsDlgItem, and renders as a display name. ToString returns Name,
 * so list controls show the formatted name, while callers read SID to identify the contact.
 */
using System;
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    public class SelectItemsDlgContactItem : SelectItemsDlgItem
    {
        private string _sid;
        private string _firstName;
        private string _lastName;
        private NameOrder _order = NameOrder.LastFirst;
        public SelectItemsDlgContactItem(string sid, string firstName, string lastName)
        {
            _sid = sid;
            _firstName = firstName;
            _lastName = lastName;
        }
        public SelectItemsDlgContactItem(string sid, string firstName, 
            string lastName, bool selected)
            : base(selected)
        {
            _sid = sid;
            _firstName = firstName;
            _lastName = lastName;
        }
        public string Name
        {
            get
            {
                // With the default LastFirst order, first name John and last name Smith give
                // "Smith, John"; the other order gives "John, Smith".
                if (_order.Equals(NameOrder.LastFirst))
                {
                    return _lastName + ", " + _firstName;
                }
                return _firstName + ", " + _lastName;
            }
        }
        public string SID
        {
            get
            {
                return _sid;
            }
        }
        public override string ToString()
        {
            return Name;
        }
    
    }
}
