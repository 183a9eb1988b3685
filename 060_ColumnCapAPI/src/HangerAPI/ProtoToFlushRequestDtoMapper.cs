using System;
using System.Collections.Generic;
using ColumnCapAPI.HangerAPI.SimpsonDtos;
using GalraRen.Enums;

namespace ColumnCapAPI.HangerAPI
{
    /// <summary>
    /// Maps the protobuf HangerParameters message into the Simpson FlushRequestDto.
    /// Handles all unit conversions internally:
    ///   dimensions in meters → inches
    ///   loads in Newtons → pounds
    ///   angles in radians → degrees
    /// 
    /// This is the SINGLE place where unit conversion happens for the hanger path.
    /// </summary>
    public static class ProtoToFlushRequestDtoMapper
    {
        // ── Unit conversion constants ─────────────────────────────────────────
        private const double TD_INCHES2METERS = 0.0254;
        /// <summary>
        /// Multiplying by this is exact inverse of dividing by 0.0254; 0.2413 m (a 9-1/2" joist)
        /// becomes 9.5 in before the 5-place round.
        /// </summary>
        private const double TD_METERS2INCHES = 39.37007874015748;
        private const double TD_LBSTONEWTONS = 9.80665 * 0.45359237;
        /// <summary>
        /// Newtons to pounds, the inverse of TD_LBSTONEWTONS; 4448.22 N gives about 1000 lbs.
        /// </summary>
        private const double TD_NEWTONSTOLBS = 1 / TD_LBSTONEWTONS;
        /// <summary>
        /// 180/π; 0.7854 rad (45°) becomes 45.0 after rounding to one decimal.
        /// </summary>
        private const double TD_RADTODEGREES = 57.29577951308232;

        /// <summary>
        /// Converts a protobuf HangerParameters message to a Simpson FlushRequestDto.
        /// </summary>
        public static FlushRequestDto ToFlushRequestDto(QuadeVan.HangerParameters proto)
        {
            // A null message yields a null request rather than a half-filled one, so callers must
            // check before handing it on.
            if (proto == null) return null;

            var dto = new FlushRequestDto();

            // ── Top Flange Options ────────────────────────────────────────
            dto.Style = MapStyle(proto.style);
            // The message carries no fastener or concealed choice, so these are left open and the
            // engine may return any variant.
            dto.FastenerType = SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_ANY; // no ANY in protobuf
            dto.Concealed = SSTHGR_CONCEALED_FLANGE.SSTHGR_CONCEALED_FLANGE_ANY; // no ANY in protobuf

            // ── Hanger Options ────────────────────────────────────────────
            dto.Manufacturer = DALTATO_MANUFACTURER.DALTATO_GALTENIX;
            // Only NBCC changes the code; every other or unset locale falls through to IBC.
            dto.BuildingCode = MapBuildingCode(proto.locale);
            dto.ANSITPI = SSTHGR_ANSITPI.SSTHGR_ANSITPI_NO;
            dto.Sort = SSTHGR_SORT.SSTHGR_SORT_ICI;
            // The header is passed but currently has no effect; ledger is always NO.
            dto.Ledger = MapLedger(proto.header);

            // ── Load Durations (LOADD / LDUPD) ───────────────────────────
            dto.DesignInformations = new DesignInformationsDto
            {
                DownloadDurationType = (int)proto.loadDuration,
                UpliftLoadDurationType = (int)proto.upliftDuration
            };

            // ── Filter the Series (not in proto — empty = no filter) ──────
            dto.Filters = new FiltersDto
            {
                Width = 0,
                Depth = 0,
                WebStiffeners = SSTHGR_WEB_STIFFENER.SSTHGR_WS_FREE,
                Series = string.Empty,
                Model = string.Empty
            };

            // ── Hanger Options (boolean/values) ───────────────────────────
            dto.HangerOptions = BuildDefaultHangerOptions();

            // ── CarryingMember (Member 1 — Base Wood) ─────────────────────
            dto.CarryingMember = MapHeaderToFlushCarrying(proto.header);

            // ── CarriedMembers (Member 2 — Joist in Hanger) ──────────────
            dto.CarriedMembers = new List<JoistCarriedDto>();
            // A null joist leaves CarriedMembers empty instead of adding a placeholder member.
            var joistDto = MapJoistToCarried(proto.joist);
            if (joistDto != null)
                dto.CarriedMembers.Add(joistDto);

            // ── Default Flush option ──────────────────────────────────────
            dto.FlushOption = "TOP";

            // The header's member is mutated in place by MapHeaderToMaterial for wall positions,
            // so the caller's message no longer holds its original sizes after this call.
            return dto;
        }

