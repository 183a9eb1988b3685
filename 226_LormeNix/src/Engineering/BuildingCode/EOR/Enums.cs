/*
 * Explicitly numbered, serializable choice lists for wind drift limits and recurrence, analysis
 * stiffness, construction type, compression post width, seismic category override, site class,
 * spectrum source and terminated end condition.
 */
using System;

namespace LormeNix.Engineering.BuildingCode.EOR
{
    [Serializable]
    public enum AllowableWindDriftCategory
    {
        H400 = 0,
        H500 = 1,
    }

    [Serializable]
    public enum AnalysisMethodCategory
    {
        Flexible = 0,
        SemiRigid = 1,
        Rigid = 2,
    }

    [Serializable]
    public enum ConstructionType
    {
        V_A = 0,
        V_B = 1,
        III_A = 2,
        III_B = 3,
        N_A = 4,
    }

    [Serializable]
    public enum DefaultCompressionPostWidthCategory
    {
        TwoTimes = 0,
        FourTimes = 1,
        SixTimes = 2,
    }

    [Serializable]
    public enum SeismicDesignCategoryOverrideCategory
    {
        /// <summary>
        /// None is -1 and stays separate from NotUsed = 0, which is the default; the letters A to F
        /// run from 1 to 6, so each letter's number is its place in the alphabet.
        /// </summary>
        None = -1,
        NotUsed = 0,
        A = 1,
        B = 2,
        C = 3,
        D = 4,
        E = 5,
        F = 6,
    }

    [Serializable]
    public enum SiteClassCategory
    {
        /// <summary>
        /// Default = 0 is both the first member and the value an unset field holds. The classes
        /// follow from 1 to 11, with in-between classes such as BC, CD and DE placed between their
        /// neighbours.
        /// </summary>
        Default = 0,
        A_HardRock = 1,
        B_Rock = 2,
        B_Estimated = 3,
        BC = 4,
        C_VeryDenseSoil = 5,
        CD = 6,
        D_StiffSoil = 7,
        D_Default = 8,
        DE = 9,
        E_SoftClaySoil = 10,
        F_SiteResponseAnalysis = 11,
    }

    [Serializable]
    public enum SpectrumTypeCategory
    {
        Code = 0,
        SiteSpecific = 1,
    }

    [Serializable]
    public enum TerminatedEndConditionCategory
    {
        BridgeTermination = 0,
        TopPlateTermination = 1,
    }

    [Serializable]
    public enum WindDriftRecurrenceCategory
    {
        TenYearMRI = 0,
        TwentyFiveYearMRI = 1,
        FiftyYearMRI = 2,
    }
}
