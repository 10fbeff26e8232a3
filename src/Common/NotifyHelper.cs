using System.ComponentModel;

namespace ObriRa.Common
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for a property by name.
    /// </summary>
    public class NotifyHelper : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void CallBack(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
