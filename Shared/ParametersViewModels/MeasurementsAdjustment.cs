/*
 * View model for an adjustment: a notifying adjustment type plus DeviceMeasurement and EtalonValue
 * inputs created in the constructor. Those two have public setters and raise no notification if
 * replaced.
 */
using System.Diagnostics.CodeAnalysis;
using Shared.Enums;

namespace Shared.ParametersViewModels
{
public class MeasurementsAdjustment : ViewModelBase
    {
        #region Fields

        private MeasurementsAdjustmentType _measurementsAdjustmentType;

        #endregion

        #region Properties

        public MeasurementsAdjustmentType MeasurementsAdjustmentType
        {
            get { return _measurementsAdjustmentType; }
            set { this.SetAndNotifyProperty(ref _measurementsAdjustmentType, value); }
        }

        public FloatInput DeviceMeasurement { get; set; }

        public FloatInput EtalonValue { get; set; }

        #endregion

        public MeasurementsAdjustment()
        {
            DeviceMeasurement = new FloatInput();
            EtalonValue = new FloatInput();
        }
    }
}
