using System.ComponentModel;

namespace Shared.Enums
{
    /// <summary>
    /// Byte-backed with explicit, non-contiguous codes. A member stands for its number, not its
    /// position, so existing values must not change when members are added.
    /// </summary>
    public enum AlarmLevel : byte
    {
        /// <summary>
        /// Высокий
        /// </summary>
        [Description("Высокий, >21.0 мА")]
        High = 0,
        /// <summary>
        /// Низкий
        /// </summary>
        [Description("Низкий, <3.8 мА")]
        Low = 1,
        /// <summary>
        /// Удерживать последний
        /// </summary>
        [Description("Удерживать последний")]
        HoldLast = 239,
        /// <summary>
        /// Не использовано
        /// </summary>
        [Description ("Не использовано")]
        NotUsed = 250,
        /// <summary>
        /// Пусто
        /// </summary>
        [Description("Нету")]
        None = 251,
        /// <summary>
        /// Неизвестный
        /// </summary>
        [Description("Неизвестный")]
        Unknown = 252,
        /// <summary>
        /// Специальный
        /// </summary>
        [Description("Специальный")]
        Special = 253,
    }
}
