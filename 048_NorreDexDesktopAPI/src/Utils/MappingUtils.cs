/*
 * Translates three request shapes (joist, truss and flush) into lists of DaltatoHgrIn6 inputs for
 * hanger selection. Each converter walks its input list, drops entries that fail the paired
 * validity check, and copies fields one by one into a new DaltatoHgrIn6, so the output can be
 * shorter than the input and positions do not line up. The carrying member always goes into header
 * and carried members into joist slots. The truss path and the non-TOP flush path fill up to three
 * joist slots; the others fill only slot 0.
 */
using System;
using System.Collections.Generic;
using NorreDex.Core;
using NorreDex.DesktopAPI.Models.Request;
using NorreDex.DesktopAPI.Models.Outputs;

namespace NorreDex.DesktopAPI.Utils
{
    /// <summary>
    /// Utility class that maps API requests to hanger selection inputs.
    /// </summary>
    public static class MappingUtils
    {
        /// <summary>
        /// Maps each valid HangerRequest to one input with a single joist in slot 0 plus top-flange
        /// options. Example: three requests where the second lacks Filters give a list of two,
        /// built from the first and third.
        /// </summary>
        public static List<DaltatoHgrIn6> HangerRequestToDaltatoHgrIn6(List<HangerRequest> pRequestList)
        {
            var lstDaltatoHgrIn6 = new List<DaltatoHgrIn6>();
            // A null list returns an empty list, not null, so callers can iterate the result
            // without a check.
            if (pRequestList == null)
            {
                return lstDaltatoHgrIn6;
            }

            foreach (var rqst in pRequestList)
            {
                // Skipped requests leave no placeholder, so the caller cannot tell from the result
                // which input was dropped.
                if (rqst == null || !HangerRequestIsValid(rqst))
                    continue;

                var lstDaltatoIn6 = new DaltatoHgrIn6();

                //MUST be the same order as rqst.Member.Header and rqst.Member.Joist
                lstDaltatoIn6.header.type = rqst.HeaderMember.Material;
                lstDaltatoIn6.header.width = rqst.HeaderMember.Width;
                // Request Depth maps to height throughout, for header, joist and filters alike,
                // while Width keeps its name.
                lstDaltatoIn6.header.height = rqst.HeaderMember.Depth;
                lstDaltatoIn6.header.ply = rqst.HeaderMember.Ply;
                lstDaltatoIn6.header.topChordPly = rqst.HeaderMember.TopChord;
                lstDaltatoIn6.joist[0].type = rqst.JoistMember.Material;
                lstDaltatoIn6.joist[0].width = rqst.JoistMember.Width;
                lstDaltatoIn6.joist[0].height = rqst.JoistMember.Depth;
                lstDaltatoIn6.joist[0].ply = rqst.JoistMember.Ply;
                // JoistMember.Loads and JoistMember.Angle are read without checks; a null in
                // either throws instead of being skipped.
                lstDaltatoIn6.joist[0].loads.load = rqst.JoistMember.Loads.Load;
                lstDaltatoIn6.joist[0].loads.uplift = rqst.JoistMember.Loads.Uplift;
                lstDaltatoIn6.loadType = rqst.DesignInformations.DownloadDurationType;
                lstDaltatoIn6.upliftType = rqst.DesignInformations.UpliftLoadDurationType;
                //skew information
                lstDaltatoIn6.joist[0].angle.skew = rqst.JoistMember.Angle.SkewAngle;
                lstDaltatoIn6.joist[0].angle.skewType = rqst.JoistMember.Angle.SkewType;
                //slope information
                lstDaltatoIn6.joist[0].angle.slope = rqst.JoistMember.Angle.SlopeAngle;
                lstDaltatoIn6.joist[0].angle.slopeType = rqst.JoistMember.Angle.SlopeType;


                // TopFlangeOptions must be non-null; HangerRequestIsValid checks HangerOptions but
                // not this nested object, so a null here throws.
                lstDaltatoIn6.tfoc = rqst.HangerOptions.TopFlangeOptions.TopFlangeOpenClosedAngle;
                lstDaltatoIn6.tfocType = rqst.HangerOptions.TopFlangeOptions.TopFlangeOpenClosedType;

                lstDaltatoIn6.tfsl = rqst.HangerOptions.TopFlangeOptions.TopFlangeSlopedDownAngle;
                lstDaltatoIn6.tfslType = rqst.HangerOptions.TopFlangeOptions.TopFlangeSlopedDownType;

                lstDaltatoIn6.tfosType = rqst.HangerOptions.TopFlangeOptions.TopFlangeOffset;

                //Select Details
                lstDaltatoIn6.buildingCode = rqst.BuildingCode;
                lstDaltatoIn6.manufacturer = rqst.Manufacturer;
                lstDaltatoIn6.style = rqst.Style;
                lstDaltatoIn6.sideType = rqst.Concealed;
                lstDaltatoIn6.fastenerType = rqst.FastenerType;
                lstDaltatoIn6.sort = rqst.Sort;
                lstDaltatoIn6.ledgerType = rqst.Ledger;
                lstDaltatoIn6.filters.height = rqst.Filters.Depth;
                lstDaltatoIn6.filters.width = rqst.Filters.Width;
                lstDaltatoIn6.filters.webStiffeners = rqst.Filters.WebStiffeners;
                lstDaltatoIn6.filters.series = rqst.Filters.Series;
                lstDaltatoIn6.filters.model = rqst.Filters.Model;
                
                // Each request that passes validation adds exactly one input.
                lstDaltatoHgrIn6.Add(lstDaltatoIn6);
            }

            return lstDaltatoHgrIn6;
        }

