/*
 * Code-behind for a page that loads its XAML layout and binds it to its own view model instance.
 */
using System.Windows.Controls;

using SilverlightMenu.ViewModels;

namespace SilverlightMenu.Views
{
    public partial class MenuTestView : Page
    {
        private MenuTestViewModel viewModel = new MenuTestViewModel();

        public MenuTestView()
        {
            InitializeComponent();

            // Bindings declared in the XAML resolve against this field's view model.
            this.DataContext = viewModel;
        }
    }
}
