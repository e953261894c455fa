namespace Shared
{
    /// <summary>
    /// One section of the device screen. Replacing DeviceParameters refreshes the whole section.
    /// </summary>
    public class DeviceParametersContainer<T> : ViewModelBase
    {
        private T _deviceParameters;

        public T DeviceParameters
        {
            get => _deviceParameters;
            set => SetAndNotifyProperty(ref _deviceParameters, value);
        }
    }
}
