/*
 * Lists pressure sensor kinds as byte values, each with a display label.
 */
using System.ComponentModel;

namespace Melviza.Device.Dtm.Enums
{
    public enum PressureSensorType : byte
    {
        [Description("Абсолютное давление")]
        ST_ABSOLUTE = 0,
        [Description("Избыточное давление")]
        ST_GAUGE = 1,
        [Description("Избыточное давление c запаянной атмосферой")]
        ST_SEALED_GAUGE = 2,
        [Description("Давление разности")]
        ST_DIFFERENTIAL = 3,
        /// <summary>
        /// The no-sensor case is 4, not 0, so a default value of this type means absolute pressure.
        /// </summary>
        [Description("Сенсор отсутствует")]
        ST_NONE = 4,
    }
}
