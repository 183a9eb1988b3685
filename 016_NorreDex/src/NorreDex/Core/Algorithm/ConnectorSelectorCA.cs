/*
 * Checks and rates joist and truss hangers against a fixed set of rules for materials, nailing,
 * load capacity and header shear, by overriding hooks of ConnectorSelector. ValidateLoad stores
 * the load-table index ilt, and CompatibleLoad later reads it to pick the tabulated capacity, so
 * validation has to run before any capacity check. CompatibleLoad builds a joist hanger's capacity
 * from the tabulated value, caps it with nail and bearing formulas, and applies species, header
 * and model reductions. The truss checks compare that capacity with the inLoad and inUplift fields
 * and apply a similar header-shear cap. The remaining overrides are lookup tables that map
 * materials to groups, factors and sizes, plus post-processing of the output list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraRen.Enums;
using NorreDex.Core.Data;
using NorreDex.Core.Models;
using NorreDex.Core.Models.Codes;

namespace NorreDex.Core.Algorithm
{
    class ConnectorSelectorCA : ConnectorSelector
    {
        /// <summary>
        /// Picks the load-table column from the load type: 115 or more sets ilt to 1 (for example
        /// 125 gives 1), 100 to 114 sets it to 0, and anything below 100 is rejected without
        /// changing ilt.
        /// </summary>
        protected override DALTATOConnectorError ValidateLoad(DaltatoHgrIn6 input)
        {
            if (input.loadType >= 115) ilt = 1;
            else if (input.loadType >= 100) ilt = 0;
            else return DALTATOConnectorError.DALTATO_HGR_ERROR_LOAD;

            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }
        /// <summary>
        /// Only the "no TPI" option passes; every other ansiTpi value is reported as an error.
        /// </summary>
        protected override DALTATOConnectorError ValidateTpi(DaltatoHgrIn6 input)
        {
            if (input.ansiTpi != SSTHGR_ANSITPI.SSTHGR_ANSITPI_NO) return DALTATOConnectorError.DALTATO_HGR_ERROR_ANSITPI;
            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Every load is accepted here, whatever the nailer input.
        /// </summary>
        protected override WhyNotReason CompatibleNailer(DaltatoHgrIn6 input, Models.Load load)
        {
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Rejects a load whose SPF1500 flag does not fit the joist species when another load of
        /// the same model fits it with identical nailing. For an SPF joist and an unflagged load,
        /// it rejects if a compatible flagged load with the same nail counts and types exists. For
        /// a non-SPF joist and a flagged load, it rejects if such an unflagged load exists. When no
        /// alternative exists the load stays compatible, and CompatibleLoad applies the 0.71
        /// reduction instead.
        /// </summary>
        protected override WhyNotReason CompatibleJoist(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Load load)
        {
            bool spf = IsSPF(joist.type);
            bool special = (load.flag & (int) LoadSpecialFlag.LoadSpecialFlag_SPF1500) != 0;
            if (spf ^ special)
            {
                // The query is deferred: the Compatible filter and the nail-match filter run only
                // when Any enumerates it below.
                var loadsWithSameCodes = hanger.Model.Loads.Where(x => Compatible(input, joist, hanger, x) == WhyNotReason.WN_Compatible);
                loadsWithSameCodes = loadsWithSameCodes.Where(x =>
                    x.hNailQty == load.hNailQty && 
                    x.hNailType == load.hNailType &&
                    x.jNailQty == load.jNailQty &&
                    x.jNailType == load.jNailType &&
                    x.tfNailQty == load.tfNailQty &&
                    x.tfNailType == load.tfNailType);

                if (spf)
                {
                    if (loadsWithSameCodes.Any(x => (x.flag & (int) LoadSpecialFlag.LoadSpecialFlag_SPF1500) != 0)) return WhyNotReason.WM_JoistJoistMaterial;
                }
                else
                {
                    if (loadsWithSameCodes.Any(x => (x.flag & (int) LoadSpecialFlag.LoadSpecialFlag_SPF1500) == 0)) return WhyNotReason.WM_JoistJoistMaterial;
                }
            }

            return WhyNotReason.WN_Compatible;
        }
        /// <summary>
        /// wMin is always enforced, while a wMax of 0 means there is no upper width limit.
        /// </summary>
        protected override WhyNotReason CompatibleJoistSize(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Size js)
        {
            if (hanger.Width() < js.wMin) return WhyNotReason.WM_JoistJoistMinWidth;
            if (js.wMax != 0 && hanger.Width() > js.wMax) return WhyNotReason.WM_JoistJoistMaxWidth;
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Capacity starts at the tabulated load and is lowered step by step; each cap only ever
        /// reduces netLoad or netUplift. At the end the rounded values are compared with the
        /// joist's required load and uplift. Both ref outputs hold the computed capacities even
        /// when the check fails, except on the early shear-nail return.
        /// </summary>
        protected override WhyNotReason CompatibleLoad(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Load load, Hanger hanger, ref double netLoad, ref double netUplift)
        {
            Adjust adjust = hanger.Model.Adjust;

            // ilt was set by ValidateLoad: 0 for load types 100–114, 1 for 115 and above.
            netLoad = load.load[ilt];
            int qty = jNailFix(hanger, load.jNailQty);
            double stl = load.jNailStl;
            // For these three name prefixes the stirrup nail term drops out of the load caps,
            // leaving only the bearing term. The uplift formula below still uses load.jNailStl.
            if (hanger.Name.StartsWith("ITT")) stl = 0;
            if (hanger.Name.StartsWith("IUS")) stl = 0;
            if (hanger.Name.StartsWith("IUT")) stl = 0;
            // Nail-plus-bearing capacity. getNailStl and getBrgFix return 0 for unlisted
            // combinations, so either term can vanish entirely.
            double load1 = getNailStl(load.jNailType, hanger.Model.Stirrup.getStirrup_E(), joist.type) * qty * stl * xLoadType + getBrgFix(joist.type) * load.jBrg;
            if (load1 < netLoad) netLoad = load1;

            // load2 is a second ceiling that uses the fixed 1.33 factor in place of xLoadType. It
            // is applied to netLoad only after AdjustLoad and the shear cap.
            double load2 = load.load[ilt];
            double load3 = getNailStl(load.jNailType, hanger.Model.Stirrup.getStirrup_E(), joist.type) * qty * stl * 1.33 + getBrgFix(joist.type) * load.jBrg;

            if (load3 < load2) load2 = load3;
            netUplift = load.upliftStd;
            // Only non-normal uplift types scale the tabulated uplift; the nail-based uplift1
            // below is always scaled.
            if (input.upliftType != SsthgrUpliftType.SSTHGR_UPLIFT_NORMAL) netUplift *= xUpliftType;
            double uplift1 = xUpliftType * (getNailStl(load.jNailType, hanger.Model.Stirrup.getStirrup_E(), joist.type) * qty * load.jNailStl + getNailWd(load.jNailType, joist.type) * qty * load.jNailWd);
            if (uplift1 < netUplift) netUplift = uplift1;

            double upliftMax = load.upliftMax;

            double upliftMax2 = load.upliftMax;
            if (upliftMax2 < upliftMax) upliftMax = upliftMax2;


            bool spf = IsSPF(joist.type);
            bool special = (load.flag & (int)LoadSpecialFlag.LoadSpecialFlag_SPF1500) != 0;
            // An SPF joist on a load not flagged SPF1500 loses 29% of its load. For example, 2000
            // becomes 1420, and the uplift ceiling is limited to 0.71 × testUp.
            if (spf && !special)
            {
                netLoad = netLoad * 0.71; 
                upliftMax = Math.Min(upliftMax, .71 * load.testUp);
            }

            // The base adjustment can change all four values by ref before the shear and ceiling
            // caps below.
            AdjustLoad(input, joist, hanger, adjust, ref netLoad, ref load2, ref netUplift, ref upliftMax);

            // shearNail is 0 unless TPI is selected and the header is a truss species, so the
            // shear cap is skipped for all other headers.
            double shearNail = ansiTpi(input) * xLoadType;

            // The shear cap applies only to face-mount models (Topflange 0) with more than 800 of
            // capacity left.
            if (shearNail > 0 && hanger.Model.Topflange == 0 && netLoad > 800)
            {
                // Header width, depth and effective height are all divided by 1000 before use.
                // Width is multiplied by the ply count.
                double hw = input.header.size.ndsw * input.header.ply / 1000.0;
                double hdepth = input.header.size.ndsh / 1000.0;
                double EH = hanger.Model.EffectiveHeight / 1000.0;
                // A hanger whose effective height is below mid-depth of the header is rejected
                // outright.
                if (EH < hdepth / 2)
                    return WhyNotReason.WM_JoistLoadFaceMountShearNailTooLow;

                // dratio is 0 at mid-depth and reaches 1 at full header depth. For example, a
                // depth of 0.2 and EH of 0.15 give (0.15 − 0.1) / 0.1 = 0.5.
                double dratio = (EH - hdepth / 2) / (hdepth / 2);

                // At or above full depth (dratio ≥ 1) no shear cap is applied. Below it, the
                // divisor 1 − dratio² shrinks as EH rises, so the cap grows. With dratio 0.5, the
                // divisor is 0.75.
                if (dratio < 1)
                {
                    double ci = (2.0/3) * shearNail * hw * hdepth / (1 - dratio * dratio);
                    if (ci < netLoad) netLoad = ci;
                }
            }

            // The ceilings apply last, so they hold even if AdjustLoad raised the values.
            if (netLoad > load2) netLoad = load2;
            if (netUplift > upliftMax) netUplift = upliftMax;

            // Top-flange models on any Douglas-fir I-joist header variant lose 15% of load
            // capacity. Uplift is unchanged.
            if (hanger.Model.Topflange > 0)
            {
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF) netLoad *= 0.85;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125) netLoad *= 0.85;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250) netLoad *= 0.85;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313) netLoad *= 0.85;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375) netLoad *= 0.85;
            }

            // HIT or MIT models on a multi-ply header with nominal width 1500 of DF sawn, truss or
            // FTDF material lose 12% of both load and uplift.
            if ((hanger.Name.StartsWith("HIT") || hanger.Name.StartsWith("MIT")) && input.header.ply > 1 && input.header.size.ndsw == 1500 &&
                (input.header.type == SSTHGR_MATL.SSTHGR_MATL_SAWN_DF || input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF || input.header.type == SSTHGR_MATL.SSTHGR_MATL_FTDF))
            {
                netLoad *= 0.88;
                netUplift *= 0.88;
            }

            netLoad = fix5(netLoad);
            netUplift = fix5(netUplift);

            if (netLoad < joist.loads.load) return WhyNotReason.WM_JoistLoadInsufficiantLoadCapacity;
            if (netUplift < joist.loads.uplift) return WhyNotReason.WM_JoistLoadInsufficiantUpliftCapacity;

            return WhyNotReason.WN_Compatible;
        }
        protected override WhyNotReason CompatibleJack(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, ref double loadc, ref double upliftc, ref double inLoadc, ref double inUpliftc)
        {
            // No rule of its own; the base behaviour is used as is.
            return base.CompatibleJack(input, hanger, truss, ref loadc, ref upliftc, ref inLoadc, ref inUpliftc);
        }

        /// <summary>
        /// Truss capacity must reach the inLoad and inUplift fields. MTHM models also need at least
        /// two of jl, jc and jr to be zero or greater.
        /// </summary>
        protected override WhyNotReason CompatibleLoad(Hanger hanger, double netLoad, double netUplift)
        {
            if (netLoad < inLoad) return WhyNotReason.WM_TrussLoadInsufficiant;
            if (netUplift < inUplift) return WhyNotReason.WM_TrussUpliftInsufficiant;

            if (hanger.Name.StartsWith("MTHM"))
            {
                if ((jl >= 0 && jc >= 0) || (jl >= 0 && jr >= 0) || (jc >= 0 && jr >= 0)) return WhyNotReason.WN_Compatible;
                return WhyNotReason.WN_Truss_WrongConfiguration;
            }

            return WhyNotReason.WN_Compatible;
        }


        /// <summary>
        /// Same shear formula as the joist check, but using the truss's effective height. It
        /// applies to any model and load level. A cap below inLoad rejects the hanger; otherwise it
        /// only lowers netLoad.
        /// </summary>
        protected override WhyNotReason CompatibleTPI(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, double inLoad, ref double netLoad)
        {
            double shearNail = ansiTpi(input) * xLoadType;
            if (shearNail > 0)
            {
                double hw = input.header.size.ndsw * input.header.ply / 1000.0;
                double hdepth = input.header.size.ndsh / 1000.0;
                double EH = truss.EffectiveHeight / 1000.0;
                if (EH < hdepth / 2)
                    return WhyNotReason.WM_TrussLoadShearNailTooLow;

                double dratio = (EH - hdepth / 2) / (hdepth / 2);

                if (dratio < 1)
                {
                    double ci = (2.0 / 3) * shearNail * hw * hdepth / (1 - dratio * dratio);

                    if (ci < inLoad)
                        return WhyNotReason.WM_TrussLoadShearTPI;

                    if (ci < netLoad) netLoad = ci;
                }
            }
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Matches the 115 threshold that ValidateLoad uses for the second load column.
        /// </summary>
        protected override int getMaxLDF()
        {
            return 115;
        }

        /// <summary>
        /// Both glulam materials are accepted here; every other material is left to the base rule.
        /// </summary>
        protected override bool getMaterial(SSTHGR_MATL n)
        {
            switch (n)
            {
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP:
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_SPF:
                    return true;
            }
            return base.getMaterial(n);
        }

        /// <summary>
        /// Returns the first NBCC 2010 size, in table order, that matches type, shares at least one
        /// bit with flag, and lies within 20 of w and within 1 of h. An ndsh of 0 accepts any
        /// height. For example, w 140 matches ndsw from 120 to 160. A flag of 0 never matches a
        /// table entry.
        /// </summary>
        protected override Size getSizeNds(SSTHGR_MATL type, int w, int h, int ply, int flag, int topchordply = 0)
        {
            foreach (Size size in DataServer.GetSizes(DALTATO_BUILDING_CODE.DALTATO_NBCC_2010))
            {
                if (size.type == type && (size.flag & flag) != 0)
                {
                    if (Math.Abs(size.ndsw - w) <= 20)
                    {
                        if (size.ndsh == 0 || Math.Abs(size.ndsh - h) <= 1)
                        {
                            // A top-chord ply of 2 accepts only sizes carrying the 15Ess flag.
                            if (topchordply != 2 || (size.flag & (int)SizeTopChordFlag.Size15EssFlag) != 0)
                            {
                                // Ply flags are checked from 5 down to 2, so a size is tied to the
                                // highest ply flag it carries. A size with no ply flag fits only a
                                // one-ply header.
                                if ((size.flag & (int)SizeHeaderPlyFlag.Size5PlyFlag) != 0)
                                {
                                    if (ply == 5) return size;
                                }
                                else if ((size.flag & (int)SizeHeaderPlyFlag.Size4PlyFlag) != 0)
                                {
                                    if (ply == 4) return size;
                                }
                                else if ((size.flag & (int)SizeHeaderPlyFlag.Size3PlyFlag) != 0)
                                {
                                    if (ply == 3) return size;
                                }
                                else if ((size.flag & (int)SizeHeaderPlyFlag.Size2PlyFlag) != 0)
                                {
                                    if (ply == 2) return size;
                                }
                                else if (ply == 1) return size;
                            }
                        }
                    }
                }
            }

            // The user-defined fallback is used only when flag equals CustomSizeFlag exactly and
            // no table size matched; otherwise the result is null.
            if (flag == (int)SizeHeaderPlyFlag.CustomSizeFlag)
            {
                return GetUserDefinedHeaderSize(type, w, h, ply);
            }

            return null;
        }

        /// <summary>
        /// Truss grades map to their sawn species, and I-joist depth variants map to the base DF or
        /// SPF I-joist. All other materials pass through unchanged.
        /// </summary>
        protected override SSTHGR_MATL hFix(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_DF;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_HF;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP: return SSTHGR_MATL.SSTHGR_MATL_SAWN_SP;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500:
                    return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500:
                    return SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF;
            }
            return type;
        }

        /// <summary>
        /// Groups materials into species or product codes: sawn, truss and FT of one species share
        /// a code, and unlisted materials give 0.
        /// </summary>
        protected override int fixType(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_FTSPF:
                    return 100;
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_SPF:
                    return 110;
                case SSTHGR_MATL.SSTHGR_MATL_LVL_SPF:
                    return 120;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_HF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF:
                    return 200;
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP:
                    return 300;
                case SSTHGR_MATL.SSTHGR_MATL_PSL:
                    return 400;
                case SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP:
                    return 500;
                case SSTHGR_MATL.SSTHGR_MATL_LSL:
                    return 600;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_DF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF:
                case SSTHGR_MATL.SSTHGR_MATL_FTDF:
                    return 700;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SP:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP:
                    return 800;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only I-joist depth variants are collapsed, so truss materials keep their own type; the
        /// nail lookups rely on this.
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
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500:
                    return SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF;
                default:
                    return type;
            }
        }

        private static SSTHGR_MATL jFix2(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_DF;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_HF;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP: return SSTHGR_MATL.SSTHGR_MATL_SAWN_SP;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF: return SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF;
                default:
                    return type;
            }
        }

        /// <summary>
        /// The three SSIC15 styles report true; every other style reports false.
        /// </summary>
        protected override bool getStyleErr(SSTHGR_STYLE style)
        {
            switch (style)
            {
                case SSTHGR_STYLE.SSTHGR_STYLE_SSIC15_FACE:
                case SSTHGR_STYLE.SSTHGR_STYLE_SSIC15_TOP:
                case SSTHGR_STYLE.SSTHGR_STYLE_SSIC15_CUSTOM:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// True only for the four truss materials.
        /// </summary>
        protected override bool trussFlag(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP:
                    return true;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Shear-nail value for the header: the double option returns twice the single value per
        /// species (95/190 for DF, for example). Non-truss headers and any other option return 0,
        /// which turns the shear checks off. The optional parameters are not used.
        /// </summary>
        protected override double ansiTpi(DaltatoHgrIn6 input, Size size = null, double inLoad = 0, double netLoad = 0, double effH = 0)
        {
            if (input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_YES)
            {
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF) return 95;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF) return 75;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP) return 90;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF) return 70;
            }
            if (input.ansiTpi == SSTHGR_ANSITPI.SSTHGR_ANSITPI_DOUBLE)
            {
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF) return 190;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF) return 150;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP) return 180;
                if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF) return 140;
            }
            return 0;
        }

        /// <summary>
        /// Bearing factor per material, multiplied by load.jBrg in CompatibleLoad. It receives
        /// joist.type without jFix, so the I-joist depth variants are listed explicitly. HF, SP and
        /// unlisted materials give 0, which removes the bearing term.
        /// </summary>
        protected override double getBrgFix(SSTHGR_MATL n)
        {
            switch (n)
            {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_DF:
                    return 0.739;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_HF:
                    return 0;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SP:
                    return 0;
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF:
                    return .559;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF:
                    return 0.739;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF:
                    return 0;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP:
                    return 0;
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF:
                    return .559;
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP:
                    return 0.739;
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_SPF:
                    return .559;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF:
                    return 0.739;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF:
                    return .559;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500:
                    return 0.739;
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500:
                    return .559;
                case SSTHGR_MATL.SSTHGR_MATL_LSL:
                    return 0.993;
                case SSTHGR_MATL.SSTHGR_MATL_LVL_SPF:
                    return .559;
                case SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP:
                    return 0.993;
                case SSTHGR_MATL.SSTHGR_MATL_PSL:
                    return 0.993;
                case SSTHGR_MATL.SSTHGR_MATL_FTDF:
                    return .425;
                case SSTHGR_MATL.SSTHGR_MATL_FTSPF:
                    return .425;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Material category: 1 for sawn and glulam, 2 for I-joist, engineered and FT, 4 for truss,
        /// and 0 for anything else.
        /// </summary>
        protected override int getFlagType(SSTHGR_MATL type)
        {
            if (type == SSTHGR_MATL.SSTHGR_MATL_SAWN_DF) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_SAWN_HF) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_SAWN_SP) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP) return 1;
            if (type == SSTHGR_MATL.SSTHGR_MATL_GLULAM_SPF) return 1;

            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_LSL) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_LVL_SPF) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_PSL) return 2;

            if (type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF) return 4;
            if (type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP) return 4;

            if (type == SSTHGR_MATL.SSTHGR_MATL_FTDF) return 2;
            if (type == SSTHGR_MATL.SSTHGR_MATL_FTSPF) return 2;

            return 0;
        }

        /// <summary>
        /// Copies the hanger catalog after the base output is built. ".pdf" is appended only when
        /// the text is non-empty and does not contain "See Website".
        /// </summary>
        protected override void PrepareOutput(DaltatoHgrIn6 input, int jj, Serie serie, Hanger hanger, Load load, DaltatoHgrOut6 output)
        {
            base.PrepareOutput(input, jj, serie, hanger, load, output);

            output.catalog = hanger.Catalog;

            if (output.catalog.Count() > 0 && !output.catalog.Contains("See Website")) output.catalog = output.catalog + ".pdf";
        }

        /// <summary>
        /// Fits only when the hanger height is non-negative and height plus 937 does not exceed the
        /// joist height. For example, height 5000 needs a joist of 5937 or more.
        /// </summary>
        protected override bool wsr2(Hanger hanger, int joistHeight, SSTHGR_MATL joistType)
        {
            if (hanger.Height() < 0) return false;
            if (hanger.Height() + 937 > joistHeight) return false;
            return true;
        }

        /// <summary>
        /// Rescales each ici as a rounded percentage of the smallest non-zero ici. With a best of
        /// 40, a value of 50 becomes (int)(0.5 + 125) = 125, and zeros stay 0. If every ici is 0,
        /// the list is left unchanged.
        /// </summary>
        protected override void fixIci(List<DaltatoHgrOut6> outputs)
        {
            int bestIci = int.MaxValue;
            foreach (DaltatoHgrOut6 output in outputs)
            {
                if (output.ici != 0 && output.ici < bestIci) bestIci = output.ici;
            }

            if (bestIci == 0 || bestIci == int.MaxValue) return;
            foreach (DaltatoHgrOut6 output in outputs)
            {
                output.ici = (int)(0.5 + (100.0 * output.ici / bestIci));
            }
        }
        protected override void fixIci2(List<DaltatoHgrOut6> outputs)
        {
            return;
        }

        /// <summary>
        /// The joist material is normalised with jFix, and then the first row of the nail table
        /// with the same nail and stirrup type is searched. The species column is chosen by testing
        /// DF, then HF, SP and SPF. A row whose species test fails lets the loop continue; no match
        /// returns 0, so the nail term adds nothing.
        /// </summary>
        private double getNailStl(GalraRen.Enums.DALTATO_NAIL _nail, Models.Stirrup.Stirrup_E stl, SSTHGR_MATL wd)
        {
            wd = jFix(wd);
            foreach (NailsCA.NailCA nail in NailsCA.nailsCA)
            {
                if (nail.nail == _nail && nail.stirrup == stl)
                {
                    if (df(wd)) return nail.df;
                    if (NailCalc.hf(wd)) return nail.hf;
                    if (NailCalc.sp(wd)) return nail.sp;
                    if (IsSPF(wd)) return nail.spf;
                }
            }
            return 0;
        }
        /// <summary>
        /// Same lookup as getNailStl, but restricted to rows without a stirrup; these rows supply
        /// the nail values used for uplift.
        /// </summary>
        private double getNailWd(GalraRen.Enums.DALTATO_NAIL _nail, SSTHGR_MATL wd)
        {
            wd = jFix(wd);
            foreach (NailsCA.NailCA nail in NailsCA.nailsCA)
            {
                if (nail.nail == _nail && nail.stirrup == Models.Stirrup.Stirrup_E.MODEL_STIRRUP_NONE)
                {
                    if (df(wd)) return nail.df;
                    if (NailCalc.hf(wd)) return nail.hf;
                    if (NailCalc.sp(wd)) return nail.sp;
                    if (IsSPF(wd)) return nail.spf;
                }
            }
            return 0;
        }
        /// <summary>
        /// The DF group also covers DF/SP glulam and LVL, LSL, PSL and FTDF, so those materials
        /// read the DF column in the nail lookups.
        /// </summary>
        private bool df(SSTHGR_MATL wd)
        {
            if ((wd == SSTHGR_MATL.SSTHGR_MATL_SAWN_DF)
                || (wd == SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF)
                || (wd == SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP)
                || (wd == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF)
                || (wd == SSTHGR_MATL.SSTHGR_MATL_LSL)
                || (wd == SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP)
                || (wd == SSTHGR_MATL.SSTHGR_MATL_PSL)
                || (wd == SSTHGR_MATL.SSTHGR_MATL_FTDF)
            )
            {
                return true;
            }
            return false;
        }
        private bool testUp(SSTHGR_MATL headerType, SSTHGR_MATL joistType)
        {
            if (df(headerType) || NailCalc.sp(headerType))
            {
                if (NailCalc.hf(joistType) || IsSPF(joistType))
                {
                    return true;
                }
            }
            return false;
        }
        private bool hipDisable(Hanger hanger)
        {
            if (hanger.Name.StartsWith("MTHM") && (jl >= 0 && jc >= 0 && jr >= 0))
                return true;
            return false;
        }
    }
}
