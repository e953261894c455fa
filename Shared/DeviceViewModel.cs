using System.Collections.ObjectModel;

namespace Shared
{
    /// <summary>
    /// Base of a device screen's view model. When the device connects the screen reads it through
    /// Initialize, and when it disconnects Release clears what was read.
    /// </summary>
    public class DeviceViewModel : ViewModelBase
    {
        private bool _isConnected;

        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                if (_isConnected == value)
                    return;

                SetAndNotifyProperty(ref _isConnected, value);

                if (value)
                    Initialize();
                else
                    Release();
            }
        }

        public ObservableCollection<DeviceMessage> Messages { get; } = new ObservableCollection<DeviceMessage>();

        public void AddMessage(string text, bool isError)
        {
            Messages.Add(new DeviceMessage(text, isError));
        }

        public virtual void Initialize()
        {
        }

        public virtual void Release()
        {
        }
    }

    public class DeviceMessage
    {
        public string Text { get; }

        public bool IsError { get; }

        public DeviceMessage(string text, bool isError)
        {
            Text = text;
            IsError = isError;
        }
    }
}