        // ─── Hanger Options defaults ──────────────────────────────────────────
        private static HangerOptionsDto BuildDefaultHangerOptions()
        {
            return new HangerOptionsDto
            {
                TopFlangeOptions = new TopFlangeOptionsDto
                {
                    TopFlangeOpenClosedType = SSTHGR_TFOC.SSTHGR_TFOC_NONE,
                    TopFlangeOpenClosedAngle = 0,
                    TopFlangeSlopedDownType = SSTHGR_TFSL.SSTHGR_TFSL_NONE,
                    TopFlangeSlopedDownAngle = 0,
                    TopFlangeOffset = SSTHGR_TFOS.SSTHGR_TFOS_NONE
                }
            };
        }

        // ─── MapHeaderToFlushCarrying ─────────────────────────────────────────
        private static FlushCarryingDto MapHeaderToFlushCarrying(
            QuadeVan.HangerParameters.Header header)
        {
            // No carrying member means CarryingMember is null in the request; MapHeaderToMaterial
            // relies on this check since it dereferences header.member.
            if (header?.member == null) return null;

            var member = header.member;

            // Material is set before Ply, Width and Depth are read because wall headers overwrite
            // qty, width and height during material mapping; reordering would send the user's
            // sizes instead of the fixed plate size.
            return new FlushCarryingDto
            {
                Material = MapHeaderToMaterial(header), // whole header is needed to detect wall plates
                Ply = member.qty,
                // convert meters input into inches
                Width = Math.Round(member.width * TD_METERS2INCHES, 5),
                Depth = Math.Round(member.height * TD_METERS2INCHES, 5),
                TopChordPly = 0, // not used in Hanger path (only Flush carrying field)
                KingHeight = 0,
                KingWidth = 0,
                TopChord = 0
            };
        }

        // ─── MapJoistToCarried ────────────────────────────────────────────────
        private static JoistCarriedDto MapJoistToCarried(
            QuadeVan.HangerParameters.Joist joist)
        {
            if (joist == null) return null;

            // Member may be null here; the fallbacks below send ply 1, zero width and depth, and
            // material NONE.
            var member = joist.member;

            // For an DALTATO I-joist, material mapping sets height to 2.5" before Depth is read, so
            // the fixed height reaches the request.
            return new JoistCarriedDto
            {
                Material = MapMemberToMaterial(member),
                Ply = member?.qty ?? 1,
                // convert meters to inches
                Width = Math.Round((member?.width ?? 0) * TD_METERS2INCHES, 5),
                Depth = Math.Round((member?.height ?? 0) * TD_METERS2INCHES, 5),
                // convert Newtons to pounds
                Loads = new MemberLoadDto
                {
                    Load = SafeRoundToInt(joist.load * TD_NEWTONSTOLBS),    // N → lbs
                    Uplift = SafeRoundToInt(joist.uplift * TD_NEWTONSTOLBS)  // N → lbs
                },
                Angle = new AngleOptionsDto
                {
                    SkewType = MapSkewType(joist.skewType),
                    SkewAngle = Math.Round(joist.skew * TD_RADTODEGREES, 1),
                    SlopeType = MapSlopeType(joist.slopeType),
                    SlopeAngle = Math.Round(joist.slope * TD_RADTODEGREES, 1)
                }
            };
        }

        // ─── Enum mappings ───────────────────────────────────────────────────

