using System.ComponentModel;

namespace Shared.Enums
{
    /// <summary>
    /// Ошибки интерфейса связи
    /// </summary>
    public enum CommunicationError : byte
    {
        /// <summary>
        /// Никаких ошибок
        /// </summary>
        [Description("Ошибки отсутствуют")]
        None = 0,
        /// <summary>
        /// Ошибка присутствия
        /// </summary>
        [Description("Ошибка присутствует")]
        Error_Presence = 128,
        /// <summary>
        /// Ошибка вертикальной четности
        /// </summary>
        [Description("Ошибка вертикальной четности")]
        Error_VerticalParity = 64,
        /// <summary>
        /// Ошибка перезаписи
        /// </summary>
        [Description("Ошибка перезаписи данных")]
        Error_Overrun = 32,
        /// <summary>
        /// Ошибка кадра
        /// </summary>
        [Description("Ошибка кадра")]
        Error_Framing = 16,
        /// <summary>
        /// Ошибка контрольной суммы
        /// </summary>
        [Description("Ошибка контрольной суммы")]
        Error_LongitudalParity = 8,
        /// <summary>
        /// Ошибка переполнения буфера
        /// </summary>
        [Description("Ошибка переполнения буфера")]
        Error_BufferOverflow = 2
    }
}
