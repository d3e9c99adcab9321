/*
 * Character selection menu view model that adds nothing to ViewModelBase.
 */
namespace UI
{
    public class CharacterSelectionMenuViewModel : ViewModelBase
    {
    }
}
