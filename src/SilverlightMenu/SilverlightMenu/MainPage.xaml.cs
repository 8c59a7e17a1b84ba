/*
 * Shows a message box for every menu click and, for the item named mnuOpenProject, adds a new
 * numbered item through mnuTop.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SilverlightMenu
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Counter for generated items; starts at 1 and rises once per mnuOpenProject click, so
        /// generated names don't repeat.
        /// </summary>
        private int menuIndex = 1;

        public MainPage()
        {
            InitializeComponent();
        }

        private void Menu_MenuItemClicked(object sender, EventArgs e)
        {
            // The sender must be a Library.MenuItem, or the cast throws.
            Library.MenuItem mnu = (Library.MenuItem)sender;
            if (mnu.IsCheckable)
                MessageBox.Show(string.Format("{0} is now {1}", mnu.Name, mnu.IsChecked ? "CHECKED" : "UNCHECKED"));
            else
                MessageBox.Show(string.Format("You clicked: {0}", mnu.Name));
            switch (mnu.Name)
            {
                case "mnuOpenProject":
                    // With menuIndex 1 this gives Name "Item1" and Text "1 Item 1", since {0}
                    // appears twice.
                    Library.MenuItem mnuItem = new Library.MenuItem
                    {
                        Name = string.Format("Item{0}", menuIndex),
                        Text = string.Format("{0} Item {0}", menuIndex)
                    };
                    menuIndex++;
                    mnuTop.AddMenuItem(mnu, mnuItem);
                    break;
            }
        }
    }
}
