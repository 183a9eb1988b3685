/*
 * Computes span counts, cantilever flags, plate thickness, span end positions and hanger seat
 * sizes from a member's supports, and builds the text for a hanger header caution. Supports are
 * filtered to visible ones and sorted by start before span or cantilever tests. A support lies at
 * the member start or end when it is within 0.0001 of it. UpdateHangerSupport changes the support
 * passed in; every other method only reads its inputs.
 */
using AlveRen;
using RenteVio;
using LanvaNor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Utils
{
    public class BearingUtils
    {
        /// <summary>
        /// The span count is the number of visible supports, plus one for each cantilever end,
        /// minus one. Example: 3 visible supports, the first not at 0 and the last at the member
        /// end, gives 3 + 1 - 1 = 3. With no visible supports, neither cantilever test adds
        /// anything, so the result is -1.
        /// </summary>
        public static int GetSpanCount(List<Support> supports, double dMemberLength)
        {
            List<Support> visibleSupports = supports.Where(s => s.bVisible).OrderBy(s => s.start).ToList();
            int iCount = visibleSupports.Count;

            if (BearingUtils.HasLeftCantilever(visibleSupports))
                iCount++;
            if (BearingUtils.HasRightCantilever(visibleSupports, dMemberLength))
                iCount++;

            return iCount -1;
        }


        /// <summary>
        /// Converts the plate size from inches to metres, then divides by cos(slope) to get the
        /// thickness measured along a sloped member. Example: PLATE_MINUS_1_5 at slope 0 gives
        /// 0.0381. The slope is in radians. A size not in the switch gives 0.
        /// </summary>
        public static double plateThickness(Support.PlateSizeEnum plateSize, double slope)
        {
            double thickness = 0;
            switch (plateSize)
            {
                case Support.PlateSizeEnum.PLATE_MINUS_1_5:
                    thickness = 1.5 * 0.0254;
                    break;
                case Support.PlateSizeEnum.PLATE_2_5:
                    thickness = 2.5 * 0.0254;
                    break;
                case Support.PlateSizeEnum.PLATE_3_0:
                    thickness = 3.0 * 0.0254;
                    break;
            }
            return (thickness / Math.Cos(slope));
        }

        public static double GetSpanEndLocation(Support bearing, bool bIsFirstBearing, double dLength)
        {
            double center = (bearing.start + bearing.end) / 2;
            // Width is the part of the support length not covered by the start..end extent.
            // Example: start 0, end 3, supportLength 3.5 gives 0.5.
            float width = (float)bearing.supportLength - (bearing.end - bearing.start);
            switch (bearing.positionReference)
            {
                // The return value depends on the position reference and on whether the bearing is
                // at the member start or end. With the example above, a bearing at the start
                // returns -0.5.
                case Support.PositionReferenceEnum.FROM_LEFT_EDGE:
                    if (BearingUtils.IsStart(bearing))
                        return (-width);
                    else
                        return (bearing.start);

                case Support.PositionReferenceEnum.CENTER_OF_LEFT_EDGE:
                    // For a bearing at the start with end 3 and width 0.5, this returns (3 - 0.5)
                    // / 2 = 1.25. A bearing between the ends returns its center.
                    if (BearingUtils.IsStart(bearing))
                        return ((bearing.end - width) / 2);
                    else if (BearingUtils.IsEnd(bearing, dLength))
                        return ((bearing.end + width + bearing.start) / 2);
                    else
                        return (center);

                case Support.PositionReferenceEnum.FROM_RIGHT_EDGE:
                    // bIsFirstBearing is read only in this case; the other cases test the
                    // bearing's position with IsStart and IsEnd.
                    if (bIsFirstBearing)
                        return (bearing.end);
                    else
                        return (bearing.start);

                case Support.PositionReferenceEnum.CENTER_OF_RIGHT_EDGE:
                    // Only a bearing at the member end moves past its end, by width. Every other
                    // bearing returns its end.
                    if (BearingUtils.IsStart(bearing))
                        return (bearing.end);
                    else if (BearingUtils.IsEnd(bearing, dLength))
                        return (bearing.end + width);
                    else
                        return (bearing.end);

                default:
                    return (center);
            }
        }

        /// <summary>
        /// A reference that is not Default is returned unchanged. A Default reference becomes
        /// FROM_LEFT_EDGE at the start, CENTER_OF_RIGHT_EDGE at the end, and CENTER_OF_LEFT_EDGE in
        /// between.
        /// </summary>
        public static Support.PositionReferenceEnum UpdateDefaultPositionReference(Support support, double dLength)
        {
            if (support.positionReference != Support.PositionReferenceEnum.Default)
                return (support.positionReference);

            if (BearingUtils.IsStart(support))
                return (Support.PositionReferenceEnum.FROM_LEFT_EDGE);
            else if (BearingUtils.IsEnd(support, dLength))
                return (Support.PositionReferenceEnum.CENTER_OF_RIGHT_EDGE);
            else
                return (Support.PositionReferenceEnum.CENTER_OF_LEFT_EDGE);
        }

        public static bool IsStart(Support support)
        {
            // Negative starts also count as being at the start.
            return (support.start - 0.0001 <= 0);
        }

        /// <summary>
        /// A left cantilever exists when the lowest-start visible support does not sit at 0. An
        /// empty visible list gives false.
        /// </summary>
        public static bool HasLeftCantilever(List<Support> supports)
        {
            List<Support> visibleSupports = supports.Where(s => s.bVisible).OrderBy(s => s.start).ToList();
            if(visibleSupports.Count ==0)
                return false;

            return !BearingUtils.IsStart(visibleSupports.First());
        }

        public static bool IsEnd(Support support, double dLength)
        {
            return (support.end + 0.0001 >= dLength);
        }

        /// <summary>
        /// A right cantilever exists when the visible support with the highest start does not reach
        /// dLength within the tolerance.
        /// </summary>
        public static bool HasRightCantilever(List<Support> supports, double dLength)
        {
            List<Support> visibleSupports = supports.Where(s => s.bVisible).OrderBy(s => s.start).ToList();
            if(visibleSupports.Count == 0)
                    return false;
            return !BearingUtils.IsEnd(visibleSupports.Last(), dLength);
        }

        /// <summary>
        /// Resizes the support to the hanger's seat length. A support at the start stays anchored
        /// at 0 and gets a new end. Any other support keeps its end and gets a new start. Example:
        /// end 120 and seatLength 3 gives start 117. A null hangerOut leaves the support unchanged.
        /// </summary>
        public static void UpdateHangerSupport(Support support, HangerOutput hangerOut)
        {
            if (hangerOut == null)
                return;

            float seatLength = hangerOut.seatLength;
            float tol = 0.0001f;
            // Start and end are read before either field is written, so the test and the new start
            // use the original values.
            float start = support.start;
            float end = support.end;

            if (start < tol)
            {
                support.supportLength = support.end = seatLength;
                
            }
            else
            {
                support.supportLength = seatLength;
                support.start = end - seatLength;
            }
           
        }

		public static string HangerHeaderCaution(ConnectorInformation hanger, bool metric)
		{
            // Metric lengths get 0 decimals; imperial lengths get 4.
            int decimals = metric ? 0 : 4;
			string size = UnitUtils.GetLength(hanger.supportingWidth, metric, decimals) + " x " + UnitUtils.GetLength(hanger.supportingDepth, metric, decimals);

			string plies = "";
			// Plies are rounded to a whole number. 1 to 4 map to words, and any other count is
			// shown as "(n)". Example: 5.0 gives "(5)".
			switch (Convert.ToInt32(Math.Round(hanger.supportingPlies)))
			{
				case 1:
					plies = Resources.Language.SINGLE;
					break;
				case 2:
					plies = Resources.Language.DOUBLE;
					break;
				case 3:
					plies = Resources.Language.TRIPLE;
					break;
				case 4:
					plies = Resources.Language.QUADRUPLE;
					break;
				default:
					plies = String.Format("({0})", Convert.ToInt32(Math.Round(hanger.supportingPlies)));
					break;
			}

            string strMimeCatLabel = Resources.Web.HeaderForTheHangerBeam;
            // The material type picks the label template and a display name. I-joist and lumber
            // each get their own template. Glulam and any unmatched type use the beam template,
            // and an unmatched type name is kept as given.
            string supportingMaterialType = hanger.supportingMaterialType;
			if (supportingMaterialType == "IJoist")
            {
                supportingMaterialType = "I-joist";
                strMimeCatLabel = Resources.Web.HeaderForTheHangerIJoist;
            }
            else if (supportingMaterialType == "GLULAM")
            {
                supportingMaterialType = "Glulam";
                strMimeCatLabel = Resources.Web.HeaderForTheHangerBeam;
            }
            else if (supportingMaterialType.StartsWith("DIMENSION_LUMBER_"))
            {
                supportingMaterialType = supportingMaterialType.Replace("DIMENSION_LUMBER_", "");
                strMimeCatLabel = Resources.Web.HeaderForTheHangerLumber;
            }
            // Template arguments are 0 = model, 1 = plies text, 2 = width x depth, 3 = material
            // name.
            string caution = string.Format(strMimeCatLabel, hanger.model, plies, size, supportingMaterialType);
			return "";
		}
	}
}
