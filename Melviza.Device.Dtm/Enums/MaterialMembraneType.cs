/*
 * Lists membrane materials as byte values 0 to 6, each with a display label.
 */
using System.ComponentModel;

namespace Melviza.Device.Dtm.Enums
{
    /// <summary>
    /// Values 0 to 5 carry the same labels as MaterialType. Only MM_CERAMIC, value 6, has no
    /// counterpart there.
    /// </summary>
    public enum MaterialMembraneType : byte
    {
        [Description("Специальный")]
        MM_SPECIAL = 0,
        [Description("12Х18Н10Т")]
        MM_12X18N10T = 1,
        [Description("Tantalum")]
        MM_TANTALUM = 2,
        [Description("Titanium")]
        MM_TITANIUM = 3,
        [Description("SS316L")]
        MM_SS316L = 4,
        [Description("Hastelloy C276")]
        MM_HASTELLOY_C276 = 5,
        [Description("Керамика Al₂0₃")]
        MM_CERAMIC = 6,
    }
}
