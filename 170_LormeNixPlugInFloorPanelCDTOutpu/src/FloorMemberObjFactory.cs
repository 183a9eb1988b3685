/*
 * Builds floor member records from framing materials or floor trusses, converting sizes to inches
 * with ConvertUtils.GetInches. The material overload tests the material against its interfaces in
 * a fixed order, picks an EWP, sheet or dimensional record, and fills its grade, species, type and
 * length fields. Both overloads pass each pair of sizes through SwapWidthAndThickNess, so
 * thickness holds the smaller value and width the larger. The truss overload always returns a
 * record; the material overload returns null when the material matches none of its interfaces.
 */
using LormeNix.PlugIn.PanelUtils;
using Daldaren.Entity;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Materials.Framing;
using System;

namespace LormeNix.PlugIn.FloorPanelCDTOutput
{
    /// <summary>
    /// Holds no state; the two overloads share only the private swap helper.
    /// </summary>
    internal static class FloorMemberObjFactory
    {
        /// <summary>
        /// Creates a new member based on the material that has been assigned to the chord.
        /// </summary>
        /// <param name="material"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static FloorMemberObj NewFloorMemberObj(IMaterial material, Units units)
        {
            float nominalThickness = 0;
            float nominalWidth = 0;
            float xThickness = 0;
            float xWidth = 0;

            FloorMemberObj memberObj = null;

            // Despite their names, these two locals hold the actual sizes. Only the
            // ActualThickness and ActualWidth fields are set from them.
            nominalThickness = ConvertUtils.GetInches(units, material.ActualWidth);
            nominalWidth = ConvertUtils.GetInches(units, material.ActualDepth);

			// The x pair starts equal to the actual sizes and becomes the record's nominal sizes.
			// The EWP branch never changes it, so an EWP record gets equal nominal and actual
			// sizes.
			xThickness = nominalThickness;
			xWidth = nominalWidth;

            if (material is IRectangularEWP)
            {
                //This case needs to be first because rectangular EWP can also be an ISheetMaterial.
                IRectangularEWP ewp = (IRectangularEWP)material;
                memberObj = new FloorEWPMemberObj
                {
                    Series = ewp.Series
                };
            }
            else if (material is ISheetMaterial)
            {
                ISheetMaterial isheetmaterial = (ISheetMaterial)material;

                FloorSheetMemberObj sheetMember = new FloorSheetMemberObj();

                // Convert 
                sheetMember.NominalLength = ConvertUtils.GetInches(units, isheetmaterial.Length);

                // Sheet goods take their nominal sizes from the sheet interface's actual
                // dimensions, not from separate nominal values.
                xThickness = ConvertUtils.GetInches(units, isheetmaterial.ActualWidth);
                xWidth = ConvertUtils.GetInches(units, isheetmaterial.ActualDepth);

                // Older Versioins of the software allowed longer names than leafing width allows.
                //  The limited length maintain compatibity with these older files.
                string productName = isheetmaterial.ProductName;
                // A 25-character product name keeps only its first 20 characters; names of 20
                // characters or fewer pass through unchanged.
                sheetMember.MaterialGrade = productName.Length > 20 ? productName.Substring(0, 20) : productName;
                sheetMember.MaterialType = isheetmaterial.Type.ToString();

                float LengthInternal = isheetmaterial.Length;
                sheetMember.ActualLength = ConvertUtils.GetInches(units, LengthInternal);

                // ActualLength stores the length in inches, while Length stores the same value as
                // a display string in the user's units.
                sheetMember.Length = units.InternalToDisplayString(LengthInternal, Daldaren.Shared.Units.Type.Distance, false);

                memberObj = sheetMember;
            }
            else if (material is IUserDefinedRectangleMaterial)
            {
                IUserDefinedRectangleMaterial userDefinedRectangle = (IUserDefinedRectangleMaterial)material;
                FloorDimensionalMemberObj dimensionalMemberObj =
                    new FloorDimensionalMemberObj();

                // Dimensional-style records take their nominal sizes from NominalWidth and
                // NominalDepth. Their actual sizes still come from ActualWidth and ActualDepth.
                xThickness = ConvertUtils.GetInches(units, userDefinedRectangle.NominalWidth);
                xWidth = ConvertUtils.GetInches(units, userDefinedRectangle.NominalDepth);

                //  This has been adjusted to reference the material name instead of the grade value.
                //  For compatbiity with older version of the software, the name is required.
                
                dimensionalMemberObj.MaterialGrade = userDefinedRectangle.ProductName;
                // Grade and species both receive the product name, because a user-defined
                // rectangle has no separate grade or species here.
                dimensionalMemberObj.MaterialSpecies = userDefinedRectangle.ProductName;

                memberObj = dimensionalMemberObj;
            }
            else if (material is IUserDefinedFlatMaterial)
            {

                IUserDefinedFlatMaterial userDefinedFlatMaterial = (IUserDefinedFlatMaterial)material;
                FloorSheetMemberObj sheetMember = new FloorSheetMemberObj();

                sheetMember.NominalLength = ConvertUtils.GetInches(units, userDefinedFlatMaterial.Length);
                // Unlike the ISheetMaterial branch, this product name is not cut to 20 characters.
                sheetMember.MaterialGrade = userDefinedFlatMaterial.ProductName;
                sheetMember.MaterialType = userDefinedFlatMaterial.ProductName;

                // Convert
                sheetMember.NominalLength = ConvertUtils.GetInches(units, userDefinedFlatMaterial.Length);

                xThickness = ConvertUtils.GetInches(units, userDefinedFlatMaterial.ActualWidth);
                xWidth = ConvertUtils.GetInches(units, userDefinedFlatMaterial.ActualDepth);

                float LengthInternal = userDefinedFlatMaterial.Length;
                sheetMember.ActualLength = ConvertUtils.GetInches(units, LengthInternal);
                sheetMember.Length = units.InternalToDisplayString(LengthInternal, Daldaren.Shared.Units.Type.Distance, false);

                memberObj = sheetMember;
            }
            else if (material is IDimensionLumber)
            {
                IDimensionLumber dimensionLumber = (IDimensionLumber)material;
                FloorDimensionalMemberObj dimensionalMemberObj = new FloorDimensionalMemberObj();

                xThickness = ConvertUtils.GetInches(units, dimensionLumber.NominalWidth);
                xWidth = ConvertUtils.GetInches(units, dimensionLumber.NominalDepth);
                // Only real dimension lumber supplies a true grade and a short species code.
                dimensionalMemberObj.MaterialGrade = dimensionLumber.Grade;
                dimensionalMemberObj.MaterialSpecies = dimensionLumber.SpeciesShort;

                memberObj = dimensionalMemberObj;
            }

            // Null means no branch matched, and that null goes back to the caller unchanged.
            if (memberObj != null)
            {
                // Arguments are passed as (width, thickness), so afterwards nominalWidth holds the
                // smaller value. For example, 1.5 and 3.5 become ActualThickness 1.5 and
                // ActualWidth 3.5, whichever of the two was larger to begin with.
                SwapWidthAndThickNess(ref nominalWidth, ref nominalThickness);
                memberObj.ActualThickness = nominalWidth;
                memberObj.ActualWidth = nominalThickness;

                // The same ordering applies to the nominal pair: NominalThickness gets the smaller
                // value and NominalWidth the larger.
                SwapWidthAndThickNess(ref xWidth, ref xThickness);
                memberObj.NominalThickness = xWidth;
                memberObj.NominalWidth = xThickness;

               
            }

            return memberObj;
        }

