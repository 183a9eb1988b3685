/*
 * Defines the record keywords and the enumerations whose member names become tokens in the
 * generated text. FormatArg writes an enum's name in upper case, not its number, so
 * MemberType.POLY appears as POLY. The keywords set the leading word of info text, member, symbol
 * and polypoint records, the "#" layer prefix and the "[SUB]" sub-layer marker. The closure
 * accessory values and member placement locations are declared here alongside them.
 */
using Daldaren.Geometry;
using System;

namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
    #region ENUMS

    /// <summary>
    /// Carries explicit, non-consecutive numeric values, unlike the other enums here, which count
    /// up from 0.
    /// </summary>
    internal enum ClosureAccessoryTypes
    {
        Rimboard = 12,
        CantileverClosure = 16,
        Ribbon = 26,
    }

    public static class KeyWords
    {
        /// <summary>
        /// Joined directly to the layer number with no space, e.g. "#3".
        /// </summary>
        public const String Delimiter = "#";

        public const String HeaderBlock = "ELEVATION_HEADER_TEXT_BLOCK";
        public const String FooterBlock = "ELEVATION_FOOTER_TEXT_BLOCK";

        // Guidelines Keywords
        public const String SubDelimiter = "[SUB]";
        public const String InfoText = "infotext";
        public const String Member = "member";
        public const String Symbol = "symbol";
        public const String FrameShift = "frameshift";
        public const String PolyPoint = "polypoint";
    }

    public enum SymbolType
    {
        C = 0,
        CH = 1
    }

    public enum TitleType
    {
        M = 0,
        S = 1,
        SS = 2
    }

    /// <summary>
    /// Only the names matter in output; LN and POLY are the ones the builder picks itself for lines
    /// and polygons.
    /// </summary>
    public enum MemberType
    {
        NA = 0,
        F = 1,
        P = 2,
        PK = 3,
        T = 4,
        BR = 5,
        B = 6,
        TP = 7,
        BP = 8,
        C = 9,
        J = 10,
        H = 11,
        S = 12,
        SL = 13,
        SH = 14,
        POLY = 15,
        LN = 16
    }

    /// <summary>
    /// NA is what the builder passes for lines, polygons and rectangles.
    /// </summary>
    public enum MemberOrientation
    {
        NA = 0,
        PT = 1,
        EU = 2,
        ED = 3,
        E = 4,
        UF = 5,
        DF = 6,
        F = 7,
        SLO = 8,
        SRO = 9,
        SUO = 10,
        SDO = 11,
        UFOU = 12,
        OFOD = 13,
        DFOU = 14,
        DFOD = 15
    }

    internal enum MemberPlacementLocation
    {
        InsideMemberLeft = 0,
        OutsideMemberLeft = 1,
        InsideMemberRight = 2,
        OutsideMemberRight = 3
    }
    #endregion ENUMS
}
