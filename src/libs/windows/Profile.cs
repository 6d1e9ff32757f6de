/*
 * Holds a server name and raises PropertyChanged only when an assignment actually changes the
 * value, so bound views refresh without redundant notifications.
 */
using System.ComponentModel;

namespace FentaTro.libs.windows
{
    public class Profile : INotifyPropertyChanged
    {
        private string _serverName;
        public string ServerName
        {
            get { return _serverName; }
            set
            {
                if (_serverName != value)
                {
                    _serverName = value;
                    OnPropertyChanged(nameof(ServerName));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call does nothing when no listener is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
