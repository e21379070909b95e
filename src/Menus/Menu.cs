using System.Collections.Generic;

namespace CarWasher.Menus
{
    /// <summary>
    /// An ordered list of menu items with one selected item.
    /// </summary>
    public class Menu
    {
        #region Private Fields
        private List<MenuItem> m_items;
        private int m_selectedIndex;
        #endregion

        #region Properties
        public List<MenuItem> Items
        {
            get { return m_items; }
        }

        public int SelectedIndex
        {
            get { return m_selectedIndex; }
        }

        public MenuItem SelectedItem
        {
            get { return m_items[m_selectedIndex]; }
        }
        #endregion

        #region Constructors
        public Menu()
        {
            m_items = new List<MenuItem>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Items are shown in the order they are added.
        /// </summary>
        public void AddItem(MenuItem item)
        {
            m_items.Add(item);
        }

        /// <summary>
        /// Selects by index, whether or not the item is disabled.
        /// </summary>
        public void SelectItem(int index)
        {
            m_selectedIndex = index;
        }
        #endregion
    }
}
