/*
 * Rebuilds the track list each time a world is chosen: ShowTracks destroys the previous items,
 * sets up the container with the world's colour and the item template, clones the template once
 * per track and selects the first one. Selecting a track, from here or from an item's Select,
 * stores it on the world item and copies its name to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityWeld.Binding;

namespace UI
{
    /// <summary>
    /// Track menu: shows the tracks of the selected world in its container.
    /// </summary>
    [Binding]
    public class TrackSelectionMenuViewModel : ViewModelBase
    {
        [SerializeField] private TrackItemContainerViewModel m_TrackItemContainerViewModel = null;
        [SerializeField] private TrackSelectionMenuItemViewModel m_TrackMenuItemTemplate = null;

        private List<TrackSelectionMenuItemViewModel> m_Items = new List<TrackSelectionMenuItemViewModel>();
        private WorldSelectionMenuItemViewModel m_World;
        private MainTrackSelectionMenuViewModel m_MainTrackSelectionMenuViewModel;

        public void ShowTracks(WorldSelectionMenuItemViewModel world, MainTrackSelectionMenuViewModel mainTrackSelectionMenuViewModel)
        {
            m_World = world;
            m_MainTrackSelectionMenuViewModel = mainTrackSelectionMenuViewModel;
            WorldScriptableObject worldData = world.GetWorldData();

            for (int i = 0; i < m_Items.Count; i++)
            {
                Destroy(m_Items[i].gameObject);
            }
            m_Items.Clear();
            m_TrackItemContainerViewModel.Init(worldData._color, m_TrackMenuItemTemplate);
            for (int i = 0; i < worldData._tracks.Length; i++)
            {
                TrackSelectionMenuItemViewModel item = Instantiate(m_TrackMenuItemTemplate, m_TrackItemContainerViewModel.transform);
                item.Init(worldData._tracks[i], this);
                m_Items.Add(item);
            }
            m_TrackItemContainerViewModel.IsVisible = true;

            // A world with no tracks selects nothing, so the main menu's track name stays as it
            // was before this call.
            if (m_Items.Count > 0)
                SelectTrack(m_Items[0]);
        }

        /// <summary>
        /// Needs ShowTracks to have run first, because it uses the world and main menu stored
        /// there.
        /// </summary>
        public void SelectTrack(TrackSelectionMenuItemViewModel track)
        {
            m_World.SelectedTrack = track;
            m_MainTrackSelectionMenuViewModel.SelectedTrackName = track.Name;
        }
    }
}
