/*
 * Title screen view model. Its bindable Play and Quit handlers forward to the serialized scenes
 * manager, which loads character selection or quits the game.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace UI
{
    [Binding]
    public class TitleMenuViewModel : ViewModelBase
    {
        [SerializeField] private ScenesManager m_SceneManager;

        [Binding]
        public void OnButtonPlay()
        {
            m_SceneManager.LoadCharacterSelection();
        }

        [Binding]
        public void OnButtonQuit()
        {
            m_SceneManager.QuitGame();
        }

    }
}
