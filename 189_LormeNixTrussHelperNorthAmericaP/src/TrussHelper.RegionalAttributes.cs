/*
 * Builds a flat list of named attributes that describe one truss for North American building
 * codes: a birdsmouth count, occupancy, wind and snow settings, and per-bearing reaction and width
 * data. Bearing reactions come first from the analysis model through GetReactionInfo. When that
 * yields nothing, they are parsed from stored production reaction strings in the design data and
 * matched to each bearing by an X window and a Y tolerance. Attribute names carry the bearing
 * index and a match index, for example "BearingReference0-1". SupportDsnLoadCase separately
 * decides whether a load case is usable under a wind standard, and rejects wind uplift subsets
 * only for one listed group of standards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using LormeNix.BuildingCode;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.Utilities.Deserialize;

using LormeNix.Defaults;
using LormeNix.Bearings;
using LormeNix.Loading;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.DesignData;
using LormeNix.Pieces;
using LormeNix.Truss;
using LoadSubSet = LormeNix.Loading.LoadSubSetEnum;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public partial class TrussHelper : AlmedexTrussHelpers
    {
        /// <summary>
        /// Attributes are appended in a fixed order: general and code settings first, then each
        /// bearing in trussObj.Bearings order, with its reaction triples followed by its width,
        /// location and symbol entries. The direct cast to Truss throws InvalidCastException if the
        /// ITruss is some other implementation.
        /// </summary>
        public override IList<IEntityItemAttribute> GetRegionalTrussAttributes(LormeNix.TrussBase.ITruss truss)
        {
            IList<IEntityItemAttribute> attrList = new List<IEntityItemAttribute>();

            LormeNix.Truss.Truss trussObj = (LormeNix.Truss.Truss)truss;

            // Mono trusses get no BirdsmouthQty attribute at all; it is not emitted as zero.
            if (truss.Defaults.TrussApplicationType != TrussApplicationType.MonoTruss)
            {
                attrList.Add(new EntityItemAttribute<int>("BirdsmouthQty", GetNumberOfBirdsmouths(truss)));
            }
                 
            // This one pressure unit is reused for the wind dead loads and the ground snow load
            // further down.
            ExternalUnit<LormeNix.Foundation.Units.PressureMeasurementUnit> pressureUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<PressureMeasurementUnit>("Default");

            // When the settings are not INABuildingCodeSettings, every code and loading attribute
            // is skipped, but the bearing attributes below are still produced.
            INABuildingCodeSettings buildingCodeSettings = truss.Defaults.BuildingCodeSettings as INABuildingCodeSettings;
            if (buildingCodeSettings != null)
            {
                // The resource key is the prefix plus the enum value's name from string
                // concatenation, so each enum value needs a matching resource entry.
                string s = GlobalResources.GetString("OccupancyCategory_" + buildingCodeSettings.OccupancyCategory);
                attrList.Add(new EntityItemAttribute<string>("OccupancyCategory", s));
                attrList.Add(new EntityItemAttribute<string>("BuildingCode", buildingCodeSettings.BuildingCodeTitle));

                // Wind and snow exposure attributes need CountryLoadingOptions; other option types
                // skip this block silently.
                CountryLoadingOptions countryLoadingOptions = buildingCodeSettings.LoadingOptions as CountryLoadingOptions;

                if (countryLoadingOptions != null)
                {
                    attrList.Add(new EntityItemAttribute<bool>("ApplyWindLoad", countryLoadingOptions.ExposedToWind));
                    AddAttributeInExternalUnits(attrList, pressureUnit, "WindMaxTCDeadLoad", countryLoadingOptions.WindMaxTopDead);
                    AddAttributeInExternalUnits(attrList, pressureUnit, "WindMaxBCDeadLoad", countryLoadingOptions.WindMaxBotDead);                    

                    string exposureCategory = GlobalResources.GetString("SnowTerrainExposureCategory_" + countryLoadingOptions.SnowTerrainExposureCategory);
                    attrList.Add(new EntityItemAttribute<string>("SnowRoofExposureCategory", exposureCategory));
               }

                if (buildingCodeSettings.LoadingStandard != null)
                {
                    INALoadingStandardSettings loadingStandardSettings = buildingCodeSettings.LoadingStandard;
                    // The ground snow load is published under the TopChordSnowLoad name.
                    AddAttributeInExternalUnits(attrList, pressureUnit, "TopChordSnowLoad", loadingStandardSettings.GroundSnowLoad);
                    attrList.Add(new EntityItemAttribute<bool>("ApplySnowLoad", loadingStandardSettings.IsSnowLoadingEnabled));
                    string snowDesignMethod = GlobalResources.GetString("LoadingStandardType_" + loadingStandardSettings.LoadingStandardType);
                    attrList.Add(new EntityItemAttribute<string>("SnowDesignMethod", snowDesignMethod));
                    string snowThermalFactor = GlobalResources.GetString("ThermalFactor_" + loadingStandardSettings.ThermalFactor);
                    attrList.Add(new EntityItemAttribute<string>("SnowThermalFactor", snowThermalFactor));
                    string windOccupancyCategory = GlobalResources.GetString("ImportanceFactor_" + loadingStandardSettings.ImportanceFactor);
                    attrList.Add(new EntityItemAttribute<string>("WindOccupancyCategory", windOccupancyCategory));
                    string windExposureCategory = GlobalResources.GetString("ExposureCategory_" + loadingStandardSettings.ExposureCategory);
                    attrList.Add(new EntityItemAttribute<string>("WindExposureCategory", windExposureCategory));
                    // Wind speed uses the "Medium" speed unit rather than the "Default" unit used
                    // for pressures and lengths.
                    ExternalUnit<LormeNix.Foundation.Units.SpeedMeasurementUnit> windSpeedUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<SpeedMeasurementUnit>("Medium");
                    AddAttributeInExternalUnits(attrList, windSpeedUnit, "WindVelocity", loadingStandardSettings.WindVelocity);

                    // Roof live load and wind design method are only reported for ASCE loading
                    // standards.
                    ASCELoadingStandardSettings aSCELoadingStandardSettings = buildingCodeSettings.LoadingStandard as ASCELoadingStandardSettings;
                    if (aSCELoadingStandardSettings != null)
                    {
                        attrList.Add(new EntityItemAttribute<bool>("ApplyRoofLiveLoad", aSCELoadingStandardSettings.IsConstructionLoadingEnabled));
                        string windDesignMethod = GlobalResources.GetString("WindLoadingStandardType_" + aSCELoadingStandardSettings.WindLoadingStandardType);
                        attrList.Add(new EntityItemAttribute<string>("WindDesignMethod", windDesignMethod));
                    }
                }
            }

            // Filled from the analysis model; an empty list after the call switches the bearing
            // section to the stored-data path.
            List<BearingReactionInfo> bearingReactionInfoList = new List<BearingReactionInfo>();
            GetReactionInfo(trussObj, bearingReactionInfoList);
            // One-element placeholders keep these arrays assigned on the analysis-model path; the
            // stored-data path replaces them with arrays of nSetQty length.
            float[] maxVerticalReaction = new float[1];
            float[] minVerticalReaction = new float[1];
            string[] bearingJntNumber = new string[1];
            float[] bearingPointX = new float[1];
            float[] bearingPointY = new float[1];
            bool useDataFromDB = false;            
            int loadCaseQty;
            int nBearing = 0;
            int nSetQty = 0;

            if (bearingReactionInfoList.Count == 0)
            {
                useDataFromDB = true;
                TrussDesignData designData = trussObj.DesignDataBuilder;
                char[] splitter = { ' ' };
                string[] strValues;
                // With null LoadCases the block loop never runs, nSetQty stays 0 and no stored
                // reactions are read.
                int nLoadCase = (trussObj.LoadCases != null) ? trussObj.LoadCases.Count : 0;
                // The as-cast gives null if the stored info is not a List<string>, which is
                // treated like having no data.
                List<string> productionReactionInfo = (designData != null) ? designData.ProductionTrussReactionInfo as List<string> : null;
                List<string> JntReactionsKN = new List<string>();
                int nStride = 0;

                if (productionReactionInfo != null && productionReactionInfo.Count > 0)
                {
                    //reading the splitted values from the data base
                    int nStartIndex = 0;
                    for (loadCaseQty = 0; loadCaseQty < nLoadCase; loadCaseQty++)
                    {
                        // Stops reading once the headers run past the list, so fewer stored blocks
                        // than load cases is tolerated.
                        if (nStartIndex < productionReactionInfo.Count)
                        {
                            strValues = productionReactionInfo[nStartIndex].Split(splitter);
                            // nSetQty is overwritten by each block, so the last block read decides
                            // the array sizes below. Convert.ToInt16 throws FormatException on a
                            // non-numeric count.
                            nSetQty = Convert.ToInt16(strValues[0].Trim());
                            // A missing token 7 parses "0"; a failed parse also leaves nStride at
                            // 0, and both fall back to a stride of 1.
                            Int32.TryParse((strValues.Length > 7) ? strValues[7].Trim() : "0", out nStride);
                            if (nStride == 0)    //Non-Chunked Info // Newly filed truss will not have this info in DB.
                            {
                                nStride = 1;
                            }
                            for (int m = 0; m < nSetQty; m++)
                            {
                                JntReactionsKN.Add(productionReactionInfo[nStartIndex + m * nStride + 1]);
                            }
                            nStartIndex += (nSetQty * nStride) + 1;
                        }
                    }
                }

                // With nSetQty 0 these arrays are empty and no reaction attributes are emitted for
                // any bearing.
                maxVerticalReaction = new float[nSetQty];
                minVerticalReaction = new float[nSetQty];
                bearingJntNumber = new string[nSetQty];
                bearingPointX = new float[nSetQty];
                bearingPointY = new float[nSetQty];
  
                for (int i = 0; i < nSetQty; i++)
                {
                    // Sentinel values make the first parsed reaction set both max and min; a slot
                    // with no parsed line keeps float.MinValue and float.MaxValue.
                    maxVerticalReaction[i] = float.MinValue;
                    minVerticalReaction[i] = float.MaxValue;
                    bearingJntNumber[i] = "";
                    bearingPointX[i] = 0;
                    bearingPointY[i] = 0;
                }

                //parsing the reactions. Each case looks like Jnt.No,reaction,BearingNo,xCoord,yCoord
                if (JntReactionsKN.Count > 0 && nSetQty > 0)
                {
                    // JntReactionsKN holds one group of nSetQty lines per load case, and slot n is
                    // the same reaction point in every group, so max and min accumulate across
                    // load cases. Integer division drops a trailing partial group.
                    for (int m = 0; m < JntReactionsKN.Count / nSetQty; m++)
                    {
                        for (int n = 0; n < nSetQty; n++)
                        {
                            strValues = JntReactionsKN[m * nSetQty + n].Split(splitter, StringSplitOptions.RemoveEmptyEntries);
                            if (strValues.Length != 0)
                            {
                                float jntReaction = (float)Convert.ToDouble(strValues[1].Trim());
                                if (maxVerticalReaction[n] < jntReaction)
                                {
                                    maxVerticalReaction[n] = jntReaction;
                                }
                                if (minVerticalReaction[n] > jntReaction)
                                {
                                    minVerticalReaction[n] = jntReaction;
                                }
                                // Token 2 is stored as the reference, and it and the coordinates
                                // are overwritten by each load case, so the last group wins.
                                bearingJntNumber[n] = strValues[2].Trim();
                                bearingPointX[n] = (float)Convert.ToDouble(strValues[3].Trim());
                                bearingPointY[n] = (float)Convert.ToDouble(strValues[4].Trim());
                            }
                        }
                    }
                }
            }

            // nCount is the bearing's position in trussObj.Bearings and forms the first index in
            // every per-bearing attribute name.
            int nCount = 0;

            // Cantilever distances widen the heel and tail matching windows below.
            float hCantileverDist = (float)(truss.Defaults.Basics.LeftEnd.Cantilever);
            float tCantileverDist = (float)(truss.Defaults.Basics.RightEnd.Cantilever);

            nBearing = trussObj.Bearings.Count;
            ExternalUnit<LormeNix.Foundation.Units.LengthMeasurementUnit> lengthUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Default");
            // For each bearing, min and max define the window [Point.X - min, Point.X + max] used
            // to match stored reaction points, and bearingX is the location reported for it.
            for (int nSupport = 0; nSupport < nBearing; nSupport++)
            {
                LormeNix.Bearings.Bearing bearing = (LormeNix.Bearings.Bearing)trussObj.Bearings[nSupport];
                int nIndex = 0;
                float min;
                float max;
                float bearingX;
                // Example heel window: Size 3.5, no cantilever, plain symbol gives min 1.5 and max
                // 5.0, so X-1.5 to X+5.0, and bearingX = X + 1.75. Butt diamond symbols whose
                // contact length is within a sixteenth inch of 1.5 extend max by 3.5 instead of
                // 1.5.
                if (bearing.Location == BearingLocation.HeelJoint)
                {
                    min = 1.5f + hCantileverDist;
                    if (bearing.SymbolType == BearingSymbol.SelleRoButtDiamondSymbol || bearing.SymbolType == BearingSymbol.SelleRoTrussButtDiamondSymbol)
                    {
                        if (Tolerance.IsNearEqual(bearing.ContactLength, 1.5, Tolerance.SixteenthInch))
                        {
                            max = bearing.Size + 3.5f;
                        }
                        else
                        {
                            max = bearing.Size + 1.5f;
                        }
                    }
                    else
                    {
                        max = bearing.Size + 1.5f;
                    }
                    max += hCantileverDist;

                    bearingX = bearing.Point.X + bearing.Size / 2;
                }
                else if (bearing.Location != BearingLocation.TailJoint)
                {
                    // Interior bearings get a symmetric window; Size 5.5 gives 3.5 on each side.
                    min = max = bearing.Size / 2 + 0.75f;     
                    bearingX = bearing.Point.X;
                }
                else
                {
                    // The tail mirrors the heel: the wide side of the window extends left, and
                    // bearingX moves half the size left of the point.
                    if (bearing.SymbolType == BearingSymbol.SelleRoButtDiamondSymbol || bearing.SymbolType == BearingSymbol.SelleRoTrussButtDiamondSymbol)
                    {
                        if (Tolerance.IsNearEqual(bearing.ContactLength, 1.5, Tolerance.SixteenthInch))
                        {
                            min = bearing.Size + 3.5f;
                        }
                        else
                        {
                            min = bearing.Size + 1.5f;
                        }
                    }
                    else
                    {
                        min = bearing.Size + 1.5f;
                    }
                    min += tCantileverDist;
                    max = 1.5f + tCantileverDist;
                    bearingX = bearing.Point.X - bearing.Size / 2;
                }
                if (useDataFromDB)
                {
                    //The bearing can be blurry with the web members so get the bearing range from bearing width.
                    for (int m = 0; m < nSetQty; m++)
                    {
                        // The Y tolerance is at least 6 and grows to the bearing's SizeY when that
                        // is larger.
                        float rangeY = 6.0f;
                        if (bearing.SizeY > 6.0f)
                        {
                            rangeY = bearing.SizeY;
                        }
                        //Bearings in Monoplane trusses are generally larger than the regular plane trusses. So we exclude the monoplane trusses.
                        if (!bearing.IsATopChordBearing && truss.Defaults.TrussApplicationType != TrussApplicationType.MonoTruss)
                        {
                            // Only for bottom-chord bearings on non-mono trusses, a point inside
                            // the X window but outside the Y tolerance gets a second chance via a
                            // widened tolerance.
                            if (bearingPointX[m] >= bearing.Point.X - min && bearingPointX[m] <= bearing.Point.X + max && !Tolerance.IsNearEqual(bearing.Point.Y, bearingPointY[m], rangeY))
                            {
                                LormeNix.Pieces.Member EV1 = TrussHelperMemberUtils.GetMember(trussObj, "EV1");
                                LormeNix.Pieces.Member EV2 = TrussHelperMemberUtils.GetMember(trussObj, "EV2");
                                LormeNix.Pieces.Member HW1 = TrussHelperMemberUtils.GetMember(trussObj, "HW1");
                                LormeNix.Pieces.Member HW2 = TrussHelperMemberUtils.GetMember(trussObj, "HW2");

                                Point2D min2D, max2D;
                                // The span limits start from the extents returned here.
                                TrussHelperMemberUtils.GetMinMax(trussObj, true, true, out min2D, out max2D);

                                // minX and maxX trim those extents by the overhang lengths and end
                                // stub distances at each end.
                                float minX = min2D.X + trussObj.Defaults.Basics.LeftEnd.Overhang.OverhangLength + trussObj.Modifications.StubData.EndStubLeft.Distance;
                                float maxX = max2D.X - trussObj.Defaults.Basics.RightEnd.Overhang.OverhangLength - trussObj.Modifications.StubData.EndStubRight.Distance;

                                // At the left end, with EV1 or HW1 present, a tolerance smaller
                                // than the heel height, and bearingX within Size of minX, the
                                // tolerance becomes heel height plus 1.5. The right end repeats
                                // this with EV2, HW2 and maxX.
                                if (((EV1 != null && EV1.Exist) || (HW1 != null && HW1.Exist)) && rangeY < trussObj.Defaults.Basics.LeftEnd.HeelHeight && Tolerance.IsNearEqual(bearingX, minX, bearing.Size))
                                {
                                    //Handling the warped chord
                                    rangeY = trussObj.Defaults.Basics.LeftEnd.HeelHeight + 1.5f;
                                }
                                else if ((EV2 != null && EV2.Exist || HW2 != null && HW2.Exist) && rangeY < trussObj.Defaults.Basics.RightEnd.HeelHeight && Tolerance.IsNearEqual(bearingX, maxX, bearing.Size))
                                {
                                    //Handling the warped chord
                                    rangeY = trussObj.Defaults.Basics.RightEnd.HeelHeight + 1.5f;
                                }
                            }
                        }

                        // Windows of neighbouring bearings can overlap, so one stored point may be
                        // reported under more than one bearing; nIndex counts this bearing's
                        // matches.
                        if (bearingPointX[m] >= bearing.Point.X - min && bearingPointX[m] <= bearing.Point.X + max)
                        {
                            //Since the bearings are stacked together, we use reaction latitude as well.
                            if (Tolerance.IsNearEqual(bearing.Point.Y, bearingPointY[m], rangeY))
                            {
                                // This path stores reactions as float attributes, while the
                                // analysis-model path stores them as strings.
                                attrList.Add(new EntityItemAttribute<string>("BearingReference" + nCount.ToString() + "-" + nIndex.ToString(), bearingJntNumber[m]));
                                attrList.Add(new EntityItemAttribute<float>("MaximumVerticalReaction" + nCount.ToString() + "-" + nIndex.ToString(), maxVerticalReaction[m]));
                                attrList.Add(new EntityItemAttribute<float>("MinimumVerticalReaction" + nCount.ToString() + "-" + nIndex.ToString(), minVerticalReaction[m]));
                                nIndex++;
                            }
                        }
                    }
                }
                else
                {
                    // Every list entry whose bearing has this BearingID yields one triple, so a
                    // bearing can get several indexed entries.
                    for (int m = 0; m < bearingReactionInfoList.Count; m++)
                    {
                        BearingReactionInfo bearingInfo = (BearingReactionInfo)bearingReactionInfoList[m];
                        if (bearing.BearingID == bearingInfo.bearing.BearingID)
                        {
                            // Values are stored through ToString, so their text follows the
                            // current culture.
                            attrList.Add(new EntityItemAttribute<string>("BearingReference" + nCount.ToString() + "-" + nIndex.ToString(), bearingInfo.bearingJntNumber.ToString()));
                            attrList.Add(new EntityItemAttribute<string>("MaximumVerticalReaction" + nCount.ToString() + "-" + nIndex.ToString(), bearingInfo.maxVerticalReaction.ToString()));
                            attrList.Add(new EntityItemAttribute<string>("MinimumVerticalReaction" + nCount.ToString() + "-" + nIndex.ToString(), bearingInfo.minVerticalReaction.ToString()));
                            nIndex++;
                        }
                    }
                }
                // These size and location attributes are emitted for every bearing, whether or not
                // any reaction matched it.
                AddAttributeInExternalUnits(attrList, lengthUnit, "InputBearingWidth" + nCount.ToString(), bearing.Size);
                // Reports the larger of the two required sizes.
                AddAttributeInExternalUnits(attrList, lengthUnit, "MinimumBearingWidth" + nCount.ToString(), Math.Max(bearing.RequiredSize, bearing.RequiredSizeOnGeometry));
                // At heel and tail this is shifted half the bearing size off the bearing point;
                // elsewhere it is the point itself.
                AddAttributeInExternalUnits(attrList, lengthUnit, "BearingLocationX" + nCount.ToString(), bearingX);
                AddAttributeInExternalUnits(attrList, lengthUnit, "BearingLocationY" + nCount.ToString(), bearing.Point.Y);
                attrList.Add(new EntityItemAttribute<string>("SupportEntity" + nCount.ToString(), SymbolyTypeToString(bearing.SymbolType)));

                nCount++;
            }
            return attrList;
        }

        /// <summary>
        /// A null AnalysisModel or LoadCases ends the loops immediately and leaves the list empty,
        /// which triggers the stored-data path above. For each bearing joint the Y-direction joint
        /// reaction is computed once, then passed to GetBearingReactionInfo for every load case
        /// index.
        /// </summary>
        private void GetReactionInfo(LormeNix.Truss.Truss pTrussObj, List<BearingReactionInfo> bearingReactionInfoList)
        {
            for (int jntNo = 0; pTrussObj.AnalysisModel != null && jntNo < pTrussObj.AnalysisModel.joints.Count; jntNo++)
            {
                EngrJoint currentJoint = pTrussObj.AnalysisModel.joints[jntNo];
                if (currentJoint.iType.IsBearing)
                {
                    EngrJoint SumReaction = JntReactions(pTrussObj.AnalysisModel, currentJoint, AnalysisDirection.YDir);
                    for (int loadCaseQty = 0; pTrussObj.LoadCases != null && loadCaseQty < pTrussObj.LoadCases.Count; loadCaseQty++)
                    {
                        GetBearingReactionInfo(pTrussObj, currentJoint, SumReaction, loadCaseQty, bearingReactionInfoList);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when the load case has wind, the standard is in the third case group,
        /// and the case carries the WindUplift or WindUpliftMiwind subset. The first two groups and
        /// any unlisted standard all return true.
        /// </summary>
        public bool SupportDsnLoadCase(WindLoadingStandardType windLoadingStandardType, LormeNix.Loading.LoadCase loadCase)
        {
            if (loadCase == null || !loadCase.HasWind)
            {
                return true;
            }

            switch (windLoadingStandardType)
            {
                case WindLoadingStandardType.UserDefine:
                case WindLoadingStandardType.NDS91_ASD:
                case WindLoadingStandardType.DirectionalFactors_UserDefine:
                case WindLoadingStandardType.AS_NZS_1170_0_2002:
                case WindLoadingStandardType.ASCE_TF79_78:
                case WindLoadingStandardType.ASCE_TF102_96:
                case WindLoadingStandardType.NZS_3603_1993:
                case WindLoadingStandardType.Lumber_Tables_2001:
                case WindLoadingStandardType.B2447_95:
                case WindLoadingStandardType.ASCE_TF89_96_All_Heights:
                case WindLoadingStandardType.ASCE_TF66_96:
                case WindLoadingStandardType.ASCE_TF172_08:
                case WindLoadingStandardType.ASCE7_10_Load_Combinations:
                case WindLoadingStandardType.ASCE7_10_Directional_Procedure:
                    return true;

                case WindLoadingStandardType.AS_NZS_1170_0_2006:
                case WindLoadingStandardType.ASCE_7_93:
                case WindLoadingStandardType.AS_NZS_1170_0_2006_Calibration:
                case WindLoadingStandardType.NDS91_LRFD:
                case WindLoadingStandardType.ASCE_7_95:
                case WindLoadingStandardType.ASCE_7_98:
                case WindLoadingStandardType.ASCE_TF2_90:
                case WindLoadingStandardType.NZS_3603_1993_Calibration:
                case WindLoadingStandardType.B95_CalibrationToAS_NZS_1170_0_2002:
                case WindLoadingStandardType.NDS05:
                case WindLoadingStandardType.ASCE7_10:
                case WindLoadingStandardType.FAA_2014:
                case WindLoadingStandardType.NDS12:
                case WindLoadingStandardType.NDS12_LRFD:
                case WindLoadingStandardType.ASCE7_16:
                case WindLoadingStandardType.NDS15:
                case WindLoadingStandardType.NDS15_LRFD:
                    return true;

                case WindLoadingStandardType.ASCE_7_02:
                case WindLoadingStandardType.ASCE_7_05:
                case WindLoadingStandardType.ASCE_7_10_Calibration:
                case WindLoadingStandardType.AS_NZS_1170_0_2006_Wellington:
                case WindLoadingStandardType.NDS18:
                case WindLoadingStandardType.NDS18_LRFD:
                case WindLoadingStandardType.NDS12_CPH:
                case WindLoadingStandardType.NDS15_CPH:
                case WindLoadingStandardType.NDS18_CPH:
                case WindLoadingStandardType.IBC_2021:
                case WindLoadingStandardType.NDS21:
                case WindLoadingStandardType.NDS21_LRFD:
                case WindLoadingStandardType.NDS21_CPH:
                {
                    // Without either uplift subset, the break falls through to the final true.
                    if(loadCase.HasLoadSubSet(LoadSubSet.WindUplift) || loadCase.HasLoadSubSet(LoadSubSet.WindUpliftMiwind))
                    {
                        return false;
                    }
                    break;
                }
            }
            return true;
        }
    }
}
