/*
 * Pairs a world's data with the world menu that made it and remembers the track last chosen within
 * it; Init copies the world's name into Name, and the bound Select hands this item to that menu.
 */
using UnityWeld.Binding;

namespace UI
{
    /// <summary>
    /// One world of the world menu, with the track chosen in it.
    /// </summary>
    [Binding]
    public class WorldSelectionMenuItemViewModel : SelectableMenuItem
    {
        private WorldScriptableObject m_WorldData;
        private WorldSelectionMenuViewModel m_WorldSelectionMenuViewModel;

        /// <summary>
        /// Written by the track menu's SelectTrack, not by this class.
        /// </summary>
        public TrackSelectionMenuItemViewModel SelectedTrack { get; set; }

        public void Init(WorldScriptableObject worldData, WorldSelectionMenuViewModel worldSelectionMenuViewModel)
        {
            m_WorldData = worldData;
            m_WorldSelectionMenuViewModel = worldSelectionMenuViewModel;
            Name = worldData._name;
        }

        public WorldScriptableObject GetWorldData()
        {
            return m_WorldData;
        }

        [Binding]
        public void Select()
        {
            m_WorldSelectionMenuViewModel.SelectWorld(this);
        }
    }
}
