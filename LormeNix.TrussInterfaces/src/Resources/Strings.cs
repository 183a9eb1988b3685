namespace LormeNix.TrussInterfaces.Resources
{
    /// <summary>
    /// Ids of the truss components' localized texts.
    /// </summary>
    public enum Strings
    {
        StrAnalyticalDesignMethodEndChoiceNone,
        StrAnalyticalDesignMethodEndChoiceLeftEnd,
        StrAnalyticalDesignMethodEndChoiceRightEnd,
        StrAnalyticalDesignMethodEndChoiceBothEnds,
        NotDesignedValue,
        FailedValue,
        DesignedValue,
        WarningsValue,
        DesignWithWarningsValue,
        DetailOnlyValue,
        NonStructuralValue,
        NonCertifiedValue,
        ValidationRequiredValue,
        ConnectorDesignIndeterminateValue,
        DesignIndeterminateValue,
    }
}
