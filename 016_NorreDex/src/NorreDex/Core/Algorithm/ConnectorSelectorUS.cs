/*
 * Extends ConnectorSelector with the override set used for this selector: input validation, joist
 * and truss hanger compatibility checks, per-material lookup tables and output post-processing.
 * ValidateLoad sets the shared field ilt from the input load type. CompatibleLoad later uses ilt
 * to pick a column of the tabulated load, together with the shared factors xLoadType and
 * xUpliftType. ansiTpi is shared by the face-mount branch of CompatibleLoad and by CompatibleTPI,
 * and each caller reads its result in the same three-way manner. fixIci rescales ranking values
 * below 65535, and fixIci2 zeroes the values at or above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreDex.Core.Data;
using NorreDex.Core.Models;
using GalraRen.Enums;

namespace NorreDex.Core.Algorithm
{
    class ConnectorSelectorUS : ConnectorSelector
    {
        /// <summary>
        /// Maps the load type to the tier index ilt, checking the highest threshold first: 160 and
        /// up gives 3, 125 to 159 gives 2, 115 to 124 gives 1, and 1 to 114 gives 0. For example,
        /// 100 gives tier 0 and 130 gives tier 2. Zero or a negative value returns the load error
        /// and leaves ilt unchanged.
        /// </summary>
        protected override DALTATOConnectorError ValidateLoad(DaltatoHgrIn6 input)
        {
            if (input.loadType >= getMaxLDF()) ilt = 3;
            else if (input.loadType >= 125) ilt = 2;
            else if (input.loadType >= 115) ilt = 1;
            else if (input.loadType >= 1) ilt = 0;
            else return DALTATOConnectorError.DALTATO_HGR_ERROR_LOAD;
            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Only the five listed TPI options pass. Any other value is rejected, including an integer
        /// cast into the enum that is outside its range.
        /// </summary>
        protected override DALTATOConnectorError ValidateTpi(DaltatoHgrIn6 input)
        {
            if (input.ansiTpi != SSTHGR_ANSITPI.SSTHGR_ANSITPI_NO &&
                input.ansiTpi != SSTHGR_ANSITPI.SSTHGR_ANSITPI_ENDS &&
                input.ansiTpi != SSTHGR_ANSITPI.SSTHGR_ANSITPI_INT &&
                input.ansiTpi != SSTHGR_ANSITPI.SSTHGR_ANSITPI_ENDS14 &&
                input.ansiTpi != SSTHGR_ANSITPI.SSTHGR_ANSITPI_INT14)
                return DALTATOConnectorError.DALTATO_HGR_ERROR_ANSITPI;
            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Each bit of load.nailer names a header material: 1 for sawn DF, 2 for HF, 4 for LSL, 8
        /// for SPF and 16 for SP. If the load lists the header's material, the header must carry
        /// the 0x4000 nailer flag. If it does not list it, the header must not carry that flag.
        /// </summary>
        protected override WhyNotReason CompatibleNailer(DaltatoHgrIn6 input, Load load)
        {
            bool isNailer = (input.header.size.flag & 0x4000) != 0;

            if (((load.nailer & 1) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_SAWN_DF) ||
                ((load.nailer & 2) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_SAWN_HF) ||
                ((load.nailer & 16) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_SAWN_SP) ||
                ((load.nailer & 8) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF) ||
                ((load.nailer & 4) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_LSL))
            {
                if (!isNailer) return WhyNotReason.WM_JoistHeaderNotNailer;
            }
            else
            {
                if (isNailer) return WhyNotReason.WM_JoistHeaderIsNailer;
            }
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Joist compatibility adds no restriction in this selector, so every call is reported as
        /// compatible.
        /// </summary>
        protected override WhyNotReason CompatibleJoist(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Load load)
        {
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Models with flag 0x40 check the combined joist width, ply × ndsw + 125, against the
        /// hanger width and a fixed ceiling of 7125. For example, 2 plies of 1500 give 3125, which
        /// fails if the hanger is 3250 wide.
        /// </summary>
        protected override WhyNotReason CompatibleJoistSize(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Size size)
        {
            if ((hanger.Model.Flag & 0x40) != 0)
            {
                if (joist.ply * size.ndsw + 125 < hanger.Width())
                    return WhyNotReason.WM_JoistJoistMinWidth;
                if (joist.ply * size.ndsw + 125 > 7125)
                    return WhyNotReason.WM_JoistJoistMaxWidth;
            }
            else
            {
                // Other models need the hanger width to lie inside the size's wMin to wMax range.
                // A wMax of 0 sets no upper limit.
                if (hanger.Width() < size.wMin)
                    return WhyNotReason.WM_JoistJoistMinWidth;
                if (size.wMax != 0 && hanger.Width() > size.wMax)
                    return WhyNotReason.WM_JoistJoistMaxWidth;
            }
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Works out the down-load and uplift capacities, caps each one by its own limit, applies
        /// reductions for the header, and finally compares both against the joist's required loads.
        /// On success, netLoad and netUplift hold the final capacities.
        /// </summary>
        protected override WhyNotReason CompatibleLoad(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Load load, Hanger hanger, ref double netLoad, ref double netUplift)
        {
            var adj = hanger.Model.Adjust;

            // The tabulated load is taken at the tier chosen by ValidateLoad. A load type below
            // 100 scales it down in proportion, so 90 gives 0.9 times the table value.
            netLoad = load.load[ilt];
            if (input.loadType < 100)
                netLoad = netLoad * (input.loadType / 100.0);

            // Wood nail strength is counted only for models with flag 0x8, reduced to 83%. Steel
            // nail strength is dropped to 0 for models with flag 0x10.
            int eb = jNailFix(hanger, load.jNailQty);
            double nailWood = 0.0;
            if ((hanger.Model.Flag & 0x8) != 0)
                nailWood = NailCalc.getNailWood(load.jNailType, hanger.Model.Stirrup.getStirrup_E(), joist.type, hanger.Model.jPen, joist.size.wMin, (ushort)(load.flag & 0x8)) * 0.83;
            double nailSteel = NailCalc.getNailSteel(load.jNailType, hanger.Model.Stirrup, joist.type, hanger.Model.jPen, xLoadType, (ushort)(load.flag & 0x200));
            if ((hanger.Model.Flag & 0x10) != 0) nailSteel = 0.0;

            // This fastener-plus-bearing capacity caps the tabulated load. When the material has
            // no bearing factor, getBrgFix returns 0 and only the nails count.
            double a = eb * (nailSteel + nailWood) * xLoadType + getBrgFix(joist.type) * load.jBrg;
            if (a < netLoad)
                netLoad = a;

            // The second limit repeats the same calculation, but uses a fixed 1.6 in place of
            // xLoadType. This keeps it independent of the selected duration factor.
            double loadTestDf = load.load[ilt];
            if (input.loadType < 100)
                loadTestDf *= input.loadType / 100.0;
            double b = eb * (nailSteel + nailWood) * 1.6 + getBrgFix(joist.type) * load.jBrg;
            if (b < loadTestDf)
                loadTestDf = b;

            netUplift = load.up100;
            if (input.upliftType != 0)
                netUplift = netUplift * xUpliftType;

            // The nail values are recomputed with xUpliftType for uplift. The bearing term is left
            // out because bearing does not resist uplift.
            nailWood = 0.0;
            if ((hanger.Model.Flag & 0x8) != 0)
                nailWood = NailCalc.getNailWood(load.jNailType, hanger.Model.Stirrup.getStirrup_E(), joist.type, hanger.Model.jPen, joist.size.wMin, (ushort)(load.flag & 0x8)) * 0.83;
            nailSteel = NailCalc.getNailSteel(load.jNailType, hanger.Model.Stirrup, joist.type, hanger.Model.jPen, xUpliftType, (ushort)(load.flag & 0x200));
            double c = eb * (nailSteel + nailWood) * xUpliftType;
            netUplift = c;

            // The uplift limit is the smaller of upliftMax and testUp. For SPF joists whose load
            // has flag 0x100, testUp is first cut to 86% of its value.
            double uplTestDf = load.upliftMax;
            double testUp = load.testUp;
            if (IsSPF(joist.type) && (load.flag & 0x100) != 0)
                testUp *= 0.86;
            if (testUp < uplTestDf)
                uplTestDf = testUp;

            // All four values pass by reference, so the model adjustment can change them before
            // the caps below are applied.
            AdjustLoad(input, joist, hanger, adj, ref netLoad, ref loadTestDf, ref netUplift, ref uplTestDf);

            // For face-mount hangers, a negative ansiTpi result fails the check. A positive result
            // replaces netLoad, and it never exceeds netLoad because ansiTpi returns a minimum. A
            // result of 0 leaves netLoad unchanged.
            if (hanger.Model.Topflange == 0)
            {
                double b2 = ansiTpi(input, input.header.size, joist.loads.load, netLoad, hanger.Model.EffectiveHeight / 1000.0);
                if (b2 < 0.0) return WhyNotReason.WM_JoistLoadFaceMountShearTPI;
                if (b2 > 0.0) netLoad = b2;
            }

            if (netLoad > loadTestDf) netLoad = loadTestDf;
            if (netUplift > uplTestDf) netUplift = uplTestDf;

            // Top-flange hangers on the listed DF I-joist header variants lose capacity: 25% for
            // the 1125 and 1250 variants and the base type, and 15% for the 1313 and 1375
            // variants.
            if (hanger.Model.Topflange != 0)
            {
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF) netLoad *= 0.75;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125) netLoad *= 0.75;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250) netLoad *= 0.75;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313) netLoad *= 0.85;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375) netLoad *= 0.85;
            }

            // This runs only for multi-ply headers narrower than load.hdrxmin. The extf bits are
            // tested in order, so a later matching bit overrides an earlier factor; for example,
            // extf 0x6 ends with 0.88. Some bits reject outright, and the LSL and LVL bits apply
            // only at a header width of 1500. The chosen factor scales both load and uplift.
            if (input.header.ply > 1 && load.hdrxmin > input.header.size.ndsw)
            {
                double n = 1.0;
                if ((load.extf & 1) != 0) return WhyNotReason.WM_JoistLoadInsufficiantBearing;
                if ((load.extf & 2) != 0) n = 0.71;
                if ((load.extf & 4) != 0) n = 0.88;
                if ((load.extf & 8) != 0) n = 0.9;
                if ((load.extf & 0x10) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_LSL && input.header.size.ndsw == 1500) return WhyNotReason.WM_JoistLoadInsufficiantBearing;
                if ((load.extf & 0x20) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_LSL && input.header.size.ndsw == 1500) n = 0.88;
                if ((load.extf & 0x40) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_LSL && input.header.size.ndsw == 1500) n = 0.9;
                if ((load.extf & 0x100) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP && input.header.size.ndsw == 1500) return WhyNotReason.WM_JoistLoadInsufficiantBearing;
                if ((load.extf & 0x200) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP && input.header.size.ndsw == 1500) n = 0.88;
                if ((load.extf & 0x400) != 0 && input.header.type == SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP && input.header.size.ndsw == 1500) n = 0.9;

                netLoad *= n;
                netUplift *= n;
            }

            // fix5 is applied to both capacities before they are compared with the joist's
            // required load and uplift.
            netLoad = fix5(netLoad);
            netUplift = fix5(netUplift);

            if (netLoad < joist.loads.load) return WhyNotReason.WM_JoistLoadInsufficiantLoadCapacity;
            if (netUplift < joist.loads.uplift) return WhyNotReason.WM_JoistLoadInsufficiantUpliftCapacity;

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// jc is a joist index; a negative value skips the extra check. When truss flag bit 1 is
        /// clear, the hanger must reach 60% of the joist's minimum height, rounded half up. For
        /// example, hMin 9250 requires a height of 5550. All other checks are left to the base
        /// implementation.
        /// </summary>
        protected override WhyNotReason CompatibleJack(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, ref double loadc, ref double upliftc, ref double inLoadc, ref double inUpliftc)
        {
            if (jc >= 0)
            {
                Size size = input.joist[jc].size;
                if ((truss.flag & 1) == 0)
                {
                    if (hanger.Height() < (int)(0.5 + 0.6 * size.hMin))
                        return WhyNotReason.WM_TrussJackHeight60;
                }
            }
            return base.CompatibleJack(input, hanger, truss, ref loadc, ref upliftc, ref inLoadc, ref inUpliftc);
        }

        /// <summary>
        /// inLoad and inUplift here are fields of the selector, not parameters. A capacity below
        /// either one is rejected.
        /// </summary>
        protected override WhyNotReason CompatibleLoad(Hanger hanger, double netLoad, double netUplift)
        {
            if (netLoad < inLoad) return WhyNotReason.WM_TrussLoadInsufficiant;
            if (netUplift < inUplift) return WhyNotReason.WM_TrussUpliftInsufficiant;
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Uses the same three-way reading of ansiTpi as the face-mount case. Negative fails,
        /// positive replaces netLoad, and 0 keeps it.
        /// </summary>
        protected override WhyNotReason CompatibleTPI(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, double inLoad, ref double netLoad)
        {
            double b = ansiTpi(input, input.header.size, inLoad, netLoad, truss.EffectiveHeight / 1000.0);
            if (b < 0.0) return WhyNotReason.WM_TrussLoadShearTPI;
            if (b > 0.0) netLoad = b;
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// 160 is the threshold for the top load tier in ValidateLoad.
        /// </summary>
        protected override int getMaxLDF()
        {
            return 160;
        }

        /// <summary>
        /// The listed materials are accepted directly, and any other material is left to the base
        /// class's answer.
        /// </summary>
        protected override bool getMaterial(SSTHGR_MATL n)
        {
            switch (n)
            {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_HF:
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SP:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP:
                case SSTHGR_MATL.SSTHGR_MATL_TLDF:
                case SSTHGR_MATL.SSTHGR_MATL_TLSF:
                case SSTHGR_MATL.SSTHGR_MATL_DALTATO:
                    return true;
                default:
                    return base.getMaterial(n);
            }
        }

        /// <summary>
        /// Scans the IBC 2012 size table and returns the first size that matches all of these: the
        /// material, at least one shared flag bit, a width within 15, and a height within 1. A
        /// stored height of 0 matches any height. A two-ply top chord also requires size flag 0x40.
        /// </summary>
        protected override Size getSizeNds(SSTHGR_MATL type, int w, int h, int ply, int flag, int topchordply)
        {
            foreach (Size size in DataServer.GetSizes(DALTATO_BUILDING_CODE.DALTATO_IBC_2012))
            {
                if (size.type != type) continue;
                if ((size.flag & flag) == 0) continue;
                if ((flag & 0x4) != 0)
                {
                    if (Math.Abs(size.ndsw - w) > 15) continue;
                }
                else
                {
                    if (Math.Abs(size.ndsw - w) > 15) continue;
                }
                if (size.ndsh != 0 && Math.Abs(size.ndsh - h) > 1) continue;
                if (topchordply == 2 && (size.flag & 0x40) == 0) continue;
                // The size flags 0x10000, 0x20, 0x10 and 0x8 mark sizes for 5, 4, 3 and 2 plies. A
                // size carrying none of them matches only a single ply. The first flag found
                // decides, so a mismatched ply skips to the next size.
                if ((size.flag & 0x10000) != 0) { if (ply != 5) continue;return size; }
                if ((size.flag & 0x20) != 0) { if (ply != 4) continue;return size; }
                if ((size.flag & 0x10) != 0) { if (ply != 3) continue;return size; }
                if ((size.flag & 0x8) != 0) { if (ply != 2) continue;return size; }
                if (ply == 1) return size;
            }

            // When no table size matches, only a request with flag exactly 0x2 falls back to a
            // user-defined header size. Any other request returns null.
            if (flag == 0x2)
                return GetUserDefinedHeaderSize(type, w, h, ply);
            return null;
        }

        /// <summary>
        /// Reduces header material variants to their base material. The DF I-joist depth variants
        /// become DF I-joist, truss species become the sawn form of the same species, and TLDF and
        /// TLSF become LVL. Anything not listed is returned unchanged.
        /// </summary>
        protected override SSTHGR_MATL hFix(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125: return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250: return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313: return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375: return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500: return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500: return SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_DF;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_HF;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP: return SSTHGR_MATL.SSTHGR_MATL_SAWN_SP;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF;
                case SSTHGR_MATL.SSTHGR_MATL_TLDF: return SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP;
                case SSTHGR_MATL.SSTHGR_MATL_TLSF: return SSTHGR_MATL.SSTHGR_MATL_LVL_SPF;
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_1_FLUSH_STUD: return SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_1_FLUSH_STUD;
                default: return type;
            }
        }

        /// <summary>
        /// Gives the listed materials a group code in steps of 100. Materials that share a species
        /// group share a code, for example sawn, truss, TL and FT DF all give 700. Unlisted
        /// materials give 0.
        /// </summary>
        protected override int fixType(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF: return 100;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF: return 100;
                case SSTHGR_MATL.SSTHGR_MATL_TLSF: return 100;
                case SSTHGR_MATL.SSTHGR_MATL_FTSPF: return 100;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_HF: return 200;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF: return 200;
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP: return 300;
                case SSTHGR_MATL.SSTHGR_MATL_PSL: return 400;
                case SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP: return 500;
                case SSTHGR_MATL.SSTHGR_MATL_LSL: return 600;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_DF: return 700;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF: return 700;
                case SSTHGR_MATL.SSTHGR_MATL_TLDF: return 700;
                case SSTHGR_MATL.SSTHGR_MATL_FTDF: return 700;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SP: return 800;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP: return 800;
                default: return 0;
            }
        }

        /// <summary>
        /// Only the DF I-joist depth variants are reduced for joists. All other joist materials,
        /// including the SPF 1500 variant, keep their own type.
        /// </summary>
        protected override SSTHGR_MATL jFix(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500:
                    return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF;
                default:
                    return type;
            }
        }

        /// <summary>
        /// Reports true for the VA, DA and IA styles and false for every other style.
        /// </summary>
        protected override bool getStyleErr(SSTHGR_STYLE style)
        {
            switch (style)
            {
                case SSTHGR_STYLE.SSTHGR_STYLE_VA:
                case SSTHGR_STYLE.SSTHGR_STYLE_DA:
                case SSTHGR_STYLE.SSTHGR_STYLE_IA:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Counts the four truss species and both TL materials as truss types.
        /// </summary>
        protected override bool trussFlag(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF: return true;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF: return true;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF: return true;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP: return true;
                case SSTHGR_MATL.SSTHGR_MATL_TLDF: return true;
                case SSTHGR_MATL.SSTHGR_MATL_TLSF: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Returns 0 when TPI is off or the header is not a truss. Callers read 0 as "no limit". A
        /// width or depth of 0 returns -1 or -2, which callers read as failure. a is the total
        /// header width in thousandths, capped at 3, and b is the depth. num2 gives how far effH
        /// lies above mid-depth, as a fraction of half the depth.
        /// </summary>
        protected override double ansiTpi(DaltatoHgrIn6 input, Size size, double inLoad, double netLoad, double effH)
        {
            if (input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_NO) return 0.0;
            double n;
            if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF) n = 180.0;
            else if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF) n = 150.0;
            else if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP) n = 175.0;
            else if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF) n = 135.0;
            else n = 0.0;

            n *= xLoadType;
            if (n == 0.0) return 0.0;
            double a = Math.Min(3.0, (double)(size.ndsw * input.header.ply) / 1000.0);
            if (a == 0.0) return -1.0;
            double b = (double)size.ndsh / 1000.0;
            if (b == 0) return -2.0;
            double num = 0.0;
            double num2 = (effH - b / 2.0) / (b / 2.0);
            // The curve applies only when effH is below 85% of the depth. Example: a TRUSS_DF
            // header (n = 180, xLoadType 1) with 2 plies of 1500 and depth 3500, and effH 2.5.
            // Then a = 3, b = 3.5 and num2 ≈ 0.4286, which gives 900 / 0.8163 ≈ 1102.5. INT uses
            // that value, with a floor of 800. ENDS multiplies it by (2.5/3.5)², giving about
            // 562.5, with a floor of 400.
            if (num2 < 1.0 && effH < 0.85 * b)
            {
                if (input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_INT || input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_INT14)
                    num = Math.Max(800.0, 0.66666666666666663 * n * a * effH / (1.0 - num2 * num2));
                if (input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_ENDS || input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_ENDS14)
                {
                    num = 0.66666666666666663 * n * a * effH / (1.0 - num2 * num2);
                    num = Math.Max(400.0, num * (effH / b) * (effH / b));
                }
            }
            // At or below mid-depth the fixed floors apply: 800 for interior and 400 for ends.
            // When effH is 85% of the depth or more, num stays 0, so the result is at most 0 and
            // callers keep their load.
            if (effH < b / 2.0)
            {
                if (input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_INT || input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_INT14)
                    num = 800.0;
                if (input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_ENDS || input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_ENDS14)
                    num = 400.0;
            }
            return Math.Min(num, netLoad);
        }

        /// <summary>
        /// Gives each material the factor that multiplies load.jBrg in the bearing term of
        /// CompatibleLoad. Unlisted materials give 0, so they get no bearing credit.
        /// </summary>
        protected override double getBrgFix(SSTHGR_MATL n)
        {
            switch (n)
            {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_DF: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_HF: return 0.405;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SP: return 0.566;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF: return 0.425;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF: return 0.405;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP: return 0.566;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF: return 0.425;
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP: return 0.651;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF: return 0.425;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500: return 0.425;
                case SSTHGR_MATL.SSTHGR_MATL_LSL: return 0.651;
                case SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP: return 0.751;
                case SSTHGR_MATL.SSTHGR_MATL_PSL: return 0.625;
                case SSTHGR_MATL.SSTHGR_MATL_TLDF: return 0.751;
                case SSTHGR_MATL.SSTHGR_MATL_TLSF: return 0.425;
                case SSTHGR_MATL.SSTHGR_MATL_FTDF: return 0.626;
                case SSTHGR_MATL.SSTHGR_MATL_FTSPF: return 0.425;
                default: return 0.0;
            }
        }

        /// <summary>
        /// Sorts materials into three codes: 1 for sawn lumber and glulam, 2 for I-joist, LSL, LVL,
        /// PSL and FT materials, and 4 for truss and TL materials. Any other material gives 0.
        /// </summary>
        protected override int getFlagType(SSTHGR_MATL type)
        {
            if (type == SSTHGR_MATL.SSTHGR_MATL_SAWN_DF) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_SAWN_HF) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_SAWN_SP) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_LSL) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_PSL) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TLDF) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TLSF) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_FTDF) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_FTSPF) return 2;
            return 0;
        }

        /// <summary>
        /// The base output is filled in first, and then the catalog is replaced with the load's
        /// entry. ".pdf" is appended only when the entry is not empty and does not contain "See
        /// Website".
        /// </summary>
        protected override void PrepareOutput(DaltatoHgrIn6 input, int jj, Serie serie, Hanger hanger, Load load, DaltatoHgrOut6 output)
        {
            base.PrepareOutput(input, jj, serie, hanger, load, output);

            output.catalog = load.catalog;
            if (output.catalog.Count() > 0 && !output.catalog.Contains("See Website"))
            {
                output.catalog += ".pdf";
            }
        }

        /// <summary>
        /// A negative hanger height always fails. Otherwise the hanger height plus a clearance must
        /// not exceed the joist height. The clearance is 562, 687, 750 or 812 for the listed DF
        /// I-joist variants and 937 for all other types. For example, on a DF_1250 joist a height
        /// of 9000 needs a joist height of at least 9687.
        /// </summary>
        protected override bool wsr2(Hanger hanger, int joistHeight, SSTHGR_MATL joistType)
        {
            if (hanger.Height() < 0) return false;
            if (joistType == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125) { if (hanger.Height() + 562 > joistHeight) return false; }
            else if (joistType == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250) { if (hanger.Height() + 687 > joistHeight) return false; }
            else if (joistType == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313) { if (hanger.Height() + 750 > joistHeight) return false; }
            else if (joistType == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375) { if (hanger.Height() + 812 > joistHeight) return false; }
            else if (hanger.Height() + 937 > joistHeight) return false;
            return true;
        }

        /// <summary>
        /// Finds the smallest non-zero ici and returns without changes if there is none. Each entry
        /// below 65535 is then rescaled to a percentage of that minimum, rounded half up. For
        /// example, with a minimum of 40, an entry of 52 becomes 130 and the minimum itself becomes
        /// 100.
        /// </summary>
        protected override void fixIci(List<DaltatoHgrOut6> outputs)
        {
            int num = int.MaxValue;
            foreach (var item in outputs)
            {
                if (item.ici != 0 && item.ici < num)
                    num = item.ici;
            }
            if (num == 0 || num == int.MaxValue) return;
            foreach (var item in outputs)
            {
                if (item.ici < 65535)
                    item.ici = (int)(0.5 + 100.0 * item.ici / num);
            }
        }

        /// <summary>
        /// Any entry left at 65535 or above is set to 0, while smaller values are kept.
        /// </summary>
        protected override void fixIci2(List<DaltatoHgrOut6> outputs)
        {
            foreach (var item in outputs)
            {
                if (item.ici >= 65535)
                    item.ici = 0;
            }
        }
    }
}
