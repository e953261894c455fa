/*
 * Holds measurement settings. The three FloatInput properties are created in the constructor and
 * stay non-null unless replaced through their public setters, while TransferFunction and
 * SensorUnitCode start at their enums' default values.
 */
using System.Diagnostics.CodeAnalysis;
using Shared.Enums;

namespace Shared.ParametersViewModels
{
public class MeasureSettings
    {
        #region Properties

        public FloatInput PvLowerValueInput { get; set; }

        public FloatInput PvUpperValueInput { get; set; }

        public TransferFunction TransferFunction { get; set; }

        public FloatInput PvDempferInput { get; set; }

        public UnitCode SensorUnitCode { get; set; }

        #endregion

        public MeasureSettings()
        {
            PvLowerValueInput = new FloatInput();
            PvUpperValueInput = new FloatInput();
            PvDempferInput = new FloatInput();
        }
    }
}
