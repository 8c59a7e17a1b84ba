/*
 * Builds a clickable menu from the MenuItem tree in a dependency property. Each child of the root
 * becomes a header on a horizontal bar. Clicking a header, or hovering an item that has children,
 * stacks a drop-down Border on a canvas layered over the bar. The dropDowns list is the shared
 * state: each open drop-down sits at the index of its level, and CloseDropDowns trims from the
 * end, so deeper levels are closed before a level opens. Clicking an item toggles a checkable
 * item, closes every drop-down and raises MenuItemClicked, and a page-wide handler closes them on
 * clicks outside the menu.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SilverlightMenu.Library
{
    /// <summary>
    /// A horizontal bar with one header per child of MenuItem; a header opens its children
    /// as a drop-down, and an item with children opens its own drop-down beside it.
    /// </summary>
    public class Menu : UserControl
    {
        /// <summary>
        /// Any new value rebuilds the bar through OnMenuItemChanged, and the default of null leaves
        /// the bar empty.
        /// </summary>
        public static readonly DependencyProperty MenuItemProperty =
            DependencyProperty.Register("MenuItem", typeof(MenuItem), typeof(Menu),
                new PropertyMetadata(null, OnMenuItemChanged));

        private StackPanel bar = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Background = new SolidColorBrush(Colors.LightGray)
        };

        // Holds the open drop-downs, which reach below the bar.
        private Canvas dropDownCanvas = new Canvas
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top
        };

        // The open drop-downs, one a level: [0] belongs to a header, [n] to an item of [n - 1].
        private List<Border> dropDowns = new List<Border>();

        /// <summary>
        /// Raised with the clicked MenuItem as sender, not the Menu, and with EventArgs.Empty.
        /// </summary>
        public event EventHandler MenuItemClicked;

        public Menu()
        {
            Grid root = new Grid();
            root.Children.Add(bar);
            // The canvas is added after the bar in the same Grid cell, so drop-downs draw above
            // the bar.
            root.Children.Add(dropDownCanvas);
            Content = root;
            // The page root is reached through the Parent chain, so hooking it waits until the
            // control is loaded into the tree.
            Loaded += Menu_Loaded;
        }

        public MenuItem MenuItem
        {
            get { return (MenuItem)GetValue(MenuItemProperty); }
            set { SetValue(MenuItemProperty, value); }
        }

        /// <summary>
        /// Adding to Items does not fire the property callback, so the bar is rebuilt here, which
        /// also closes any open drop-down.
        /// </summary>
        public void AddMenuItem(MenuItem parent, MenuItem child)
        {
            parent.Items.Add(child);
            BuildBar();
        }

        private static void OnMenuItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Menu)d).BuildBar();
        }

        private void BuildBar()
        {
            // Drop-downs are closed first so none stays open for a header that is about to be
            // replaced.
            CloseDropDowns(0);
            bar.Children.Clear();
            if (MenuItem == null)
                return;
            foreach (MenuItem item in MenuItem.Items)
            {
                // Copied into a local so each lambda captures its own header.
                MenuItem header = item;
                Border border = new Border
                {
                    Background = new SolidColorBrush(Colors.Transparent),
                    Padding = new Thickness(8, 3, 8, 3),
                    Child = new TextBlock { Text = header.Text }
                };
                border.MouseLeftButtonDown += (sender, e) => Header_Click(header, border);
                bar.Children.Add(border);
            }
        }

        private void Header_Click(MenuItem header, FrameworkElement element)
        {
            // The level-0 drop-down's Tag names the header that opened it, so a second click on
            // the same header only closes it.
            bool wasOpen = dropDowns.Count > 0 && dropDowns[0].Tag == header;
            CloseDropDowns(0);
            // The drop-down's origin is the header's bottom-left corner in canvas coordinates, so
            // a header 20 high at x 40 gives (40, 20).
            if (!wasOpen)
                OpenDropDown(header, 0, element.TransformToVisual(dropDownCanvas).Transform(new Point(0, element.ActualHeight)));
        }

        private void OpenDropDown(MenuItem parent, int level, Point position)
        {
            StackPanel list = new StackPanel();
            foreach (MenuItem child in parent.Items)
                list.Children.Add(CreateItem(child, level));
            Border dropDown = new Border
            {
                Tag = parent,
                Background = new SolidColorBrush(Colors.White),
                BorderBrush = new SolidColorBrush(Colors.Gray),
                BorderThickness = new Thickness(1),
                Child = list
            };
            Canvas.SetLeft(dropDown, position.X);
            Canvas.SetTop(dropDown, position.Y);
            dropDownCanvas.Children.Add(dropDown);
            // Appended last, so its index equals level as long as the caller has closed that level
            // and deeper ones.
            dropDowns.Add(dropDown);
        }

        private UIElement CreateItem(MenuItem item, int level)
        {
            // Separators get no mouse handlers, so hovering or clicking one leaves the open
            // drop-downs as they are.
            if (item.Text == "-")
                return new Rectangle { Height = 1, Margin = new Thickness(2, 3, 2, 3), Fill = new SolidColorBrush(Colors.Gray) };
            Grid row = new Grid { Background = new SolidColorBrush(Colors.White) };
            // The left margin of 20 leaves room for the check mark at 5, and the right margin of
            // 24 for the arrow.
            row.Children.Add(new TextBlock { Text = item.Text, Margin = new Thickness(20, 3, 24, 3) });
            if (item.IsChecked)
                row.Children.Add(new TextBlock { Text = "\u2713", Margin = new Thickness(5, 3, 0, 3) });
            if (item.Items.Count > 0)
                row.Children.Add(new TextBlock { Text = "\u25BA", Margin = new Thickness(0, 3, 5, 3), HorizontalAlignment = HorizontalAlignment.Right });
            row.MouseEnter += (sender, e) => Item_MouseEnter(item, row, level);
            row.MouseLeftButtonDown += (sender, e) => Item_Click(item);
            return row;
        }

        private void Item_MouseEnter(MenuItem item, FrameworkElement row, int level)
        {
            // Hovering a row at level 1 removes levels 2 and up, then opens level 2 at the row's
            // top-right corner if the item has children.
            CloseDropDowns(level + 1);
            if (item.Items.Count > 0)
                OpenDropDown(item, level + 1, row.TransformToVisual(dropDownCanvas).Transform(new Point(row.ActualWidth, 0)));
        }

        private void Item_Click(MenuItem item)
        {
            // The flag is toggled before the event, so handlers see the new state.
            if (item.IsCheckable)
                item.IsChecked = !item.IsChecked;
            CloseDropDowns(0);
            if (MenuItemClicked != null)
                MenuItemClicked(item, EventArgs.Empty);
        }

        /// <summary>
        /// Removes from the end until Count equals level; level 0 closes all, and a level at or
        /// above Count does nothing.
        /// </summary>
        private void CloseDropDowns(int level)
        {
            while (dropDowns.Count > level)
            {
                dropDownCanvas.Children.Remove(dropDowns[dropDowns.Count - 1]);
                dropDowns.RemoveAt(dropDowns.Count - 1);
            }
        }

        private void Menu_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement page = this;
            while (page.Parent is FrameworkElement)
                page = (FrameworkElement)page.Parent;
            // Passing true also receives clicks that other controls already marked handled.
            page.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(Page_MouseLeftButtonDown), true);
        }

        // A click anywhere on the page outside the menu closes the drop-downs.
        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject element = e.OriginalSource as DependencyObject;
            // Reaching this control means the click fell inside the menu, drop-downs included,
            // since the canvas is its child; reaching null means outside.
            while (element != null && element != this)
                element = VisualTreeHelper.GetParent(element);
            if (element == null)
                CloseDropDowns(0);
        }
    }
}
