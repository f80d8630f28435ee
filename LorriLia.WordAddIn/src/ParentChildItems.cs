using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    /// <summary>
    /// One merge-field template row: the parent name and its child field names, given as a
    /// comma-separated list.
    /// </summary>
    public class ParentChildItems
    {
        private string _parentValue;
        private string[] _childValues;

        public ParentChildItems(string parentValue, string childValues)
        {
            _parentValue = parentValue;
            _childValues = childValues.Split(',');
        }

        public string ParentValue
        {
            get { return _parentValue; }
        }

        /// <summary>
        /// Fills the child combo box with this parent's fields and selects the first.
        /// </summary>
        public void Render(ComboBox cbChild)
        {
            cbChild.Items.Clear();
            foreach (string childValue in _childValues)
                cbChild.Items.Add(childValue.Trim());
            cbChild.SelectedIndex = 0;
        }
    }
}
