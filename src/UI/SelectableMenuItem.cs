/*
 * Base view model for a menu entry with a bindable display name. Setting Name raises a change
 * notification, but subclasses that write the protected m_Name directly skip it.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace UI
{
    public class SelectableMenuItem : ViewModelBase
    {
        protected string m_Name;

        [Binding]
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
    }
}
