/*
 * Lists process connection threads and fittings as byte values 0 to 21, each with a display label
 * in its Description attribute.
 */
using System.ComponentModel;

namespace Melviza.Device.Dtm.Enums
{
    /// <summary>
    /// Members are grouped by number: metric threads take 1 to 4, G threads 5 to 10 and NPT threads
    /// 11 and 12. Flanges take 13 to 17, clamp is 18 and the RS sizes are 19 to 21.
    /// </summary>
    public enum ThreadType : byte
    {
        /// <summary>
        /// Value 0 is the special case and is also the default value of this type.
        /// </summary>
        [Description("Специальный")]
        THREAD_SPECIAL = 0,
        [Description("М12х1,5")]
        THREAD_M12x1_5 = 1,
        [Description("М20х1,5")]
        THREAD_M20x1_5 = 2,
        [Description("М24х1,5")]
        THREAD_M24x1_5 = 3,
        [Description("М30х2")]
        THREAD_M30x1_5 = 4,
        [Description("G1/8")]
        THREAD_G1_8 = 5,
        [Description("G1/4")]
        THREAD_G1_4 = 6,
        [Description("G3/8")]
        THREAD_G3_8 = 7,
        [Description("G3/4")]
        THREAD_G3_4 = 8,
        [Description("G1")]
        THREAD_G1 = 9,
        [Description("G1_1/2")]
        THREAD_G1_1_2 = 10,
        [Description("1/4 NPT")]
        THREAD_1_4_NPT = 11,
        [Description("1/8 NPT")]
        THREAD_1_8_NPT = 12,
        [Description("Фланец 1")]
        THREAD_FLANGE_1 = 13,
        [Description("Фланец 2")]
        THREAD_FLANGE_2 = 14,
        [Description("Фланец 3")]
        THREAD_FLANGE_3 = 15,
        [Description("Фланец 4")]
        THREAD_FLANGE_4 = 16,
        [Description("Фланец 5")]
        THREAD_FLANGE_5 = 17,
        [Description("Clamp")]
        THREAD_CLAMP = 18,
        [Description("RS DN25")]
        THREAD_RS_DN25 = 19,
        [Description("RS DN40")]
        THREAD_RS_DN40 = 20,
        [Description("RS DN50")]
        THREAD_RS_DN50 = 21,
    }
}
