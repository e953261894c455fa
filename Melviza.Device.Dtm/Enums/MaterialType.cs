/*
 * Lists materials as byte values 0 to 5. The same numbers and labels appear in
 * MaterialMembraneType, which adds a ceramic value 6.
 */
using System.ComponentModel;

namespace Melviza.Device.Dtm.Enums
{
    public enum MaterialType : byte
    {
        [Description("Специальный")]
        M_SPECIAL = 0,
        [Description("12Х18Н10Т")]
        M_12X18N10T = 1,
        [Description("Tantalum")]
        M_TANTALUM = 2,
        [Description("Titanium")]
        M_TITANIUM = 3,
        [Description("SS316L")]
        M_SS316L = 4,
        [Description("Hastelloy C276")]
        M_HASTELLOY_C276 = 5,
    }
}
