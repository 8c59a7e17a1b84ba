/*
 * Declares an empty view-model class with no members or state.
 */
namespace SilverlightMenu.ViewModels
{
    public class MenuTestViewModel
    {
    }
}
