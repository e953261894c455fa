/*
 * Trim values for a view; only IsActive raises change notification through SetAndNotifyProperty,
 * and the three floats change without notifying.
 */
using Shared;

namespace Melviza.Device.Dtm.ParametersViewModels
{
    public class TrimSettings : ViewModelBase
    {
        private bool _isActive;

        public float InitialPercent { get; set; }

        public float Percent { get; set; }

        public float Shift { get; set; }
        
        public bool IsActive
        {
            get => _isActive;
            set => SetAndNotifyProperty(ref _isActive, value, nameof(IsActive));
        }
    }
}