        /// <summary>
        /// Confirms only that the five nested objects the mapper reads are present; values inside
        /// them, such as Loads, Angle or TopFlangeOptions, are not checked.
        /// </summary>
        private static bool HangerRequestIsValid(HangerRequest rqst)
        {
            return  (rqst != null) &&
                    (rqst.HeaderMember != null) &&
                    (rqst.JoistMember != null) &&
                    (rqst.HangerOptions != null) &&
                    (rqst.DesignInformations != null) &&
                    (rqst.Filters != null);
        }

        /// <summary>
        /// Like the joist mapping but for trusses: up to three truss members fill joist slots, the
        /// request's ANSITPI and the girder's KingHeight and KingWidth are copied, and no
        /// top-flange fields are set.
        /// </summary>
        public static List<DaltatoHgrIn6> TrussRequestToDaltatoHgrIn6(List<TrussHangerRequest> pRequestList)
        {
            var lstDaltatoHgrIn6 = new List<DaltatoHgrIn6>();
            if (pRequestList == null)
            {
                return lstDaltatoHgrIn6;
            }

            foreach (var rqst in pRequestList)
            {
                // An empty Truss list passes validation, leaving every joist slot at its initial
                // value.
                if (!TrussHangerRequestIsValid(rqst))
                    continue;

                var lstDaltatoIn6 = new DaltatoHgrIn6();

                //MUST be the same order as rqst.Girder and rqst.Truss
                lstDaltatoIn6.header.type = rqst.Girder.Material;
                lstDaltatoIn6.header.width = rqst.Girder.Width;
                lstDaltatoIn6.header.height = rqst.Girder.Depth;
                lstDaltatoIn6.header.ply = rqst.Girder.Ply;
                lstDaltatoIn6.header.topChordPly = rqst.Girder.TopChordPly;

                // Math.Min caps the copy at three: with five trusses only indices 0 to 2 are used,
                // and with two, slot 2 keeps its initial value.
                for (var i = 0; i < Math.Min(rqst.Truss.Count, 3); i++)
                {
                    var joist = rqst.Truss[i];
                    // A null truss entry is skipped but keeps its index, so a list [A, null, B]
                    // fills slots 0 and 2 and leaves slot 1 untouched.
                    if (joist != null)
                    {
                        lstDaltatoIn6.joist[i].type = joist.Material;
                        lstDaltatoIn6.joist[i].width = joist.Width;
                        lstDaltatoIn6.joist[i].height = joist.Depth;
                        lstDaltatoIn6.joist[i].ply = joist.Ply;
                        lstDaltatoIn6.joist[i].loads.load = joist.Loads.Load;
                        lstDaltatoIn6.joist[i].loads.uplift = joist.Loads.Uplift;
                        //skew information
                        lstDaltatoIn6.joist[i].angle.skewType = joist.Angle.SkewType;
                        lstDaltatoIn6.joist[i].angle.skew = joist.Angle.SkewAngle;
                        //slope information
                        lstDaltatoIn6.joist[i].angle.slopeType = joist.Angle.SlopeType;
                        lstDaltatoIn6.joist[i].angle.slope = joist.Angle.SlopeAngle;
                    }
                }

                //load information
                lstDaltatoIn6.loadType = rqst.DesignInformations.DownloadDurationType;
                lstDaltatoIn6.upliftType = rqst.DesignInformations.UpliftLoadDurationType;

                //Select Details
                lstDaltatoIn6.buildingCode = rqst.BuildingCode;
                lstDaltatoIn6.manufacturer = rqst.Manufacturer;
                lstDaltatoIn6.style = rqst.Style;
                lstDaltatoIn6.sideType = rqst.Concealed;
                lstDaltatoIn6.fastenerType = rqst.FastenerType;
                lstDaltatoIn6.sort = rqst.Sort;
                lstDaltatoIn6.ledgerType = rqst.Ledger;
                lstDaltatoIn6.filters.height = rqst.Filters.Depth;
                lstDaltatoIn6.filters.width = rqst.Filters.Width;
                lstDaltatoIn6.filters.webStiffeners = rqst.Filters.WebStiffeners;
                lstDaltatoIn6.filters.series = rqst.Filters.Series;
                lstDaltatoIn6.filters.model = rqst.Filters.Model;

                // Unlike the joist mapping, the request's own ANSITPI setting is forwarded.
                lstDaltatoIn6.ansiTpi = rqst.ANSITPI;

                lstDaltatoIn6.header.kingHeight = rqst.Girder.KingHeight;
                lstDaltatoIn6.header.kingWidth = rqst.Girder.KingWidth;

                lstDaltatoHgrIn6.Add(lstDaltatoIn6);
            }

            return lstDaltatoHgrIn6;
        }

