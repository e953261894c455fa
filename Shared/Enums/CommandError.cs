using System.ComponentModel;

namespace Shared.Enums
{
    /// <summary>
    /// Ошибки команд
    /// </summary>
    public enum CommandError : byte
    {
        /// <summary>
        /// Нет ошибок
        /// </summary>
        [Description("Ошибки отсутствуют")]
        Error_NoError = 0,
        /// <summary>
        /// Неверные данные в запросе
        /// </summary>
        [Description("Неверные данные в запросе")]
        Error_InvalidSelection = 2,
        /// <summary>
        /// Передано данных меньше, чем нужно
        /// </summary>
        [Description("Передано данных меньше необходимого")]
        Error_ToFewDataBytes = 5,
        /// <summary>
        /// Ошибка, специфичная для устройства
        /// </summary>
        [Description("Ошибка специфичная для устройства")]
        Error_TransmitterSpecific = 6,
        /// <summary>
        /// В режиме защите от записи (WRITE PROTECT), запись не разрешается 
        /// </summary>
        [Description("Устройство защищено от записи")]
        Error_InWriteProtectMode = 7,
        /// <summary>
        /// Доступ запрещен
        /// </summary>
        [Description("Доступ запрещен")]
        Error_AccesDenied = 16,
        /// <summary>
        /// Устройство занято
        /// </summary>
        [Description("Устройство занято")]
        Error_Busy = 32,
        /// <summary>
        /// Команда не реализована
        /// </summary>
        [Description("Данная команда не реализована")]
        Error_NotImplemented = 64,
    }
}
