/*
 * Builds the parameter object that a hanger selection engine uses to search for a joist hanger for
 * one connector, and writes those parameters to the design trace. The public entry point reads
 * only the first bearing of the connector geometry. Geometry, service class, hanger type, member
 * types, member specifications, fastener type and, when reactions are not ignored, reaction forces
 * are all written into one shared HangerSearchParameters instance. The slope is assigned twice:
 * SetGeometry sets it first, and a later step can overwrite it, so that order has to be kept.
 * Member grades are matched from material species or series text, and masonry is graded from
 * bearing stress.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.ServiceManager.EvteRen;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Lormenix.Design.Utilities;
using Simpson.Product.EUCS.SelectorEngine;
using EUCSConnectorSchema = Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema;
using LormeNix.ConnectionDesign.Daltato.EU;
using LormeNix.Foundation.Utilities.Xml;
using System.Collections.Generic;



namespace LormeNix.ConnectionDesign.Daltato.EU
{
    /// <summary>
    /// Hanger search paramters factory
    /// </summary>
    internal static class HangerSearchParametersFactory
    {
        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="jobPortal">The job portal.</param>
        /// <param name="connectorGeom">The connector geom.</param>
        /// <param name="controlData">The control data.</param>
        /// <returns></returns>
        public static HangerSearchParameters CreateInstance(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, ControlData controlData)
        {
            // A null geometry is not an error here: the method returns null, and callers must
            // handle that result.
            HangerSearchParameters hangerSearchParamInstance = null;
            if (connectorGeom != null)
            {
                hangerSearchParamInstance = CreateEngineSearchParamaters(jobPortal, connectorGeom, controlData);
            }

            return hangerSearchParamInstance;
        }

        /// <summary>
        /// Creates the engine search paramaters given the connection designer connector geometry and connection designer control data objects.
        /// </summary>
        /// <param name="jobPortal">The job portal.</param>
        /// <param name="connectorGeom">The connection designer connector geometry object.</param>
        /// <param name="controlData">The connection designer control data object.</param>
        /// <returns>An EUCS.SelectionEngine.HangerSearchParameters ojbect poulated with the Connection Designer connector geometry and control data members.</returns>
        public static HangerSearchParameters CreateEngineSearchParamaters(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, ControlData controlData)
        {
            // Every helper below writes into this one instance. Each one reads
            // connectorGeom.MyBearings[0], so the geometry must have at least one bearing.
            HangerSearchParameters engineSearchParams = new HangerSearchParameters();

            // Country of use and country of purchase are both fixed to one value, whatever the job
            // holds.
            engineSearchParams.CountryOfUse = EUCSConnectorSchema.Country.Spain;//This is a CoU only application
            engineSearchParams.CountryOfPurchase = EUCSConnectorSchema.Country.Spain; //Not currently used but might have product compatibilities in EUCS in the future.

            //Geometry for the supporting and supported members
            SetGeometry(engineSearchParams, connectorGeom);

            //climate class is calculate as the worst case between the supporter (wall) or supported (joist) members
            engineSearchParams.ServiceClass = DetermineSeviceLevel(connectorGeom);

            //product type e.g. standard, filler, extended
            engineSearchParams.HangerType = GetHangerType(connectorGeom);

            //supporting member type
            engineSearchParams.SupportingMem = GetConnectorSupportingMemberType(connectorGeom);

            //supported member type
            engineSearchParams.SupportedMem = GetConnectorSupportedMemberType(connectorGeom);

            // The supporting and supported members are both specified from the same first bearing
            // that the geometry and type helpers use.
            IStructural supporting = connectorGeom.MyBearings[0].ISupporter;
            engineSearchParams.SpecSupportingMem = MemberSpecification(supporting);

            IStructural supported = connectorGeom.MyBearings[0].ISupported;
            engineSearchParams.SpecSupportedMem = MemberSpecification(supported);

            //Fastener type parameter for the hanger search engine.
            engineSearchParams.FastenerType = EUCSConnectorSchema.FastenerType.NailType1;

            //Check load capacity is used to verify the hanger can be seleced against the load reactions.
            engineSearchParams.CheckLoadCapacity = !controlData.ignoreReactions;

            // When reactions are ignored, F1, F2, F3 and LoadDur are not assigned here, and keep
            // whatever HangerSearchParameters holds by default.
            if (engineSearchParams.CheckLoadCapacity)
            {
                //Reaction force data for the hanger search engine.
                SetForces(jobPortal, engineSearchParams, connectorGeom);
            }

            // This has to run after SetGeometry, which already set Slope to the supported slope in
            // degrees. For a sloped supported member, this step replaces that value with the
            // supporter reference edge slope, assigned without any unit conversion.
            IBearing bearing = connectorGeom.MyBearings[0];
            float supportedSlope = bearing.SupportedSlope;
            // Slopes at or below the tolerance keep the degree value from SetGeometry. For those,
            // a zero slope from SetGeometry comes out as 0.
            if (supportedSlope > Units.ToleranceSlope)
            {
                engineSearchParams.Slope = bearing.SupporterEntity.ReferenceEdge.Slope;
            }



            // Tracing runs last, so the trace shows the final values, including the slope override
            // and the forces.
            OutputToTrace(engineSearchParams);

            return engineSearchParams;
        }

        /// <summary>
        /// Outputs to trace.
        /// </summary>
        /// <param name="searchParams">The engine search parameters.</param>
        private static void OutputToTrace(HangerSearchParameters searchParams)
        {
            // No work is done unless tracing is active. Each entry is a "Name = value" string, and
            // the list is handed to the trace under one fixed element name.
            if (DesignTraceBuilder.IsTracingActive)
            {
                XmlRepresentationBuilder builder = new XmlRepresentationBuilder();
                List<string> traceElements = new List<string>();
                // Numbers are formatted with two decimals and a fixed unit label (mm, N or
                // Degrees). The labels assume that SetGeometry and SetForces have already
                // converted the values to those units.
                traceElements.Add("Supporting_Member_Type = " + searchParams.SupportingMem.ToString());
                traceElements.Add("Supporting_Member_Specification = " + GetMemberSpecString(searchParams.SpecSupportingMem));
                traceElements.Add("W1 = " + String.Format("{0:0.00}mm", searchParams.W1));
                traceElements.Add("H1 = " + String.Format("{0:0.00}mm", searchParams.H1));
                traceElements.Add("H3 = " + String.Format("{0:0.00}mm", searchParams.H3));
                traceElements.Add("Supported_Member_Type = " + searchParams.SupportedMem.ToString());
                traceElements.Add("Supported_Member_Specification = " + GetMemberSpecString(searchParams.SpecSupportedMem));
                traceElements.Add("W2 = " + String.Format("{0:0.00}mm", searchParams.W2));
                traceElements.Add("H2 = " + String.Format("{0:0.00}mm", searchParams.H2));
                traceElements.Add("Slope = " + String.Format("{0:0.00} Degrees", searchParams.Slope));
                // SlopeUp and SkewLeft are not set in this class, so the trace shows whatever the
                // parameter object holds. Anything other than true prints as Down or Right.
                traceElements.Add("Slope_Direction = " + ((searchParams.SlopeUp == true) ? "Up" : "Down"));
                traceElements.Add("Skew = " + String.Format("{0:0.00} Degrees", searchParams.Skew));
                traceElements.Add("Skew_Direction = " + ((searchParams.SkewLeft == true) ? "Left" : "Right"));
                traceElements.Add("Product_Type = " + GetName(searchParams.HangerType));
                traceElements.Add("Fastener_Type = " + GetName(searchParams.FastenerType));
                // ServiceClass is "1", "2" or "3" from DetermineSeviceLevel, giving for example
                // "EC5-2". If it is null, only "EC5-" is printed.
                traceElements.Add("Service_Class = EC5-" + searchParams.ServiceClass);
                traceElements.Add("F1 = " + String.Format("{0:0.00} N", searchParams.F1));
                traceElements.Add("F2 = " + String.Format("{0:0.00} N", searchParams.F2));
                traceElements.Add("F3 = " + String.Format("{0:0.00} N", searchParams.F3));
                traceElements.Add("Load_Duration = " + GetName(searchParams.LoadDur));

                // Elements are added only through this call. The XmlRepresentationBuilder created
                // above is not passed to it.
                DesignTraceBuilder.AddTraceElement("DALTATO_EU_Hanger_Search_Parameters", traceElements);
            }
        }

        private static string GetMemberSpecString(EUCSConnectorSchema.MemberSpecification memberSpec)
        {
            // The flags are tested in a fixed order (concrete, I-joist, masonry, wood) and the
            // first one set wins. MemberSpecification sets at most one flag, so when none is set
            // the result is an empty string.
            string specString = string.Empty;

            if (memberSpec.SpecConcreteSpecified)
                specString = GetName(memberSpec.SpecConcrete);
            else if (memberSpec.SpecIJoistSpecified)
                specString = GetName(memberSpec.SpecIJoist);
            else if (memberSpec.SpecMasonrySpecified)
                specString = GetName(memberSpec.SpecMasonry);
            else if (memberSpec.SpecWoodSpecified)
                specString = GetName(memberSpec.SpecWood);

            return specString;
        }



        private static string GetName(Enum memberSpec)
        {
            // Enum.GetName returns the declared name of the value, or null if no member of the
            // enum has that value. String concatenation then prints nothing for it.
            return Enum.GetName(memberSpec.GetType(), memberSpec);
        }

        /// <summary>
        /// Determines the seviceLevel of the connector. This automatically takes the worst condition between the supporter
        /// and supported members.
        /// </summary>
        /// <param name="connectorGeom">A bearing object</param>
        /// <returns>The worse condition between the supporter and supported serviceLevel.</returns>
        private static string DetermineSeviceLevel(IConnectorGeom connectorGeom)
        {
            // The level starts at DryUse, which is the result when neither member exposes a
            // service level.
            Lormenix.Design.ServiceLevel seviceLevel = Lormenix.Design.ServiceLevel.DryUse;
            IStructural supporter = connectorGeom.MyBearings[0].ISupporter;
            IExposesMemberProblemSolid supportingMember = supporter as IExposesMemberProblemSolid;
            IExposesMemberProblemSolid supportedMember = connectorGeom.MyBearings[0].ISupported as IExposesMemberProblemSolid;

            //if the supporter is null, this must be a user defined common wall
            if (supportingMember != null)
            {
                // A supporter without IExposesMemberProblemSolid leaves the level at DryUse before
                // the supported member is compared.
                seviceLevel = supportingMember.ServiceLevel; //service level is assigned to the structural in wall wizard
            }
            // The supported level wins only if it is strictly greater. This relies on the numeric
            // order of the ServiceLevel enum; for example, supporter MoistUse with supported
            // WetUse gives WetUse, so the result is "3".
            if (supportedMember != null && supportedMember.ServiceLevel > seviceLevel)
            {
                seviceLevel = supportedMember.ServiceLevel; //service level is assigned to the structural in wall or truss wizard
            }

            switch (seviceLevel)
            {
                case Lormenix.Design.ServiceLevel.DryUse:
                    return "1";
                case Lormenix.Design.ServiceLevel.MoistUse:
                    return "2";
                case Lormenix.Design.ServiceLevel.WetUse:
                    return "3";
                default:
                    break;
            }

            // Any ServiceLevel other than the three handled above gives null rather than a class
            // number.
            return null;
        }

        /// <summary>
        /// Gets the type of the connector supporting member from the connection designer geometry object.
        /// </summary>
        /// <param name="connectorGeom">The Connection Designer connector geom.</param>
        /// <returns>The connector supporting member type.</returns>
        static EUCSConnectorSchema.ConnectorSupportingMemberType GetConnectorSupportingMemberType(IConnectorGeom connectorGeom)
        {
            // The mapping depends on the structure type and, for some types, on whether the member
            // is I-shaped. Types that are not listed fall to RectangularWoodMember.
            IStructural supporting = connectorGeom.MyBearings[0].ISupporter;
            switch (supporting.StructureType)
            {
                // A truss or behind-wall doubler maps to Truss only when it is I-shaped. Otherwise
                // it is treated as a rectangular wood member.
                case StructuralType.Truss:
                case StructuralType.BehindWalldoublerStructural:
                    if (ConnectorDesignEngineUtilties.IsIShape(supporting))
                        return EUCSConnectorSchema.ConnectorSupportingMemberType.Truss;
                    else
                        return EUCSConnectorSchema.ConnectorSupportingMemberType.RectangularWoodMember;

                // An I-shaped girder or behind-wall post is sent as Joist, not Truss. A solid one
                // is a rectangular wood member.
                case StructuralType.Girder:
                    if (ConnectorDesignEngineUtilties.IsIShape(supporting))
                        return EUCSConnectorSchema.ConnectorSupportingMemberType.Joist;
                    else
                        return EUCSConnectorSchema.ConnectorSupportingMemberType.RectangularWoodMember;
                case StructuralType.BehindWallPostStructural:
                    if (ConnectorDesignEngineUtilties.IsIShape(supporting))
                        return EUCSConnectorSchema.ConnectorSupportingMemberType.Joist;
                    else
                        return EUCSConnectorSchema.ConnectorSupportingMemberType.RectangularWoodMember;
                case StructuralType.CommonWall:
                    return EUCSConnectorSchema.ConnectorSupportingMemberType.RectangularWoodMember;
                case StructuralType.UserDefinedStructural:
                    // A user-defined supporter is a metal member only when the connector product
                    // is a top-flange joist hanger. Every other user-defined supporter is treated
                    // as wood.
                    if (connectorGeom.Properties.ProductType == ConnectorProductType.Top3FlangeJoistHanger)
                    {
                        return EUCSConnectorSchema.ConnectorSupportingMemberType.MetalMember;
                    }
                    else
                        return EUCSConnectorSchema.ConnectorSupportingMemberType.RectangularWoodMember;
                case StructuralType.ColumnStructural:
                    return EUCSConnectorSchema.ConnectorSupportingMemberType.Column;
                default:
                    return EUCSConnectorSchema.ConnectorSupportingMemberType.RectangularWoodMember;
            }
        }

        /// <summary>
        /// Gets the type of the connector supported member from the connection designer geometry object.
        /// </summary>
        /// <param name="connectorGeom">The Connection Designer connector geom.</param>
        /// <returns>The connector supported member type.</returns>
        private static EUCSConnectorSchema.ConnectorSupportedMemberType GetConnectorSupportedMemberType(IConnectorGeom connectorGeom)
        {
            IStructural supported = connectorGeom.MyBearings[0].ISupported;
            // Only four structure types are looked at, and only when the member is I-shaped.
            // Everything else, including columns and common walls, maps to RectangularWoodMember.
            switch (supported.StructureType)
            {
                case StructuralType.Truss:
                case StructuralType.BehindWalldoublerStructural:
                    if (ConnectorDesignEngineUtilties.IsIShape(supported))
                        return EUCSConnectorSchema.ConnectorSupportedMemberType.Joist;
                    else
                        return EUCSConnectorSchema.ConnectorSupportedMemberType.RectangularWoodMember;
                // For the supported side, an I-shaped girder or post maps to DoublerJoist, whereas
                // the same types map to Joist on the supporting side.
                case StructuralType.Girder:
                case StructuralType.BehindWallPostStructural:
                    if (ConnectorDesignEngineUtilties.IsIShape(supported))
                        return EUCSConnectorSchema.ConnectorSupportedMemberType.DoublerJoist;
                    else
                        return EUCSConnectorSchema.ConnectorSupportedMemberType.RectangularWoodMember;
                default:
                    return EUCSConnectorSchema.ConnectorSupportedMemberType.RectangularWoodMember;
            }
        }

        /// <summary>
        /// Sets the forces into the hanger search parameters.
        /// </summary>
        /// <param name="searchParams">The search parameters.</param>
        /// <param name="connectorGeom">The connector geom.</param>
        private static void SetForces(IJobPortalEx jobPortal, HangerSearchParameters searchParams, IConnectorGeom connectorGeom)
        {
            float f1, f2, f3;
            EUCSConnectorSchema.LoadDuration loaddur;
            CalculateForces(jobPortal, connectorGeom, out f1, out f2, out f3, out loaddur);

            // Only a negative f1 survives, as a positive magnitude. For example, -250 becomes 250,
            // and +80 becomes 0.
            f1 = System.Math.Abs(System.Math.Min(f1, 0.0f)); //upwards reactions only
            searchParams.F1 = UnitsFactory.DefaultInstance.InternalToForce(f1, Units.ForceUnits.n);

            // A negative f2 is clamped to 0, so F2 is never negative. F3 is passed through
            // unclamped; CalculateForces always returns 0 for it.
            f2 = System.Math.Max(f2, 0.0f);
            searchParams.F2 = UnitsFactory.DefaultInstance.InternalToForce(f2, Units.ForceUnits.n);
            // All three forces are converted from internal force units to newtons, which matches
            // the "N" label in the trace.
            searchParams.F3 = UnitsFactory.DefaultInstance.InternalToForce(f3, Units.ForceUnits.n);

            searchParams.LoadDur = loaddur;

        }

        private static void CalculateForces(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, out float f1, out float f2, out float f3, out EUCSConnectorSchema.LoadDuration loadDuration)
        {
            var forceCalcs = new BsenConnectorLoadCombinationAssembler();
            // Each returned tuple pairs a combined force with its load duration. The loop below
            // reads entries by parity of their index, so the order of the array matters.
            Tuple<Single, EUCSConnectorSchema.LoadDuration>[] loadCombinations = forceCalcs.CalcLoadCombination(jobPortal, connectorGeom, jobPortal.Job.EngineeringSetup.LoadingStandard);

            // Both extremes start at 0. That means only negative even-indexed forces and positive
            // odd-indexed forces can replace them, and when none qualify both stay 0 and the
            // durations stay at the enum's zero value.
            float maxDownwardsForce = 0f, minUpwardsForce = 0f;
            EUCSConnectorSchema.LoadDuration longestDurationDown = 0, longestDurationUp = 0;
            for (int i = 0; i < loadCombinations.Length; i++)
            {
                // Even indexes feed the most negative value (f1), and odd indexes feed the most
                // positive value (f2).
                bool isComboDownwards = i % 2 == 0; //even entries are net downwards, odd are net upwards
                var loadCombo = loadCombinations[i];
                var force = loadCombo.Item1;
                var duration = loadCombo.Item2;

                // For example, forces [-120, 300, -400, 250] give -400 from index 2 and 300 from
                // index 1. Each duration is taken from the entry that set the extreme.
                if (isComboDownwards && force < minUpwardsForce) //forces are net upwards
                {
                    minUpwardsForce = force;
                    longestDurationUp = duration;
                }
                else if (!isComboDownwards && force > maxDownwardsForce) //forces are net downwards
                {
                    maxDownwardsForce = force;
                    longestDurationDown = duration;
                }
            }

            // f1 is zero or negative and f2 is zero or positive; SetForces then keeps these signs
            // and converts the values.
            f1 = minUpwardsForce;
            f2 = maxDownwardsForce;
            f3 = 0.0f; //lateral forces not supported
            // The downward duration is collected but not returned.
            loadDuration = longestDurationUp; //use upwards force duration code (hook2sst)
        }

        /// <summary>
        /// Gets the type of the hanger.
        /// </summary>
        /// <param name="connectorGeom">The connector geom.</param>
        /// <returns></returns>
        private static EUCSConnectorSchema.ConnectorProductType GetHangerType(IConnectorGeom connectorGeom)
        {
            FlangeOptions flange = connectorGeom.Properties.Flange;
            // Only FillerFlanged maps to Filler. Every other flange option, including any extended
            // style, is sent as Standard.
            switch (flange)
            {
                case FlangeOptions.FillerFlanged:
                    return EUCSConnectorSchema.ConnectorProductType.Filler;
                default:
                    return EUCSConnectorSchema.ConnectorProductType.Standard;
            }
        }

        /// <summary>
        /// Get the specification for the given structural type. Can be either supporting or supported.
        /// </summary>
        /// <param name="structural">a supporting or supported structural object</param>
        /// <returns>The member specifiction for the give structural.</returns>
        private static EUCSConnectorSchema.MemberSpecification MemberSpecification(IStructural structural)
        {
            // All four flags start false. Each branch below sets at most one of them, and a member
            // that matches no branch returns with none set.
            var memberSpecification = new EUCSConnectorSchema.MemberSpecification();
            memberSpecification.SpecWoodSpecified = false;
            memberSpecification.SpecIJoistSpecified = false;
            memberSpecification.SpecMasonrySpecified = false;
            memberSpecification.SpecConcreteSpecified = false;

            // Members with a material are graded from their inventory material: the I-shape test
            // comes first, so an I-joist never reaches the rectangular test. Common walls without
            // a material are handled by the later branches.
            IMaterial iMate = structural.GetMaterial();
            if (iMate != null)
            {
                String species;
                if (IsIShape(iMate.InventoryMaterial, out species))
                {
                    memberSpecification.SpecIJoist = GetIJoistSpecies(species);
                    memberSpecification.SpecIJoistSpecified = true;
                }
                else
                {
                    bool isEwp;
                    // A material that is neither I-shaped nor rectangular leaves every flag false.
                    if (IsRectangular(iMate.InventoryMaterial, out isEwp, out species))
                    {
                        memberSpecification.SpecWood = GetRectangularMatSpecies(isEwp, species);
                        memberSpecification.SpecWoodSpecified = true;
                    }
                }
            }
            else if ((structural is ICommonWallStructural) && ((ICommonWallStructural)structural).IsMasonry)
            {
                // A masonry common wall is graded from its bearing stress, compared in internal
                // pressure units against thresholds converted from N/mm².
                var hangerInfo = structural as IProvideExtraHangerInfo; //masonry commonwalls
                var masonry = memberSpecification.SpecMasonry;
                float stress = hangerInfo.BearingStressOfSupportingStructure;
                // Stress below 3.5 gives Mpa35, from 3.5 up to but not including 7 gives Mpa70,
                // and 7 or more gives Mpa140. For example, 5 N/mm² falls in the middle band,
                // giving Mpa70.
                if (stress < UnitsFactory.DefaultInstance.PressureToInternal(3.5f, Units.PressureUnits.N_mm2)) //0 to 3.5
                {
                    masonry = EUCSConnectorSchema.SpecMasonry.Mpa35;
                }
                else if (stress < UnitsFactory.DefaultInstance.PressureToInternal(7.0f, Units.PressureUnits.N_mm2))//3.5 to 7
                {
                    masonry = EUCSConnectorSchema.SpecMasonry.Mpa70;
                }
                else
                {
                    masonry = EUCSConnectorSchema.SpecMasonry.Mpa140;
                }
                memberSpecification.SpecMasonry = masonry;
                memberSpecification.SpecMasonrySpecified = true;
            }
            else if (structural is ICommonWallStructural)
            {
                var commonWallStructural = structural as ICommonWallStructural; //wood common walls
                // A wood common wall is graded from its very top plate if it has one, and from its
                // top plate otherwise. If both are null, or the plate is not rectangular, no flag
                // is set.
                var vtMatl = commonWallStructural.VeryTopPlateMaterial ?? commonWallStructural.TopPlateMaterial; //one of these will be non-null
                string species;
                bool isEwp;
                if (vtMatl != null && IsRectangular(vtMatl, out isEwp, out species))
                {
                    memberSpecification.SpecWood = GetRectangularMatSpecies(isEwp, species);
                    memberSpecification.SpecWoodSpecified = true;
                }
            }
            // The caller stores this object directly in SpecSupportingMem or SpecSupportedMem, and
            // GetMemberSpecString reads its flags.
            return memberSpecification;
        }

        private static bool IsIShape(IInventoryMaterial mat, out string species)
        {
            // An engineered joist supplies its series as the species. A user-defined I-shape
            // counts as I-shaped but leaves species null, so GetIJoistSpecies gives
            // OtherSpeciesShapes for it.
            bool isIJoist = false;
            species = null;
            IInventoryJoistEWP joist = mat as IInventoryJoistEWP;
            if (joist != null)
            {
                isIJoist = true;
                species = joist.Series;
            }

            // This check does not clear a species already set by the joist check above.
            IInventoryUserDefinedIShapeMaterial uIshape = mat as IInventoryUserDefinedIShapeMaterial;
            if (uIshape != null)
            {
                isIJoist = true;
            }

            return isIJoist;
        }

        private static bool IsRectangular(IInventoryMaterial mat, out bool isEwp, out string species)
        {
            // Sawn lumber supplies its short species name, and a rectangular EWP supplies its
            // series and sets isEwp. A user-defined rectangle counts as rectangular with a null
            // species, which later grades as C16.
            bool isRectangular = false;
            isEwp = false;
            species = null;
            IInventoryDimensionLumber sawn = mat as IInventoryDimensionLumber;
            if (sawn != null)
            {
                isRectangular = true;
                species = sawn.SpeciesShort;
            }
            IInventoryRectangularEWP ewp = mat as IInventoryRectangularEWP;
            // Joist EWPs are excluded here, so an I-joist is never graded as rectangular wood even
            // if this method is called with one.
            if (ewp != null && !(ewp is IInventoryJoistEWP))
            {
                isRectangular = true;
                isEwp = true;
                species = ewp.Series;
            }

            // For a material that is both EWP and user-defined, the EWP species and flag set above
            // are kept.
            IInventoryUserDefinedRectangleMaterial userDef = mat as IInventoryUserDefinedRectangleMaterial;
            if (userDef != null)
            {
                isRectangular = true;
            }

            return isRectangular;
        }

        private static EUCSConnectorSchema.SpecIJoist GetIJoistSpecies(string species)
        {
            // The match is case-insensitive and looks for the letters bci, optional spaces, then
            // either four digits or two digits followed directly by s.
            if (!string.IsNullOrEmpty(species))
            {
                // The four-digit pattern is tested first. A two-digit match requires the s right
                // after the second digit, so a four-digit series does not fall through to it.
                if (Regex.IsMatch(species, @"bci *\d\d\d\ds", RegexOptions.IgnoreCase))
                    return EUCSConnectorSchema.SpecIJoist.BciS;
                else if (Regex.IsMatch(species, @"bci *\d\ds", RegexOptions.IgnoreCase))
                    return EUCSConnectorSchema.SpecIJoist.BciSxiv;
            }
            // A null or empty series, or a series that matches neither pattern, gives
            // OtherSpeciesShapes.
            return EUCSConnectorSchema.SpecIJoist.OtherSpeciesShapes;
        }

        private static EUCSConnectorSchema.SpecWood GetRectangularMatSpecies(bool isEwp, string species)
        {
            // The species text is searched case-insensitively for each grade in the order listed,
            // and the first grade found wins. For example, "Pine c24" gives C24.
            if (!string.IsNullOrEmpty(species))
            {
                // Plain C grades are tried before glulam grades, and LVL is tried last, so text
                // containing several grades returns the earliest one in this list.
                if (species.IndexOf("C16", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.C16;
                else if (species.IndexOf("C18", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.C18;
                else if (species.IndexOf("C24", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.C24;
                else if (species.IndexOf("C27", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.C27;
                else if (species.IndexOf("C30", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.C30;
                else if (species.IndexOf("GL24c", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.GL24c;
                else if (species.IndexOf("GL24h", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.GL24h;
                else if (species.IndexOf("GL28c", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.GL28c;
                else if (species.IndexOf("GL28h", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.GL28h;
                else if (species.IndexOf("GL32c", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.GL32c;
                else if (species.IndexOf("GL32h", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.GL32h;
                else if (species.IndexOf("GL36c", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.GL36c;
                else if (species.IndexOf("GL36h", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.GL36h;
                else if (species.IndexOf("LVL", StringComparison.InvariantCultureIgnoreCase) != -1)
                    return EUCSConnectorSchema.SpecWood.MicroLVL;
                else if (isEwp)
                    return EUCSConnectorSchema.SpecWood.MicroLVL;
            }
            // Null, empty or unrecognised species text gives C16 for sawn or user-defined members.
            // An unrecognised EWP gives MicroLVL instead, through the isEwp branch above.
            return EUCSConnectorSchema.SpecWood.C16;
        }

        /// <summary>
        /// Sets the geometry.
        /// </summary>
        /// <param name="searchParams">The search parameters.</param>
        /// <param name="connectorGeom">The connector geom.</param>
        private static void SetGeometry(HangerSearchParameters searchParams, IConnectorGeom connectorGeom)
        {
            // This is 999 mm expressed in internal units. H1 below is capped at the same 999 mm in
            // output units.
            float maxStructureHeight = UnitsFactory.DefaultInstance.DistanceToInternal(999f, Units.LengthUnits.MM);
            IBearing bearing = connectorGeom.MyBearings[0];

            // W1, IN:mm
            float width1, height1;
            // The supporter's width and height are computed with its ply count. Widths and heights
            // are converted from internal units to millimetres.
            ConnectorDesignEngineUtilties.GetStructrualGeometry(bearing.ISupporter, bearing.SupporterPlyCount, false, out width1, out height1);
            searchParams.W1 = UnitsFactory.DefaultInstance.InternalToDistance(width1, Units.LengthUnits.MM);

            // H1, IN:mm
            searchParams.H1 = Math.Min(UnitsFactory.DefaultInstance.InternalToDistance(height1, Units.LengthUnits.MM), 999f);

            // W2, IN:mm
            float width2, height2;
            // The supported member is also measured with the supporter's ply count, not a separate
            // count for the supported member.
            ConnectorDesignEngineUtilties.GetStructrualGeometry(bearing.ISupported, bearing.SupporterPlyCount, false, out width2, out height2);
            searchParams.W2 = UnitsFactory.DefaultInstance.InternalToDistance(width2, Units.LengthUnits.MM);

            // H2, IN:mm
            searchParams.H2 = UnitsFactory.DefaultInstance.InternalToDistance(height2, Units.LengthUnits.MM);

            // H3, IN:mm
            float heightToNailOn = bearing.ISupported.BottomHeight - bearing.ISupporter.BottomHeight;
            // When the supporter is taller than 999 mm, H3 is reduced by the same excess that was
            // trimmed from H1. For example, a 1200 mm supporter with bottoms 400 mm apart gives
            // 400 - 201 = 199 mm.
            if (height1 > maxStructureHeight)
            {
                float amtStructureExceedsMaxHeight = height1 - maxStructureHeight;
                heightToNailOn -= amtStructureExceedsMaxHeight;
            }
            // Any height below the distance tolerance, negative values included, is clamped to 0,
            // so H3 is never negative.
            if (heightToNailOn < Units.ToleranceDistance)
            {
                heightToNailOn = 0f;
            }
            // Skew and slope are converted from internal angles to degrees. The slope set here can
            // be replaced afterwards by CreateEngineSearchParamaters.
            searchParams.H3 = UnitsFactory.DefaultInstance.InternalToDistance(heightToNailOn, Units.LengthUnits.MM);

            // Skew, IN:degrees
            searchParams.Skew = UnitsFactory.DefaultInstance.InternalToAngle(connectorGeom.SkewAngle, Units.AngleUnits.Degrees);

            // Slope, IN:degrees
            searchParams.Slope = UnitsFactory.DefaultInstance.InternalToAngle(bearing.SupportedSlope, Units.AngleUnits.Degrees);
        }
    }
}
