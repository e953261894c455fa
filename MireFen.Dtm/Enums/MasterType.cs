/*
 * Two master roles stored as a byte: Secondary 0, Primary 1.
 */
using System.ComponentModel;

namespace MireFen.Dtm.Enums
{
    public enum MasterType : byte
    {
        [Description("Второстепенный")]
        Secondary,
        [Description("Основной")]
        Primary
    }
}
