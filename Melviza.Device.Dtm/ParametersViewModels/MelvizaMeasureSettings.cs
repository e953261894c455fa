/*
 * Extends the shared MeasureSettings with a recalculation unit and three byte-sized square-root
 * settings.
 */
using Shared.Enums;

namespace Melviza.Device.Dtm.ParametersViewModels
{
    public class MelvizaMeasureSettings : Shared.ParametersViewModels.MeasureSettings
    {
        public UnitCode RecalculationUnitCode { get; set; }

        public byte SqrtLinear { get; set; }

        public byte SqrtCutoff { get; set; }

        public byte SqrtHysteresis { get; set; }
    }
}
