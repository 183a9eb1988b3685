/*
 * Builds the plain-text descriptions that a truss's labels and reports use: wedge and slider
 * lumber lines, ply count, trimmable-end block values and minimum trim lengths, grouped lumber
 * exceptions, and a check for vertical bracing on a member line. Wedges and sliders are found by
 * walking the truss's linked member list from Pieces.FirstTrussMember through NextMember, skipping
 * members that do not exist or have an empty polygon. The shared GetMember* helpers turn each
 * member's material into size, grade, species, condition and treatment strings. The text builders
 * then join these into labeled "Left"/"Right" lines. The trimmable-end methods read the left or
 * right TrimEndInfo of a TrimmableEnds object, selected by a side argument.
 */
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Objects.Bearings;
using LormeNix.Pieces;
using LormeNix.Settings;
using LormeNix.Settings.Interface;
using LormeNix.Truss;
using LormeNix.Truss.Helpers;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Foundation.Units;
using LormeNix.Defaults;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public partial class TrussHelper : AlmedexTrussHelpers
    {

        #region Information methods
        /// <summary>
        /// Returns an empty string when the truss has no wedge. Otherwise it returns "WEDGE", a
        /// newline, and then "Left: size species grade" and/or "Right: ...". The right text gets a
        /// ", " prefix only when a left wedge exists.
        /// </summary>
        public string get_wedge_information(ITruss truss)
        {
            Member mpLeftWedge = null;
            Member mpRightWedge = null;
            string members = null;
            string material_grade = null;
            string lumber_species = null;
            string condition = null;
            string treatment = null;
            string members_r = null;
            string material_grade_r = null;
            string lumber_species_r = null;
            string condition_r = null;
            string treatment_r = null;
            string wedgeInfo = "";

            Truss.Truss t = (Truss.Truss)truss;
            // get_wedges resets both refs to null before searching, so a wedge that is not found
            // stays null here.
            if (get_wedges(t, ref mpLeftWedge, ref mpRightWedge) == true)
            {
                if (mpLeftWedge != null)
                {
                    members = GetMemberSize(mpLeftWedge);
                    material_grade = GetMemberGrade(mpLeftWedge);
                    lumber_species = GetMemberSpecies(mpLeftWedge);
                    condition = GetMemberCondition(mpLeftWedge);
                    treatment = GetMemberTreatment(mpLeftWedge);
                }
                if (mpRightWedge != null)
                {
                    members_r = GetMemberSize(mpRightWedge);
                    material_grade_r = GetMemberGrade(mpRightWedge);
                    lumber_species_r = GetMemberSpecies(mpRightWedge);
                    condition_r = GetMemberCondition(mpRightWedge);
                    treatment_r = GetMemberTreatment(mpRightWedge);
                }

                // From here on, a wedge side is written only when its species is not null. The
                // left wedge is written before the right one.
                wedgeInfo = "WEDGE" + Environment.NewLine;

                if (mpLeftWedge != null)
                {
                    if (lumber_species != null)
                    {
                        wedgeInfo += "Left: " + members + " " + lumber_species + " " + material_grade;
                        // GetMemberCondition already returns either "" or a dash-prefixed value,
                        // so a non-empty condition begins with "-". It therefore passes this
                        // case-insensitive "not starting with D" test and is appended, giving for
                        // example "... grade -X".
                        if (condition.Count() > 0 && String.Compare(condition, 0, "D", 0, 1, true) != 0)
                        {
                            wedgeInfo += " " + condition;
                        }
                        // Treatment is appended only when it is non-empty and its first character
                        // is neither a space nor a dash, so blank or dash-style placeholders add
                        // nothing.
                        if (treatment.Length > 0 && treatment[0] != ' ' && treatment[0] != '-')
                        {
                            wedgeInfo += " " + treatment;
                        }
                    }

                    // This sits inside the left-wedge branch, so the right side is still written
                    // with the ", Right: " separator even when the left species was null and no
                    // left text was added.
                    if (mpRightWedge != null && lumber_species_r != null)
                    {
                        wedgeInfo += ", Right: " + members_r + " " + lumber_species_r + " " + material_grade_r;
                        if (condition_r.Count() > 0 && String.Compare(condition_r, 0, "D", 0, 1, true) != 0)
                        {
                            wedgeInfo += " " + condition_r;
                        }
                        if (treatment_r.Length > 0 && treatment_r[0] != ' ' && treatment_r[0] != '-')
                        {
                            wedgeInfo += " " + treatment_r;
                        }
                    }
                }
                else if (mpRightWedge != null && lumber_species_r != null)
                {
                    wedgeInfo += "Right: " + members_r + " " + lumber_species_r + " " + material_grade_r;
                    if (condition_r.Count() > 0 && String.Compare(condition_r, 0, "D", 0, 1, true) != 0)
                    {
                        wedgeInfo += " " + condition_r;
                    }
                    if (treatment_r.Length > 0 && treatment_r[0] != ' ' && treatment_r[0] != '-')
                    {
                        wedgeInfo += " " + treatment_r;
                    }
                }
            }

            return wedgeInfo;
        }


        /// <summary>
        /// Walks the whole member list. When several members carry the same wedge entity type, the
        /// last one in the list wins. It returns true if at least one side was found.
        /// </summary>
        public bool get_wedges(ITruss truss,
            ref Member mpLeftWedge,
            ref Member mpRightWedge)
        {
            Truss.Truss piTruss = (Truss.Truss)truss;
            Member mp = null;
            float span = piTruss.Span / 2.0f;
            mpLeftWedge = null;
            mpRightWedge = null;

            mp = piTruss.Pieces.FirstTrussMember;
            while (mp != null)
            {
                // Members that are not planted (empty polygon) or do not exist are ignored, so
                // only placed geometry counts as a wedge.
                if (mp.Exist == true && mp.Polygon.Count > 0)
                {
                    if (mp.MemberType == MemberType.Wedge)
                    {
                        // The side is taken from the member's default entity type, not from its
                        // position. A Wedge member whose entity type is neither LeftWedge nor
                        // RightWedge is skipped.
                        if (mp.DefaultEntityTypeMember == EntityTypeMember.RightWedge)
                        {
                            mpRightWedge = mp;
                        }
                        else if (mp.DefaultEntityTypeMember == EntityTypeMember.LeftWedge)
                        {
                            mpLeftWedge = mp;
                        }
                    }
                }
                mp = mp.NextMember;
            }
            return ((mpLeftWedge != null) || (mpRightWedge != null)) ? true : false;
        }


        /// <summary>
        /// Retrieves the Size Designation for a member and returns a string.
        /// For EWP we'll use the size key name. 
        /// </summary>
        /// <param name="mp"></param>
        /// <returns></returns>
        private static string GetMemberSize(Member mp)
        {
            // A null member, or a material that does not cast to the interface its class type
            // calls for, falls through to string.Empty rather than null.
            if (mp != null)
            {
                IMaterial material = mp.Material;
                // Engineered wood with a rectangular shape reads its size from IRectangularEWP.
                // Every other material class is tried as ILumber.
                if (material.MaterialClassType == MaterialManagement.BusinessInterfaces.MaterialClassType.RectangularShapeEWP)
                {
                    IRectangularEWP ewp = material as IRectangularEWP;
                    if (ewp != null)
                        return ewp.Size;
                }
                else
                {
                    ILumber lumber = material as ILumber;
                    if (lumber != null)
                        return lumber.Size;
                }
            }

            return string.Empty;
        }

        /// <summary>
        ///  Retrieves the Grade Designation for a member and returns a string.
        /// </summary>
        /// <param name="mp">The mp.</param>
        /// <returns></returns>
        private static string GetMemberGrade(Member mp)
        {
            // Uses the same EWP-or-lumber selection as GetMemberSize, so a member yields size and
            // grade from the same interface.
            if (mp != null)
            {
                IMaterial material = mp.Material;
                if (material.MaterialClassType == MaterialManagement.BusinessInterfaces.MaterialClassType.RectangularShapeEWP)
                {
                    IRectangularEWP ewp = material as IRectangularEWP;
                    if (ewp != null)
                        return ewp.Grade;
                }
                else
                {
                    ILumber lumber = material as ILumber;
                    if (lumber != null)
                        return lumber.Grade;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Retrieves the Species Designation for a member and returns a string.
        /// </summary>
        /// <param name="mp"></param>
        /// <returns></returns>
        private static string GetMemberSpecies(Member mp)
        {
            // The species lookup follows the same two-way branch. Callers test the result against
            // null, but for a missing member or an unmatched material it is string.Empty.
            if (mp != null)
            {
                IMaterial material = mp.Material;
                if (material.MaterialClassType == MaterialManagement.BusinessInterfaces.MaterialClassType.RectangularShapeEWP)
                {
                    IRectangularEWP ewp = material as IRectangularEWP;
                    if (ewp != null)
                        return ewp.Species;
                }
                else
                {
                    ILumber lumber = material as ILumber;
                    if (lumber != null)
                        return lumber.Species;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Retrieves the Condition Designation for a member and returns a string.
        /// A condition starting with "D" gives an empty string, any other is prefixed with a dash.
        /// </summary>
        /// <param name="mp"></param>
        /// <returns></returns>
        private static string GetMemberCondition(Member mp)
        {
            String without_the_dash = "";

            if (mp != null)
            {
                ILumber lumber = mp.Material as ILumber;
                if (lumber != null)
                {
                    string condition = lumber.Condition;
                    // Reads the first character, so the condition string is expected to be
                    // non-empty whenever the material is lumber.
                    if (condition.ToCharArray()[0] != 'D')
                    {
                        without_the_dash = "-" + condition;
                    }
                }
            }

            return without_the_dash;
        }

        /// <summary>
        /// Retrieves the Treatement for a member and returns a string.
        /// </summary>
        /// <param name="mp"></param>
        /// <returns></returns>
        private static string GetMemberTreatment(Member mp)
        {
            if (mp != null)
            {
                ILumber lumber = mp.Material as ILumber;
                if (lumber != null)
                    return lumber.Treatment;
            }

            return string.Empty;
        }


        /// <summary>
        /// Returns "" when get_sliders finds nothing. With both sides found, the result is
        /// "SLIDER", newline, left text, ", " plus newline, then right text.
        /// </summary>
        public string get_slider_information(ITruss truss)
        {
            string members = "";
            string RightMembers = "";
            Member mpLeftSlider = null;
            Member mpRightSlider = null;
            string sliderInfo = "";

            // The four-argument get_sliders overload is used with HW members included.
            if (get_sliders(truss, ref mpLeftSlider, ref mpRightSlider) == true)
            {
                sliderInfo = "SLIDER" + Environment.NewLine;

                if (mpLeftSlider != null)
                {
                    members = GetSliderLumberInformation(mpLeftSlider, 1);
                    if (mpRightSlider != null)
                    {
                        members += ", " + Environment.NewLine;
                        RightMembers = GetSliderLumberInformation(mpRightSlider, 2);
                    }
                }
                else
                {
                    if (mpRightSlider != null)
                    {
                        RightMembers = GetSliderLumberInformation(mpRightSlider, 2);
                    }
                }
                // Exactly one of members or RightMembers can be empty here, so plain concatenation
                // gives either one side or both.
                sliderInfo += members + RightMembers;
            }

            return sliderInfo;
        }

        /// <summary>
        /// Retrieves Number of Plies for a truss and returns a string.
        /// </summary>
        /// <param name="truss"></param>
        /// <returns></returns>
        public string get_plies_information(ITruss truss)
        {
            // Formats the ply count from the truss defaults; for example, 2 plies gives "2 - Ply".
            return ((Truss.Truss)truss).Defaults.Basics.Plies.ToString() + " - Ply";
        }



        /// <summary>
        /// Convenience overload that counts "HW"-labelled members as slider candidates.
        /// </summary>
        public bool get_sliders(ITruss truss,
            ref Member mpLeftSlider,
            ref Member mpRightSlider)
        {
            return get_sliders(truss, ref mpLeftSlider, ref mpRightSlider, true);
        }

        /// <summary>
        /// Unlike get_wedges, this overload does not reset the refs, so values passed in stay in
        /// place when no member on that side is found. The side is chosen by geometry rather than
        /// by entity type.
        /// </summary>
        public bool get_sliders(ITruss truss,
            ref Member mpLeftSlider,
            ref Member mpRightSlider,
            bool bIncludeHW)
        {
            Truss.Truss piTruss = (Truss.Truss)truss;

            // get the truss span
            float span = piTruss.Span / 2.0F;

            // get the first member and iterate
            Member mp = piTruss.Pieces.FirstTrussMember;
            while (mp != null)
            {
                // proceed if the member exists and has been planted
                if (mp.Exist == true && mp.Polygon.Count > 0)
                {
                    // if the member is a web, a brace or an HW member, store it as needed
                    if ((mp.MemberType == MemberType.Web) ||
                       (mp.MemberType == MemberType.Brace) ||
                       ((bIncludeHW) && (mp.InternalLabel.CompareTo("HW") == 0)))
                    {

                        // The member's rightmost polygon X is found by a linear scan, and -9999 is
                        // the starting value for that search.
                        float maxX = -9999.0F;
                        for (int i = 0; i < mp.Polygon.Count; i++)
                        {

                            Point2D p2d = mp.Polygon[i];
                            if (p2d.X > maxX)
                            {
                                maxX = p2d.X;
                            }

                        }

                        // A member lies on the left only if its whole polygon ends before
                        // mid-span. For example, with a span of 240 the midpoint is 120. A member
                        // whose max X is 80 is left. One reaching exactly 120 or more is right.
                        if (maxX < span)
                        {
                            mpLeftSlider = mp;
                        }
                        else
                        {
                            mpRightSlider = mp;
                        }
                    }
                }
                // increment the pointer
                mp = mp.NextMember;
            }

            return ((mpLeftSlider != null) || (mpRightSlider != null)) ? true : false;
        }


        /// <summary>
        /// iWhichSide 1 gives "Left ...", 2 gives "Right ...", and any other value returns null.
        /// The line is size, species, grade with its condition, then length in the display unit.
        /// </summary>
        private string GetSliderLumberInformation(Member mpSlider, int iWhichSide)
        {
            string sliderInfo = null;
            string sMemberSize = GetMemberSize(mpSlider);
            string material_grade = GetMemberGrade(mpSlider);
            string lumber_species = GetMemberSpecies(mpSlider);
            string condition = GetMemberCondition(mpSlider);
            string treatment = GetMemberTreatment(mpSlider);
            // A real treatment is reduced to its first character and joined to the condition. For
            // example, a condition of "-X" and a treatment "Y..." give "-X-Y", and an empty
            // condition with treatment "T" gives "-T".
            if (treatment.Length > 0 && treatment[0] != ' ' && treatment[0] != '-')
            {
                string temp = condition + "-" + treatment[0];
                condition = temp;
            }
            // The condition is appended only when it is non-empty, so untreated lumber whose
            // condition starts with 'D' shows the grade alone.
            if (condition.Length > 0)
            {
                material_grade += " " + condition;
            }
            // The length is converted to the "Small" length unit from the application display
            // settings, so the label follows the user's unit choice.
            ExternalUnit<LengthMeasurementUnit> lengthExternalUnit = ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<LengthMeasurementUnit>("Small");
            // retrieve and set the slider length as to be added to the label
            string sMemberLength = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(GetMemberLength(mpSlider), lengthExternalUnit);

            if (iWhichSide == 1)
            {
                sliderInfo = "Left " + sMemberSize + " " + lumber_species + " " + material_grade + " " + sMemberLength;
            }
            else if (iWhichSide == 2)
            {
                sliderInfo = "Right " + sMemberSize + " " + lumber_species + " " + material_grade + " " + sMemberLength;
            }
            return sliderInfo;
        }


        /// <summary>
        /// iWhichEnd 1 reads the left end and 2 the right. Any other value returns false with every
        /// out value left at zero or "". The brand is copied only when it is non-empty.
        /// </summary>
        public bool GetTrimmableEndVal(TrimmableEnds pTrim, int iWhichEnd, out float fBlockLength, out float fBlockWidth, out float fTrimmableLength, out int iNumberOfVerticals, out string szBrandName, out float fTrimmedLength)
        {
            szBrandName = "";
            fBlockLength = 0;
            fBlockWidth = 0;
            fTrimmableLength = 0;
            fTrimmedLength = 0;
            iNumberOfVerticals = 0;

            if (iWhichEnd == 1)
            {
                fBlockLength = pTrim.LeftEnd.BlockLength;
                fBlockWidth = pTrim.LeftEnd.BlockWidth;
                fTrimmableLength = pTrim.LeftEnd.TrimmableLength;
                fTrimmedLength = pTrim.LeftEnd.TrimmedLength;
                iNumberOfVerticals = pTrim.LeftEnd.NumberOfVerticals;
                string trimmableEndBrand = pTrim.LeftEnd.TrimmableEndBrand;
                if (trimmableEndBrand != null && trimmableEndBrand.Length > 0)
                {
                    szBrandName = trimmableEndBrand;
                }
                return true;
            }
            else if (iWhichEnd == 2)
            {
                fBlockLength = pTrim.RightEnd.BlockLength;
                fBlockWidth = pTrim.RightEnd.BlockWidth;
                fTrimmableLength = pTrim.RightEnd.TrimmableLength;
                fTrimmedLength = pTrim.RightEnd.TrimmedLength;
                iNumberOfVerticals = pTrim.RightEnd.NumberOfVerticals;
                string trimmableEndBrand = pTrim.RightEnd.TrimmableEndBrand;
                if (trimmableEndBrand != null && trimmableEndBrand.Length > 0)
                {
                    szBrandName = trimmableEndBrand;
                }
                return true;
            }

            szBrandName = "";
            return false;
        }

        /// <summary>
        /// Unlike GetTrimmableEndVal, any side value other than 1 reads the right end. An empty
        /// material string is returned as null, so callers test only for null.
        /// </summary>
        public string GetTrimmableMaterial(TrimmableEnds pcTrimEnds, int iWhichEnd)
        {
            string strMaterial;
            if (iWhichEnd == 1)
                strMaterial = pcTrimEnds.LeftEnd.Material;
            else
                strMaterial = pcTrimEnds.RightEnd.Material;
            string material;
            if (strMaterial != null && strMaterial.Length > 0)
                material = strMaterial;
            else
                material = null;
            return material;
        }


        /// <summary>
        /// Trims the ID, then looks it up as a solid block, then as plywood, then as engineered
        /// wood, taking the first match's name. When nothing matches, the fixed default name is
        /// returned.
        /// </summary>
        public string TrimMatNameFromTrimMatID(string szMatID)
        {
            string trimMatName = "1/2 in Advantech";
            szMatID = szMatID.Trim();

            // If Viewer, just return the default name.
            if (ApplicationSettings.IsViewerApplication)
            {
                return trimMatName;
            }

            IMaterial MatLib = MaterialApi.Definitions.FindMaterial(MATERIAL_TYPE.SOLID_BLOCK, szMatID);
            if (MatLib == null)
            {
                MatLib = MaterialApi.Definitions.FindMaterial(MATERIAL_TYPE.PLYWOOD, szMatID);
            }
            if (MatLib == null)
            {
                MatLib = MaterialApi.Definitions.FindMaterial(MATERIAL_TYPE.MATERIAL_ENGINEERED_WOOD, szMatID);
            }

            if (MatLib != null)
            {
                trimMatName = MatLib.Name;
            }
            return trimMatName;
        }
        

        /// <summary>
        /// Only the six listed block brands are adjusted. For any other brand, a null pTrim, or a
        /// None trimmable end, fBlockWidth is left as passed in. LeftEndOnly selects the left end,
        /// and any other value selects the right.
        /// </summary>
        public void AdjustTrimmableEndSolidBlockWidthForOutput(
                        ITruss truss,
                        TrimmableEnds pTrim,
                        TrimmableEndEnum whichEnd,
                        ref float fBlockWidth)
        {
            Truss.Truss piTruss = (Truss.Truss)truss;

            if (pTrim == null || pTrim.TrimmableEnd == TrimmableEndEnum.None)
                return;

            string szBrandName = (whichEnd == TrimmableEndEnum.LeftEndOnly) ?
                                                pTrim.LeftEnd.TrimmableEndBrand :
                                                pTrim.RightEnd.TrimmableEndBrand;

            // Brand matching uses ordinal string equality, so case or spacing differences leave
            // the width unchanged.
            if (string.Equals(szBrandName, "2x12 Block") != true && string.Equals(szBrandName, "2x10 Block") != true
                && string.Equals(szBrandName, "2x6 Block") != true && string.Equals(szBrandName, "2x8 Block") != true
                && string.Equals(szBrandName, "2x12 Block with Vertical Web") != true && string.Equals(szBrandName, "2x10 Block with Vertical Web") != true)
                return;

            float fChordPlyOffset = 0;
            float fWebPlyOffset = 0;

            IMemberMaterial chordMaterial = piTruss.Defaults.MaterialOptions.GetDefaultMaterial(EntityTypeMember.TopChord);
            IMemberMaterial webMaterial = piTruss.Defaults.MaterialOptions.GetDefaultMaterial(EntityTypeMember.BottomChord);

            // The smaller of the top chord material's two dimensions is treated as its thickness.
            // The same choice of Width or Depth is then used for both offsets.
            if (chordMaterial.Width < chordMaterial.Depth)
            {
                fChordPlyOffset = chordMaterial.Width * piTruss.Defaults.Basics.DetailBasics.NumberOfTopChords;
                // The second offset uses the bottom chord material's thickness times the bottom
                // chord count.
                fWebPlyOffset = webMaterial.Width * piTruss.Defaults.Basics.DetailBasics.NumberOfBottomChords;
            }
            else
            {
                fChordPlyOffset = chordMaterial.Depth * piTruss.Defaults.Basics.DetailBasics.NumberOfTopChords;
                fWebPlyOffset = webMaterial.Depth * piTruss.Defaults.Basics.DetailBasics.NumberOfBottomChords;
            }

            // Block width is truss depth minus both offsets. For example, a depth of 11.25 with
            // one 1.5 top chord and one 1.5 bottom chord gives 11.25 − 1.5 − 1.5 = 8.25. The result is not
            // clamped, so it can be zero or negative.
            fBlockWidth = piTruss.Defaults.Basics.DetailBasics.Depth - fChordPlyOffset - fWebPlyOffset;
        }

        /// <summary>
        /// Returns early, leaving both refs unchanged, when there is no trimmable end. Otherwise it
        /// adjusts the block width as for output and sets the minimum trim length from the chosen
        /// end's material.
        /// </summary>
        public void AdjustTrimmableEndSolidBlockWidthForReport(ITruss truss,
                            TrimmableEnds pTrim,
                            TrimmableEndEnum whichEnd,
                            ref float fBlockWidth,
                            ref float fRequiredMinimumTrimLength)
        {
            Truss.Truss piTruss = (Truss.Truss)truss;

            if (pTrim == null || pTrim.TrimmableEnd == TrimmableEndEnum.None)
                return;

            AdjustTrimmableEndSolidBlockWidthForOutput(truss, pTrim, whichEnd, ref fBlockWidth);

            TrimEndInfo trimInfo = (whichEnd == TrimmableEndEnum.LeftEndOnly) ? pTrim.LeftEnd : pTrim.RightEnd;
            // The truss's minimum plate-to-truss distance from its plating options is added by
            // GetMinimumRequiredTrimLength on top of the material's base length.
            float plateEdgeDistFromBorder = piTruss.Defaults.PlatingOptions.MinDistPlateTruss;
            fRequiredMinimumTrimLength = GetMinimumRequiredTrimLength(trimInfo.Material, plateEdgeDistFromBorder);
        }

        /// <summary>
        /// Compares exact, case-sensitive material IDs. Each known trimmable material gets a base
        /// length plus the plate edge distance. For example, "OSB_TRIMABLE" with a distance of 0.5
        /// gives 4.0 + 0.5 = 4.5. Unlisted materials return 0.
        /// </summary>
        public static float GetMinimumRequiredTrimLength(string Material, float plateEdgeDistFromBorder)
        {
            float fReturn = 0;

            if ((Material == "Advantech_TRIMABLE") ||
                 (Material == "OSB_TRIMABLE")
                  )
            {
                // MTI-53387
                fReturn = 4.0f + plateEdgeDistFromBorder;
            }
            else if ((Material == "I_TRIMFIT_BLK16") ||
                (Material == "I_ROMARO_BLK16") ||
                (Material == "I_ROMARO_BLK30") ||
                (Material == "I_TRIMFIT_BLK16a") ||
                (Material == "I_ROMARO_BLK16a") ||
                (Material == "I_ROMARO_BLK30a")
                 )
            {
                // MTI-53387
                fReturn = 4.0f + plateEdgeDistFromBorder;
            }
            else if (Material == "I_JOIST_BLK16_5")
            {
                // MTI-53387
                fReturn = 4.5f + plateEdgeDistFromBorder;
            }
            else if ((Material == "I_JOIST_BLK18") ||
               (Material == "I_JOIST_BLK30"))
            {
                // MTI-53387
                fReturn = 6.0f + plateEdgeDistFromBorder;
            }
            else if ((Material == "000244") || (Material == "000236") || (Material == "000244VW") || (Material == "000236VW") || (Material == "000220") || (Material == "000228"))
            {
                // These block IDs need no minimum trim length. The value matches the default for
                // unknown materials, but it is set explicitly.
                fReturn = 0;
            }

            return fReturn;
        }
        #endregion

        #region Lumber Information

        /// <summary>
        /// Returns null when the list has no exceptions. Otherwise each group becomes "labels:
        /// description" followed by two spaces, in the order the groups were first seen.
        /// </summary>
        public string Get_lumber_exceptions_text(LumberList llp, bool swapFlatLumberDimensions)
        {
            string l_e_t = null;
            IList<ExceptionGroup> exceptionList;

            //this method sorts through the MpExceptions and put all of the same info into one place with all of the links in another list
            OrganizeExceptions(out exceptionList, llp, swapFlatLumberDimensions);

            if (exceptionList.Count > 0)
            {
                l_e_t = "";
                for (int j = 0; j < exceptionList.Count; j++)
                {
                    //connects the description and labels as a single string
                    string label = exceptionList[j].getLabels() + ": " + exceptionList[j].Description + "  ";

                    l_e_t += label;
                }
            }

            return l_e_t;
        }

        /// <summary>
        /// Groups exception members by corrected material name, keeping first-appearance order.
        /// Each group's label list holds each external label only once. The out list is always
        /// created, so it is empty rather than null when there are no exceptions.
        /// </summary>
        public void OrganizeExceptions(out IList<ExceptionGroup> exceptionList, LumberList llp, bool swapFlatLumberDimensions)
        {
            exceptionList = new List<ExceptionGroup>();

            if (llp.MpExceptions.Count > 0)
            {
                for (int k = 0; k < llp.MpExceptions.Count; k++)
                {
                    Member pmpThisMember = llp.MpExceptions[k];
                    // Grouping uses the corrected name, so members whose original names differ but
                    // correct to the same text share one group.
                    string thisDescription = CorrectMaterialName(llp.BFlat, pmpThisMember.Material.OriginalName, swapFlatLumberDimensions);
                    bool foundDescription = false;

                    for (int l = 0; !foundDescription && l < exceptionList.Count; l++)
                    {
                        // The match is an ordinal, case-sensitive comparison, and the search stops
                        // at the first group with an equal description.
                        if (thisDescription.CompareTo(exceptionList[l].Description) == 0)
                        {
                            string thisLabel = pmpThisMember.ExternalLabel;
                            bool foundMePrime = false;

                            for (int m = 0; !foundMePrime && m < exceptionList[l].Labels.Count; m++)
                            {
                                if (thisLabel.CompareTo(exceptionList[l].Labels[m]) == 0)
                                    foundMePrime = true;
                            }

                            // add the label to list
                            if (!foundMePrime)
                                exceptionList[l].Labels.Add(thisLabel);

                            foundDescription = true;
                        }
                    }

                    // Add new description to list
                    if (!foundDescription)
                    {
                        // A new group starts with this member's label and the same corrected
                        // description that was just searched for.
                        ExceptionGroup newException = new ExceptionGroup();
                        newException.Labels.Add(pmpThisMember.ExternalLabel);
                        newException.Description = CorrectMaterialName(llp.BFlat, pmpThisMember.Material.OriginalName, swapFlatLumberDimensions);
                        exceptionList.Add(newException);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any existing vertical brace has one of its first three member
        /// lines with exactly the same A, B and C coefficients as the attached member's line at
        /// lineLoc. Otherwise it returns false after the whole list.
        /// </summary>
        public bool TBracingMemberExistAt(ITruss iTruss, Member mpAttached, LineLocn lineLoc)
        {
            Truss.Truss piTruss = iTruss as Truss.Truss;

            Line mpAttachedLine = mpAttached.MLine[lineLoc].ln;

            Member mp = piTruss.Pieces.FirstTrussMember;
            while (mp != null)
            {
                if (mp.Exist && mp.MemberType == MemberType.VerticalBrace)
                {
                    // Only line indexes 0 to 2 are checked on each brace, and lines are compared
                    // by exact float equality, so a line with scaled coefficients does not match.
                    for (int iii = 0; iii < 3; iii++)
                    {
                        Line mpToSearchLine = mp.MLine[iii].ln;
                        if (mpToSearchLine.A == mpAttachedLine.A
                           && mpToSearchLine.B == mpAttachedLine.B
                           && mpToSearchLine.C == mpAttachedLine.C
                           )
                        {
                            return true;
                        }
                    }


                }
                mp = mp.NextMember;

            }

            return false;
        }
        #endregion
    }
}
