/*
 * Pairs a track's data with the track menu that made it: Init copies the track's name into Name,
 * and the bound Select hands this item back to that menu as the chosen track.
 */
using UnityWeld.Binding;

namespace UI
{
    /// <summary>
    /// One track of the track menu.
    /// </summary>
    [Binding]
    public class TrackSelectionMenuItemViewModel : SelectableMenuItem
    {
        private TrackScriptableObject m_TrackData;
        private TrackSelectionMenuViewModel m_TrackSelectionMenuViewModel;

        public void Init(TrackScriptableObject trackData, TrackSelectionMenuViewModel trackSelectionMenuViewModel)
        {
            m_TrackData = trackData;
            m_TrackSelectionMenuViewModel = trackSelectionMenuViewModel;
            Name = trackData._name;
        }

        public TrackScriptableObject GetTrackData()
        {
            return m_TrackData;
        }

        [Binding]
        public void Select()
        {
            // Throws if Init has not run, since the menu reference is still null.
            m_TrackSelectionMenuViewModel.SelectTrack(this);
        }
    }
}
