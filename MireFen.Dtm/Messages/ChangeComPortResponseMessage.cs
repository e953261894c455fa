using Fdt.Dtm;

namespace MireFen.Dtm.Messages
{
    /// <summary>
    /// Сообщение от DTM к интерфейсу о том, что COM порт был успешно изменен.
    /// </summary>
    public class ChangeComPortResponseMessage : DtmResponseMessage
    {
        /// <summary>
        /// Carries no data. The port itself is not reopened until the next connect.
        /// </summary>
        public ChangeComPortResponseMessage()
        {
        }
    }
}
