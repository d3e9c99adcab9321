/*
 * Drives the track selection menu. Awake uses a serialized flag to choose the radial or the linear
 * world selection view model, hides the other one and activates the chosen one. Start then hands
 * the chosen one the available worlds, the track selection view model and this object. The
 * selected world name, track name and best time are bindable strings for the UI.
 * StartSelectedTrack reads the selected track from the chosen view model and asks the scenes
 * manager to load the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityWeld.Binding;

namespace UI
{
    [Binding]
    public class MainTrackSelectionMenuViewModel : ViewModelBase
    {
        [Header("Data / Settings")]
        [SerializeField] private List<WorldScriptableObject> m_AvailableWorlds = null;
        [SerializeField] private bool m_UseRadialSelection = false;

        [Header("Required UI dependencies")]
        [SerializeField] private WorldSelectionMenuViewModel m_WorldLinearSelectionMenuViewModel = null;
        [SerializeField] private WorldSelectionMenuViewModel m_WorldRadialSelectionMenuViewModel = null;
        [SerializeField] private TrackSelectionMenuViewModel m_TrackSelectionMenuViewModel = null;
        /// <summary>
        /// Assigned in Awake and used from Start on, so Awake has to run first.
        /// </summary>
        private WorldSelectionMenuViewModel m_WorldSelectionMenuViewModel = null;

        /// <summary>
        /// Found by searching the scene in Start. Starting a track before Start runs, or with no
        /// ScenesManager in the scene, fails with a null reference.
        /// </summary>
        private ScenesManager m_SceneManager;

        // Data
        private string m_SelectedWorldName;
        private string m_SelectedTrackName;
        private string m_SelectedTrackBestTime;

        /// <summary>
        /// Each setter raises a change notification even when the value is unchanged.
        /// </summary>
        [Binding]
        public string SelectedWorldName
        {
            get
            {
                return m_SelectedWorldName;
            }
            set
            {
                m_SelectedWorldName = value;
                OnPropertyChanged(nameof(SelectedWorldName));
            }
        }

        [Binding]
        public string SelectedTrackName
        {
            get
            {
                return m_SelectedTrackName;
            }
            set
            {
                m_SelectedTrackName = value;
                OnPropertyChanged(nameof(SelectedTrackName));
            }
        }
        [Binding]
        public string SelectedTrackBestTime
        {
            get
            {
                return m_SelectedTrackBestTime;
            }
            set
            {
                m_SelectedTrackBestTime = value;
                OnPropertyChanged(nameof(SelectedTrackBestTime));
            }
        }

        private void Awake()
        {
            // Both serialized view models must be assigned, because the one not chosen is
            // deactivated here.
            if (m_UseRadialSelection)
            {
                m_WorldSelectionMenuViewModel = m_WorldRadialSelectionMenuViewModel;
                m_WorldLinearSelectionMenuViewModel.gameObject.SetActive(false);
            }
            else
            {
                m_WorldSelectionMenuViewModel = m_WorldLinearSelectionMenuViewModel;
                m_WorldRadialSelectionMenuViewModel.gameObject.SetActive(false);
            }

            m_WorldSelectionMenuViewModel.gameObject.SetActive(true);
        }

        void Start()
        {
            Debug.Log($"TRACK SELECTION INIT -> {m_AvailableWorlds?.Count} worlds to load:");
            // The world list may be null; the log above prints an empty count in that case.
            m_WorldSelectionMenuViewModel.Init(m_AvailableWorlds, m_TrackSelectionMenuViewModel, this);

            m_SceneManager = FindObjectOfType<ScenesManager>();
        }

        [Binding]
        public void StartSelectedTrack()
        {
            // The null-conditional chain gives null when no world or track is selected. The value
            // is only logged, and LoadGame runs either way.
            TrackScriptableObject selectedTrackData = m_WorldSelectionMenuViewModel.SelectedWorld?.SelectedTrack?.GetTrackData();
            Debug.Log($"Start with track data {selectedTrackData}");
            m_SceneManager.LoadGame();
        }

        [Binding]
        public void StartSelectedWorld()
        {
            WorldScriptableObject selectedWorldData = m_WorldSelectionMenuViewModel.SelectedWorld?.GetWorldData();
            Debug.LogError("todo: trouver une entrée de code propre pour passer les data a la suite :3");
        }
    }
}