        private static SSTHGR_STYLE MapStyle(
            QuadeVan.HangerParameters.Style style)
        {
            // Any style other than FACE or TF, including an unset one, lets the engine consider
            // all styles.
            switch (style)
            {
                case QuadeVan.HangerParameters.Style.FaceMount: return SSTHGR_STYLE.SSTHGR_STYLE_FACE;
                case QuadeVan.HangerParameters.Style.TopFlange: return SSTHGR_STYLE.SSTHGR_STYLE_TF;
                default: return SSTHGR_STYLE.SSTHGR_STYLE_ANY;
            }
        }
        /// <summary>
        /// A locale is mapped to a single edition of each code; changing the edition alters every
        /// result.
        /// </summary>
        private static DALTATO_BUILDING_CODE MapBuildingCode(
                        QuadeVan.HangerParameters.Locale locale)
        {
            // NBCC = Canada. Every other locale uses IBC.
            if (locale == QuadeVan.HangerParameters.Locale.CA)
                return DALTATO_BUILDING_CODE.DALTATO_NBCC_2020;

            return DALTATO_BUILDING_CODE.DALTATO_IBC_2018;
        }

        private static SSTHGR_LEDGER MapLedger(
            QuadeVan.HangerParameters.Header header)
        {
            return SSTHGR_LEDGER.SSTHGR_LEDGER_NO;
        }

        private static SSTHGR_SKEW MapSkewType(
            QuadeVan.HangerParameters.Joist.SkewType skew)
        {
            // Unknown or unset skew is treated as no skew, while the skew angle is still converted
            // and sent.
            switch (skew)
            {
                case QuadeVan.HangerParameters.Joist.SkewType.Left: return SSTHGR_SKEW.SSTHGR_SKEW_LEFT;
                case QuadeVan.HangerParameters.Joist.SkewType.Right: return SSTHGR_SKEW.SSTHGR_SKEW_RIGHT;
                default: return SSTHGR_SKEW.SSTHGR_SKEW_NONE;
            }
        }

        private static SSTHGR_SLOPE MapSlopeType(
            QuadeVan.HangerParameters.Joist.SlopeType slope)
        {
            // Unknown or unset slope is treated as no slope, while the slope angle is still
            // converted and sent.
            switch (slope)
            {
                case QuadeVan.HangerParameters.Joist.SlopeType.Up: return SSTHGR_SLOPE.SSTHGR_SLOPE_UP;
                case QuadeVan.HangerParameters.Joist.SlopeType.Down: return SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN;
                default: return SSTHGR_SLOPE.SSTHGR_SLOPE_NONE;
            }
        }

        /// <summary>
        /// Maps Carrying Member (Member 1 / Base Wood) to SSTHGR_MATL.
        /// Wall-positioned headers map to the wall plate materials.
        /// </summary>
        private static SSTHGR_MATL MapHeaderToMaterial(
            QuadeVan.HangerParameters.Header header)
        {
            // 1. Wall Plates applied using header location info
            if (header.position == QuadeVan.HangerParameters.Header.HeaderPosition.Wall)
            {
                // Wall Plates are fixed at 3-1/2" x 3"
                header.member.height = 0.0254 * 3.0;
                // 3.5 in × 0.0254 = 0.0889 m, stored in meters so the later inch conversion gives
                // back 3.5.
                header.member.width = 0.0254 * 3.5;
                // Wall plates are always sent as a single ply regardless of the requested
                // quantity.
                header.member.qty = 1;

                // Only Douglas fir selects the DF plate materials; every other species, including
                // unset, uses SPF.
                bool isDF = (header.member.species == QuadeVan.HangerParameters.Member.MemberSpecies.DouglasFir);

                // Any sheathing value other than Sheathing (continuous) is treated as rock sheathing.
                if (header.wallsheathing == QuadeVan.HangerParameters.Header.WallSheathing.Sheathing)
                {
                    // Continuous Wall Sheathing
                    if (header.wallsheathingposition == QuadeVan.HangerParameters.Header.WallSheathingPosition.Gap)
                    {
                        // Outside sheathing picks the plain plate material; any other position
                        // picks the FLUSH variant.
                        return isDF ? SSTHGR_MATL.SSTHGR_MATL_WALL_DF_PLY : SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_PLY;
                    }
                    else
                    {
                        return isDF ? SSTHGR_MATL.SSTHGR_MATL_WALL_DF_PLY_FLUSH : SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_PLY_FLUSH;
                    }
                }
                else
                {
                    // Rock Wall Sheathing
                    if (header.wallsheathingposition == QuadeVan.HangerParameters.Header.WallSheathingPosition.Gap)
                    {
                        return isDF ? SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK : SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_ROCK;
                    }
                    else
                    {
                        return isDF ? SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_FLUSH : SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_ROCK_FLUSH;
                    }
                }
            }

            // 2. Generic Member materials
            return MapMemberToMaterial(header.member);
        }

