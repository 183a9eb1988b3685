/*
 * Builds the engine-neutral InputDataValues for one connector from its first bearing. It produces
 * a header from the supporting member, a single joist from the supported member, reaction loads,
 * load durations and an optional top-flange slope. The shared flow lives here, while region
 * subclasses supply the design method, the default types and the mapping from material to header
 * and joist type through abstract members. Lengths are converted from internal units to inches,
 * and angles to degrees, before they are stored.
 */
using System;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.Units;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal abstract class InputDataValuesFactoryNorthAmerica
    {
        private static readonly float maxSupporterHeight = UnitsFactory.DefaultInstance.DistanceToInternal(17.25f, LengthUnits.Inches);
        protected const string seriesForUdm = "SPF";

        public InputDataValues CreateInstance(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, ControlData controlData)
        {
            InputDataValues inputDataValues = null;
            // A null geometry returns null instead of throwing, so callers must check the result.
            if (connectorGeom != null)
            {
                inputDataValues = CreateEngineSearchParameters(jobPortal, connectorGeom, controlData);
            }
            return inputDataValues;
        }

        private InputDataValues CreateEngineSearchParameters(IJobPortalEx jobPortal, IConnectorGeom connectorGeom, ControlData controlData)
        {
            InputDataValues inputDataValues = new InputDataValues();
            // Only the first bearing feeds the search; other bearings are not read.
            IBearing bearing = connectorGeom.MyBearings[0];

            inputDataValues.Header = GetSupportingInfo(jobPortal, bearing, controlData);
            float downwardLoadDur, upwardLoadDur;
            JoistValues supportedInfo = GetSupportedInfo(jobPortal, bearing, controlData, out downwardLoadDur, out upwardLoadDur);
            inputDataValues.JoistList.Add(supportedInfo);
            // Durations arrive as factors and are stored scaled by 100 and truncated, so 1.0
            // becomes 100 and the uplift default 1.6 becomes 160.
            inputDataValues.LoadDuration = (int)(downwardLoadDur * 100f);
            inputDataValues.UpliftDuration = (int)(upwardLoadDur * 100f);
            float supporterSlope = bearing.SupporterSlope;
            // The comparison is signed, so only a slope above tolerance sets TFSlope, always as
            // Left with the angle in degrees; a level or negative slope leaves TFSlope as
            // constructed.
            if (supporterSlope > Units.ToleranceSlope)
            {
                inputDataValues.TFSlope = new TFSlopeValues(TFSlopeType.Left,
                    UnitsFactory.DefaultInstance.InternalToAngle(supporterSlope, AngleUnits.Degrees));
            }
            return inputDataValues;
        }

        protected Enum DefaultSupportedIJoistType
        {
            get
            {
                return JoistTypeNA.None;
            }
        }

        protected Enum DefaultSupportingIJoistType
        {
            get
            {
                return HeaderTypeNA.None;
            }
        }

        private HeaderValues GetSupportingInfo(IJobPortalEx jobPortal, IBearing bearing, ControlData controlData)
        {
            HeaderValues header = new HeaderValues();
            SetSupportingGeometery(header, bearing);
            header.Type = GetSupportingMemberType(bearing);
            return header;
        }

            #region Supporting Member

            private Enum GetSupportingMemberType(IBearing bearing)
            {
                // The order of resolution: the supporter's inventory material wins; without one, a
                // masonry wall gives Masonry, and another wall uses its very top plate, else its
                // top plate material, or gives Concrete with neither. Anything else falls to the
                // region default.
                IStructural support = bearing.ISupporter;
                IMaterial material = support.GetMaterial();
                // A null material is handled by the null-conditional and falls through to the wall
                // checks.
                IInventoryMaterial inventoryMaterial = material?.InventoryMaterial;
                if (inventoryMaterial != null)
                {
                    return GetSupportingMaterialType(inventoryMaterial);
                }
                else if (support is ICommonWallStructural && ((ICommonWallStructural)support).IsMasonry)
                {
                    return HeaderTypeNA.Masonry;
                }
                else if (support is ICommonWallStructural)
                {
                    ICommonWallStructural commonSupport = (ICommonWallStructural)support;
                    inventoryMaterial = commonSupport.VeryTopPlateMaterial ?? commonSupport.TopPlateMaterial;
                    if (inventoryMaterial != null)
                    {
                        return GetSupportingMaterialType(inventoryMaterial);
                    }
                    else
                    {
                        return HeaderTypeNA.Concrete;
                    }
                }
                return DefaultRectangularHeaderType;
            }

            private Enum GetSupportingIJoistType(string materialName, float flangeDepth, String species)
            {
                float tolerance = UnitsFactory.DefaultInstance.DistanceToSuite(Units.ToleranceDistance);
                // Flange depth alone picks the type, tested in the order shown with the first
                // match winning; only the 1500 depth looks at species, choosing SPF when it
                // classifies as SPF and DF otherwise.
                if (MaterialUtilities.IsIShape1125(flangeDepth))
                {
                    return HeaderTypeNA.IJoistDF1125;
                }
                else if (MaterialUtilities.IsIShape1250(flangeDepth))
                {
                    return HeaderTypeNA.IJoistDF1250;
                }
                else if (MaterialUtilities.IsIShape1313(flangeDepth))
				{
					return HeaderTypeNA.IJoistDF1313;
				}
				else if (MaterialUtilities.IsIShape1375(flangeDepth))
				{
					return HeaderTypeNA.IJoistDF1375;
				}
				else if (MaterialUtilities.IsIShape1500(flangeDepth))
				{
					if (MaterialUtilities.IsSpeciesSPF(species, MaterialClassification.IShape))
					{
						return HeaderTypeNA.IJoistSPF1500;
					}
					else
					{
						return HeaderTypeNA.IJoistDF1500;
					}
				}
                // An unmatched flange depth gives HeaderTypeNA.None.
                return DefaultSupportingIJoistType;
            }

            protected abstract Enum GetSupportedIJoistType(float flangeDepth, string species);

            protected abstract Enum GetSupportedRectMaterialType(string materialName, string species, MaterialClassification matClassification);

            /// <summary>
            /// Material interfaces are tested in a fixed order and the first match wins, so a
            /// material implementing several is classified by the earliest. Rectangular EWP passes
            /// its Series as species, dimension lumber its SpeciesShort, and user-defined materials
            /// the constant seriesForUdm. A null or unknown material gives the region's default
            /// rectangular header type.
            /// </summary>
            protected Enum GetSupportingMaterialType(IInventoryMaterial inventoryMaterial)
            {
                IInventoryJoistEWP inventoryIShapeMaterial = inventoryMaterial as IInventoryJoistEWP;
                if (inventoryIShapeMaterial != null)
                {
                    return GetSupportingIJoistType(inventoryIShapeMaterial.Name,
                        inventoryIShapeMaterial.FlangeDepth, inventoryIShapeMaterial.Series);
                }
                IInventoryRectangularEWP inventoryRectagleMaterial = inventoryMaterial as IInventoryRectangularEWP;
                if (inventoryRectagleMaterial != null)
                {
                    return GetSupportingRectMaterialType(inventoryRectagleMaterial.Name,
                        inventoryRectagleMaterial.Series, MaterialClassification.RectEwp);
                }
                IInventoryUserDefinedRectangleMaterial udmRectagleMaterial = inventoryMaterial as IInventoryUserDefinedRectangleMaterial;
                if (udmRectagleMaterial != null)
                {
                    return GetSupportingRectMaterialType(udmRectagleMaterial.Name, seriesForUdm, MaterialClassification.DimensionalLumber);
                }
                IInventoryDimensionLumber dimensionLumberMaterial = inventoryMaterial as IInventoryDimensionLumber;
                if (dimensionLumberMaterial != null)
                {
                    return GetSupportingRectMaterialType(dimensionLumberMaterial.Name,
                        dimensionLumberMaterial.SpeciesShort, MaterialClassification.DimensionalLumber);
                }
                IInventoryUserDefinedIShapeMaterial udmIShapeMaterial = inventoryMaterial as IInventoryUserDefinedIShapeMaterial;
                if (udmIShapeMaterial != null)
                {
                    return GetSupportingIJoistType(udmIShapeMaterial.Name, udmIShapeMaterial.FlangeDepth, seriesForUdm);
                }
                return DefaultRectangularHeaderType;
            }

            protected abstract Enum GetSupportingRectMaterialType(string materialName, string species, MaterialClassification matClassification);
            protected abstract Enum DefaultRectangularHeaderType { get; }
            protected abstract Enum DefaultRectangularJoistType { get; }
            protected abstract ConnectorDesignMethod ConnectorDesignMethod { get; }

            private static void SetSupportingGeometery(HeaderValues supporter, IBearing bearing)
            {
                float width, height;
                // Width and height come back in internal units and are converted to inches; this
                // call passes true, where the supported member's geometry call passes false.
                ConnectorDesignEngineUtilties.GetStructrualGeometry(bearing.ISupporter, 1.0f, true, out width, out height);
                supporter.Ply = bearing.SupporterPlyCount;
                supporter.Height = UnitsFactory.DefaultInstance.InternalToDistance(height, LengthUnits.Inches);
                supporter.Width = UnitsFactory.DefaultInstance.InternalToDistance(width, LengthUnits.Inches);

            }

            #endregion

        private JoistValues GetSupportedInfo(IJobPortalEx jobPortal, IBearing bearing, ControlData controlData, out float downwardLoadDur, out float upwardLoadDur)
        {
            JoistValues supported = new JoistValues();
            SetSupportedGeometry(supported, bearing);
            // With reactions ignored, Load and Uplift keep their JoistValues defaults and both
            // durations are 1.0, so both scaled durations become 100.
            if (!controlData.ignoreReactions)
            {
                SetSupportedForces(jobPortal, supported, bearing, out downwardLoadDur, out upwardLoadDur);
            }
            else
            {
                downwardLoadDur = upwardLoadDur = 1.0f;
            }
            supported.Type = GetSupportedMemberType(bearing);
            return supported;
        }

        private void SetSupportedForces(IJobPortalEx jobPortal, JoistValues supported,
                                        IBearing bearing, out float downwardLoadDur, out float upwardLoadDur)
        {
            // Loads are combined under the job's loading standard and the subclass's design
            // method, once downward with 1 and once upward with -1.
            ILoadingStandard loadingStandard = jobPortal.Job.EngineeringSetup.LoadingStandard;
            //The AbsMax value is the load for the max duration. Therefore we need to get the value
            //published in the first index (which has the max load) of the float array from the engine
            float[] downwardHseLoadCmb = bearing.CalcHSELoadCombination(loadingStandard, ConnectorDesignMethod, 1, false);
            float[] upwardHseLoadCmb = bearing.CalcHSELoadCombination(loadingStandard, ConnectorDesignMethod, -1, false);
            // The value is converted to pounds and truncated, and a negative downward result is
            // clamped to 0.
            supported.Load = Math.Max((int)UnitsFactory.DefaultInstance.InternalToForce(downwardHseLoadCmb[0], ForceUnits.lb), 0);
            // Only a negative upward value counts as uplift, and it is stored as a positive
            // number: -350.7 lb truncates to -350 and becomes 350, while a positive 20 gives 0.
            supported.Uplift = Math.Abs(Math.Min((int)UnitsFactory.DefaultInstance.InternalToForce(upwardHseLoadCmb[0], ForceUnits.lb), 0));
            // Index 1 holds the duration; a zero duration, within tolerance, falls back to 1.0
            // downward and 1.6 upward.
            downwardLoadDur = downwardHseLoadCmb[1].IsZero(Units.ToleranceForcePerUnitLength) ? 1.0f : downwardHseLoadCmb[1];
            upwardLoadDur = upwardHseLoadCmb[1].IsZero(Units.ToleranceForcePerUnitLength) ? 1.6f : upwardHseLoadCmb[1];
        }

        #region Supported Member

        /// <summary>
        /// Unlike the supporting side there is no wall fallback, so a member without inventory
        /// material goes straight to the default rectangular joist type.
        /// </summary>
        private Enum GetSupportedMemberType(IBearing bearing)
        {
            IStructural support = bearing.ISupported;
            IMaterial material = support.GetMaterial();
            IInventoryMaterial inventoryMaterial = material?.InventoryMaterial;
            return GetSupportedMaterialType(inventoryMaterial);
        }

        /// <summary>
        /// Uses the same interface order and species sources as GetSupportingMaterialType, but
        /// I-joists go to the region's GetSupportedIJoistType with only flange depth and series.
        /// </summary>
        protected Enum GetSupportedMaterialType(IInventoryMaterial inventoryMaterial)
        {
            IInventoryJoistEWP inventoryIShapeMaterial = inventoryMaterial as IInventoryJoistEWP;
            if (inventoryIShapeMaterial != null)
            {
                return GetSupportedIJoistType(inventoryIShapeMaterial.FlangeDepth, inventoryIShapeMaterial.Series);
            }
            IInventoryRectangularEWP inventoryRectagleMaterial = inventoryMaterial as IInventoryRectangularEWP;
            if (inventoryRectagleMaterial != null)
            {
                return GetSupportedRectMaterialType(inventoryRectagleMaterial.Name,
                    inventoryRectagleMaterial.Series, MaterialClassification.RectEwp);
            }
            IInventoryUserDefinedRectangleMaterial udmRectagleMaterial = inventoryMaterial as IInventoryUserDefinedRectangleMaterial;
            if (udmRectagleMaterial != null)
            {
                return GetSupportedRectMaterialType(udmRectagleMaterial.Name, seriesForUdm, MaterialClassification.DimensionalLumber);
            }
            IInventoryDimensionLumber dimensionLumberMaterial = inventoryMaterial as IInventoryDimensionLumber;
            if (dimensionLumberMaterial != null)
            {
                return GetSupportedRectMaterialType(dimensionLumberMaterial.Name,
                    dimensionLumberMaterial.SpeciesShort, MaterialClassification.DimensionalLumber);
            }
            IInventoryUserDefinedIShapeMaterial udmIShapeMaterial = inventoryMaterial as IInventoryUserDefinedIShapeMaterial;
            if (udmIShapeMaterial != null)
            {
                return GetSupportedIJoistType(udmIShapeMaterial.FlangeDepth, seriesForUdm);
            }
            return DefaultRectangularJoistType;
        }

        private void SetSupportedGeometry(JoistValues supported, IBearing bearing)
        {
            float width;
            float height;
            ConnectorDesignEngineUtilties.GetStructrualGeometry(bearing.ISupported, 1.0f, false, out width, out height);
            supported.Width = UnitsFactory.DefaultInstance.InternalToDistance(width, LengthUnits.Inches);
            supported.Height = UnitsFactory.DefaultInstance.InternalToDistance(height, LengthUnits.Inches);
            supported.Ply = bearing.SupportedPlyCount;
            supported.Skew = GetSupportedSkew(bearing);
            supported.Slope = GetSupportedSlope(bearing);
        }

        private SlopeValues GetSupportedSlope(IBearing bearing)
        {
            float slopeAngle = UnitsFactory.DefaultInstance.InternalToAngle(bearing.SupportedSlope, AngleUnits.Degrees);
            Enum slopeType;
            // Angles within ToleranceAngle count as level and are zeroed, giving SlopeType.None.
            if (Math.Abs(slopeAngle) < Units.ToleranceAngle)
            {
                slopeType = SlopeType.None;
                slopeAngle = 0.0f;
            }
            else
            {
                string slopeDir = bearing.SupportedSlopeDir;
                // Only the exact text "(Up)" gives Up; any other text, null included, gives Down,
                // and the angle keeps its converted sign.
                if (string.Compare(slopeDir, "(Up)") == 0)
                {
                    slopeType = SlopeType.Up;
                }
                else
                {
                    slopeType = SlopeType.Down;
                }
            }
            return new SlopeValues(slopeType, slopeAngle);
        }

        private SkewValues GetSupportedSkew(IBearing bearing)
        {
            Enum skewType;
            float skewAngle = UnitsFactory.DefaultInstance.InternalToAngle(bearing.SkewAngle, AngleUnits.Degrees);
            // Only an exact zero counts as no skew here, with no tolerance applied.
            if (Math.Abs(skewAngle) == 0.0f)
            {
                skewType = SkewType.None;
                skewAngle = 0.0f;
            }
            else
            {
                string skewDir = bearing.SkewAngleDir;
                if (string.Compare(skewDir, "(Right)") == 0)
                {
                    skewType = SkewType.Left;
                }
                else
                {
                    skewType = SkewType.Right;
                }
            }
            return new SkewValues(skewType, skewAngle);
        }

        #endregion
    }
}
