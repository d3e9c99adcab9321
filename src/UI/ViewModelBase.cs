using System.ComponentModel;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Base of the UnityWeld view models: bound views listen to PropertyChanged.
    /// </summary>
    public class ViewModelBase : MonoBehaviour, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
