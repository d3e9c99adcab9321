/*
 * Builds one world item per world under this object and drives the track menu from the world
 * selection. Init replaces any earlier items and selects the first world. SelectWorld, called from
 * there or from an item's Select, records the world, puts its name in the main menu and has the
 * track menu rebuild for it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityWeld.Binding;

namespace UI
{
    /// <summary>
    /// World menu, linear or radial: one item per world, and the selected world's tracks shown in
    /// the track menu.
    /// </summary>
    [Binding]
    public class WorldSelectionMenuViewModel : ViewModelBase
    {
        [SerializeField] private WorldSelectionMenuItemViewModel m_WorldMenuItemTemplate = null;

        private List<WorldSelectionMenuItemViewModel> m_Items = new List<WorldSelectionMenuItemViewModel>();
        private TrackSelectionMenuViewModel m_TrackSelectionMenuViewModel;
        private MainTrackSelectionMenuViewModel m_MainTrackSelectionMenuViewModel;

        public WorldSelectionMenuItemViewModel SelectedWorld { get; private set; }

        public void Init(List<WorldScriptableObject> worlds, TrackSelectionMenuViewModel trackSelectionMenuViewModel, MainTrackSelectionMenuViewModel mainTrackSelectionMenuViewModel)
        {
            m_TrackSelectionMenuViewModel = trackSelectionMenuViewModel;
            m_MainTrackSelectionMenuViewModel = mainTrackSelectionMenuViewModel;

            for (int i = 0; i < m_Items.Count; i++)
            {
                Destroy(m_Items[i].gameObject);
            }
            m_Items.Clear();
            for (int i = 0; i < worlds.Count; i++)
            {
                WorldSelectionMenuItemViewModel item = Instantiate(m_WorldMenuItemTemplate, transform);
                item.Init(worlds[i], this);
                m_Items.Add(item);
            }

            // With an empty list nothing is selected, so SelectedWorld keeps its earlier value and
            // the track menu is not rebuilt.
            if (m_Items.Count > 0)
                SelectWorld(m_Items[0]);
        }

        public void SelectWorld(WorldSelectionMenuItemViewModel world)
        {
            SelectedWorld = world;
            m_MainTrackSelectionMenuViewModel.SelectedWorldName = world.Name;
            // The track menu then selects that world's first track, so the main menu's world and
            // track names change together.
            m_TrackSelectionMenuViewModel.ShowTracks(world, m_MainTrackSelectionMenuViewModel);
        }
    }
}
