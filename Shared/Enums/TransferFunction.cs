using System.ComponentModel;

namespace Shared.Enums
{
    /// <summary>
    /// Backed by byte, so every code fits 0..255. Codes 250–253 reuse the same numbers and names as
    /// the matching UnitCode members. Casting a byte with no named member, such as 6 or 229, still
    /// succeeds but gives a value that has no Description attribute.
    /// </summary>
    public enum TransferFunction : byte
    {
        /// <summary>
        /// Линейная
        /// </summary>
        [Description("Линейная")]
        Linear = 0,

        /// <summary>
        /// Корнеизвлекающая
        /// </summary>
        [Description("Корнеизвлекающая")]
        Sqrt = 1,

        /// <summary>
        /// Корнеизвлекающая 3-й степени
        /// </summary>
        [Description("Корнеизвлекающая 3-й степени")]
        Sqrt3 = 2,

        /// <summary>
        /// Корнеизвлекающая 5-й степени
        /// </summary>
        [Description("Корнеизвлекающая 5-й степени")]
        Sqrt5 = 3,

        /// <summary>
        /// Особая зависимость
        /// </summary>
        [Description("Особая зависимость")]
        SpecialCurve = 4,

        /// <summary>
        /// Квадратичная
        /// </summary>
        [Description("Квадратичная")]
        Square = 5,

        /// <summary>
        /// Дискретная
        /// </summary>
        [Description("Дискретная")]
        Discrete = 230,

        /// <summary>
        /// Обратная линейная
        /// </summary>
        [Description("Обратная линейная")]
        InvertLinear = 240,

        /// <summary>
        /// Обратная корнеизвлекающая
        /// </summary>
        [Description("Обратная корнеизвлекающая")]
        InvertSqrt = 241,

        /// <summary>
        /// Не используется
        /// </summary>
        [Description("Не использовано")]
        NotUsed = 250,

        /// <summary>
        /// Нету
        /// </summary>
        [Description("Нету")]
        None = 251,

        /// <summary>
        /// Неизвестная
        /// </summary>
        [Description("Неизвестная")]
        Unknown = 252,

        /// <summary>
        /// Специальная
        /// </summary>
        [Description("Специальная")]
        Special = 253,
    }
}
