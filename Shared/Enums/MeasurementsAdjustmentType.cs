using System.ComponentModel;

namespace Shared.Enums
{
    /// <summary>
    /// Zero is 0 and scale is 1; each Description is the display text for that kind.
    /// </summary>
    public enum MeasurementsAdjustmentType : int
    {
        /// <summary>
        /// Подстройка нуля
        /// </summary>
        [Description("Подстройка нуля")]
        AdjustZero = 0,

        /// <summary>
        /// Подстройка шкалы
        /// </summary>
        [Description("Подстройка шкалы")]
        AdjustScale = 1
    }
}