        /// <summary>
        /// Creates a new member for the Floor Truss segment
        /// </summary>
        /// <param name="floorTruss"></param>
        /// <param name="units"></param>
        /// <returns></returns>
        public static FloorMemberObj NewFloorMemberObj(IFloorTruss floorTruss, Units units)
        {
           
            // Trusses carry no material data, so the label and ID take the place of grade and
            // species.
            FloorTrussObj memberObj = new FloorTrussObj();

            // The total truss width divided by the ply count gives the width of a single ply; for
            // example, a converted width of 3.0 over 2 plies gives 1.5.
            float floorTrussWidth =
                ConvertUtils.GetInches(units, floorTruss.TrussWidth / floorTruss.Ply);

            // Depth is the distance between the top and bottom heights.
            float floorTrussHeight =
                ConvertUtils.GetInches(units, floorTruss.TopHeight - floorTruss.BottomHeight);

            memberObj.MemberLabel = floorTruss.Label.Text;
            memberObj.MemberID = floorTruss.ID.ToString(); 

            float heightTemp = floorTrussHeight;
            float widthTemp = floorTrussWidth;

            // After this call heightTemp holds the smaller value. For example, a depth of 11.875
            // and a ply width of 1.5 give thickness 1.5 and width 11.875.
            SwapWidthAndThickNess(ref heightTemp, ref widthTemp);

            memberObj.ActualThickness = heightTemp;
            memberObj.ActualWidth = widthTemp;

            // Actual and nominal sizes are identical for a truss.
            memberObj.NominalThickness = heightTemp;
            memberObj.NominalWidth = widthTemp;

            return (memberObj);
        }

        #region Helper Methods

        /// <summary>
        /// Makes certain that the lower value is in fact lower and that the higher value is in fact higher.
        /// </summary>
        /// <param name="Thick">Thickness, or the smaller of the two values.</param>
        /// <param name="Width">The higher or larger of the two values</param>
        private static void SwapWidthAndThickNess(ref float Thick, ref float Width)
        {
            // Equal values are left as they are; only a strictly larger first argument triggers
            // the exchange.
            if (Thick > Width)
            {
                float temp = Thick;
                Thick = Width;
                Width = temp;
            }
        }

        #endregion Helper Methods
    }
}
