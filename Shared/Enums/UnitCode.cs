using System.ComponentModel;

namespace Shared.Enums
{
    /// <summary>
    /// Коды единиц измерения параметра
    /// </summary>
    public enum UnitCode : int
    {
        /// <summary>
        /// Не определен
        /// </summary>
        [Description("")]
        UNDEFINED = 0,

        ///<summary>
        ///дюйм водяного столба
        ///</summary>
        [Description("InH₂O")]
        InH2O = 1,

        ///<summary>
        ///дюйм ртутного столба
        ///</summary>
        [Description("InHg")]
        InHg = 2,

        ///<summary>
        ///фут водяного столба
        ///</summary>
        [Description("ftH₂O")]
        FtH2O = 3,

        ///<summary>
        ///миллиметр водяного столба
        ///</summary>
        [Description("mmH₂O")]
        mmH2O = 4,

        ///<summary>
        ///миллиметр ртутного столба
        ///</summary>
        [Description("mmHg")]
        mmHg = 5,

        ///<summary>
        ///фунт силы на квадратный дюйм
        ///</summary>
        [Description("psi")]
        psi = 6,

        ///<summary>
        ///бар
        ///</summary>
        [Description("bar")]
        bar = 7,

        ///<summary>
        ///миллибар
        ///</summary>
        [Description("mbar")]
        mbar = 8,

        ///<summary>
        ///грамм силы на квадратный сантиметр
        ///</summary>
        [Description("g/cm²")]
        g_SqCm = 9,

        ///<summary>
        ///килограмм силы на квадратный сантиметр
        ///</summary>
        [Description("kg/cm²")]
        kg_SqCm = 10,

        ///<summary>
        ///Паскаль
        ///</summary>
        [Description("Pa")]
        PA = 11,

        ///<summary>
        ///килопаскаль
        ///</summary>
        [Description("kPa")]
        kPA = 12,

        ///<summary>
        ///торр
        ///</summary>
        [Description("torr")]
        torr = 13,

        ///<summary>
        ///атмосфера
        ///</summary>
        [Description("atm")]
        ATM = 14,

        ///<summary>
        ///градусы Цельсия
        ///</summary>
        [Description("°C")]
        Celsius = 32,

        ///<summary>
        ///градусы Фаренгейта
        ///</summary>
        [Description("°F")]
        Fahrenheit = 33,

        ///<summary>
        ///градусы Ранкина
        ///</summary>
        [Description("°Rk")]
        Rankine = 34,

        ///<summary>
        ///градусы Кельвина
        ///</summary>
        [Description("K")]
        Kelvin = 35,

        ///<summary>
        ///милливольт
        ///</summary>
        [Description("mV")]
        mV = 36,

        ///<summary>
        ///Ом
        ///</summary>
        [Description("Ω")]
        Ohm = 37,

        ///<summary>
        ///миллиампер
        ///</summary>
        [Description("mA")]
        mA = 39,

        ///<summary>
        ///фут
        ///</summary>
        [Description("ft")]
        feet = 44,

        ///<summary>
        ///метр
        ///</summary>
        [Description("m")]
        meters = 45,

        ///<summary>
        ///дюйм
        ///</summary>
        [Description("in")]
        inch = 47,

        ///<summary>
        ///сантиметр
        ///</summary>
        [Description("cm")]
        centimeters = 48,

        ///<summary>
        ///миллиметр
        ///</summary>
        [Description("mm")]
        millimeters = 49,

        ///<summary>
        ///проценты
        ///</summary>
        [Description("%")]
        Percent = 57,

        ///<summary>
        ///вольт
        ///</summary>
        [Description("V")]
        Volt = 58,

        ///<summary>
        ///дюйм водяного столба при 60 градусах
        ///</summary>
        [Description("InH₂0 @60°F")]
        in_H2O_60_degrees_F = 145,

        ///<summary>
        ///килоом
        ///</summary>
        [Description("kΩ")]
        kOhm = 163,

        ///<summary>
        ///сантиметр водяного столба при 4 градусах
        ///</summary>
        [Description("cmH₂0 @4°C")]
        cm_H2O_4_degrees_C = 170,

        ///<summary>
        ///метр водяного столба при 4 градусах
        ///</summary>
        [Description("mH₂0 @4°C")]
        m_H2O_4_degrees_C = 171,

        ///<summary>
        ///сантиметр ртутного столба
        ///</summary>
        [Description("cmHg")]
        cmHg = 172,

        ///<summary>
        ///фунт на квадратный фут
        ///</summary>
        [Description("lb/ft²")]
        lb_ft2 = 173,

        ///<summary>
        ///GPa (giga)
        /// 
        /// В документации ошибка. Гекто, а не гига.
        ///</summary>
        [Description("hPa")]
        hpa = 174,

        ///<summary>
        ///фунт на квадратный дюйм
        ///</summary>
        [Description("psia")]
        psia = 175,

        ///<summary>
        ///килограмм силы на квадратный метр
        ///</summary>
        [Description("kg/m²")]
        kg_m2 = 176,

        ///<summary>
        ///фут водяного столба при 4 градусах
        ///</summary>
        [Description("ftH₂0 @4°C")]
        ft_H2O_4_degrees_C = 177,

        ///<summary>
        ///фут водяного столба при 60 градусах
        ///</summary>
        [Description("ftH₂0 @60°F")]
        ft_H2O_60_degrees_F = 178,

        ///<summary>
        ///метр ртутного столба
        ///</summary>
        [Description("mHg")]
        mHg = 179,

        ///<summary>
        ///мегафунт на квадратный дюйм
        ///</summary>
        [Description("Mpsi")]
        mpsi = 180,

        ///<summary>
        ///одна унция на квадратный дюйм
        ///</summary>
        [Description("oz/in²")]
        oz_in2 = 181,

        ///<summary>
        ///MPa
        ///</summary>
        [Description("MPa")]
        MPa = 237,

        ///<summary>
        ///дюйм водяного столба при 4 градусах
        ///</summary>
        [Description("InH₂0 @4°C")]
        in_H2O_4_degrees_C = 238,

        ///<summary>
        ///миллиметр водяного столба при 4 градусах
        ///</summary>
        [Description("mmH₂0 @4°C")]
        mm_H2O_4_degrees_C = 239,

        ///<summary>
        ///не используется
        ///</summary>
        [Description("Не использовано")]
        NotUsed = 250,

        /// <summary>
        ///Нету
        /// </summary>
        [Description("Нету")]
        None = 251,

        /// <summary>
        ///Неизвестный
        /// </summary>
        [Description("Неизвестный")]
        Unknown = 252,

        /// <summary>
        ///Специальный
        /// </summary>
        [Description("Специальный")]
        Special = 253,
    }
}
