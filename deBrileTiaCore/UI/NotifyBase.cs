using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace de.BrileTia.Core.UI
{
    [Serializable]
    public class NotifyBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
