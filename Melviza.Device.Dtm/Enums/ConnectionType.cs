/*
 * Defines a byte-backed list of connection types, each member paired with a Description attribute
 * that holds its display label.
 */
using System.ComponentModel;

namespace Melviza.Device.Dtm.Enums
{
    /// <summary>
    /// Values run without gaps from 0 to 29, so each member fits in one byte. Casting a byte above
    /// 29 to this type still succeeds, but the result has no member name and no Description
    /// attribute.
    /// </summary>
    public enum ConnectionType : byte
    {
        /// <summary>
        /// Zero is the member labelled special, so a zero byte or a default-initialised field of
        /// this type reads as special rather than as a named connection.
        /// </summary>
        [Description("Специальный")]
        CONNECTION_SPECIAL = 0,
        [Description("И")]
        CONNECTION_I = 1,
        [Description("Д")]
        CONNECTION_D = 2,
        [Description("И1")]
        CONNECTION_I1 = 3,
        [Description("И2")]
        CONNECTION_I2 = 4,
        [Description("Е")]
        CONNECTION_E = 5,
        [Description("К")]
        CONNECTION_K = 6,
        [Description("ВР")]
        CONNECTION_BP = 7,
        [Description("ВР1")]
        CONNECTION_BP1 = 8,
        [Description("ВР2")]
        CONNECTION_BP2 = 9,
        [Description("ВК")]
        CONNECTION_BK = 10,
        [Description("ВМ")]
        CONNECTION_BM = 11,
        [Description("D9")]
        CONNECTION_D9 = 12,
        [Description("П")]
        CONNECTION_P = 13,
        [Description("С")]
        CONNECTION_C = 14,
        [Description("Clamp")]
        CONNECTION_CLAMP = 15,
        [Description("Ф")]
        CONNECTION_F = 16,
        [Description("ФР")]
        CONNECTION_FR = 17,
        [Description("ФР/К")]
        CONNECTION_FRK = 18,
        [Description("УФ")]
        CONNECTION_UF = 19,
        [Description("УФ/К")]
        CONNECTION_UFK = 20,
        [Description("РР")]
        CONNECTION_PP = 21,
        [Description("РР/К")]
        CONNECTION_PPK = 22,
        [Description("ПФР")]
        CONNECTION_PFR = 23,
        [Description("ПФР/К")]
        CONNECTION_PFRK = 24,
        [Description("СФР")]
        CONNECTION_CFR = 25,
        [Description("СФР/К")]
        CONNECTION_CFRK = 26,
        [Description("DRD")]
        CONNECTION_DRD = 27,
        [Description("ГМ")]
        CONNECTION_GM = 28,
        [Description("ГМ/К")]
        CONNECTION_GMK = 29,
    }
}
