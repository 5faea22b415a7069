using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Welvatro.Data
{
    /// <summary>
    /// Lets callers raise a change notice from outside the object, after they have changed it
    /// through another path. A null name refreshes every property.
    /// </summary>
    public interface INotifyPropertyChangedWelvatro : INotifyPropertyChanged
    {
        void OnPropertyChanged(string propertyName);
    }

    /// <summary>
    /// The shared implementation; properties that worker threads or other views change call Set.
    /// </summary>
    public class NotifyPropertyChangedWelvatro : INotifyPropertyChangedWelvatro
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }
    }
}
