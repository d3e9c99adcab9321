/*
 * Holds bindable visibility and color for a container of track items. Each setter raises a change
 * notification so bound UI refreshes.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace UI
{
    [Binding]
    public class TrackItemContainerViewModel : ViewModelBase
    {
        private bool m_IsVisible = false;

        [Binding]
        public bool IsVisible
        {
            get { return m_IsVisible; }
            set
            {
                m_IsVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        [Binding]
        public Color Color
        {
            get { return m_Color; }
            set
            {
                m_Color = value;
                OnPropertyChanged(nameof(Color));
            }
        }

        /// <summary>
        /// Gray until Init assigns a color.
        /// </summary>
        private Color m_Color = Color.gray;

        /// <summary>
        /// Sets the color through the property so bindings are notified, and always starts the
        /// container hidden.
        /// </summary>
        public void Init(Color color, TrackSelectionMenuItemViewModel trackMenuItemTemplate)
        {
            Color = color;
            IsVisible = false;
        }
    }
}
