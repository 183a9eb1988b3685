/*
 * Computes lumber quantities for truss members and supplies two truss-helper overrides. Nominal
 * board footage takes the member length, asks the material costing API for a stock length just
 * below and just above it, and picks one. That stock length is multiplied by two nominal
 * dimensions and a ply count. Member volume is thickness times depth times length, converted to
 * the output unit set when the internal unit set is not metric. The overrides compute an
 * engineering-to-structure offset, with a separate formula for one entity type, and collect the
 * setup joint count of each truss in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Truss;
using LormeNix.Truss.Helpers;
using LormeNix.Geometry;
using LormeNix.Pieces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Defaults.Interfaces;
using LormeNix.Utilities.Configuration;
using LormeNix.Utilities.Units;
using LormeNix.Common;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.BusinessEntities;
using LormeNix.Utilities.DeserializeMaterials;
using LormeNix.BuildingCode;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss.Interface;
using LormeNix.Utilities;
using LormeNix.Settings;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    /// <summary>
    /// Class TrussHelper
    /// </summary>
    public partial class TrussHelper : AlmedexTrussHelpers
    {
       
        #region NA Specific Code

        /// <summary>
        /// Method for calculating the board footage for a member (nominal volume for imperial units).
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <param name="mp">The member.</param>
        /// <returns>System.Single.</returns>
        private float MemberNominalBoardFootage(LormeNix.Truss.Truss truss, Member mp)
        {
            float minDim;
            float maxDim;
            // Half of a sixteenth-inch tolerance, used as the window on either side of the member
            // length when looking up stock lengths.
            float memberThickness = LormeNix.Geometry.Utilities.Tolerance.SixteenthInch / 2;
            float length, estMin, estMax;
            float adjFactor = 0.0f;
            float max;

            float estMaxSz_1 = 0.0f;

            int numberOfPlys;
            int count;

            // A Plies value of zero falls back to MinPlies.
            if (truss.Defaults.Basics.Plies != 0)
            {
                count = truss.Defaults.Basics.Plies;
            }
            else
            {
                count = truss.Defaults.Basics.MinPlies;
            }

            numberOfPlys = truss.Defaults.Basics.Quantity;

            // Only layer 0 members multiply the truss quantity by the ply count; members on other
            // layers use the quantity alone. For example, Quantity 3 and Plies 2 give 6 on layer 0
            // and 3 elsewhere.
            if (mp.Layer == 0)
            {
                numberOfPlys = (int)(numberOfPlys * count); 
            }

            length = GetMemberLength(mp);
            estMin = length - memberThickness;
            estMax = length + memberThickness;

            // In the viewer application both lookups are skipped, so both stock lengths stay 0,
            // the first branch below picks 0, and the method returns 0.
            if (!ApplicationSettings.IsViewerApplication)
            {
                estMaxSz_1 = MaterialApi.Costs.GetMaterialStockLength(mp.Material, mp.ConsiderList, estMin, GetMbrCostLenUsage(mp), calculateVolume: true);
                adjFactor = MaterialApi.Costs.GetMaterialStockLength(mp.Material, mp.ConsiderList, estMax, GetMbrCostLenUsage(mp), calculateVolume: true);
            }

            // If both lookups return the same stock length, that one is used. Otherwise the stock
            // length for the shorter estimate is kept unless it differs from the real length by
            // more than the half tolerance, in which case the stock length for the longer estimate
            // is used.
            if (estMaxSz_1 == adjFactor)
            {
                max = estMaxSz_1;
            }
            else if ((Math.Abs(length - estMaxSz_1) > memberThickness))
            {
                max = adjFactor;
            }
            else
            {
                max = estMaxSz_1;
            }

            maxDim = GetMemberWidth(mp);
            minDim = GetMemberThickness(mp);

            // Each dimension becomes the floor of its value plus one. For example, a thickness of
            // 1.5 gives 2 and a width of 3.5 gives 4, so the result is 8 times the stock length
            // times the ply count.
            int minDimension = (int)Math.Floor(minDim + 1);
            int maxDimension = (int)Math.Floor(maxDim + 1);

            return minDimension * maxDimension * max * numberOfPlys;
        }

        private Usage GetMbrCostLenUsage(Member mp)
        {
            // The usage passed to the stock-length lookup is 0x4 for Turboweb-cut members and 0x2
            // for all others.
            return (Usage)(mp.IsTurbowebCut ? 0x4 : 0x2);
        }

        /// <summary>
        /// Gets the board feet or nominal volume for the passed member.
        /// </summary>
        /// <param name="mp">The mp.</param>
        /// <returns>System.Single.</returns>
        private float GetBoardFeetOrNominalVolume(Member mp)
        {
            float result = GetMemberVolume(mp);

            // Metric internal units skip the conversion and return the raw internal volume.
            if (Utilities.Units.MiUnits.UGetInternalUnitSet() != Utilities.Units.MiUnits.UnitSet.Metric)
            {
                result = (float)MiUnits.UConvertBaseToBase(result,
                                     Utilities.Units.UnitTypes.IDU_VOLUME, // Note the 3
                                     Utilities.Units.MiUnits.UGetInternalUnitSet(),
                                     Utilities.Units.MiUnits.UGetOutputUnitSet());
            }
            return result;
        }


        /// <summary>
        /// Gets the volume of the member.
        /// </summary>
        /// <param name="mp">The mp.</param>
        /// <returns>System.Single.</returns>
        private float GetMemberVolume(Member mp)
        {
            // Uses the member's own MemberThickness and MemberDepth properties, not the width and
            // thickness helpers used for board footage, so no nominal rounding is applied.
            float length = GetMemberLength(mp);
            // in memberThickness and depth
            float thickness = mp.MemberThickness;
            float depth = mp.MemberDepth;
            return thickness * depth * length;
        }

        #endregion      // NA Specific Code


        #region Abstract methods

        /// <summary>
        /// Method for obtaining the Engineering To Structure Adjustments for the passed truss.
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <returns>Point2D.</returns>
        public override Point2D? GetEngineeringToStructureAdjustments(LormeNix.TrussBase.ITruss truss)
        {
            bool reverseAdjust = false;
            // The entity type is looked up by id in the default data context; a null result takes
            // the normal path below.
            var et = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityType(truss.EntityTypeId);

            // ToUpper makes the name match case-insensitive.
            if (et != null && et.Name.ToUpper() == "CORNER RAFTER")
            {
                reverseAdjust = true;
            }

            Point2D? retVal;

            if (reverseAdjust)
            {
                var overhangLength = truss.LeftEnd.Overhang.OverhangLength;
                var slope = truss.Defaults.Basics.TopSlope;
                // Math.Tan treats the slope as radians. For example, an overhang of 24, a tangent
                // of 0.5 and a heel height of 4 give the point (24, 8).
                var yCoord = (overhangLength * (float)Math.Tan(slope)) - truss.Defaults.Basics.LeftEnd.HeelHeight;
                return new Point2D(overhangLength, yCoord);
            }
            else
            {
                LormeNix.Truss.Truss oTruss = truss as LormeNix.Truss.Truss;
                Point2D origPointInEng = new Point2D(0, 0);
                // Maps the engineering origin into layout coordinates; a non-zero result is
                // returned unchanged at the end of the method.
                retVal = oTruss.StructureInformation.StructureGeometry.AdjustEngToLay(origPointInEng);
                if (retVal.Value.X.Equals(0f))
                {
                    if (retVal.Value.Y.Equals(0f))
                    {
                        // Only when the mapped origin is exactly (0, 0) are fallbacks tried.
                        // Descriptive or unlinked trusses return the negated profile offset if it
                        // is non-zero; all other cases defer to the base implementation.
                        if (oTruss.IsDescriptiveTruss || oTruss.IsUnlinkedTruss)
                        {
                            retVal = new Point2D(-oTruss.Modifications.ProfileOffset.X, -oTruss.Modifications.ProfileOffset.Y);
                            if (!retVal.Value.X.Equals(0f) || !retVal.Value.Y.Equals(0f))
                            {
                                return retVal;
                            }
                        }
                        return base.GetEngineeringToStructureAdjustments(truss);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Method to obtain the calculated number of setup joints for a list of trusses. 
        /// </summary>
        /// <param name="trussList">The truss list.</param>
        /// <returns>IList&lt;System.Int32&gt;.</returns>
        public override IList<Int32> CalculateSetupJoints(IList<LormeNix.TrussBase.ITruss> trussList)
        {
            // Null input returns null rather than an empty list. Output positions match input
            // order, and a truss whose Information is null counts as 0 setup joints.
            List<int> retList = null;
            if (trussList != null)
            {
                retList = new List<int>(trussList.Count);
                foreach (LormeNix.TrussBase.ITruss truss in trussList)
                {
                    var setupJoints = 0;
                    // Each item is cast directly to the concrete Truss type to read its production
                    // information.
                    var prodInfo = ((LormeNix.Truss.Truss)truss).Information;
                    if (prodInfo != null)
                    {
                        setupJoints = prodInfo.NumberOfSetupJoints;
                    }
                    retList.Add(setupJoints);
                }
            }
            return retList;
        }

        #endregion      // Abstract methods

    }
}
