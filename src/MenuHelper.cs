/*
 * Static helpers for classic WinForms menus. CreateMainMenu attaches a new MainMenu to a form. The
 * other methods create items under any Menu, adding each to its parent and wiring an optional
 * Click handler, then return it so callers can nest further items under it.
 */
using System;
using System.Windows.Forms;

namespace Ixronex.Common
{
	public class MenuHelper
	{
        private MenuHelper() {}

        /// <summary>
        /// The shortcut is set before the item is added, and the item is always added to the parent,
        /// at the index.
        /// </summary>
        public static MenuItem CreateMenuItem(string name, Shortcut shortcut, int index, Menu parent, EventHandler handler)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Text = name;
            menuItem.Shortcut = shortcut;
            // Inserts at the given position, shifting later items down.
            parent.MenuItems.Add(index, menuItem);

            if (handler != null)
            {
                menuItem.Click += handler;
            }

            return menuItem;
        }

        public static MenuItem CreateMenuItem(string name, Menu parent, EventHandler handler)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Text = name;
            parent.MenuItems.Add(menuItem);

            if (handler != null)
            {
                menuItem.Click += handler;
            }

            return menuItem;
        }

        public static Menu CreateMainMenu(Form form)
        {
            MainMenu menu = new MainMenu();
            // Replaces any menu the form already had.
            form.Menu = menu;

            return menu;
        }

        public static MenuItem CreateSubMenu(string name, Menu parent)
        {
            return CreateMenuItem(name, parent, null);
        }

        public static MenuItem CreateSeperator(Menu parent)
        {
            // WinForms draws a menu item whose text is "-" as a separator line.
            return CreateMenuItem("-", parent, null);
        }
    }
}
