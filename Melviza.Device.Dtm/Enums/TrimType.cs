/*
 * Names the two trim kinds, zero and span, that WriteTrimSettingsRequestMessage carries.
 */
using System.ComponentModel;

namespace Melviza.Device.Dtm.Enums
{
    public enum TrimType : byte
    {
        [Description("Ноль")]
        Zero = 0,
        [Description("Шкала")]
        Span = 1
    }
}
