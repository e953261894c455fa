/*
 * Lists sealing options as byte values 0 to 4, with a welded joint at 4, each with a display
 * label.
 */
using System.ComponentModel;

namespace Melviza.Device.Dtm.Enums
{
    public enum MaterialSealingType : byte
    {
        [Description("Специальный")]
        MS_SPECIAL = 0,
        [Description("PTFE")]
        MS_PTFE = 1,
        [Description("VITON")]
        MS_VITON = 2,
        [Description("NBR")]
        MS_NBR = 3,
        [Description("Сварное соединение")]
        MS_WELDING = 4,
    }
}
