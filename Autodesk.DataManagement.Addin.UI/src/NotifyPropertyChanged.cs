using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    /// <summary>
    /// A base implemenation for objects that notify the user of changes in property values.
    /// </summary>
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Updates the backing value to the new value and notifies of the property change if there is a subscriber.
        /// </summary>
        /// <typeparam name="T">The type of the backing value.</typeparam>
        /// <param name="oldValue">A reference to the backing value.</param>
        /// <param name="newValue">The replacement value to set.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns><code>true</code> if the values are different and the value is updated; otherwise <code>false</code>.</returns>
        protected bool SetProperty<T>(ref T oldValue, T newValue, [CallerMemberName] string propertyName = "")
        {
            // Equal values, including two nulls, change nothing and raise nothing. For nodes, an
            // equal Id counts as equal, so a different instance with the same Id is not stored.
            if (object.Equals(oldValue, newValue))
                return false;

            oldValue = newValue;
            this.OnPropertyChanged(propertyName);

            return true;
        }

        /// <summary>
        /// Notifies the user of changes in the property value if there is a subscriber.
        /// </summary>
        /// <param name="propertyName">The name of the property changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // No subscribers means nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Notifies the user of changes in the property value if there is a subscriber.
        /// </summary>
        /// <param name="propertyName">The name of the property changed.</param>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.OnPropertyChanged(propertyName);
        }
    }
}