        /// <summary>
        /// Truss must be non-null but may be empty or hold null entries, which the mapper
        /// tolerates; each truss's Loads and Angle are not checked.
        /// </summary>
        private static bool TrussHangerRequestIsValid(TrussHangerRequest rqst)
        {
            return  (rqst != null) &&
                    (rqst.Girder != null) &&
                    (rqst.Truss != null) &&
                    (rqst.DesignInformations != null) &&
                    (rqst.Filters != null);
        }


        /// <summary>
        /// Picks one of two layouts by FlushOption. TOP mirrors the joist mapping, with one carried
        /// member and top-flange options. Any other accepted value, including a null or empty
        /// option, mirrors the truss mapping, with up to three carried members.
        /// </summary>
        public static List<DaltatoHgrIn6> FlushRequestToDaltatoHgrIn6(List<FlushRequest> pRequestList)
        {
            var lstDaltatoHgrIn6 = new List<DaltatoHgrIn6>();
            if (pRequestList == null)
            {
                return lstDaltatoHgrIn6;
            }

            foreach (var rqst in pRequestList)
            {
                if (!FlushRequestIsValid(rqst))
                    continue; //  it's invalid, so skip
       
                var daltatoHgrIn6 = new DaltatoHgrIn6();
                // The case-insensitive compare lets "top" or "Top" select this branch too; the
                // same compare in FlushRequestIsValid ensures CarriedMembers[0] is non-null here.
                if (string.Equals(rqst.FlushOption, FlushOption.TOP.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    var carriedMemberOne = rqst.CarriedMembers[0];
                    // MUST BE the same order as rqst.CarryingMember and rqst.CarriedMembers
                    daltatoHgrIn6.header.type = rqst.CarryingMember.Material;
                    daltatoHgrIn6.header.width = rqst.CarryingMember.Width;
                    daltatoHgrIn6.header.height = rqst.CarryingMember.Depth;
                    daltatoHgrIn6.header.ply = rqst.CarryingMember.Ply;
                    daltatoHgrIn6.header.topChordPly = rqst.CarryingMember.TopChord;
                    daltatoHgrIn6.joist[0].type = carriedMemberOne.Material;
                    daltatoHgrIn6.joist[0].width = carriedMemberOne.Width;
                    daltatoHgrIn6.joist[0].height = carriedMemberOne.Depth;
                    daltatoHgrIn6.joist[0].ply = carriedMemberOne.Ply;
                    daltatoHgrIn6.joist[0].loads.load = carriedMemberOne.Loads.Load;
                    daltatoHgrIn6.joist[0].loads.uplift = carriedMemberOne.Loads.Uplift;
                    daltatoHgrIn6.loadType = rqst.DesignInformations.DownloadDurationType;
                    daltatoHgrIn6.upliftType = rqst.DesignInformations.UpliftLoadDurationType;
                    //skew information
                    daltatoHgrIn6.joist[0].angle.skew = carriedMemberOne.Angle.SkewAngle;
                    daltatoHgrIn6.joist[0].angle.skewType = carriedMemberOne.Angle.SkewType;
                    //slope information
                    daltatoHgrIn6.joist[0].angle.slope = carriedMemberOne.Angle.SlopeAngle;
                    daltatoHgrIn6.joist[0].angle.slopeType = carriedMemberOne.Angle.SlopeType;

                    //Top Flange Hanger Option
                    daltatoHgrIn6.tfoc = rqst.HangerOptions.TopFlangeOptions.TopFlangeOpenClosedAngle;
                    daltatoHgrIn6.tfocType = rqst.HangerOptions.TopFlangeOptions.TopFlangeOpenClosedType;
                    daltatoHgrIn6.tfsl = rqst.HangerOptions.TopFlangeOptions.TopFlangeSlopedDownAngle;
                    daltatoHgrIn6.tfslType = rqst.HangerOptions.TopFlangeOptions.TopFlangeSlopedDownType;
                    daltatoHgrIn6.tfosType = rqst.HangerOptions.TopFlangeOptions.TopFlangeOffset;

                    //Select Details
                    daltatoHgrIn6.buildingCode = rqst.BuildingCode;
                    daltatoHgrIn6.manufacturer = rqst.Manufacturer;
                    daltatoHgrIn6.style = rqst.Style;
                    daltatoHgrIn6.sideType = rqst.Concealed;
                    daltatoHgrIn6.fastenerType = rqst.FastenerType;
                    daltatoHgrIn6.sort = rqst.Sort;
                    daltatoHgrIn6.ledgerType = rqst.Ledger;
                    daltatoHgrIn6.filters.height = rqst.Filters.Depth;
                    daltatoHgrIn6.filters.width = rqst.Filters.Width;
                    daltatoHgrIn6.filters.webStiffeners = rqst.Filters.WebStiffeners;
                    daltatoHgrIn6.filters.series = rqst.Filters.Series;
                    daltatoHgrIn6.filters.model = rqst.Filters.Model;
                    // TOP flush inputs ignore the request's ANSITPI and always send
                    // SSTHGR_ANSITPI_NO; only the other branch forwards rqst.ANSITPI.
                    daltatoHgrIn6.ansiTpi = SSTHGR_ANSITPI.SSTHGR_ANSITPI_NO;
                }
                else
                {
                    // MUST BE the same order as rqst.CarryingMember and rqst.CarriedMembers
                    daltatoHgrIn6.header.type = rqst.CarryingMember.Material;
                    // This branch sets no top-flange fields, which is why validation does not
                    // require HangerOptions for it.
                    daltatoHgrIn6.header.width = rqst.CarryingMember.Width;
                    daltatoHgrIn6.header.height = rqst.CarryingMember.Depth;
                    daltatoHgrIn6.header.ply = rqst.CarryingMember.Ply;
                    daltatoHgrIn6.header.topChordPly = rqst.CarryingMember.TopChordPly;

                    // Same three-slot cap as the truss mapping: extra carried members are dropped
                    // and null entries leave their slot untouched.
                    for (var i = 0; i < Math.Min(rqst.CarriedMembers.Count, 3); i++)
                    {

                        var joist = rqst.CarriedMembers[i];
                        if (joist != null)
                        {
                            daltatoHgrIn6.joist[i].type = joist.Material;
                            daltatoHgrIn6.joist[i].width = joist.Width;
                            daltatoHgrIn6.joist[i].height = joist.Depth;
                            daltatoHgrIn6.joist[i].ply = joist.Ply;
                            daltatoHgrIn6.joist[i].loads.load = joist.Loads.Load;
                            daltatoHgrIn6.joist[i].loads.uplift = joist.Loads.Uplift;
                            //skew information
                            daltatoHgrIn6.joist[i].angle.skewType = joist.Angle.SkewType;
                            daltatoHgrIn6.joist[i].angle.skew = joist.Angle.SkewAngle;
                            //slope information
                            daltatoHgrIn6.joist[i].angle.slopeType = joist.Angle.SlopeType;
                            daltatoHgrIn6.joist[i].angle.slope = joist.Angle.SlopeAngle;
                        }
                    }

                    daltatoHgrIn6.loadType = rqst.DesignInformations.DownloadDurationType;
                    daltatoHgrIn6.upliftType = rqst.DesignInformations.UpliftLoadDurationType;

                    //Select Details
                    daltatoHgrIn6.buildingCode = rqst.BuildingCode;
                    daltatoHgrIn6.manufacturer = rqst.Manufacturer;
                    daltatoHgrIn6.style = rqst.Style;
                    daltatoHgrIn6.sideType = rqst.Concealed;
                    daltatoHgrIn6.fastenerType = rqst.FastenerType;
                    daltatoHgrIn6.sort = rqst.Sort;
                    daltatoHgrIn6.ledgerType = rqst.Ledger;
                    daltatoHgrIn6.filters.height = rqst.Filters.Depth;
                    daltatoHgrIn6.filters.width = rqst.Filters.Width;
                    daltatoHgrIn6.filters.webStiffeners = rqst.Filters.WebStiffeners;
                    daltatoHgrIn6.filters.series = rqst.Filters.Series;
                    daltatoHgrIn6.filters.model = rqst.Filters.Model;

                    daltatoHgrIn6.ansiTpi = rqst.ANSITPI;

                    // King dimensions are copied only in this branch, so TOP inputs leave
                    // header.kingHeight and kingWidth at their initial values.
                    daltatoHgrIn6.header.kingHeight = rqst.CarryingMember.KingHeight;
                    daltatoHgrIn6.header.kingWidth = rqst.CarryingMember.KingWidth;
                }

                lstDaltatoHgrIn6.Add(daltatoHgrIn6);
            }

            return lstDaltatoHgrIn6;
        }


        /// <summary>
        /// Validates in two layers: a non-empty FlushOption other than TOP or BOTTOM rejects the
        /// request at once, then the parts required depend on the branch the mapper will take.
        /// </summary>
        private static bool FlushRequestIsValid(FlushRequest rqst)
        {
            var isValid = true;
            if (rqst == null)
            {
                return false;
            }

            // A null or empty FlushOption passes here and is later treated as the non-TOP layout,
            // while a value such as "side" returns false.
            if (!string.IsNullOrEmpty(rqst.FlushOption))
            {
                if (!rqst.FlushOption.Equals(FlushOption.TOP.ToString(), StringComparison.OrdinalIgnoreCase) &&
                    !rqst.FlushOption.Equals(FlushOption.BOTTOM.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            // This must use the same test as FlushRequestToDaltatoHgrIn6, so that each branch
            // there reads only what was checked here.
            if (string.Equals(rqst.FlushOption, FlushOption.TOP.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                isValid &= rqst != null;
                isValid &= rqst.CarryingMember != null;
                // TOP needs CarriedMembers[0] itself to be non-null because the mapper reads it
                // with no null test; the && chain stops before indexing an empty list.
                isValid &= rqst.CarriedMembers != null && rqst.CarriedMembers.Count > 0 && rqst.CarriedMembers[0] != null;
                isValid &= rqst.HangerOptions != null;
                isValid &= rqst.DesignInformations != null;
                isValid &= rqst.Filters != null;
            }
            else
            {
                isValid &= rqst != null;
                isValid &= rqst.CarryingMember != null;
                // The non-TOP layout accepts null entries in CarriedMembers, since the mapper
                // skips them, and it does not require HangerOptions.
                isValid &= rqst.CarriedMembers != null && rqst.CarriedMembers.Count > 0;
                isValid &= rqst.DesignInformations != null;
                isValid &= rqst.Filters != null;
            }

            // Each &= still evaluates its right side after isValid turns false, so every test must
            // guard its own nulls, as these do.
            return isValid;
        }
    }
}
