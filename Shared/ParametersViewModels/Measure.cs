/*
 * Plain data holder for one measurement: unit code, PV value, percent, source value and sensor
 * limits, with no validation or notification.
 */
using System.Diagnostics.CodeAnalysis;
using Shared.Enums;

namespace Shared.ParametersViewModels
{
public class Measure
    {
        #region Properties

        public UnitCode UnitCode { get; set; }

        public float PVValue { get; set; }

        public float Percent { get; set; }

        public float SourceValue { get; set; }

        public float SensorMin { get; set; }

        public float SensorMax { get; set; }

        #endregion
    }
}
