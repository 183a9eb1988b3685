namespace LormeNix.BuildingCode.NorthAmerica.Resources
{
    internal partial class Resources
    {
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundNorthEast_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundNorthEast_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundNorthWest
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundNorthWest", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundNorthWest_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundNorthWest_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouth
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouth", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouth_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouth_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouthEast
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouthEast", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouthEast_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouthEast_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouthWest
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouthWest", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouthWest_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundSouthWest_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundWest
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundWest", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundWest_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfGroundWest_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfPodium
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfPodium", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfPodium_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HeightOfPodium_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HorizontalIrregularities
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HorizontalIrregularities", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HorizontalIrregularities_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__HorizontalIrregularities_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IBCBCLL
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IBCBCLL", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IBCBCLL_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IBCBCLL_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IBCFollowCode
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IBCFollowCode", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IBCFollowCode_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IBCFollowCode_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist16and18PosiWebs
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist16and18PosiWebs", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist16and18PosiWebs_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist16and18PosiWebs_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist16and18WoodWebs
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist16and18WoodWebs", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist16and18WoodWebs_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist16and18WoodWebs_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist30PosiWebs
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist30PosiWebs", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist30PosiWebs_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist30PosiWebs_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist30WoodWebs
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist30WoodWebs", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist30WoodWebs_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IJoist30WoodWebs_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__InternalWindPressure
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__InternalWindPressure", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__InternalWindPressure_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__InternalWindPressure_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IntWindPressure
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IntWindPressure", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IntWindPressure_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IntWindPressure_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsACLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsACLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsACLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsACLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsConstructionLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsConstructionLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsConstructionLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsConstructionLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsExposedtoWind
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsExposedtoWind", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsExposedtoWind_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsExposedtoWind_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsExposedtoWindPart4
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsExposedtoWindPart4", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsExposedtoWindPart4_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsExposedtoWindPart4_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePartialSnow
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePartialSnow", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePartialSnow_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePartialSnow_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePartialSnowPart4
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePartialSnowPart4", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePartialSnowPart4_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePartialSnowPart4_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePatternSnow
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePatternSnow", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePatternSnow_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsGeneratePatternSnow_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsMovingOfficeLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsMovingOfficeLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsMovingOfficeLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsMovingOfficeLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsPiggyBackTruss
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsPiggyBackTruss", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsPiggyBackTruss_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsPiggyBackTruss_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSlipperyRoof
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSlipperyRoof", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSlipperyRoof_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSlipperyRoof_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSlipperyRoofPart4
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSlipperyRoofPart4", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSlipperyRoofPart4_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSlipperyRoofPart4_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSnowLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSnowLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSnowLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSnowLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSprinklerLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSprinklerLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSprinklerLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsSprinklerLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsTornadoLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsTornadoLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsTornadoLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsTornadoLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsUnbalancedLiveLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsUnbalancedLiveLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsUnbalancedLiveLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsUnbalancedLiveLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsWindLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsWindLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsWindLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsWindLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsWindsweptArea
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsWindsweptArea", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsWindsweptArea_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__IsWindsweptArea_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__KentTrimEnd
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__KentTrimEnd", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__KentTrimEnd_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__KentTrimEnd_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALFollowCode
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALFollowCode", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALFollowCode_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALFollowCode_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALFullPanel
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALFullPanel", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALFullPanel_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALFullPanel_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALMinHeight
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALMinHeight", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALMinHeight_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALMinHeight_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALMinWidth
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALMinWidth", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALMinWidth_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LALMinWidth_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Latitude
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Latitude", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Latitude_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Latitude_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LatitudeLongitude
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LatitudeLongitude", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LatitudeLongitude_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LatitudeLongitude_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LeftHeelHeight
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LeftHeelHeight", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LeftHeelHeight_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LeftHeelHeight_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LeftSlope
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LeftSlope", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LeftSlope_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LeftSlope_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LimitedAccessLoad
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LimitedAccessLoad", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LimitedAccessLoad_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LimitedAccessLoad_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Lminpsf
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Lminpsf", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Lminpsf_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Lminpsf_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LoadingStandardType
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LoadingStandardType", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LoadingStandardType_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LoadingStandardType_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Location
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Location", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Location_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Location_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Longitude
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Longitude", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Longitude_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Longitude_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LongPeriodTransitionPeriodTl
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LongPeriodTransitionPeriodTl", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LongPeriodTransitionPeriodTl_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__LongPeriodTransitionPeriodTl_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyAtMidPanel
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyAtMidPanel", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyAtMidPanel_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyAtMidPanel_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyAtPanelPoints
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyAtPanelPoints", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyAtPanelPoints_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyAtPanelPoints_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyToBottomChord
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyToBottomChord", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyToBottomChord_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyToBottomChord_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyToTopChord
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyToTopChord", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyToTopChord_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManApplyToTopChord_D", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManDOL
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManDOL", resourceCulture);
            }
        }

        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManDOL_D
        {
            get
            {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ManDOL_D", resourceCulture);
            }
        }
    }
}
