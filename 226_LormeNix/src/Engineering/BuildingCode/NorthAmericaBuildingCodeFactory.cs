/*
 * Turns each North American building code type (the IBC, IRC, regional, NBCC and HUD values) into
 * a concrete building code object, and builds the display objects used to edit those settings.
 * Create returns a default instance for a type. CreateCopy builds an instance for a target type
 * from an existing object: it copies directly when the source already is that code, copies and
 * then calls AdjustValuesFromCodeChange when the source is from the same family, and otherwise
 * returns defaults. The two display methods share one helper that picks a US, Canadian or
 * truss-aware wrapper. Create, CreateCopy, DoesFactorySupportBuildingCode and the display switch
 * all cover the same 43 types, so a type added to one must be added to all four; any other value,
 * including BC5_NBCC2015Bulletin, gives null or false.
 */
using LormeNix.BuildingCode.Resources;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Resources;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// Has no fields, so one instance can serve every caller; each call below constructs new
    /// building code or display objects rather than returning cached ones.
    /// </summary>
    public class NorthAmericaBuildingCodeFactory : BuildingCodeFactory
    {
        #region IBuildingCodeFactory Members

        /// <summary>
        /// Returns a new object holding the default values of the requested code. The caller owns
        /// it. A value with no case, such as BC5_NBCC2015Bulletin, returns null, so callers should
        /// either call DoesFactorySupportBuildingCode first or test the result.
        /// CreateDisplayPropertiesInternal calls this method to get defaults when the object it was
        /// given does not match the requested code.
        /// </summary>
        public override IBuildingCode Create(BuildingCodeType buildingCodeType)
        {
            // Starting from null is what makes an unmatched type return null instead of throwing,
            // because the switch below has no default branch.
            IBuildingCode buildingCode = null;
            // Every case ends in break and uses the parameterless constructor, so the order of the
            // cases has no effect on the result.
            switch (buildingCodeType)
            {
                case BuildingCodeType.IBC2000:
                    buildingCode = new BuildingCodeIBC2000();
                    break;
                case BuildingCodeType.IBC2003:
                    buildingCode = new BuildingCodeIBC2003();
                    break;
                case BuildingCodeType.IBC2006:
                    buildingCode = new BuildingCodeIBC2006();
                    break;
                // Class names here mix casing styles (BuildingCodeIbc2009Obc2011 beside
                // BuildingCodeIBC2009), so a search by the enum spelling can miss the matching
                // class.
                case BuildingCodeType.IBC2009_OBC2011:
                    buildingCode = new BuildingCodeIbc2009Obc2011();
                    break;
                case BuildingCodeType.IBC2009_OBC2013:
                    buildingCode = new BuildingCodeIbc2009Obc2013();
                    break;
                case BuildingCodeType.IBC2006_WISC:
                    buildingCode = new BuildingCodeIbc2006Wisc();
                    break;
                case BuildingCodeType.IBC2009:
                    buildingCode = new BuildingCodeIBC2009();
                    break;
                case BuildingCodeType.IBC2009_FBC2010:
                    buildingCode = new BuildingCodeIbc2009Fbc2010();
                    break;
                case BuildingCodeType.IBC2009_WISC:
                    buildingCode = new BuildingCodeIbc2009Wisc();
                    break;
                case BuildingCodeType.IBC2015_WISC:
                    buildingCode = new BuildingCodeIbc2015Wisc();
                    break;
                case BuildingCodeType.IBC2012:
                    buildingCode = new BuildingCodeIBC2012();
                    break;
                case BuildingCodeType.IBC2015:
                    buildingCode = new BuildingCodeIBC2015();
                    break;
                case BuildingCodeType.IBC2018:
                    buildingCode = new BuildingCodeIBC2018();
                    break;
                case BuildingCodeType.IBC2021:
                    buildingCode = new BuildingCodeIBC2021();
                    break;
                case BuildingCodeType.IBC2024:
                    buildingCode = new BuildingCodeIBC2024();
                    break;
                // IRC values are constructed in the same switch as IBC values; Create draws no
                // family distinction, and only CreateCopy and the display helper group them by
                // base class.
                case BuildingCodeType.IRC2003_MNSRC:
                    buildingCode = new BuildingCodeIrc2003Mnsrc();
                    break;
                case BuildingCodeType.IRC2006:
                    buildingCode = new BuildingCodeIrc2006();
                    break;
                case BuildingCodeType.IRC2009_ORC2011:
                    buildingCode = new BuildingCodeIrc2009Orc2011();
                    break;
                case BuildingCodeType.IRC2009_ORC2013:
                    buildingCode = new BuildingCodeIrc2009Orc2013();
                    break;
                case BuildingCodeType.IRC2006_WISC:
                    buildingCode = new BuildingCodeIrc2006Wisc();
                    break;
                case BuildingCodeType.IRC2009:
                    buildingCode = new BuildingCodeIRC2009();
                    break;
                case BuildingCodeType.IRC2009_FRC2010:
                    buildingCode = new BuildingCodeIrc2009Frc2010();
                    break;
                case BuildingCodeType.IRC2012:
                    buildingCode = new BuildingCodeIRC2012();
                    break;
                // The NBCC objects built here are the ones the display helper sends to the
                // Canadian wrappers when the caller's object does not match.
                case BuildingCodeType.NBCC1995:
                    buildingCode = new BuildingCodeNBCC1995();
                    break;
                case BuildingCodeType.NBCC2005:
                    buildingCode = new BuildingCodeNBCC2005();
                    break;
                case BuildingCodeType.NBCC2010:
                    buildingCode = new BuildingCodeNBCC2010();
                    break;
                case BuildingCodeType.NBCC2015:
                    buildingCode = new BuildingCodeNBCC2015();
                    break;
                case BuildingCodeType.NBCC2020:
                    buildingCode = new BuildingCodeNBCC2020();
                    break;
                case BuildingCodeType.IBC2012_FBC2013:
                    buildingCode = new BuildingCodeIbc2012Fbc2013();
                    break;
                case BuildingCodeType.IBC2012_FBC2017:
                    buildingCode = new BuildingCodeIbc2012Fbc2017();
                    break;
                case BuildingCodeType.IBC2018_FBC2020:
                    buildingCode = new BuildingCodeIbc2018Fbc2020();
                    break;
                case BuildingCodeType.IBC2021_FBC2023:
                    buildingCode = new BuildingCodeIbc2021Fbc2023();
                    break;
                case BuildingCodeType.IRC2012_FRC2013:
                    buildingCode = new BuildingCodeIrc2012Frc2013();
                    break;
                case BuildingCodeType.IRC2012_FRC2017:
                    buildingCode = new BuildingCodeIrc2012Frc2017();
                    break;
                case BuildingCodeType.IRC2018_FRC2020:
                    buildingCode = new BuildingCodeIrc2018Frc2020();
                    break;
                case BuildingCodeType.IRC2021_FRC2023:
                    buildingCode = new BuildingCodeIrc2021Frc2023();
                    break;
                case BuildingCodeType.IRC2012_MNSRC:
                    buildingCode = new BuildingCodeIrc2012Mnsrc();
                    break;
                case BuildingCodeType.IRC2015:
                    buildingCode = new BuildingCodeIRC2015();
                    break;
                case BuildingCodeType.IRC2018:
                    buildingCode = new BuildingCodeIRC2018();
                    break;
                case BuildingCodeType.IRC2021:
                    buildingCode = new BuildingCodeIRC2021();
                    break;
                case BuildingCodeType.IRC2024:
                    buildingCode = new BuildingCodeIRC2024();
                    break;
                // HUD produces a BuildingCodeHUD and HUD2024 a BuildingCodeHUD2024, the same
                // classes CreateCopy builds for those two types.
                case BuildingCodeType.HUD:
                    buildingCode = new BuildingCodeHUD();
                    break;
                case BuildingCodeType.HUD2024:
                    buildingCode = new BuildingCodeHUD2024();
                    break;
            }

            // null here means only that the type is outside this factory's set; a supported type
            // always gets a newly constructed object.
            return buildingCode;
        }

        /// <summary>
        /// Builds a new object for the target code from an existing one, in three tiers per case.
        /// If the source is already that class and reports that Code, its values are copied
        /// unchanged. If it is from the same family (BuildingCodePropertiesIBC for IBC, IRC and HUD
        /// targets, BuildingCodePropertiesNBCC for NBCC targets), its values are copied and
        /// AdjustValuesFromCodeChange then reconciles them with the new code. Otherwise, including
        /// a null source, a default instance is returned. Example: a source reporting IBC2015 with
        /// target IBC2018 fails the first test on Code and, as an IBC-family object, takes the
        /// adjusting tier.
        /// </summary>
        public override IBuildingCode CreateCopy(BuildingCodeType buildingCodeType, IBuildingCode buildingCode)
        {
            // Every family case returns from inside the switch; only BC5_NBCC2015Bulletin breaks
            // out, and it, together with any value that has no case, reaches the final return
            // null.
            switch (buildingCodeType)
            {
                case BuildingCodeType.IBC2000:
                    // The is test comes first and && short-circuits, so buildingCode.Code is read
                    // only for a non-null object of this class. The Code comparison also sends an
                    // object that reports a different code to the adjusting branch instead of
                    // copying it unchanged. The is test alone would accept that object, since it
                    // matches derived classes too.
                    if (buildingCode is BuildingCodeIBC2000 && buildingCode.Code == BuildingCodeType.IBC2000)
                    {
                        // Same code to same code needs no reconciliation, so the values are copied
                        // without calling AdjustValuesFromCodeChange.
                        return new BuildingCodeIBC2000(buildingCode as BuildingCodePropertiesIBC);
                    }
                    else if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        // Any other IBC-family source, for example an object reporting IBC2006
                        // with target IBC2000, is copied first so that the settings both codes
                        // share carry over. AdjustValuesFromCodeChange is then called on the new
                        // object, with the source as its argument.
                        BuildingCodeIBC2000 d = new BuildingCodeIBC2000(buildingCode as BuildingCodePropertiesIBC);
                        // This is a direct cast, unlike the as casts used for the constructor
                        // argument, so it throws InvalidCastException if the source is not a
                        // BuildingCodePropertiesNA.
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    // Reached for a null source, since is returns false for null, or for a source
                    // outside the IBC family. The defaults returned here carry nothing over from
                    // the source.
                    return new BuildingCodeIBC2000();

                case BuildingCodeType.IBC2003:
                    if (buildingCode is BuildingCodeIBC2003 && buildingCode.Code == BuildingCodeType.IBC2003)
                    {
                        return new BuildingCodeIBC2003(buildingCode as BuildingCodePropertiesIBC);
                    }

                    // A plain if behaves the same as the else if in the IBC2000 case, because the
                    // branch above always returns.
                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIBC2003 d = new BuildingCodeIBC2003(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIBC2003();

                case BuildingCodeType.IBC2006:
                    if (buildingCode is BuildingCodeIBC2006 && buildingCode.Code == BuildingCodeType.IBC2006)
                    {
                        return new BuildingCodeIBC2006(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIBC2006 d = new BuildingCodeIBC2006(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIBC2006();

                case BuildingCodeType.IBC2006_WISC:
                    // Testing the result of as against null gives the same answer as an is test,
                    // including false for a null source, so this case follows the same three tiers
                    // as the others.
                    if ((buildingCode as BuildingCodeIbc2006Wisc) != null && buildingCode.Code == BuildingCodeType.IBC2006_WISC)
                    {
                        return new BuildingCodeIbc2006Wisc(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2006Wisc d = new BuildingCodeIbc2006Wisc(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2006Wisc();

                // Suppose an object reporting IBC2009_WISC is passed here and its class derives
                // from BuildingCodeIBC2009. It would still fail this test on Code and be adjusted
                // rather than copied unchanged.
                case BuildingCodeType.IBC2009:
                    if (buildingCode is BuildingCodeIBC2009 && buildingCode.Code == BuildingCodeType.IBC2009)
                    {
                        return new BuildingCodeIBC2009(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIBC2009 d = new BuildingCodeIBC2009(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIBC2009();

                case BuildingCodeType.IBC2009_OBC2011:
                    if ((buildingCode as BuildingCodeIbc2009Obc2011) != null && buildingCode.Code == BuildingCodeType.IBC2009_OBC2011)
                    {
                        return new BuildingCodeIbc2009Obc2011(buildingCode as BuildingCodePropertiesIBC);
                    }

                    // Equivalent to an is test against BuildingCodePropertiesIBC; a null source
                    // falls through to the default instance.
                    if ((buildingCode as BuildingCodePropertiesIBC) != null)
                    {
                        BuildingCodeIbc2009Obc2011 d = new BuildingCodeIbc2009Obc2011(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2009Obc2011();

                case BuildingCodeType.IBC2009_OBC2013:
                    if (buildingCode is BuildingCodeIbc2009Obc2013 && buildingCode.Code == BuildingCodeType.IBC2009_OBC2013)
                    {
                        return new BuildingCodeIbc2009Obc2013(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2009Obc2013 d = new BuildingCodeIbc2009Obc2013(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2009Obc2013();

                // Regional variants follow the same rule as the base editions: only an object of
                // this exact code skips the adjustment.
                case BuildingCodeType.IBC2009_FBC2010:
                    if (buildingCode is BuildingCodeIbc2009Fbc2010 && buildingCode.Code == BuildingCodeType.IBC2009_FBC2010)
                    {
                        return new BuildingCodeIbc2009Fbc2010(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2009Fbc2010 d = new BuildingCodeIbc2009Fbc2010(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2009Fbc2010();

                case BuildingCodeType.IBC2009_WISC:
                    if (buildingCode is BuildingCodeIbc2009Wisc && buildingCode.Code == BuildingCodeType.IBC2009_WISC)
                    {
                        return new BuildingCodeIbc2009Wisc(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2009Wisc d = new BuildingCodeIbc2009Wisc(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2009Wisc();

                // The trailing space after the brace has no effect; this case behaves like the
                // other IBC cases.
                case BuildingCodeType.IBC2015_WISC:
                    if (buildingCode is BuildingCodeIbc2015Wisc && buildingCode.Code == BuildingCodeType.IBC2015_WISC)
                    {   
                        return new BuildingCodeIbc2015Wisc(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2015Wisc d = new BuildingCodeIbc2015Wisc(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2015Wisc();

                case BuildingCodeType.IBC2012:
                    if (buildingCode is BuildingCodeIBC2012 && buildingCode.Code == BuildingCodeType.IBC2012)
                    {
                        return new BuildingCodeIBC2012(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIBC2012 d = new BuildingCodeIBC2012(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIBC2012();

                case BuildingCodeType.IBC2015:
                    if (buildingCode is BuildingCodeIBC2015 && buildingCode.Code == BuildingCodeType.IBC2015)
                    {
                        return new BuildingCodeIBC2015(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIBC2015 d = new BuildingCodeIBC2015(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIBC2015();

                case BuildingCodeType.IBC2018:
                    if (buildingCode is BuildingCodeIBC2018 && buildingCode.Code == BuildingCodeType.IBC2018)
                    {
                        return new BuildingCodeIBC2018(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIBC2018 d = new BuildingCodeIBC2018(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIBC2018();

                // The IBC2021 and IBC2024 cases differ only in class and enum value; the missing
                // blank line before IBC2024 does not matter, because the case above ends in a
                // return.
                case BuildingCodeType.IBC2021:
                    if (buildingCode is BuildingCodeIBC2021 && buildingCode.Code == BuildingCodeType.IBC2021)
                    {
                        return new BuildingCodeIBC2021(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIBC2021 d = new BuildingCodeIBC2021(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIBC2021();
                case BuildingCodeType.IBC2024:
                    if (buildingCode is BuildingCodeIBC2024 && buildingCode.Code == BuildingCodeType.IBC2024)
                    {
                        return new BuildingCodeIBC2024(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIBC2024 d = new BuildingCodeIBC2024(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIBC2024();

                // IRC targets are also built from the BuildingCodePropertiesIBC view of the
                // source, so any source that passes that test, whatever its Code, can become an
                // IRC code through the adjusting branch.
                case BuildingCodeType.IRC2003_MNSRC:
                    // Uses the as-then-null form again; it accepts exactly the objects an is test
                    // would.
                    if ((buildingCode as BuildingCodeIrc2003Mnsrc) != null && buildingCode.Code == BuildingCodeType.IRC2003_MNSRC)
                    {
                        return new BuildingCodeIrc2003Mnsrc(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2003Mnsrc d = new BuildingCodeIrc2003Mnsrc(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2003Mnsrc();

                // A source reporting IBC2006 with target IRC2006 fails the first test, passes the
                // family test and comes back as a BuildingCodeIrc2006 after adjustment.
                case BuildingCodeType.IRC2006:
                    if (buildingCode is BuildingCodeIrc2006 && buildingCode.Code == BuildingCodeType.IRC2006)
                    {
                        return new BuildingCodeIrc2006(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2006 d = new BuildingCodeIrc2006(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2006();

                case BuildingCodeType.IRC2009_ORC2011:
                    if (buildingCode is BuildingCodeIrc2009Orc2011 && buildingCode.Code == BuildingCodeType.IRC2009_ORC2011)
                    {
                        return new BuildingCodeIrc2009Orc2011(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2009Orc2011 d = new BuildingCodeIrc2009Orc2011(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2009Orc2011();

                case BuildingCodeType.IRC2009_ORC2013:
                    if (buildingCode is BuildingCodeIrc2009Orc2013 && buildingCode.Code == BuildingCodeType.IRC2009_ORC2013)
                    {
                        return new BuildingCodeIrc2009Orc2013(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2009Orc2013 d = new BuildingCodeIrc2009Orc2013(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2009Orc2013();

                case BuildingCodeType.IRC2006_WISC:
                    if (buildingCode is BuildingCodeIrc2006Wisc && buildingCode.Code == BuildingCodeType.IRC2006_WISC)
                    {
                        return new BuildingCodeIrc2006Wisc(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2006Wisc d = new BuildingCodeIrc2006Wisc(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2006Wisc();

                case BuildingCodeType.IRC2009:
                    if (buildingCode is BuildingCodeIRC2009 && buildingCode.Code == BuildingCodeType.IRC2009)
                    {
                        return new BuildingCodeIRC2009(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIRC2009 d = new BuildingCodeIRC2009(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIRC2009();

                case BuildingCodeType.IRC2009_FRC2010:
                    if (buildingCode is BuildingCodeIrc2009Frc2010 && buildingCode.Code == BuildingCodeType.IRC2009_FRC2010)
                    {
                        return new BuildingCodeIrc2009Frc2010(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2009Frc2010 d = new BuildingCodeIrc2009Frc2010(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2009Frc2010();

                case BuildingCodeType.IRC2012:
                    if (buildingCode is BuildingCodeIRC2012 && buildingCode.Code == BuildingCodeType.IRC2012)
                    {
                        return new BuildingCodeIRC2012(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIRC2012 d = new BuildingCodeIRC2012(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIRC2012();

                // The regional IRC cases appear in a different order from Create's switch; the
                // order of cases never changes which one runs.
                case BuildingCodeType.IRC2012_FRC2013:
                    if (buildingCode is BuildingCodeIrc2012Frc2013 && buildingCode.Code == BuildingCodeType.IRC2012_FRC2013)
                    {
                        return new BuildingCodeIrc2012Frc2013(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2012Frc2013 d = new BuildingCodeIrc2012Frc2013(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2012Frc2013();

                case BuildingCodeType.IBC2012_FBC2013:
                    if (buildingCode is BuildingCodeIbc2012Fbc2013 && buildingCode.Code == BuildingCodeType.IBC2012_FBC2013)
                    {
                        return new BuildingCodeIbc2012Fbc2013(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2012Fbc2013 d = new BuildingCodeIbc2012Fbc2013(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2012Fbc2013();

                case BuildingCodeType.IRC2012_FRC2017:
                    if (buildingCode is BuildingCodeIrc2012Frc2017 && buildingCode.Code == BuildingCodeType.IRC2012_FRC2017)
                    {
                        return new BuildingCodeIrc2012Frc2017(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2012Frc2017 d = new BuildingCodeIrc2012Frc2017(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2012Frc2017();

                case BuildingCodeType.IBC2012_FBC2017:
                    if (buildingCode is BuildingCodeIbc2012Fbc2017 && buildingCode.Code == BuildingCodeType.IBC2012_FBC2017)
                    {
                        return new BuildingCodeIbc2012Fbc2017(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2012Fbc2017 d = new BuildingCodeIbc2012Fbc2017(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2012Fbc2017();

                case BuildingCodeType.IRC2018_FRC2020:
                    if (buildingCode is BuildingCodeIrc2018Frc2020 && buildingCode.Code == BuildingCodeType.IRC2018_FRC2020)
                    {
                        return new BuildingCodeIrc2018Frc2020(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2018Frc2020 d = new BuildingCodeIrc2018Frc2020(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2018Frc2020();

                case BuildingCodeType.IBC2018_FBC2020:
                    if (buildingCode is BuildingCodeIbc2018Fbc2020 && buildingCode.Code == BuildingCodeType.IBC2018_FBC2020)
                    {
                        return new BuildingCodeIbc2018Fbc2020(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2018Fbc2020 d = new BuildingCodeIbc2018Fbc2020(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2018Fbc2020();

                case BuildingCodeType.IRC2021_FRC2023:
                    if (buildingCode is BuildingCodeIrc2021Frc2023 && buildingCode.Code == BuildingCodeType.IRC2021_FRC2023)
                    {
                        return new BuildingCodeIrc2021Frc2023(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2021Frc2023 d = new BuildingCodeIrc2021Frc2023(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2021Frc2023();

                case BuildingCodeType.IBC2021_FBC2023:
                    if (buildingCode is BuildingCodeIbc2021Fbc2023 && buildingCode.Code == BuildingCodeType.IBC2021_FBC2023)
                    {
                        return new BuildingCodeIbc2021Fbc2023(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIbc2021Fbc2023 d = new BuildingCodeIbc2021Fbc2023(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIbc2021Fbc2023();

                // Same three tiers as the other IRC cases; a null source returns a default
                // BuildingCodeIrc2012Mnsrc.
                case BuildingCodeType.IRC2012_MNSRC:
                    if (buildingCode is BuildingCodeIrc2012Mnsrc && buildingCode.Code == BuildingCodeType.IRC2012_MNSRC)
                    {
                        return new BuildingCodeIrc2012Mnsrc(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIrc2012Mnsrc d = new BuildingCodeIrc2012Mnsrc(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIrc2012Mnsrc();

                case BuildingCodeType.IRC2015:
                    if (buildingCode is BuildingCodeIRC2015 && buildingCode.Code == BuildingCodeType.IRC2015)
                    {
                        return new BuildingCodeIRC2015(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIRC2015 d = new BuildingCodeIRC2015(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIRC2015();

                case BuildingCodeType.IRC2018:
                    if (buildingCode is BuildingCodeIRC2018 && buildingCode.Code == BuildingCodeType.IRC2018)
                    {
                        return new BuildingCodeIRC2018(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIRC2018 d = new BuildingCodeIRC2018(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIRC2018();

                case BuildingCodeType.IRC2021:
                    if (buildingCode is BuildingCodeIRC2021 && buildingCode.Code == BuildingCodeType.IRC2021)
                    {
                        return new BuildingCodeIRC2021(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIRC2021 d = new BuildingCodeIRC2021(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIRC2021();

                // Last IBC-family case before the Canadian codes; the NBCC cases below use their
                // own base class for the family test and skip the Code comparison.
                case BuildingCodeType.IRC2024:
                    if (buildingCode is BuildingCodeIRC2024 && buildingCode.Code == BuildingCodeType.IRC2024)
                    {
                        return new BuildingCodeIRC2024(buildingCode as BuildingCodePropertiesIBC);
                    }

                    if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeIRC2024 d = new BuildingCodeIRC2024(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeIRC2024();

                // Unlike the other NBCC cases, an existing BuildingCodeNBCC1995 is adjusted even
                // after the direct copy, and its Code is not compared. As a result,
                // AdjustValuesFromCodeChange runs on every path here except the default one.
                case BuildingCodeType.NBCC1995:
                    if (buildingCode is BuildingCodeNBCC1995)
                    {
                        // Passes the source through the overload that takes BuildingCodeNBCC1995,
                        // not the BuildingCodePropertiesNBCC overload used in the branch below.
                        BuildingCodeNBCC1995 d = new BuildingCodeNBCC1995(buildingCode as BuildingCodeNBCC1995);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }
                    else if (buildingCode is BuildingCodePropertiesNBCC)
                    {
                        // Any other NBCC-family source, for example one reporting NBCC2010, is
                        // copied through the BuildingCodePropertiesNBCC overload and then
                        // adjusted.
                        BuildingCodeNBCC1995 d = new BuildingCodeNBCC1995(buildingCode as BuildingCodePropertiesNBCC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    // Returned for a null source or one that is not a BuildingCodePropertiesNBCC;
                    // the result carries none of the source's values.
                    return new BuildingCodeNBCC1995();

                case BuildingCodeType.NBCC2005:
                    // NBCC2005 through NBCC2020 copy an object of this class without adjustment
                    // and without checking its Code, unlike the IBC, IRC and HUD cases. Any object
                    // of a class derived from BuildingCodeNBCC2005 would also take this unadjusted
                    // path.
                    if (buildingCode is BuildingCodeNBCC2005)
                    {
                        return new BuildingCodeNBCC2005(buildingCode as BuildingCodeNBCC2005);
                    }
                    else if (buildingCode is BuildingCodePropertiesNBCC)
                    {
                        // Other NBCC editions reach this branch; for example, a
                        // BuildingCodeNBCC2010 object passed for NBCC2005 is copied and then
                        // adjusted.
                        BuildingCodeNBCC2005 d = new BuildingCodeNBCC2005(buildingCode as BuildingCodePropertiesNBCC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeNBCC2005();

                case BuildingCodeType.NBCC2010:
                    // Same pattern as NBCC2005: the exact class is copied through its own overload
                    // with no AdjustValuesFromCodeChange call.
                    if (buildingCode is BuildingCodeNBCC2010)
                    {
                        return new BuildingCodeNBCC2010(buildingCode as BuildingCodeNBCC2010);
                    }
                    else if (buildingCode is BuildingCodePropertiesNBCC)
                    {
                        BuildingCodeNBCC2010 d = new BuildingCodeNBCC2010(buildingCode as BuildingCodePropertiesNBCC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeNBCC2010();

                case BuildingCodeType.NBCC2015:
                    // An NBCC2015 object passed for NBCC2015 is copied unchanged; an NBCC2020
                    // object passed for NBCC2015 takes the adjusting branch below.
                    if (buildingCode is BuildingCodeNBCC2015)
                    {
                        return new BuildingCodeNBCC2015(buildingCode as BuildingCodeNBCC2015);
                    }
                    else if (buildingCode is BuildingCodePropertiesNBCC)
                    {
                        BuildingCodeNBCC2015 d = new BuildingCodeNBCC2015(buildingCode as BuildingCodePropertiesNBCC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeNBCC2015();
                // The case above ends in a return, so control does not reach here from it despite
                // the missing blank line.
                case BuildingCodeType.NBCC2020:
                    if (buildingCode is BuildingCodeNBCC2020)
                    {
                        return new BuildingCodeNBCC2020(buildingCode as BuildingCodeNBCC2020);
                    }
                    else if (buildingCode is BuildingCodePropertiesNBCC)
                    {
                        BuildingCodeNBCC2020 d = new BuildingCodeNBCC2020(buildingCode as BuildingCodePropertiesNBCC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }
                    return new BuildingCodeNBCC2020();

                // Any BuildingCodePropertiesIBC source that fails the exact test, whatever code it
                // reports, is converted to HUD through the adjusting branch.
                case BuildingCodeType.HUD:
                    if (buildingCode is BuildingCodeHUD && buildingCode.Code == BuildingCodeType.HUD)
                    {
                        // The exact-match copy uses the overload that takes BuildingCodeHUD.
                        return new BuildingCodeHUD(buildingCode as BuildingCodeHUD);
                    }
                    else if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeHUD d = new BuildingCodeHUD(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    return new BuildingCodeHUD();
                // Has one more tier than the other cases: exact match, then a BuildingCodeHUD
                // source, then any other BuildingCodePropertiesIBC source.
                case BuildingCodeType.HUD2024:
                    if (buildingCode is BuildingCodeHUD2024 && buildingCode.Code == BuildingCodeType.HUD2024)
                    {
                        return new BuildingCodeHUD2024(buildingCode as BuildingCodeHUD2024);
                    }
                    else if (buildingCode is BuildingCodeHUD)
                    {
                        // Runs the same statements as the branch below, so a BuildingCodeHUD
                        // source is converted exactly like any other IBC-family source; a change
                        // to one branch alone would make the two diverge.
                        BuildingCodeHUD2024 d = new BuildingCodeHUD2024(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }
                    else if (buildingCode is BuildingCodePropertiesIBC)
                    {
                        BuildingCodeHUD2024 d = new BuildingCodeHUD2024(buildingCode as BuildingCodePropertiesIBC);
                        d.AdjustValuesFromCodeChange((BuildingCodePropertiesNA)buildingCode);
                        return d;
                    }

                    // A null source, or one outside both tests, yields a default
                    // BuildingCodeHUD2024.
                    return new BuildingCodeHUD2024();

                // Listed only to break out of the switch. This type has no case in Create or in
                // the display switch and is reported unsupported.
                case BuildingCodeType.BC5_NBCC2015Bulletin:
                    break;
            }

            // null here means no object could be produced. This differs from a failed family match
            // within a supported case, which returns defaults.
            return null;
        }

        /// <summary>
        /// Display properties for job-level settings. No truss is passed, so truss integration can
        /// come only from the application settings and the job style; unsupported types give null.
        /// </summary>
        public override LormeNix.DisplayProperties.IDisplayProperties CreateDisplayProperties(BuildingCodeType buildingCodeType, IBuildingCode buildingCode, LormeNix.Settings.JobApplicationStyle jobApplicationStyle)
        {
            return CreateDisplayPropertiesInternal(buildingCodeType, buildingCode, jobApplicationStyle);
        }

        /// <summary>
        /// Reports true for exactly the 43 types that have a case in Create, so true means Create
        /// returns a non-null object for that value.
        /// </summary>
        public override bool DoesFactorySupportBuildingCode(BuildingCodeType buildingCode)
        {
            switch (buildingCode)
            {
                case BuildingCodeType.IBC2000:
                case BuildingCodeType.IBC2003:
                case BuildingCodeType.IBC2006:
                case BuildingCodeType.IBC2009:
                case BuildingCodeType.IBC2012:
                case BuildingCodeType.IBC2015:
                case BuildingCodeType.IBC2018:
                case BuildingCodeType.IBC2021:
                case BuildingCodeType.IBC2024:
                case BuildingCodeType.IRC2003_MNSRC:
                case BuildingCodeType.IRC2006:
                case BuildingCodeType.IRC2009:
                case BuildingCodeType.IRC2009_FRC2010:
                case BuildingCodeType.IRC2012:
                case BuildingCodeType.IRC2012_FRC2013:
                case BuildingCodeType.IRC2012_MNSRC:
                case BuildingCodeType.IRC2015:
                case BuildingCodeType.IRC2018:
                case BuildingCodeType.IRC2021:
                case BuildingCodeType.IRC2024:
                case BuildingCodeType.IBC2006_WISC:
                case BuildingCodeType.IBC2009_FBC2010:
                case BuildingCodeType.IBC2009_OBC2011:
                case BuildingCodeType.IBC2009_OBC2013:
                case BuildingCodeType.IBC2009_WISC:
                case BuildingCodeType.IBC2015_WISC:
                case BuildingCodeType.IRC2006_WISC:
                case BuildingCodeType.IRC2009_ORC2011:
                case BuildingCodeType.IRC2009_ORC2013:
                case BuildingCodeType.IBC2012_FBC2013:
                case BuildingCodeType.IBC2012_FBC2017:
                case BuildingCodeType.IRC2012_FRC2017:
                case BuildingCodeType.IBC2018_FBC2020:
                case BuildingCodeType.IRC2018_FRC2020:
                case BuildingCodeType.IBC2021_FBC2023:
                case BuildingCodeType.IRC2021_FRC2023:
                case BuildingCodeType.NBCC1995:
                case BuildingCodeType.NBCC2005:
                case BuildingCodeType.NBCC2010:
                case BuildingCodeType.NBCC2015:
                case BuildingCodeType.NBCC2020:
                case BuildingCodeType.HUD:
                case BuildingCodeType.HUD2024:
                    // A type reported here but left out of Create or the display switch would give
                    // callers null for a code this method calls supported.
                    return true;
                default:
                    // Covers BC5_NBCC2015Bulletin and every other value without a case above.
                    return false;
            }
        }

        /// <summary>
        /// Always passes the Modeling style along with the truss. When the application supports
        /// truss integration, a non-null truss alone turns it on. With a null truss, it still turns
        /// on when NewJobsUseTrussIntegration is set.
        /// </summary>
        public override LormeNix.DisplayProperties.IDisplayProperties CreateTrussDisplayProperties(BuildingCodeType buildingCodeType, IBuildingCode buildingCode, LormeNix.TrussBase.ITruss aTruss)
        {
            return CreateDisplayPropertiesInternal(buildingCodeType, buildingCode, LormeNix.Settings.JobApplicationStyle.Modeling, aTruss);
        }

        /// <summary>
        /// Shared by both public display methods. It first decides whether truss integration
        /// applies, then picks a wrapper by family and by whether the given object already reports
        /// the requested code. A matching object is wrapped as passed. Otherwise a fresh default
        /// from Create is wrapped, and the passed object's values are not used; CreateCopy is not
        /// called here. Types outside the factory's set give null.
        /// </summary>
        LormeNix.DisplayProperties.IDisplayProperties CreateDisplayPropertiesInternal(BuildingCodeType buildingCodeType,
                                                                                   IBuildingCode buildingCode,
                                                                                   LormeNix.Settings.JobApplicationStyle style,
                                                                                   LormeNix.TrussBase.ITruss aTruss = null)
        {
            // ApplicationSupportsTrussIntegration gates the whole test: when it is false,
            // integration is off whatever the truss or style. Example: style Modeling without the
            // IntegratedTruss bit, a null truss and NewJobsUseTrussIntegration false give false,
            // and setting NewJobsUseTrussIntegration to true gives true. HasFlag checks that every
            // bit of IntegratedTruss is set in style, so a combined style that includes it also
            // qualifies.
            bool hasTrussIntegration = LormeNix.Settings.ApplicationSettings.ApplicationSupportsTrussIntegration &&
                                       (aTruss != null ||
                                        (style == LormeNix.Settings.JobApplicationStyle.Modeling &&
                                         LormeNix.Settings.ApplicationSettings.NewJobsUseTrussIntegration) ||
                                        style.HasFlag(LormeNix.Settings.JobApplicationStyle.IntegratedTruss));

            // Every path of the switch below, including default, assigns this variable, so C#
            // definite assignment accepts it without an initial value.
            LormeNix.DisplayProperties.IDisplayProperties displayBuildingCode;
            switch (buildingCodeType)
            {
                // IBC, IRC and HUD types share the US display path, and HUD objects are wrapped
                // through the BuildingCodePropertiesIBC view like the rest.
                case BuildingCodeType.IBC2000:
                case BuildingCodeType.IBC2003:
                case BuildingCodeType.IBC2006:
                case BuildingCodeType.IBC2009:
                case BuildingCodeType.IBC2012:
                case BuildingCodeType.IBC2015:
                case BuildingCodeType.IBC2018:
                case BuildingCodeType.IBC2021:
                case BuildingCodeType.IRC2003_MNSRC:
                case BuildingCodeType.IRC2006:
                case BuildingCodeType.IRC2009:
                case BuildingCodeType.IRC2009_FRC2010:
                case BuildingCodeType.IRC2012:
                case BuildingCodeType.IRC2012_FRC2013:
                case BuildingCodeType.IRC2012_MNSRC:
                case BuildingCodeType.IRC2015:
                case BuildingCodeType.IRC2018:
                case BuildingCodeType.IRC2021:
                case BuildingCodeType.IBC2006_WISC:
                case BuildingCodeType.IBC2009_FBC2010:
                case BuildingCodeType.IBC2009_OBC2011:
                case BuildingCodeType.IBC2009_OBC2013:
                case BuildingCodeType.IBC2009_WISC:
                case BuildingCodeType.IBC2015_WISC:
                case BuildingCodeType.IRC2006_WISC:
                case BuildingCodeType.IRC2009_ORC2011:
                case BuildingCodeType.IRC2009_ORC2013:
                case BuildingCodeType.IBC2012_FBC2013:
                case BuildingCodeType.IBC2012_FBC2017:
                case BuildingCodeType.IRC2012_FRC2017:
                case BuildingCodeType.IBC2018_FBC2020:
                case BuildingCodeType.IRC2018_FRC2020:
                case BuildingCodeType.IBC2021_FBC2023:
                case BuildingCodeType.IRC2021_FRC2023:
                case BuildingCodeType.IBC2024:
                case BuildingCodeType.IRC2024:
                case BuildingCodeType.HUD:
                case BuildingCodeType.HUD2024:
                    // The Code comparison keeps an object of one code from being shown under
                    // another. Example: a properties object reporting IBC2015 requested as IBC2018
                    // goes to the else branch, and defaults for IBC2018 are shown instead.
                    if (buildingCode is BuildingCodePropertiesIBC && buildingCode.Code == buildingCodeType)
                    {
                        if (hasTrussIntegration)
                        {
                            // The US settings wrapper takes the BuildingCodePropertiesNA view plus
                            // the truss. The truss is null when integration came only from the
                            // style or the settings.
                            displayBuildingCode = new DisplayBuildingCodeSettingsUS(buildingCode as BuildingCodePropertiesNA, aTruss);
                        }
                        else
                        {
                            // Without truss integration, the plain IBC properties display wraps
                            // the caller's object.
                            displayBuildingCode = new LormeNix.Engineering.BuildingCode.Display.DisplayBuildingCodePropertiesIBC(buildingCode as BuildingCodePropertiesIBC);
                        }
                    }
                    else
                    {
                        // A null buildingCode also lands here, since is returns false for null,
                        // and the caller's object is never passed to either wrapper in this
                        // branch.
                        if (hasTrussIntegration)
                        {
                            // Create supplies the defaults for the requested type. Because this
                            // case list matches Create's, Create does not return null here.
                            displayBuildingCode = new DisplayBuildingCodeSettingsUS(Create(buildingCodeType) as BuildingCodePropertiesNA, aTruss);
                        }
                        else
                        {
                            // The same fresh default, wrapped for the non-truss display.
                            displayBuildingCode = new LormeNix.Engineering.BuildingCode.Display.DisplayBuildingCodePropertiesIBC(Create(buildingCodeType) as BuildingCodePropertiesIBC);
                        }
                    }
                    break;
                // NBCC types use the Canadian wrappers, with the same rule as above: wrap the
                // given object only when it reports exactly the requested code.
                case BuildingCodeType.NBCC1995:
                case BuildingCodeType.NBCC2005:
                case BuildingCodeType.NBCC2010:
                case BuildingCodeType.NBCC2015:
                case BuildingCodeType.NBCC2020:
                    // Requires an NBCC properties object whose Code equals the requested NBCC
                    // type; an object reporting another NBCC edition falls back to defaults.
                    if (buildingCode is NBCC.BuildingCodePropertiesNBCC && buildingCode.Code == buildingCodeType)
                    {
                        if (hasTrussIntegration)
                        {
                            // The Canadian settings wrapper takes the same
                            // BuildingCodePropertiesNA view and truss as the US one.
                            displayBuildingCode = new DisplayBuildingCodeSettingsCA(buildingCode as BuildingCodePropertiesNA, aTruss);
                        }
                        else
                        {
                            // Without truss integration, the NBCC display wraps the caller's
                            // object through its BuildingCodePropertiesNBCC view.
                            displayBuildingCode = new LormeNix.Engineering.BuildingCode.NBCC.Display.DisplayBuildingCodeNBCC(buildingCode as NBCC.BuildingCodePropertiesNBCC);
                        }
                    }
                    else
                    {
                        // Reached for a null object, a non-NBCC object or a mismatched NBCC
                        // edition; the wrappers below receive a new default object instead.
                        if (hasTrussIntegration)
                        {
                            displayBuildingCode = new DisplayBuildingCodeSettingsCA(Create(buildingCodeType) as BuildingCodePropertiesNA, aTruss);
                        }
                        else
                        {
                            // The fresh default from Create, wrapped for the non-truss Canadian
                            // display.
                            displayBuildingCode = new LormeNix.Engineering.BuildingCode.NBCC.Display.DisplayBuildingCodeNBCC(Create(buildingCodeType) as NBCC.BuildingCodePropertiesNBCC);
                        }
                    }
                    break;
                // BC5_NBCC2015Bulletin and any other value without a case get no display object.
                default:
                    displayBuildingCode = null;
                    break;
            }

            // Non-null for every supported type whichever branch ran; null only from the default
            // branch.
            return displayBuildingCode;
        }


        #endregion
    }
}
