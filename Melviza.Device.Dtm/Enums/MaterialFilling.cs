/*
 * Lists the filling materials as byte values 0 to 4, each with a display label in its Description
 * attribute.
 */
namespace Melviza.Device.Dtm.Enums
{
    using System.ComponentModel;

    public enum MaterialFilling : byte
    {
        [Description("Специальный")]
        MF_SPECIAL = 0,
        [Description("Отсутствует")]
        MF_NONE = 1,
        [Description("Силиконовое масло")]
        MF_SILICONE_OIL = 2,
        [Description("Пищевое масло")]
        MF_FOOD_OIL = 3,
        [Description("Вода")]
        MF_WATER = 4,
    }
}
