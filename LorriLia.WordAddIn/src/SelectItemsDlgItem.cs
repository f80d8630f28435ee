/*
 * Base type for items in a selection list. It holds a selected flag, which is false unless the
 * constructor or the Selected setter sets it, and subclasses must supply ToString as their display
 * text.
 */
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    public abstract class SelectItemsDlgItem
    {
        private bool _selected = false;
        public SelectItemsDlgItem()
        {
        }
        public SelectItemsDlgItem(bool selected)
        {
            _selected = selected;
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        public abstract override string ToString();
    }
}
