/*
 * Property bag describing the sensor's materials, membrane, sealing, connection, thread and
 * pressure-sensor ratings, with no logic.
 */
using Melviza.Device.Dtm.Enums;

namespace Melviza.Device.Dtm.ParametersViewModels
{
    public class SensorInfo
    {
        public MaterialType MaterialType { get; set; }

        public MaterialFilling MaterialFilling { get; set; }

        public MaterialMembraneType MaterialMembraneType { get; set; }

        public bool IsMembraneHaveGold { get; set; }

        public bool IsMembraneHavePTFE { get; set; }

        public MaterialSealingType MaterialSealingType { get; set; }

        public ConnectionType ConnectionType { get; set; }

        public ThreadType ThreadType { get; set; }

        public PressureSensorType PressureSensorType { get; set; }

        public uint PressureSensorPointSerialCode { get; set; }

        /// <summary>
        /// The min and max limits are signed ints, while overpressure, span and static pressure are
        /// unsigned.
        /// </summary>
        public int PressureSensorMinValue { get; set; }

        public int PressureSensorMaxValue { get; set; }

        public uint PressureSensorOverpressure { get; set; }

        public uint PressureSensorSpan { get; set; }

        public bool IsSensorHaveStaticPressure { get; set; }

        /// <summary>
        /// Nothing here ties this value to IsSensorHaveStaticPressure; it is stored whatever the
        /// flag says.
        /// </summary>
        public uint PressureSensorStaticPressure { get; set; }
    }
}
