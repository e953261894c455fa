/*
 * Lists housing body variants, each with a display label in its Description attribute.
 */
using System.ComponentModel;

namespace Melviza.Device.Dtm.Enums
{
    /// <summary>
    /// Backed by int, unlike the byte-backed enums beside it. Values run from 0 to 8 and then jump
    /// to 11, so 9 and 10 have no member.
    /// </summary>
    public enum MelvizaBodyType : int
    {
        [Description("Корпус DIN")]
        D = 0,
        [Description("Корпус Т")]
        T = 1,
        [Description("Корпус Ти")]
        Ti = 2,
        [Description("Корпус Н")]
        N = 3,
        [Description("Корпус Ни")]
        Ni = 4,
        [Description("Корпус Тр (Н1)")]
        TR_N1 = 5,
        [Description("Корпус Тр (Н2)")]
        TR_N2 = 6,
        [Description("Корпус Тр (DIN C | DIN A)")]
        TR_K = 7,
        [Description("Корпус Тр (Кв)")]
        TR_G = 8,
        [Description("Корпус Тр (Н3)")]
        TR_N3 = 11,
    }
}
