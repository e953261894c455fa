using System.ComponentModel;

namespace Shared.Enums
{
    /// <summary>
    /// Backed by int because values such as 58200 do not fit in a byte. Two pairs of members share
    /// one Description text, so a display text cannot be mapped back to a single id.
    /// </summary>
    public enum DeviceId : int
    {
        /// <summary>
        /// ПИ-001-ПС/УПС
        /// </summary>
        [Description("ПИ-001-ПС/УПС")]
        PI001_PS_H5 = 129,

        /// <summary>
        /// ПИ-001-ПЕ/УПЕ
        /// </summary>
        [Description("ПИ-001-ПЕ/УПЕ")]
        PI001_PE_H5 = 130,

        /// <summary>
        /// ПИ-001-ПС/УПС
        /// </summary>
        [Description("ПИ-001-ПС/УПС")]
        PI001_PS_H7 = 58200,

        /// <summary>
        /// ПИ-001-ПЕ/УПЕ
        /// </summary>
        [Description("ПИ-001-ПЕ/УПЕ")]
        PI001_PE_H7 = 58201,

        /// <summary>
        /// ПИ-001/УП
        /// </summary>
        [Description("ПИ-001/УП")]
        PI001_UP_OLD_H7 = 58205,

        /// <summary>
        /// ИД-F
        /// </summary>
        [Description("ИД-F")]
        ID_F_H7 = 58203,
    }
}
