/*
 * A clickable list row for one Steam data file. Clicking stores its address as the parent list's
 * selected file. Each frame it shows its selection indicator only while the parent's selected file
 * has the same file name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HeathenEngineering.SteamApi.PlayerServices.UI
{
    public class SteamDataFileRecord : Button
    {
        [Header("Display Data")]
        public Text FileName;
        public Text Timestamp;
        public GameObject SelectedIndicator;
        public SteamDataFileAddress Address;

        [HideInInspector]
        public SteamDataFileList parentList;

        protected override void Start()
        {
            onClick.AddListener(HandleClick);
        }

        private void HandleClick()
        {
            if (parentList != null)
                parentList.SelectedFile = Address;
        }

        private void Update()
        {
            // Matching is by file name only, so any records sharing a name light up together; with
            // no parent list or no selection the indicator is hidden.
            if (parentList != null && parentList.SelectedFile.HasValue && parentList.SelectedFile.Value.fileName == Address.fileName)
            {
                // Calls SetActive only when the state must change.
                if (SelectedIndicator.activeSelf == false)
                    SelectedIndicator.SetActive(true);
            }
            else
            {
                if (SelectedIndicator.activeSelf == true)
                    SelectedIndicator.SetActive(false);
            }
        }      
    }
}
