using System.ComponentModel;

namespace FentaTro.libs.windows
{
    public class Profile : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for ServerName.
        /// </summary>
        private string _serverNAme;
        public string ServerName
        {
            get { return _serverNAme; }
            set
            {
                // Raises PropertyChanged only when the value actually changes, so setting the same
                // name again does not notify bindings.
                if (_serverNAme != value)
                {
                    _serverNAme = value;
                    OnPropertyChanged(nameof(ServerName));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