        /// <summary>
        /// Maps member assembly and species to SSTHGR_MATL int-coded enum.
        /// </summary>
        private static SSTHGR_MATL MapMemberToMaterial(
            QuadeVan.HangerParameters.Member m)
        {
            // A missing member yields NONE rather than a default wood type.
            if (m == null) return SSTHGR_MATL.SSTHGR_MATL_NONE;

            var assembly = m.assembly;
            var species = m.species;

            // SAWN_LUMBER (0)
            if (assembly == QuadeVan.HangerParameters.Member.MemberAssembly.SawnLumber)
            {
                switch (species)
                {
                    case QuadeVan.HangerParameters.Member.MemberSpecies.DouglasFir: return SSTHGR_MATL.SSTHGR_MATL_SAWN_DF;
                    case QuadeVan.HangerParameters.Member.MemberSpecies.HemlockFir: return SSTHGR_MATL.SSTHGR_MATL_SAWN_HF;
                    case QuadeVan.HangerParameters.Member.MemberSpecies.SouthernPine: return SSTHGR_MATL.SSTHGR_MATL_SAWN_SP;
                    case QuadeVan.HangerParameters.Member.MemberSpecies.SprucePineFir: return SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF;
                    // Unlisted sawn species fall back to Douglas fir.
                    default: return SSTHGR_MATL.SSTHGR_MATL_SAWN_DF;
                }
            }

            // LVL (1)
            if (assembly == QuadeVan.HangerParameters.Member.MemberAssembly.LVL)
                return SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP;

            // PSL (2) — Parallel Strand Lumber
            if (assembly == QuadeVan.HangerParameters.Member.MemberAssembly.LSL)
                return SSTHGR_MATL.SSTHGR_MATL_LSL; // LSL in Simpson = PSL in ProtoBufs

            // I-Joist (3)
            if (assembly == QuadeVan.HangerParameters.Member.MemberAssembly.IShape)
            {
                // DALTATO species is checked first so its fixed height wins over any flange depth
                // supplied.
                if (species == QuadeVan.HangerParameters.Member.MemberSpecies.DALTATO)
                {
                    // DALTATO members use a fixed 2.5" height
                    m.height = 0.0254 * 2.5;
                    return SSTHGR_MATL.SSTHGR_MATL_DALTATO;
                }

                // A zero or negative flange depth is treated as unset and defaults to 1.25" below.
                double depthIn = m.flangeDepth > 0 ? m.flangeDepth * TD_METERS2INCHES : 0;
                if (Math.Abs(depthIn) < 0.0001) depthIn = 1.25;

                // Depths are matched within 0.001 in; 0.0333 m converts to 1.311 in, which misses
                // 1.313 and falls to the default.
                if (Math.Abs(depthIn - 1.125) < 0.001) return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125;
                if (Math.Abs(depthIn - 1.25) < 0.001) return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250;
                if (Math.Abs(depthIn - 1.313) < 0.001) return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313;
                if (Math.Abs(depthIn - 1.375) < 0.001) return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375;
                if (Math.Abs(depthIn - 1.5) < 0.001) return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500;

                // Any flange depth not in the list is sent as 1-1/8".
                return SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125; // default
            }

            // GLULAM (4)
            if (assembly == QuadeVan.HangerParameters.Member.MemberAssembly.Glulam)
                return SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP;

            // Unlisted assemblies send NONE.
            return SSTHGR_MATL.SSTHGR_MATL_NONE;
        }

        /// <summary>Rounds to int, returning 0 on failure.</summary>
        private static int SafeRoundToInt(double value)
        {
            // Math.Round uses banker's rounding, so 2.5 lbs becomes 2; values beyond the int range
            // do not throw in an unchecked cast, so the catch rarely applies.
            try { return (int)Math.Round(value); }
            catch { return 0; }
        }
    }
}
