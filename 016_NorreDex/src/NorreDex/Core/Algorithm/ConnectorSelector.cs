/*
 * Selects hanger connectors for a header that carries up to three joists, and explains why a named
 * connector was or was not selected. Validate checks the input and writes thousandth-of-an-inch
 * dimensions and member sizes back onto it. It also stores the occupied joist positions, their bit
 * mask, the lowest-ranked material and the summed loads in fields that Calculate, WhyNotConnector
 * and FindAlternatives read afterwards. Calculate runs a single-joist search over catalog models
 * when exactly one position is used, always runs a multi-joist search over truss load rows whose
 * configuration matches, then post-processes, sorts and filters the list. Each search walks
 * series, then hangers, then load rows through chains of Compatible checks that return the first
 * failing WhyNotReason, and the WhyNot methods reuse those chains to report the reasons; many
 * hooks are virtual with neutral defaults that a derived selector replaces.
 */
using NorreDex.Core.Data;
using NorreDex.Core.Models;
using GalraRen.Enums;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System;

using Newtonsoft.Json;

namespace NorreDex.Core.Algorithm
{
    /// <summary>
    /// One instance carries the state of one validated input from Validate to the later calls, so
    /// running Validate for a different input in between changes what Calculate, WhyNotConnector
    /// and FindAlternatives see.
    /// </summary>
    class ConnectorSelector
    {
        /// <summary>
        /// Bit flags for the position an occupied joist takes: zero skew is the center, a left or
        /// right skew is a side. ValidateJoist ORs them into configType, so a center joist plus a
        /// left hip gives 0x03, and multi keeps only truss load rows whose configType equals that
        /// whole mask, not rows that merely contain one of its bits.
        /// </summary>
        public const byte TRUSS_CONFIG_CENTER = 0x01;
        public const byte TRUSS_CONFIG_LEFT = 0x02;
        public const byte TRUSS_CONFIG_RIGHT = 0x04;

        /// <summary>
        /// Index into the jackLoad and hipLoad arrays of a truss load row when the jack and hip
        /// capacities are read; no line of this class assigns it, so it holds whatever a derived
        /// class sets, or 0.
        /// </summary>
        protected int ilt;
        /// <summary>
        /// Load and uplift factors set by ValidateUplift: the input percentage capped at getMaxLDF
        /// and divided by 100, so with a cap of 160 an input of 115 gives 1.15 and an input of 200
        /// gives 1.6.
        /// </summary>
        protected double xLoadType;
        protected double xUpliftType;
        /// <summary>
        /// Lowest-ranked material among header and joists by fixType; ValidateHeader seeds it with
        /// the header type and ValidateJoist replaces it with any joist type of lower rank.
        /// CompatibleMaterial requires a truss load row to list this material.
        /// </summary>
        protected SSTHGR_MATL minType;
        /// <summary>
        /// Position mask built by ValidateJoist from the TRUSS_CONFIG_* flags; Calculate and
        /// WhyNotConnector run the single-joist search only when it equals exactly one flag, and
        /// multi compares it for equality with each truss row.
        /// </summary>
        private byte configType = 0;
        /// <summary>
        /// Indexes into input.joist of the center, left and right joist, set to -1 by ValidateJoist
        /// when that position is empty; before the first Validate they hold the default 0.
        /// </summary>
        protected int jc, jl, jr;
        /// <summary>
        /// Load and uplift summed over every occupied joist by ValidateJoist; the center/side
        /// distribution test divides each joist's share by these totals, and the load and uplift
        /// alternative tests replace them for one Calculate run and then restore them.
        /// </summary>
        protected double inLoad = 0, inUplift = 0;

        public const string BLOCK_SD9SD10_CHAR = "X";

        /// <summary>
        /// Protected, so only derived selectors, which supply the virtual hooks, can be created.
        /// </summary>
        protected ConnectorSelector()
        {

        }

        /// <summary>
        /// Hook for derived load checks; the base accepts every input. It is the first check
        /// Validate runs, before any derived field is filled.
        /// </summary>
        protected virtual DALTATOConnectorError ValidateLoad(DaltatoHgrIn6 input)
        {
            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Rejects an uplift percentage outside 0 to 1000, then stores both factors. With the base
        /// getMaxLDF returning 0, Math.Min yields at most 0, so a derived class supplies the cap
        /// for the factors to be meaningful.
        /// </summary>
        private DALTATOConnectorError ValidateUplift(DaltatoHgrIn6 input)
        {
            if ((input.upliftType < 0 || input.upliftType > 1000))
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_UPLIFT;
            }

            xLoadType = (Math.Min(getMaxLDF(), input.loadType)) / 100.0;

            xUpliftType = (Math.Min(getMaxLDF(), input.upliftType)) / 100.0;

            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Checks the header and, as side effects, writes width1000, height1000 and size on
        /// input.header, which the ledger, width, height and bottom-chord checks read later. It
        /// must run before ValidateJoist because it seeds minType.
        /// </summary>
        private DALTATOConnectorError ValidateHeader(DaltatoHgrIn6 input)
        {
            if (!getMaterial(input.header.type))
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
            }

            // Header width and height must lie in (0, 65.5] inches, ply count 1 to 5 and top-chord
            // ply 0 to 2; floor-truss headers narrow the top-chord range further below.
            if (input.header.width <= 0.0 || input.header.width > 65.5)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
            }

            if (input.header.height <= 0.0 || input.header.height > 65.5)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
            }

            if (input.header.ply < 1 || input.header.ply > 5)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
            }

            if (input.header.topChordPly < 0 || input.header.topChordPly > 2)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
            }

            // An I-joist header cannot carry any truss joist; all three slots are passed, and an
            // empty slot counts as not a truss.
            if (ij(input.header.type) && trussFlag(input.joist[0].type, input.joist[1].type, input.joist[2].type))
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
            }

            // After hFix maps the header type, floor-truss headers need one or two top-chord plies
            // instead of the 0 allowed above.
            SSTHGR_MATL h = hFix(input.header.type);
            if (h == SSTHGR_MATL.SSTHGR_MATL_FTDF || h == SSTHGR_MATL.SSTHGR_MATL_FTSPF)
            {
                if (input.header.topChordPly < 1 || input.header.topChordPly > 2)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
                }
            }

            //
            // Convert dimensions to 1000th of an inch and get the size.
            //
            input.header.width1000 = Convert1000(input.header.width);
            input.header.height1000 = Convert1000(input.header.height);
            // Masonry headers are given a fixed height of 65000 thousandths whatever was entered,
            // so every later height comparison for them uses 65000.
            if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_MASONRY || input.header.type == SSTHGR_MATL.SSTHGR_MATL_MASONRY_TOW)
            {
                input.header.height1000 = 65000;
            }

            // The header is sized with member flag 2 and its top-chord ply, joists use flag 4. The
            // base getSizeNds returns null, which becomes a header error, so a derived class has
            // to provide catalog sizes for validation to pass.
            input.header.size = getSizeNds(hFix(input.header.type), input.header.width1000, input.header.height1000, input.header.ply, 2, input.header.topChordPly);
            if (input.header.size == null)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
            }

            // A ledger request needs bit 8192 set in the flag of the size returned for the header.
            if (input.ledgerType == SSTHGR_LEDGER.SSTHGR_LEDGER_YES && (input.header.size.flag & 8192) == 0)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_HEADER;
            }

            // Seed for the minimum material; ValidateJoist may lower it while scanning joists.
            minType = input.header.type;

            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Checks the three joist slots and rebuilds the shared selection state: position mask,
        /// jc/jl/jr, summed loads and minType. Each occupied slot is converted to thousandths and
        /// sized like the header, but through jFix and with member flag 4.
        /// </summary>
        private DALTATOConnectorError ValidateJoist(DaltatoHgrIn6 input)
        {
            // Reset first so positions and totals from an earlier input do not carry over; on an
            // early error return they keep what was set up to the failing joist.
            configType = 0;

            jc = jl = jr = -1;
            inLoad = inUplift = 0;
            for (int j = 0; j < 3; ++j)
            {
                // Slots typed NONE are skipped entirely: they add no load, claim no position and
                // are not range-checked.
                if (input.joist[j].type == SSTHGR_MATL.SSTHGR_MATL_NONE)
                {
                    continue;
                }

                if (!getMaterial(input.joist[j].type))
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_JOIST;
                }

                // Masonry passes getMaterial but is only allowed for the header, never for a
                // joist.
                if (input.joist[j].type == SSTHGR_MATL.SSTHGR_MATL_MASONRY || input.joist[j].type == SSTHGR_MATL.SSTHGR_MATL_MASONRY_TOW)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_JOIST;
                }

                // Joist width must lie in (0, 64] inches and height in (0, 1000] inches, with ply
                // count 1 to 5.
                if (input.joist[j].width <= 0.0 || input.joist[j].width > 64.0)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_JOIST;
                }

                if (input.joist[j].height <= 0.0 || input.joist[j].height > 1000.0)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_JOIST;
                }

                if (input.joist[j].ply < 1 || input.joist[j].ply > 5)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_JOIST;
                }

                //
                // Convert dimensions to 1000th of an inch and get the size.
                //
                input.joist[j].width1000 = Convert1000(input.joist[j].width);
                input.joist[j].height1000 = Convert1000(input.joist[j].height);
                input.joist[j].size = getSizeNds(jFix(input.joist[j].type), input.joist[j].width1000, input.joist[j].height1000, input.joist[j].ply, 4);
                if (input.joist[j].size == null)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_JOIST;
                }

                // fixType ranks materials and a joist of lower rank replaces minType; with the
                // base fixType returning 0 for every type, the header type is kept.
                if (fixType(input.joist[j].type) < fixType(minType))
                {
                    minType = input.joist[j].type;
                }

                // Load and uplift per joist are limited to 0 to 64000 each.
                if (input.joist[j].loads.load < 0 || input.joist[j].loads.load > 64000)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_LOAD;
                }

                if (input.joist[j].loads.uplift < 0 || input.joist[j].loads.uplift > 64000)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_UPLIFT;
                }

                // Uplift on a joist is only accepted when an uplift percentage was given in the
                // input.
                if (input.joist[j].loads.uplift > 0 && input.upliftType == 0)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_UPLIFT;
                }

                // These totals become the denominators of the 25/75 center/side split test in
                // CompatibleLoadDistributionCenterSide.
                inLoad += input.joist[j].loads.load;
                inUplift += input.joist[j].loads.uplift;

                if (input.joist[j].angle.skew < 0.0 || input.joist[j].angle.skew >= 90.0)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_SKEW;
                }

                // A positive skew claims the left or right position from skewType, zero skew
                // claims the center, and each position may be claimed once, so two center joists
                // or two left skews are errors. Example: slot 0 with skew 0 and slot 2 with a 30°
                // left skew give configType 0x03, jc 0, jl 2 and jr -1.
                if (input.joist[j].angle.skew > 0.0)
                {
                    if (input.joist[j].angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_LEFT)
                    {
                        if ((configType & TRUSS_CONFIG_LEFT) != 0)
                        {
                            return DALTATOConnectorError.DALTATO_HGR_ERROR_SKEW;
                        }
                        else
                        {
                            configType |= TRUSS_CONFIG_LEFT;
                            jl = j;
                        }
                    }
                    else if (input.joist[j].angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_RIGHT)
                    {
                        if ((configType & TRUSS_CONFIG_RIGHT) != 0)
                        {
                            return DALTATOConnectorError.DALTATO_HGR_ERROR_SKEW;
                        }
                        else
                        {
                            configType |= TRUSS_CONFIG_RIGHT;
                            jr = j;
                        }
                    }
                    else
                    {
                        return DALTATOConnectorError.DALTATO_HGR_ERROR_SKEW;
                    }
                }
                else
                {
                    // A zero skew must come with skew type NONE, so a direction without an angle
                    // is rejected.
                    if (input.joist[j].angle.skewType != SSTHGR_SKEW.SSTHGR_SKEW_NONE)
                    {
                        return DALTATOConnectorError.DALTATO_HGR_ERROR_SKEW;
                    }

                    if ((configType & TRUSS_CONFIG_CENTER) != 0)
                    {
                        return DALTATOConnectorError.DALTATO_HGR_ERROR_SKEW;
                    }

                    configType |= TRUSS_CONFIG_CENTER;
                    jc = j;
                }

                // Slope must lie in [0, 90); a positive slope needs an up or down type and a zero
                // slope needs NONE, the same pairing rule as for skew.
                if (input.joist[j].angle.slope < 0.0 || input.joist[j].angle.slope >= 90.0)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_SLOPE;
                }

                if (input.joist[j].angle.slope > 0.0)
                {
                    if (input.joist[j].angle.slopeType != SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN && input.joist[j].angle.slopeType != SSTHGR_SLOPE.SSTHGR_SLOPE_UP)
                    {
                        return DALTATOConnectorError.DALTATO_HGR_ERROR_SLOPE;
                    }
                }
                else
                {
                    if (input.joist[j].angle.slopeType != SSTHGR_SLOPE.SSTHGR_SLOPE_NONE)
                    {
                        return DALTATOConnectorError.DALTATO_HGR_ERROR_SLOPE;
                    }
                }
            }

            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// The open/closed top-flange angle and the top-flange slope must each lie in [0, 90); each
        /// positive angle needs a direction type, each zero angle needs NONE, and the offset only
        /// has to be one of its three values.
        /// </summary>
        private DALTATOConnectorError ValidateTopFlange(DaltatoHgrIn6 input)
        {
            if (input.tfoc < 0.0 || input.tfoc >= 90.0)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
            }

            if (input.tfoc > 0.0)
            {
                if (input.tfocType != SSTHGR_TFOC.SSTHGR_TFOC_CLOSED && input.tfocType != SSTHGR_TFOC.SSTHGR_TFOC_OPEN)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
                }
            }
            else
            {
                if (input.tfocType != SSTHGR_TFOC.SSTHGR_TFOC_NONE)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
                }
            }

            if (input.tfsl < 0.0 || input.tfsl >= 90.0)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
            }

            if (input.tfsl > 0.0)
            {
                if (input.tfslType != SSTHGR_TFSL.SSTHGR_TFSL_LEFT && input.tfslType != SSTHGR_TFSL.SSTHGR_TFSL_RIGHT)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
                }
            }
            else
            {
                if (input.tfslType != SSTHGR_TFSL.SSTHGR_TFSL_NONE)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
                }
            }

            if (input.tfosType != SSTHGR_TFOS.SSTHGR_TFOS_NONE && input.tfosType != SSTHGR_TFOS.SSTHGR_TFOS_LEFT && input.tfosType != SSTHGR_TFOS.SSTHGR_TFOS_RIGHT)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
            }

            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Hook for derived truss checks; the base accepts every input.
        /// </summary>
        protected virtual DALTATOConnectorError ValidateTpi(DaltatoHgrIn6 input)
        {
            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Checks style, fastener type, sort code and king post, then converts the optional height
        /// and width filters to thousandths. A filter of 0 or less is not converted, so its
        /// thousandths field keeps its earlier value, which the model filters treat as off when it
        /// is 0.
        /// </summary>
        private DALTATOConnectorError ValidateMisc(DaltatoHgrIn6 input)
        {
            if (getStyleErr(input.style))
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_STYLE;
            }

            if (getFastenerErr(input.fastenerType))
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_FASTENER;
            }

            // The sort code is checked as its integer value 0 to 12; Sort leaves the list
            // unchanged for any code it does not list.
            if ((int)input.sort < 0 || (int)input.sort > 12)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_SORT;
            }

            // See kingErr: a king post is only accepted on some header types and must not be
            // shorter than the header.
            if (kingErr(input))
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_KING;
            }

            //
            // Convert dimensions to 1000th of an inch and get the size.
            //
            if (input.filters.height > 0)
            {
                input.filters.height1000 = Convert1000(input.filters.height);
            }
            if (input.filters.width > 0)
            {
                input.filters.width1000 = Convert1000(input.filters.width);
            }

            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// With more than one occupied position, no top-flange open/closed, slope or offset may be
        /// set, and left and right hips must carry the same skew angle.
        /// </summary>
        private DALTATOConnectorError ValidateMultiSeat(DaltatoHgrIn6 input)
        {
            if ((jl >= 0 ? 1 : 0) + (jc >= 0 ? 1 : 0) + (jr >= 0 ? 1 : 0) > 1)
            {
                // REVIEW: Might be doubly defensive.
                if (input.tfocType != SSTHGR_TFOC.SSTHGR_TFOC_NONE)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
                }

                // REVIEW: Might be doubly defensive.
                if (input.tfslType != SSTHGR_TFSL.SSTHGR_TFSL_NONE)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
                }

                // REVIEW: Might be doubly defensive.
                if (input.tfosType != SSTHGR_TFOS.SSTHGR_TFOS_NONE)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_TF;
                }

                // Skews are compared as exact doubles, so 30 and 30.0001 count as different.
                if (jl >= 0 && jr >= 0 && input.joist[jl].angle.skew != input.joist[jr].angle.skew)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_SKEW;
                }
            }

            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }
        
        /// <summary>
        /// Vertical alignment is either fully off, meaning direction NONE with offset 0, or a
        /// top-origin offset in (0, 65.5] inches on a non-top-flange style for one non-truss joist
        /// on a header whose material passes the last test.
        /// </summary>
        private DALTATOConnectorError ValidateVerticalAlignment(DaltatoHgrIn6 input)
        {
            if (input.verticalAlignement.alignmentDirection == SSTHGR_ALIGNMENT_DIRECTION.SSTHGR_ALIGNMENT_NONE)
            {
                if (input.verticalAlignement.alignmentOffset != 0.0)
                {
                    return DALTATOConnectorError.DALTATO_HGR_ERROR_VA_COMBINATION;
                }
                return DALTATOConnectorError.DALTATO_ERROR_NONE;
            }
            if (input.verticalAlignement.alignmentOrigin != SSTHGR_ALIGNMENT_ORIGIN.SSTHGR_ALIGNMENT_TOP)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_VA_COMBINATION;
            }
            if (input.verticalAlignement.alignmentOffset <= 0.0)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_VA_COMBINATION;
            }
            if (input.verticalAlignement.alignmentOffset > 65.5)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_VA_OFFSET_LARGE;
            }
            if (input.style == SSTHGR_STYLE.SSTHGR_STYLE_TF)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_VA_TOP_FLANGE;
            }
            // At most one occupied slot is allowed, and the aligned joist is then taken from
            // whichever slot holds it.
            if (input.joist.Count(x => x.type != SSTHGR_MATL.SSTHGR_MATL_NONE) > 1)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_VA_MULTI_JOISTS;
            }
            var joist = input.joist.First(x => x.type != SSTHGR_MATL.SSTHGR_MATL_NONE);
            // Truss joists, whether trussFlag says so or the type is a floor truss, cannot be
            // vertically aligned.
            if (trussFlag(joist.type) || joist.type == SSTHGR_MATL.SSTHGR_MATL_FTDF || joist.type == SSTHGR_MATL.SSTHGR_MATL_FTSPF)
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_VA_JOIST_TRUSS;
            }
            // Header materials are rejected by enum integer value, 15 to 16 or 50 to 60, and
            // concrete is rejected by name.
            int headerMaterial = (int)input.header.type;
            if ((headerMaterial >= 15 && headerMaterial <= 16)
                || input.header.type == SSTHGR_MATL.SSTHGR_MATL_CONCRETE
                || (headerMaterial >= 50 && headerMaterial <= 60))
            {
                return DALTATOConnectorError.DALTATO_HGR_ERROR_VA_HEADER_MATERIAL;
            }
            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns the first error. Order matters:
        /// ValidateUplift sets the factors, ValidateHeader seeds minType and the header size,
        /// ValidateJoist fills the positions and totals that ValidateMultiSeat reads. Validate
        /// writes onto the input, so Calculate and WhyNotConnector are meant to receive that same
        /// object afterwards.
        /// </summary>
        public DALTATOConnectorError Validate(DaltatoHgrIn6 input)
        {
            DALTATOConnectorError error = DALTATOConnectorError.DALTATO_ERROR_NONE;

            error = ValidateLoad(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            error = ValidateUplift(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            error = ValidateHeader(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            error = ValidateJoist(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            error = ValidateTopFlange(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            error = ValidateTpi(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            error = ValidateMisc(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            error = ValidateMultiSeat(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            error = ValidateVerticalAlignment(input);
            if (error != DALTATOConnectorError.DALTATO_ERROR_NONE)
            {
                return error;
            }

            return DALTATOConnectorError.DALTATO_ERROR_NONE;
        }

        /// <summary>
        /// Converts inches to thousandths, rounding half up for positive values: 3.5 gives 3500 and
        /// 1.4996 gives 1500.
        /// </summary>
        private int Convert1000(double length)
        {
            return (int)(0.5 + 1000.0 * length);
        }

        /// <summary>
        /// Appends matching connectors to outputs and returns the total count, including any
        /// entries the caller passed in. A single-flag mask runs the catalog search for that joist,
        /// and multi always runs as well, so one joist can also match truss rows. fixIci sees the
        /// unsorted list, Sort may replace the list (hence ref), fixIci2 sees the sorted list, and
        /// filterBlockSD9SD10 runs last. Everything depends on the fields left by the latest
        /// Validate.
        /// </summary>
        public int Calculate(DaltatoHgrIn6 input, ref List<DaltatoHgrOut6> outputs)
        {
            if (configType == TRUSS_CONFIG_LEFT)
            {
                simple(jl, input, outputs);
            }
            else if (configType == TRUSS_CONFIG_CENTER)
            {
                simple(jc, input, outputs);
            }
            else if (configType == TRUSS_CONFIG_RIGHT)
            {
                simple(jr, input, outputs);
            }
            multi(input, outputs);
            fixIci(outputs);
            Sort(input.sort, ref outputs);
            fixIci2(outputs);
            filterBlockSD9SD10(ref outputs);
            return outputs.Count();
        }

        /// <summary>
        /// Reports, for each hanger whose name starts with filters.model, why it was or was not
        /// selected. When no series holds such a hanger, one result with WN_ModelNotFound is added
        /// and nothing else runs; otherwise it branches between single and multi like Calculate.
        /// </summary>
        public void WhyNotConnector(DaltatoHgrIn6 input, ref List<WhyNotResult> outputs)
        {
            if (DataServer.GetSeries(input.buildingCode, input.manufacturer).Count(x => x.Hangers.Any(y => y.Name.StartsWith(input.filters.model))) == 0)
            {
                outputs.Add(new WhyNotResult
                {
                    outputs = new List<WhyNotOut> { new WhyNotOut(WhyNotReason.WN_ModelNotFound) }
                });
                return;
            }

            if (configType == TRUSS_CONFIG_LEFT)
            {
                WhyNotSimple(jl, input, outputs);
            }
            else if (configType == TRUSS_CONFIG_CENTER)
            {
                WhyNotSimple(jc, input, outputs);
            }
            else if (configType == TRUSS_CONFIG_RIGHT)
            {
                WhyNotSimple(jr, input, outputs);
            }
            WhyNotMultiple(input, outputs);
        }

        /// <summary>
        /// Single-joist search for the joist at index jj. Each series passes the series-level
        /// chain, each hanger with a Model passes the hanger-level chain, and each of its load rows
        /// runs the full chain, which also yields the net load and uplift. Those values are
        /// truncated to int in the output. Returns the count of the whole list, not only the
        /// entries added here.
        /// </summary>
        int simple(int jj, DaltatoHgrIn6 input, List<DaltatoHgrOut6> outputs)
        {
            DaltatoHgrJoistIn joist = input.joist[jj];

            foreach (Serie serie in DataServer.GetSeries(input.buildingCode, input.manufacturer))
            {
                if (Compatible(input, joist, serie) != WhyNotReason.WN_Compatible)
                {
                    continue;
                }

                // Only hangers with a Model take part here; hangers with only Truss data are
                // handled by multi.
                foreach (Hanger hanger in serie.Hangers.Where(x => x.Model != null))
                {
                    if (Compatible(input, joist, hanger) != WhyNotReason.WN_Compatible)
                    {
                        continue;
                    }

                    foreach (Models.Load load in hanger.Model.Loads)
                    {
                        double netLoad = 0, netUplift = 0;
                        if (Compatible(input, joist, hanger, load, ref netLoad, ref netUplift) != WhyNotReason.WN_Compatible)
                        {
                            continue;
                        }

                        DaltatoHgrOut6 output = new DaltatoHgrOut6();
                        output.load = (int)netLoad;
                        output.uplift = (int)netUplift;

                        PrepareOutput(input, jj, serie, hanger, load, output);
                        AddNotes(output, serie, hanger);
                        // dup compares against every entry already in the list, including those
                        // from earlier series and from the caller.
                        if (!dup(output, outputs))
                        {
                            outputs.Add(output);
                        }
                    }
                }
            }
            return outputs.Count;
        }

        /// <summary>
        /// Multi-joist search over truss load rows. Series name and style filters run first, then
        /// the hanger's model filters, and a row is only tried when its configType equals the
        /// validated mask exactly; the full truss check then yields the net capacities.
        /// </summary>
        int multi(DaltatoHgrIn6 input, List<DaltatoHgrOut6> outputs)
        {
            foreach (Serie serie in DataServer.GetSeries(input.buildingCode, input.manufacturer))
            {
                if (CompatibleSeries(input, serie) != WhyNotReason.WN_Compatible)
                {
                    continue;
                }

                if (CompatibleSeriesStyle(input, serie) != WhyNotReason.WN_Compatible)
                {
                    continue;
                }

                foreach (Hanger hanger in serie.Hangers.Where(x => x.Truss != null))
                {
                    if (CompatibleModelFilter(input, hanger) != WhyNotReason.WN_Compatible)
                    {
                        continue;
                    }

                    foreach (TrussLoad truss in hanger.Truss.Loads)
                    {
                        if (truss.configType != configType)
                        {
                            continue;
                        }

                        double netLoad = 0, netUplift = 0;
                        if (Compatible(input, hanger, truss, ref netLoad, ref netUplift) != WhyNotReason.WN_Compatible)
                        {
                            continue;
                        }
                        DaltatoHgrOut6 output = new DaltatoHgrOut6();
                        output.load = (int)netLoad;
                        output.uplift = (int)netUplift;

                        PrepareOutput(input, hanger, truss, output);
                        AddNotes(output, serie, hanger);
                        if (!dup(output, outputs))
                        {
                            outputs.Add(output);
                        }
                    }
                }
            }
            return outputs.Count;
        }

        /// <summary>
        /// Lists every hanger with a Model whose name starts with the model filter. When a
        /// series-level or hanger-level check fails, only that single reason is recorded for the
        /// hanger; otherwise each load row adds an entry with its reason and the row serialized to
        /// JSON, passing rows included.
        /// </summary>
        private void WhyNotSimple(int jj, DaltatoHgrIn6 input, List<WhyNotResult> outputs)
        {
            List<Serie> series = DataServer.GetSeries(input.buildingCode, input.manufacturer);
            series = series.Where(x => x.Hangers.Any(y => y.Model != null && y.Name.StartsWith(input.filters.model))).ToList();
            if (series.Count == 0)
            {
                return;
            }

            foreach (Serie serie in series)
            {
                foreach (Hanger hanger in serie.Hangers.Where(x => x.Model != null && x.Name.StartsWith(input.filters.model)))
                {
                    WhyNotResult rsl = new WhyNotResult { connectorName = hanger.Name, outputs = new List<WhyNotOut>() };
                    outputs.Add(rsl);

                    DaltatoHgrJoistIn joist = input.joist[jj];

                    WhyNotReason reason = WhyNotReason.WN_Compatible;

                    if ((reason = Compatible(input, joist, serie)) != WhyNotReason.WN_Compatible)
                    {
                        rsl.outputs.Add(new WhyNotOut(reason));
                        continue;
                    }

                    if ((reason = Compatible(input, joist, hanger)) != WhyNotReason.WN_Compatible)
                    {
                        rsl.outputs.Add(new WhyNotOut(reason));
                        continue;
                    }

                    foreach (Models.Load load in hanger.Model.Loads)
                    {
                        double netLoad = 0, netUplift = 0;
                        reason = Compatible(input, joist, hanger, load, ref netLoad, ref netUplift);
                        rsl.outputs.Add(new WhyNotOut(reason, JsonConvert.SerializeObject(load)));
                    }
                }
            }
        }

        /// <summary>
        /// Same shape as WhyNotSimple for truss hangers: rows of another configuration get
        /// WN_Truss_WrongConfiguration with the serialized row, failing rows get their reason with
        /// the row, and passing rows get WN_Compatible without data.
        /// </summary>
        private void WhyNotMultiple(DaltatoHgrIn6 input, List<WhyNotResult> outputs)
        {
            List<Serie> series = DataServer.GetSeries(input.buildingCode, input.manufacturer);
            series = series.Where(x => x.Hangers.Any(y => y.Truss != null && y.Name.StartsWith(input.filters.model))).ToList();
            if (series.Count == 0)
            {
                return;
            }

            foreach (Serie serie in series)
            {
                foreach (Hanger hanger in serie.Hangers.Where(x => x.Truss != null && x.Name.StartsWith(input.filters.model)))
                {
                    WhyNotResult rsl = new WhyNotResult { connectorName = hanger.Name, outputs = new List<WhyNotOut>() };
                    outputs.Add(rsl);

                    WhyNotReason reason = WhyNotReason.WN_Compatible;

                    if ((reason = CompatibleSeries(input, serie)) != WhyNotReason.WN_Compatible)
                    {
                        rsl.outputs.Add(new WhyNotOut(reason));
                        continue;
                    }

                    if ((reason = CompatibleSeriesStyle(input, serie)) != WhyNotReason.WN_Compatible)
                    {
                        rsl.outputs.Add(new WhyNotOut(reason));
                        continue;
                    }

                    if ((reason = CompatibleModelFilter(input, hanger)) != WhyNotReason.WN_Compatible)
                    {
                        rsl.outputs.Add(new WhyNotOut(reason));
                        continue;
                    }

                    foreach (TrussLoad truss in hanger.Truss.Loads)
                    {
                        if (truss.configType != configType)
                        {
                            rsl.outputs.Add(new WhyNotOut(WhyNotReason.WN_Truss_WrongConfiguration, JsonConvert.SerializeObject(truss)));
                            continue;
                        }

                        double netLoad = 0, netUplift = 0;
                        reason = Compatible(input, hanger, truss, ref netLoad, ref netUplift);
                        if (reason != WhyNotReason.WN_Compatible)
                        {
                            rsl.outputs.Add(new WhyNotOut(reason, JsonConvert.SerializeObject(truss)));
                            continue;
                        }

                        rsl.outputs.Add(new WhyNotOut(WhyNotReason.WN_Compatible));
                    }
                }
            }
        }

        /// <summary>
        /// The series name must match the series filter as a whole-name regular expression, and the
        /// TJC series is only offered when some joist slot is a truss type.
        /// </summary>
        private WhyNotReason CompatibleSeries(DaltatoHgrIn6 input, Serie serie)
        {
            if (!CompatibleName(input.filters.series, serie.Name))
            {
                return WhyNotReason.WN_FilterSeriesName;
            }

            if (serie.Name == "TJC" && !trussFlag(input.joist[0].type, input.joist[1].type, input.joist[2].type))
            {
                return WhyNotReason.WM_TrussJoistTJCTruss;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Hanger-level filters: name prefix when a model filter is given, exact height in
        /// thousandths when a height filter was converted, and exact width only for hangers whose
        /// Width() is positive, so a hanger reporting width 0 passes any width filter.
        /// </summary>
        private WhyNotReason CompatibleModelFilter(DaltatoHgrIn6 input, Hanger hanger)
        {
            if (input.filters.model?.Length > 0 && !hanger.Name.StartsWith(input.filters.model))
            {
                return WhyNotReason.WN_FilterModelName;
            }

            if (input.filters.height1000 > 0 && hanger.Height() != input.filters.height1000)
            {
                return WhyNotReason.WN_FilterModelHeight;
            }

            if (input.filters.width1000 > 0 && hanger.Width() > 0 && hanger.Width() != input.filters.width1000)
            {
                return WhyNotReason.WN_FilterModelWidth;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// An empty or null filter matches every series. Otherwise the filter is used as a regular
        /// expression wrapped in \A(...)\Z, so it must match the whole name: HB|LBV matches those
        /// two names but not HBX. Matching is limited to one second and a timeout counts as no
        /// match.
        /// </summary>
        private bool CompatibleName(string input, string connector)
        {
            if (input == null || input.Length == 0)
            {
                return true;
            }

            string pattern = "\\A(" + input + ")\\Z";
            try
            {
                // With both ends anchored there is at most one match, so the loop returns on the
                // first.
                foreach (Match m in Regex.Matches(connector, pattern, RegexOptions.None, TimeSpan.FromSeconds(1)))
                {
                    return m.Groups[1].Success;
                }
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Web stiffener filter against bit 16 of the load row flag: IMPOSED keeps only rows with
        /// the bit set, EXEMPT only rows without it, and FREE keeps all.
        /// </summary>
        private WhyNotReason CompatibleModelFilter(DaltatoHgrIn6 input, Models.Load load)
        {
            if (input.filters.webStiffeners != DaltatoHgrFilterIn.SSTHGR_WEB_STIFFENER.SSTHGR_WS_FREE)
            {
                if (input.filters.webStiffeners == DaltatoHgrFilterIn.SSTHGR_WEB_STIFFENER.SSTHGR_WS_IMPOSED
                    && (load.flag & 16) == 0)
                {
                    return WhyNotReason.WN_FilterWebStiffener;
                }

                if (input.filters.webStiffeners == DaltatoHgrFilterIn.SSTHGR_WEB_STIFFENER.SSTHGR_WS_EXEMPT
                    && (load.flag & 16) != 0)
                {
                    return WhyNotReason.WN_FilterWebStiffener;
                }
            }
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// The header type, after hFix, must be in the row's hMat list.
        /// </summary>
        private WhyNotReason CompatibleHeader(DaltatoHgrIn6 input, Models.Load load)
        {
            // Header & joist compatibility.
            if (!load.hMat.Contains(hFix(input.header.type)))
            {
                return WhyNotReason.WM_JoistHeaderMaterial;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Hook for derived nailer checks; the base accepts every row.
        /// </summary>
        protected virtual WhyNotReason CompatibleNailer(DaltatoHgrIn6 input, Models.Load load)
        {
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// With a ledger, the header's minimum width must be at least the header nail length, both
        /// in thousandths: a 3.5-inch nail gives 3500, so a header with wMin 3000 is rejected.
        /// </summary>
        private WhyNotReason CompatibleLedger(DaltatoHgrIn6 input, Models.Load load)
        {
            if (input.ledgerType == SSTHGR_LEDGER.SSTHGR_LEDGER_YES)
            {
                int ledger = (int)(0.5 + (1000.0 * DataServer.GetNail(load.hNailType).Length));
                if (input.header.size.wMin < ledger)
                {
                    return WhyNotReason.WM_JoistHeaderLedgerNailLength;
                }
            }
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Hook for derived joist checks on a load row; the base accepts every row.
        /// </summary>
        protected virtual WhyNotReason CompatibleJoist(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Models.Load load)
        {
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// The row flag must share a bit with getFlagType of the joist type; the base getFlagType
        /// returns 0, so with the base no row passes and a derived class supplies the mask.
        /// </summary>
        private WhyNotReason CompatibleJoistCatalog(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Models.Load load)
        {
            // Joist & joist product compatibility.
            if ((load.flag & getFlagType(joist.type)) == 0)
            {
                return WhyNotReason.WM_JoistJoistCatalog;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Face-mount style excludes models with a top flange and top-flange style requires one;
        /// concealed YES needs model flag bit 128, NO excludes it, and any other side type passes
        /// both tests.
        /// </summary>
        private WhyNotReason CompatibleModelStyle(DaltatoHgrIn6 input, Hanger hanger)
        {
            // Connector & TF compatibility.
            if (input.style == SSTHGR_STYLE.SSTHGR_STYLE_FACE && hanger.Model.Topflange != 0)
            {
                return WhyNotReason.WM_JoistStyleNotFaceMount;
            }

            if (input.style == SSTHGR_STYLE.SSTHGR_STYLE_TF && hanger.Model.Topflange == 0)
            {
                return WhyNotReason.WM_JoistStyleNotTopFlange;
            }

            // Connector & JB/JBC compatibility.
            if (input.sideType == SSTHGR_CONCEALED_FLANGE.SSTHGR_CONCEALED_FLANGE_YES && (hanger.Model.Flag & 128) == 0)
            {
                return WhyNotReason.WM_JoistStyleNotConcealed;
            }
            if (input.sideType == SSTHGR_CONCEALED_FLANGE.SSTHGR_CONCEALED_FLANGE_NO && (hanger.Model.Flag & 128) != 0)
            {
                return WhyNotReason.WM_JoistStyleNotWinged;
            }
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Placeholder in the chain; it accepts every row.
        /// </summary>
        private WhyNotReason CompatibleHeaderNOTF(DaltatoHgrIn6 input, Hanger hanger, Models.Load load)
        {
            // Connector & header compatibility (non-DF/Truss).
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// I-joists exclude rows with load flag bit 32, and every other joist type excludes rows
        /// with bit 64.
        /// </summary>
        private WhyNotReason CompatibleJoistIJ(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Models.Load load, Size js)
        {
            if (ij(joist.type))
            {
                if ((load.flag & 32) != 0)
                {
                    return WhyNotReason.WM_JoistWebStiffenerNA;
                }
            }
            else
            {
                if ((load.flag & 64) != 0)
                {
                    return WhyNotReason.WM_JoistWebStiffenerNO_I;
                }
            }


            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Hook for derived joist-size checks; the base accepts every hanger.
        /// </summary>
        protected virtual WhyNotReason CompatibleJoistSize(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Size js)
        {
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Height fit in thousandths, split into variable-height models, top-flange models (with
        /// DU/DHU names handled alike) and face-mount models, each then split by whether the joist
        /// or header is a truss. When MaximumHeight is set the hanger spans a band from Height() up
        /// to it and the member's size range only has to overlap that band; otherwise Height() is
        /// compared directly.
        /// </summary>
        private WhyNotReason CompatibleJoistHeight(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Models.Load load, Hanger hanger, Size js)
        {
            // Connector & joist compatibility.
            if (hanger.Model.Topflange == 0 && !trussFlag(joist.type, input.header.type) && !gu(hanger.Name) && !du(hanger.Name) && joist.height1000 > input.header.height1000 + 250)
            {
                return WhyNotReason.WM_JoistJoistHeightFaceMount;
            }

            // Variable-height models are not offered for trusses, and the joist's minimum height
            // must lie between Height() and MaximumHeight, where a MaximumHeight of 0 sets no
            // upper limit.
            if ((hanger.Model.Flag & 1) != 0) // Variable height
            {
                if (trussFlag(joist.type, input.header.type))
                {
                    return WhyNotReason.WM_JoistJoistVariableHeightTruss;
                }

                if (hanger.Height() > js.hMin)
                {
                    return WhyNotReason.WM_JoistJoistVariableHeightMinHeight;
                }

                if (hanger.Model.MaximumHeight != 0 && js.hMin > hanger.Model.MaximumHeight)
                {
                    return WhyNotReason.WM_JoistJoistVariableHeightMaxHeight;
                }
            }
            else
            {
                if (hanger.Model.Topflange != 0 || du(hanger.Name)) // Top flange.
                {
                    if (trussFlag(joist.type, input.header.type)) // Truss.
                    {
                        // A row with a joist hole position needs 375 of joist above it: a hole at
                        // 9000 needs a joist of at least 9375.
                        if (load.hiJoistHole != 0 && load.hiJoistHole + 375 > joist.height1000)
                        {
                            return WhyNotReason.WM_JoistJoistTopFlangeTrussHole;
                        }

                        if (hanger.Model.MaximumHeight != 0)
                        {
                            // New.
                            if (input.header.size.hMax < hanger.Height())
                            {
                                return WhyNotReason.WM_JoistJoistTopFlangeTrussHeaderTooShort;
                            }

                            if (input.header.size.hMin > hanger.Model.MaximumHeight)
                            {
                                return WhyNotReason.WM_JoistJoistTopFlangeTrussHeaderTooTall;
                            }
                        }
                        else
                        {
                            // Without a band, a top-flange truss hanger must be at least as tall
                            // as the joist and exactly as tall as the header.
                            if (hanger.Height() < joist.height1000)
                            {
                                return WhyNotReason.WM_JoistJoistTopFlangeTrussJoistTooTall;
                            }

                            if (hanger.Height() != input.header.height1000)
                            {
                                return WhyNotReason.WM_JoistJoistTopFlangeTrussHeaderMismatch;
                            }
                        }
                    }
                    else // Joist.
                    {
                        if (hanger.Model.MaximumHeight != 0)
                        {
                            if (js.hMax < hanger.Height()) // New.
                            {
                                return WhyNotReason.WM_JoistJoistTopFlangeJoistMaxTooSmall;
                            }
                            if (js.hMin > hanger.Model.MaximumHeight)
                            {
                                return WhyNotReason.WM_JoistJoistTopFlangeJoistMinTooLarge;
                            }
                        }
                        else
                        {
                            // A fixed height must lie within the joist size's hMin to hMax, and an
                            // hMax of 0 removes the upper bound.
                            if (hanger.Height() < js.hMin) // OK
                            {
                                return WhyNotReason.WM_JoistJoistTopFlangeJoistTooLarge;
                            }
                            if (js.hMax != 0 && hanger.Height() > js.hMax)
                            {
                                return WhyNotReason.WM_JoistJoistTopFlangeJoistTooSmall;
                            }
                        }
                    }
                }

                // Face mount hangers.
                else
                {
                    if (trussFlag(joist.type, input.header.type)) // Truss.
                    {
                        // Same hole rule as the top-flange truss case; a row without a hole
                        // instead needs the joist at least as tall as the hanger.
                        int a = load.hiJoistHole;
                        if (a != 0 && a + 375 > joist.height1000)
                        {
                            return WhyNotReason.WM_JoistJoistFaceMountTrussHole;
                        }
                        if (a == 0 && joist.height1000 < hanger.Height())
                        {
                            return WhyNotReason.WM_JoistJoistFaceMountTrussJoistTooSmall;
                        }
                    }
                    else // Joist
                    {
                        // A face-mount joist hanger must reach 60% of the joist's minimum height,
                        // rounded: hMin 11875 gives 7125, so a 7000 hanger fails.
                        if (hanger.Height() < (int)(0.5 + 0.6 * js.hMin))
                        {
                            return WhyNotReason.WM_JoistJoistFaceMountJoistJoistTooTall60;
                        }
                        if (js.hMax != 0 && hanger.Height() > js.hMax)
                        {
                            return WhyNotReason.WM_JoistJoistFaceMountJoistJoistTooSmall;
                        }
                    }
                }
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// The header's minimum width is tested against both the row's hdrxmin and hdrxmax, with 0
        /// meaning no maximum. For height the header is rejected only when its whole range lies
        /// below the row's minimum or above its maximum.
        /// </summary>
        private WhyNotReason CompatibleHeaderSize(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Models.Load load, Hanger hanger)
        {
            // hdrx's are 1000ths now -- same as input.header.size.w.
            // hdry's are 1000ths now -- same as input.header.size.h.

            if (input.header.size.wMin < load.hdrxmin)
            {
                return WhyNotReason.WM_JoistHeaderWidthTooSmall;
            }

            if (load.hdrxmax != 0 && input.header.size.wMin > load.hdrxmax)
            {
                return WhyNotReason.WM_JoistHeaderWidthTooWide;
            }

            // The minimum header height may be replaced for one special row; see GetHdrYMin.
            int hrdyMin = (int)GetHdrYMin(input, joist, load, hanger);

            // Not top flange.
            if (hanger.Model.Topflange == 0 && (hanger.Model.Flag & 4) == 0)
            {
                // For face-mount models without flag bit 4, the minimum header height grows by
                // 1/cos(slope): 6000 at a 30° slope becomes 6928.
                hrdyMin = (int)(0.5 + hrdyMin / Math.Cos((Math.PI * joist.angle.slope) / 180.0));
            }

            if (input.header.size.hMax < hrdyMin)
            {
                return WhyNotReason.WM_JoistHeaderHeightTooSmall;
            }

            if (load.hdrymax != 0 && input.header.size.hMin > load.hdrymax)
            {
                return WhyNotReason.WM_JoistHeaderHeightTooTall;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Replaces the catalog minimum header height for one case only: a BA model with 10 header
        /// nails, variable height, and the stored value 777000. In that case the minimum is the
        /// joist's height less 2000, so 11875 gives 9875. Any other hanger returns the stored
        /// value unchanged.
        /// </summary>
        private uint GetHdrYMin(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Models.Load load, Hanger hanger)
        {
            if (!hanger.Name.StartsWith("BA"))
            {
                return load.hdrymin;
            }

            if (load.hNailQty != 10)
            {
                return load.hdrymin;
            }

            if ((hanger.Model.Flag & 1) == 0)
            {
                return load.hdrymin;
            }

            if (load.hdrymin != 777000)
            {
                return load.hdrymin;
            }

            return (uint)joist.height1000 - 2000;
        }

        /// <summary>
        /// Skew must fall in the model's range, floor-truss joists with skew need a name ftSk
        /// recognises, and handed names are refused for the opposite skew: a left skew rejects SUR,
        /// HSUR, THAR, THASR and THAISR prefixes and LSSJ names with R at index 6 or 7, and a right
        /// skew mirrors this with L.
        /// </summary>
        private WhyNotReason CompatibleSkew(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger)
        {
            if (!getSkewRange(joist.angle.skew, hanger.Model.Adjust))
            {
                return WhyNotReason.WM_JoistSkewRange;
            }

            if (joist.angle.skew != 0.0)
            {
                if (ft(joist.type))
                {
                    if (ftSk(hanger.Name) == 0)
                    {
                        return WhyNotReason.WM_JoistSkewFloorTrussIncompatible;
                    }
                }

                if (joist.angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_LEFT)
                {
                    if (hanger.Name.StartsWith("LSSJ"))
                    {
                        // Characters 6 and 7 are read directly, so this branch needs LSSJ names of
                        // at least eight characters.
                        if (hanger.Name[6] == 'R' || hanger.Name[7] == 'R')
                        {
                            return WhyNotReason.WM_JoistSkewLeftIncompatible;
                        }
                    }
                    else if (hanger.Name.StartsWith("SUR"))
                    {
                        return WhyNotReason.WM_JoistSkewLeftIncompatible;
                    }
                    else if (hanger.Name.StartsWith("HSUR"))
                    {
                        return WhyNotReason.WM_JoistSkewLeftIncompatible;
                    }
                    else if (hanger.Name.StartsWith("THAR"))
                    {
                        return WhyNotReason.WM_JoistSkewLeftIncompatible;
                    }
                    else if (hanger.Name.StartsWith("THASR"))
                    {
                        return WhyNotReason.WM_JoistSkewLeftIncompatible;
                    }
                    else if (hanger.Name.StartsWith("THAISR"))
                    {
                        return WhyNotReason.WM_JoistSkewLeftIncompatible;
                    }
                }

                if (joist.angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_RIGHT)
                {
                    if (hanger.Name.StartsWith("LSSJ"))
                    {
                        if (hanger.Name[6] == 'L' || hanger.Name[7] == 'L')
                        {
                            return WhyNotReason.WM_JoistSkewRightIncompatible;
                        }
                    }
                    else if (hanger.Name.StartsWith("SUL"))
                    {
                        return WhyNotReason.WM_JoistSkewRightIncompatible;
                    }
                    else if (hanger.Name.StartsWith("HSUL"))
                    {
                        return WhyNotReason.WM_JoistSkewRightIncompatible;
                    }
                    else if (hanger.Name.StartsWith("THAL"))
                    {
                        return WhyNotReason.WM_JoistSkewRightIncompatible;
                    }
                    else if (hanger.Name.StartsWith("THASL"))
                    {
                        return WhyNotReason.WM_JoistSkewRightIncompatible;
                    }
                    else if (hanger.Name.StartsWith("THAISL"))
                    {
                        return WhyNotReason.WM_JoistSkewRightIncompatible;
                    }
                }
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Slope must fit the model's sld range; see getSlopeRange.
        /// </summary>
        private WhyNotReason CompatibleSlope(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Models.Adjust adjust)
        {
            if (!getSlopeRange(joist.angle.slope, adjust))
            {
                return WhyNotReason.WM_JoistSlopeRange;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// A joist with both skew and slope needs a nonzero dnAdj in the sldSk block for a down
        /// slope or in the sluSk block for an up slope.
        /// </summary>
        private WhyNotReason CompatibleSlopeSkew(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger)
        {
            if (joist.angle.skewType != SSTHGR_SKEW.SSTHGR_SKEW_NONE && joist.angle.slopeType != SSTHGR_SLOPE.SSTHGR_SLOPE_NONE)
            {
                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN)
                {
                    if (hanger.Model.Adjust.sldSk.dnAdj == 0)
                    {
                        return WhyNotReason.WM_JoistModelSlopeDownAndSkew;
                    }
                }
                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP)
                {
                    if (hanger.Model.Adjust.sluSk.dnAdj == 0)
                    {
                        return WhyNotReason.WM_JoistModelSlopeUpAndSkew;
                    }
                }
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Checks where the hanger sits when the joist is shifted by the alignment offset. tjc is
        /// the signed offset in thousandths (up positive) minus the joist height, hcc adds the
        /// hanger height and htk is the negated header height. Example: offset 1.0 down, joist
        /// 9250, hanger 9000, header 11250 gives tjc -10250, hcc -1250 (not above 250) and tjc+250
        /// = -10000 (not below -11250), so it fits; an offset of 2.0 up gives hcc 1750 and fails.
        /// </summary>
        private WhyNotReason CompatibleVerticalAlignment(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger)
        {
            if (input.verticalAlignement.alignmentDirection == SSTHGR_ALIGNMENT_DIRECTION.SSTHGR_ALIGNMENT_NONE)
            {
                return WhyNotReason.WN_Compatible;
            }

            // Top-flange models cannot be aligned, while a hanger without a Model passes this
            // test, as on the truss path.
            if (hanger.Model != null && hanger.Model.Topflange != 0)
            {
                return WhyNotReason.WM_JoistVerticalAlignmentTopFlange;
            }

            // Desired modfified joist top relative to hanger top.                
            double tjc = (1000.0 * input.verticalAlignement.alignmentOffset) * (input.verticalAlignement.alignmentDirection == SSTHGR_ALIGNMENT_DIRECTION.SSTHGR_ALIGNMENT_UP ? 1 : -1) - joist.height1000;

            // Bottom chord down negative.
            double hcc = tjc + hanger.Height();

            // Header thickness.
            double htk = -input.header.height1000;

            // JHT can exceed HCC+0.25 unacceptably for inverted hangers.
            if (hcc > 250)
            {
                return WhyNotReason.WM_JoistVerticalAlignmentHangerTooHigh;
            }

            // It is unclear what the lower bound for HCC should be.
            if (tjc + 250 < htk)
            {
                return WhyNotReason.WM_JoistVerticalAlignmentHangerTooLow;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Applies only to top-flange models: closed and open angles are capped by tfc.max and
        /// tfo.max, a closed flange rejects nails longer than 1.5 inches, an offset needs a nonzero
        /// tfos.max, and the top-flange slope is capped by tfsl.max.
        /// </summary>
        protected WhyNotReason CompatibleTopFlange(DaltatoHgrIn6 input, Models.Load load, Hanger hanger)
        {
            if (hanger.Model.Topflange == 0)
            {
                return WhyNotReason.WN_Compatible;
            }

            if (input.tfocType == SSTHGR_TFOC.SSTHGR_TFOC_CLOSED && input.tfoc > hanger.Model.Adjust.tfc.max)
            {
                return WhyNotReason.WM_JoistTopFlangeClosedIncompatible;
            }

            if (input.tfocType == SSTHGR_TFOC.SSTHGR_TFOC_CLOSED && DataServer.GetNail(load.tfNailType).Length > 1.5)
            {
                return WhyNotReason.WM_JoistTopFlangeClosedLongNail;
            }

            if (input.tfocType == SSTHGR_TFOC.SSTHGR_TFOC_OPEN && input.tfoc > hanger.Model.Adjust.tfo.max)
            {
                return WhyNotReason.WM_JoistTopFlangeOpenIncompatible;
            }

            if (input.tfosType == SSTHGR_TFOS.SSTHGR_TFOS_LEFT || input.tfosType == SSTHGR_TFOS.SSTHGR_TFOS_RIGHT)
            {
                if (hanger.Model.Adjust.tfos.max == 0)
                {
                    return WhyNotReason.WM_JoistTopFlangeOffsetIncompatible;
                }
            }

            if (input.tfsl > hanger.Model.Adjust.tfsl.max)
            {
                return WhyNotReason.WM_JoistTopFlangeSlopeIncompatible;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Both nail types must suit the requested fastener type, and rows whose joist nail is
        /// SD_I50j also need an I-joist that requires no web stiffener.
        /// </summary>
        private WhyNotReason CompatibleNail(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Models.Load load)
        {
            if (!getNailStyle(input.fastenerType, load.hNailType, load.tfNailType))
            {
                return WhyNotReason.WN_FilterConnectorType;
            }

            if (load.jNailType == DALTATO_NAIL.SD_I50j)
            {
                if (!ij(joist.type))
                {
                    return WhyNotReason.WM_JoistStrongGripJoistProduct;
                }

                if (WebStiffenerNeeded(input, joist, hanger, load))
                {
                    return WhyNotReason.WM_JoistStrongGripWebStiffener;
                }
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Maps the bHbLbv rule for slope, skew and top-flange slope combinations onto its reason
        /// code.
        /// </summary>
        private WhyNotReason CompatibleSpecificModelSkew(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Serie serie)
        {
            if (bHbLbv(input, serie, joist))
            {
                return WhyNotReason.WM_JoistModelSlopeSkewIllegalCombination;
            }
            else
            {
                return WhyNotReason.WN_Compatible;
            }
        }
        /// <summary>
        /// Hook for derived capacity checks and the only step of the catalog chain that fills
        /// netLoad and netUplift; the base accepts and leaves them as passed.
        /// </summary>
        protected virtual WhyNotReason CompatibleLoad(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Models.Load load, Hanger hanger, ref double netLoad, ref double netUplift)
        {
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Series-level chain: name filter and TJC rule, then the combination rule for the B, HB,
        /// LBV and BA series.
        /// </summary>
        private WhyNotReason Compatible(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Serie serie)
        {
            WhyNotReason rsl;

            if ((rsl = CompatibleSeries(input, serie)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleSpecificModelSkew(input, joist, serie)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Hanger-level chain, run in order with the first failing reason returned; it reads
        /// hanger.Model, which simple and WhyNotSimple only pass when non-null.
        /// </summary>
        private WhyNotReason Compatible(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger)
        {
            WhyNotReason rsl;

            if ((rsl = CompatibleModelFilter(input, hanger)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleModelStyle(input, hanger)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleJoistSize(input, joist, hanger, joist.size)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleSlope(input, joist, hanger.Model.Adjust)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleSkew(input, joist, hanger)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleSlopeSkew(input, joist, hanger)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleVerticalAlignment(input, joist, hanger)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Load-row chain without capacities, ordered filters first, then material, nails, height,
        /// header size and top flange; protected so derived classes can reuse it.
        /// </summary>
        protected WhyNotReason Compatible(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Models.Load load)
        {
            WhyNotReason rsl;

            if ((rsl = CompatibleModelFilter(input, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleHeader(input, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleNailer(input, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleLedger(input, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleJoistCatalog(input, joist, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleHeaderNOTF(input, hanger, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleJoistIJ(input, joist, load, joist.size)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleNail(input, joist, hanger, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleJoistHeight(input, joist, load, hanger, joist.size)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleHeaderSize(input, joist, load, hanger)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleTopFlange(input, load, hanger)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Full catalog row check: the load-row chain, then the derived joist hook, then the
        /// derived load hook; when an earlier step fails, netLoad and netUplift stay at the
        /// caller's 0.
        /// </summary>
        private WhyNotReason Compatible(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Models.Load load, ref double netLoad, ref double netUplift)
        {
            WhyNotReason rsl;

            if ((rsl = Compatible(input, joist, hanger, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleJoist(input, joist, hanger, load)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleLoad(input, joist, load, hanger, ref netLoad, ref netUplift)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// A concealed-flange request excludes the TJC series.
        /// </summary>
        private WhyNotReason CompatibleSeriesStyle(DaltatoHgrIn6 input, Serie serie)
        {
            // Connector & style compatibility.
            if (input.sideType == SSTHGR_CONCEALED_FLANGE.SSTHGR_CONCEALED_FLANGE_YES && serie.Name == "TJC")
            {
                return WhyNotReason.WM_TrussConcealedTJC;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// For truss rows the width filter is compared exactly with the larger of the jack and hip
        /// widths, both in thousandths.
        /// </summary>
        private WhyNotReason CompatibleModelFilter(DaltatoHgrIn6 input, TrussLoad truss)
        {
            if (input.filters.width1000 > 0)
            {
                double dim = Math.Max(truss.jackWidth, truss.hipWidth);
                if (dim != input.filters.width1000)
                {
                    return WhyNotReason.WN_FilterModelHeight;
                }
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// The truss row must list minType, the lowest-ranked material found during validation.
        /// </summary>
        private WhyNotReason CompatibleMaterial(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss)
        {
            // Header & truss compatibility.
            if (!truss.materialType.Contains(minType))
            {
                return WhyNotReason.WM_TrussHeaderMaterial;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// The header acts as bottom chord: its minimum width and minimum height must lie within
        /// the row's limits, and a maximum of 0 sets no limit.
        /// </summary>
        private WhyNotReason CompatibleBC(DaltatoHgrMemberIn header, TrussLoad truss)
        {
            if (header.size.wMin < truss.bcMinWidth)
            {
                return WhyNotReason.WM_TrussBottomChordMinWidth;
            }

            if (truss.bcMaxWidth != 0 && header.size.wMin > truss.bcMaxWidth)
            {
                return WhyNotReason.WM_TrussBottomChordMaxWidth;
            }

            if (header.size.hMin < truss.bcMinHeight)
            {
                return WhyNotReason.WM_TrussBottomChordMinHeight;
            }

            if (truss.bcMaxHeight != 0 && header.size.hMin > truss.bcMaxHeight)
            {
                return WhyNotReason.WM_TrussBottomChordMaxHeight;
            }

            return WhyNotReason.WN_Compatible;
        }
        /// <summary>
        /// Checks the center (jack) joist against the row when one exists and returns its capacity
        /// and demand; with no center joist the outputs stay 0. With row flag bit 16, the nominal
        /// width times the ply count must not exceed jackWidth, so 1500 × 2 = 3000 fits a 3125 jack
        /// width; otherwise jackWidth must lie within the joist size's wMin to wMax.
        /// </summary>
        protected virtual WhyNotReason CompatibleJack(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, ref double loadc, ref double upliftc, ref double inLoadc, ref double inUpliftc)
        {
            if (jc >= 0)
            {
                Size sj = input.joist[jc].size;
                if ((truss.flag & 16) != 0)
                {
                    int ndswply = sj.ndsw * input.joist[jc].ply;
                    if (ndswply > truss.jackWidth)
                    {
                        return WhyNotReason.WM_TrussJackWidthTotal;
                    }
                }
                else
                {
                    if (truss.jackWidth < sj.wMin)
                    {
                        return WhyNotReason.WM_TrussJackWidthMin;
                    }

                    if (truss.jackWidth > sj.wMax)
                    {
                        return WhyNotReason.WM_TrussJackWidthMax;
                    }
                }

                if (input.joist[jc].height1000 < truss.jackMinHeight)
                {
                    return WhyNotReason.WM_TrussJackHeightMin;
                }

                if (truss.jackMaxHeight != 0 && input.joist[jc].height1000 > truss.jackMaxHeight)
                {
                    return WhyNotReason.WM_TrussJackHeightMax;
                }

                // Jack slope must lie within both slope limits; unlike the height limit, a maximum
                // of 0 is not treated as open.
                if (input.joist[jc].angle.slope < truss.jackMinSlope)
                {
                    return WhyNotReason.WM_TrussJackSlopeMin;
                }

                if (input.joist[jc].angle.slope > truss.jackMaxSlope)
                {
                    return WhyNotReason.WM_TrussJackSlopeMax;
                }

                // Capacity is the row value at ilt, scaled down only when the load percentage is
                // below 100: 2000 at 90 gives 1800, while 100 or more keeps 2000.
                loadc = truss.jackLoad[ilt];
                if (input.loadType < 100)
                {
                    loadc = loadc * (input.loadType / 100.0);
                }

                // Uplift capacity is computed only when an uplift percentage exists: the stored
                // value is scaled by upliftType over getMaxLDF when below the cap and then rounded
                // by fix5, so 1000 at 133 of 160 gives 831.25 and then 830.
                if (input.upliftType != 0)
                {
                    upliftc = truss.jackUplift160;

                    if (input.upliftType < getMaxLDF())
                    {
                        upliftc = upliftc * (input.upliftType / (double)getMaxLDF());
                    }

                    upliftc = fix5(upliftc);
                }

                // The joist's own demand is returned for the usage ratio that Compatible computes.
                inLoadc = input.joist[jc].loads.load;
                inUpliftc = input.joist[jc].loads.uplift;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Runs the hip check for the left joist when there is one; otherwise nothing is added to
        /// the totals.
        /// </summary>
        private WhyNotReason CompatibleHipLeft(DaltatoHgrIn6 input, TrussLoad truss, ref double loadl, ref double upliftl, ref double inLoadl, ref double inUpliftl)
        {
            if (jl >= 0)
            {
                return CompatibleHip(input, input.joist[jl], truss, ref loadl, ref upliftl, ref inLoadl, ref inUpliftl);
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Runs the hip check for the right joist when there is one; otherwise nothing is added to
        /// the totals.
        /// </summary>
        private WhyNotReason CompatibleHipRight(DaltatoHgrIn6 input, TrussLoad truss, ref double loadr, ref double upliftr, ref double inLoadr, ref double inUpliftr)
        {
            if (jr >= 0)
            {
                return CompatibleHip(input, input.joist[jr], truss, ref loadr, ref upliftr, ref inLoadr, ref inUpliftr);
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Same pattern as the jack check, but the row's hipWidth must fall within the joist size's
        /// width range and the skew within the hip skew limits; only the height maximum treats 0 as
        /// no limit.
        /// </summary>
        private WhyNotReason CompatibleHip(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, TrussLoad truss, ref double load, ref double uplift, ref double inLoad, ref double inUplift)
        {
            Size sh = joist.size;
            if (truss.hipWidth < sh.wMin)
            {
                return WhyNotReason.WM_TrussHipWidthMin;
            }

            if (truss.hipWidth > sh.wMax)
            {
                return WhyNotReason.WM_TrussHipWidthMax;
            }

            if (joist.height1000 < truss.hipMinHeight)
            {
                return WhyNotReason.WM_TrussHipHeightMin;
            }

            if (truss.hipMaxHeight != 0 && joist.height1000 > truss.hipMaxHeight)
            {
                return WhyNotReason.WM_TrussHipHeightMax;
            }

            if (joist.angle.slope < truss.hipMinSlope)
            {
                return WhyNotReason.WM_TrussHipSlopeMin;
            }

            if (joist.angle.slope > truss.hipMaxSlope)
            {
                return WhyNotReason.WM_TrussHipSlopeMax;
            }

            if (joist.angle.skew < truss.hipMinSkew)
            {
                return WhyNotReason.WM_TrussHipSkewMin;
            }

            if (joist.angle.skew > truss.hipMaxSkew)
            {
                return WhyNotReason.WM_TrussHipSkewMax;
            }

            // Capacity and uplift are scaled exactly as for the jack, using hipLoad and
            // hipUplift160.
            load = truss.hipLoad[ilt];
            if (input.loadType < 100)
            {
                load = load * (input.loadType / 100.0);
            }

            if (input.upliftType != 0)
            {
                uplift = truss.hipUplift160;

                if (input.upliftType < getMaxLDF())
                {
                    uplift = uplift * (input.upliftType / (double)getMaxLDF());
                }

                uplift = fix5(uplift);
            }

            inLoad = joist.loads.load;
            inUplift = joist.loads.uplift;

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Hook for a derived TPI check that may change netLoad; the base accepts every row.
        /// </summary>
        protected virtual WhyNotReason CompatibleTPI(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, double inLoad, ref double netLoad)
        {
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Picks the distribution rule from the occupied positions: center with exactly one side
        /// tests the 25/75 split against that side, left and right with or without center test
        /// left/right balance, and any other layout passes.
        /// </summary>
        private WhyNotReason CompatibleLoadDistribution(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, double use)
        {
            if (jl >= 0 && jc >= 0 && jr < 0)
            {
                return CompatibleLoadDistributionCenterSide(input, jl, use);
            }

            if (jl < 0 && jc >= 0 && jr >= 0)
            {
                return CompatibleLoadDistributionCenterSide(input, jr, use);
            }

            if (jl >= 0 && jr >= 0)
            {
                return CompatibleLoadDistributionLeftRight(input);
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// King sizes are in inches on the header and thousandths in the row, hence the division by
        /// 1000. With both king sizes given they must fit the row's ranges; with either one
        /// missing, a row that needs a king width fails, and so does a row whose minimum king
        /// height exceeds the header height, such as 12000 against an 11.25-inch header.
        /// </summary>
        private WhyNotReason CompatibleKing(DaltatoHgrIn6 input, TrussLoad truss)
        {
            if (input.header.kingWidth != 0 && input.header.kingHeight != 0)
            {
                if (input.header.kingWidth < truss.kingMinWidth / 1000.0)
                {
                    return WhyNotReason.WM_TrussKingMinWidth;
                }

                if (truss.kingMaxWidth != 0 && input.header.kingWidth > truss.kingMaxWidth / 1000.0)
                {
                    return WhyNotReason.WM_TrussKingMaxWidth;
                }

                if (input.header.kingHeight < truss.kingMinHeight / 1000.0)
                {
                    return WhyNotReason.WM_TrussKingMinHeight;
                }

                if (truss.kingMaxHeight != 0 && input.header.kingHeight > truss.kingMaxHeight / 1000.0)
                {
                    return WhyNotReason.WM_TrussKingMaxHeight;
                }
            }
            else
            {
                if (truss.kingMinWidth != 0)
                {
                    return WhyNotReason.WM_TrussKingNoWidth;
                }

                if (truss.kingMinHeight != 0 && (truss.kingMinHeight / 1000.0 > input.header.height))
                {
                    return WhyNotReason.WM_TrussKingNoHeight;
                }
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Both bottom-chord nail types of the row are tested against the requested fastener type.
        /// </summary>
        private WhyNotReason CompatibleNail(DaltatoHgrIn6 input, TrussLoad truss)
        {
            if (!getNailStyle(input.fastenerType, truss.bcNailType[0], truss.bcNailType[1]))
            {
                return WhyNotReason.WN_FilterConnectorType;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Hook for derived capacity checks on the summed truss capacity; the base accepts every
        /// row.
        /// </summary>
        protected virtual WhyNotReason CompatibleLoad(Hanger hanger, double netLoad, double netUplift)
        {
            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Full truss row check: filters, material, king post, nails, bottom chord and vertical
        /// alignment of the first occupied joist, then jack and hip capacities. Their sum is
        /// checked by the derived load and TPI hooks, and the input's share of that sum sets the
        /// tolerance of the distribution test.
        /// </summary>
        private WhyNotReason Compatible(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, ref double netLoad, ref double netUplift)
        {
            WhyNotReason rsl;

            if ((rsl = CompatibleModelFilter(input, truss)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleMaterial(input, hanger, truss)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleKing(input, truss)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleNail(input, truss)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleBC(input.header, truss)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            // bug, what if two connected to header
            var joist = input.joist.First(x => x.type != SSTHGR_MATL.SSTHGR_MATL_NONE);
            if ((rsl = CompatibleVerticalAlignment(input, joist, hanger)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            // Each position's capacity and demand start at 0, so empty positions add nothing to
            // the sums.
            double loadc = 0, uplift = 0, inLoadc = 0, inUpliftc = 0;
            if ((rsl = CompatibleJack(input, hanger, truss, ref loadc, ref uplift, ref inLoadc, ref inUpliftc)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            double loadl = 0, upliftr = 0, inLoadl = 0, inUpliftl = 0;
            if ((rsl = CompatibleHipLeft(input, truss, ref loadl, ref upliftr, ref inLoadl, ref inUpliftl)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            double loadr = 0, upliftl = 0, inLoadr = 0, inUpliftr = 0;
            if ((rsl = CompatibleHipRight(input, truss, ref loadr, ref upliftl, ref inLoadr, ref inUpliftr)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            // The net capacity is the sum over positions: a jack of 1800 and two hips of 1200 give
            // 4200.
            netLoad = loadc + loadl + loadr;
            netUplift = uplift + upliftl + upliftr;
            if ((rsl = CompatibleLoad(hanger, netLoad, netUplift)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            if ((rsl = CompatibleTPI(input, hanger, truss, inLoadr + inLoadc + inLoadl, ref netLoad)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            // Usage ratios of demand to capacity for load and uplift; a zero capacity leaves its
            // ratio at 0.
            double fac1 = 0;
            if (netLoad != 0)
            {
                fac1 = (inLoadr + inLoadc + inLoadl) / netLoad;
            }

            double fac2 = 0;
            if (netUplift != 0)
            {
                fac2 = (inUpliftc + inUpliftl + inUpliftr) / netUplift;
            }

            // Tolerance for the distribution test: 0.1 divided by the larger usage when that
            // exceeds 0.1, else 0.1. Usage 0.5 gives 0.2, 1.0 gives 0.1, 0.2 gives 0.5 and 0.05
            // gives 0.1.
            double use = Math.Max(fac1, fac2);
            if (use > 0.1)
            {
                use = 0.1 / use;
            }
            else
            {
                use = 0.1;
            }

            if ((rsl = CompatibleLoadDistribution(input, hanger, truss, use)) != WhyNotReason.WN_Compatible)
            {
                return rsl;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Cap on the load and uplift percentages. With the base 0, ValidateUplift stores factors
        /// of 0, and the jack and hip checks always take the full stored uplift, because their
        /// scaling branch only runs below the cap.
        /// </summary>
        protected virtual int getMaxLDF()
        {
            return 0;
        }

        /// <summary>
        /// Materials accepted for header and joists; masonry passes here, but ValidateJoist still
        /// rejects it for joists, and derived classes can change the set.
        /// </summary>
        protected virtual bool getMaterial(SSTHGR_MATL n)
        {
            switch (n) {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_DF:
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_DFSP:
                case SSTHGR_MATL.SSTHGR_MATL_LSL:
                case SSTHGR_MATL.SSTHGR_MATL_LVL_DFSP:
                case SSTHGR_MATL.SSTHGR_MATL_PSL:
                case SSTHGR_MATL.SSTHGR_MATL_MASONRY:
                case SSTHGR_MATL.SSTHGR_MATL_MASONRY_TOW:
                case SSTHGR_MATL.SSTHGR_MATL_CONCRETE:
                case SSTHGR_MATL.SSTHGR_MATL_FTDF:
                case SSTHGR_MATL.SSTHGR_MATL_FTSPF:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_PLY:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_PLY:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_1:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_ROCK_1:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_PLY_FLUSH:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_PLY_FLUSH:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_1_FLUSH:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_ROCK_1_FLUSH:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_1_FLUSH_STUD:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_ROCK_1_FLUSH_STUD:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_2_FLUSH:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_2_FLUSH_STUD:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_DF_ROCK_2:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_ROCK_2_FLUSH:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_ROCK_2_FLUSH_STUD:
                case SSTHGR_MATL.SSTHGR_MATL_WALL_SPF_ROCK_2:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Derived classes return the catalog size for a member or null when there is none; the
        /// base null makes every header fail validation.
        /// </summary>
        protected virtual Size getSizeNds(SSTHGR_MATL type, int w, int h, int ply, int flag, int topchordply = 0)
        {
            return null;
        }

        /// <summary>
        /// Builds a size for a header the user described: the total width is the width times the
        /// ply count, and the flag is 2 plus one ply bit, 0x08, 0x10, 0x20 or 0x10000 for 2 to 5
        /// plies (none for one ply). Example: width 1750 with 3 plies gives 5250 and flag 0x12.
        /// </summary>
        protected Size GetUserDefinedHeaderSize(SSTHGR_MATL type, int w, int h, int ply)
        {
            uint f = 2;
            switch (ply)
            {
                case 2:
                    f |= 0x08;
                    break;
                case 3:
                    f |= 0x10;
                    break;
                case 4:
                    f |= 0x20;
                    break;
                case 5:
                    f |= 0x10000;
                    break;
            }

            ushort wid = (ushort)(w * ply);
            ushort dep = (ushort)h;
            return new Size(wid, dep, wid, dep,
                         (ushort)(dep - 1), dep,
                         wid, (ushort)(wid + 1), type, f);
        }

        /// <summary>
        /// Maps a header type to the type used for size and material lookups; the base returns it
        /// unchanged, and GetHangerMemberSizesMap shows "see" entries for types that a derived
        /// mapping sends elsewhere.
        /// </summary>
        protected virtual SSTHGR_MATL hFix(SSTHGR_MATL type)
        {
            return type;
        }

        /// <summary>
        /// Material rank used to choose minType; the base gives every type rank 0.
        /// </summary>
        protected virtual int fixType(SSTHGR_MATL type)
        {
            return 0;
        }

        /// <summary>
        /// Joist counterpart of hFix; the base returns the type unchanged.
        /// </summary>
        protected virtual SSTHGR_MATL jFix(SSTHGR_MATL type)
        {
            return type;
        }

        /// <summary>
        /// Returns true for an unsupported style; the base accepts every style.
        /// </summary>
        protected virtual bool getStyleErr(SSTHGR_STYLE style)
        {
            return false;
        }

        /// <summary>
        /// Returns true, meaning an error, for any fastener type outside the listed set.
        /// </summary>
        private bool getFastenerErr(SSTHGR_FASTENER_TYPE fastenerType)
        {
            switch (fastenerType)
            {
                case SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_ANY:
                case SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_10D15:
                case SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_10D:
                case SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_16D:
                case SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_SDS:
                case SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_NAIL:
                case SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_BOLT:
                case SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns true for a bad king post. No king post is fine; a positive king height below the
        /// header height is bad; otherwise only truss DF, HF, SP and SPF and LSL headers may have
        /// one. Example: king width 1.5 with height 0 on a sawn header is bad.
        /// </summary>
        private bool kingErr(DaltatoHgrIn6 input)
        {
            if (input.header.kingWidth == 0 && input.header.kingHeight == 0)
            {
                return false;
            }

            if (input.header.kingHeight > 0 && input.header.kingHeight < input.header.height)
            {
                return true;
            }

            if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_DF)
            {
                return false;
            }

            if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_HF)
            {
                return false;
            }

            if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SP)
            {
                return false;
            }

            if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF)
            {
                return false;
            }

            if (input.header.type == SSTHGR_MATL.SSTHGR_MATL_LSL)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// I-joist material set, used for the web stiffener rules, the SD_I50j nail rule, the
        /// header truss rule and the back-block output.
        /// </summary>
        protected bool ij(SSTHGR_MATL type)
        {
            switch (type)
            {
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1313:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1375:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1500:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when any of up to three types is a truss; the third defaults to NONE, so
        /// two-argument calls test the joist and the header together.
        /// </summary>
        protected bool trussFlag(SSTHGR_MATL type1, SSTHGR_MATL type2, SSTHGR_MATL type3 = SSTHGR_MATL.SSTHGR_MATL_NONE)
        {
            if (trussFlag(type1))
            {
                return true;
            }
            else if (trussFlag(type2))
            {
                return true;
            }
            else if (trussFlag(type3))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Per-type truss test; the base treats no material as a truss, so every truss branch stays
        /// off until a derived class overrides it.
        /// </summary>
        protected virtual bool trussFlag(SSTHGR_MATL type)
        {
            return false;
        }

        /// <summary>
        /// True only for the two floor-truss material types.
        /// </summary>
        protected bool ft(SSTHGR_MATL type)
        {
            if (type == SSTHGR_MATL.SSTHGR_MATL_FTDF)
            {
                return true;
            }

            if (type == SSTHGR_MATL.SSTHGR_MATL_FTSPF)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Classifies names for floor-truss skew: 1 for the listed prefixes, 2 for names starting
        /// with HW or W that contain no U, 0 otherwise, with the first matching prefix deciding.
        /// W26 gives 2, WNU gives 0 and U210 gives 1.
        /// </summary>
        protected int ftSk(string name)
        {
            if (name.StartsWith("HGU")) // faceMount
            {
                return 1;
            }

            if (name.StartsWith("HSUL")) // topFlange
            {
                return 1;
            }

            if (name.StartsWith("HSUR")) // topFlange
            {
                return 1;
            }

            if (name.StartsWith("HU")) // faceMount
            {
                return 1;
            }

            if (name.StartsWith("HW") && !name.Contains('U')) // faceMount
            {
                return 2;
            }

            if (name.StartsWith("LGU"))
            {
                return 1;
            }

            if (name.StartsWith("LSSU"))
            {
                return 1;
            }

            if (name.StartsWith("MGU"))
            {
                return 1;
            }

            if (name.StartsWith("SUL")) // topFlange
            {
                return 1;
            }

            if (name.StartsWith("SUR")) // topFlange
            {
                return 1;
            }

            if (name.StartsWith("THA")) // topFlange
            {
                return 1;
            }

            if (name.StartsWith("U")) // faceMount
            {
                return 1;
            }

            if (name.StartsWith("W") && !name.Contains('U')) // faceMount
            {
                return 2;
            }

            return 0;
        }

        /// <summary>
        /// Rounds to the nearest whole number, then to the nearest multiple of 5: 1243 gives 1245,
        /// 1247 gives 1245 and 1248 gives 1250. For negative input the remainder is negative, no
        /// case matches and the unrounded value comes back.
        /// </summary>
        protected double fix5(double x)
        {
            int n = (int)(0.5 + x);
            switch (n % 10)
            {
                case 0:
                    return n;
                case 1:
                    return n - 1;
                case 2:
                    return n - 2;
                case 3:
                    return n + 2;
                case 4:
                    return n + 1;
                case 5:
                    return n;
                case 6:
                    return n - 1;
                case 7:
                    return n - 2;
                case 8:
                    return n + 2;
                case 9:
                    return n + 1;
                default:
                    break;
            }
            return x;
        }

        /// <summary>
        /// Returns -1 below lo, +1 above hi and 0 inside the closed range, so values equal to a
        /// bound pass.
        /// </summary>
        protected int range(double x, double lo, double hi)
        {
            if (x < lo)
            {
                return -1;
            }
            if (x > hi)
            {
                return +1;
            }
            return +0;
        }
        /// <summary>
        /// Returns -1 when the smaller value is below r times the larger, else 0. With r 0.9: 1000
        /// and 950 pass, 1000 and 850 fail, 0 and 0 pass, 0 and 1000 fail.
        /// </summary>
        protected int range2(int n1, int n2, double r)
        {
            if (n1 > n2 && ((double)n2 / (double)n1) < r)
            {
                return -1;
            }
            if (n2 > n1 && ((double)n1 / (double)n2) < r)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Decides whether a row's two nails suit the requested fastener type. ANY accepts
        /// everything. The three nail-size requests need each present nail to be that exact nail.
        /// Other requests classify each present nail with GetFastenerType and then compare: an SDS
        /// request accepts SD and SDS screws, a plain screw request accepts screw, SD and SDS, and
        /// any other request needs an exact match.
        /// </summary>
        protected bool getNailStyle(SSTHGR_FASTENER_TYPE fastenerType, DALTATO_NAIL fNailType, DALTATO_NAIL tfNailType)
        {
            if (fastenerType == SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_ANY)
            {
                return true;
            }

            DALTATO_NAIL specificType = 0;
            switch (fastenerType)
            {
                case SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_10D15:
                    specificType = DALTATO_NAIL.HFNW10D15;
                    break;
                case SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_10D:
                    specificType = DALTATO_NAIL.HNA10;
                    break;
                case SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_16D:
                    specificType = DALTATO_NAIL.HNS16D;
                    break;
            }

            if (specificType != DALTATO_NAIL.DALTATO_NAIL_NONE)
            {
                if (fNailType != DALTATO_NAIL.DALTATO_NAIL_NONE && fNailType != specificType)
                {
                    return false;
                }

                if (tfNailType != DALTATO_NAIL.DALTATO_NAIL_NONE && tfNailType != specificType)
                {
                    return false;
                }

                return true;
            }

            // An absent nail keeps the requested type, so it never causes a rejection on its own.
            SSTHGR_FASTENER_TYPE fType = fastenerType;
            SSTHGR_FASTENER_TYPE tfType = fastenerType;

            if (fNailType != DALTATO_NAIL.DALTATO_NAIL_NONE)
            {
                fType = GetFastenerType(fNailType);
            }

            if (tfNailType != DALTATO_NAIL.DALTATO_NAIL_NONE)
            {
                tfType = GetFastenerType(tfNailType);
            }

            if (fastenerType == SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_SDS)
            {
                switch (fType)
                {
                    case SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SD:
                    case SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SDS:
                        break;
                    default:
                        if (fType != fastenerType)
                        {
                            return false;
                        }
                        break;
                }

                switch (tfType)
                {
                    case SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SD:
                    case SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SDS:
                        break;
                    default:
                        if (tfType != fastenerType)
                        {
                            return false;
                        }
                        break;
                }

                return true;
            }
            // if input contact type is standard screw
            if (fastenerType == SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW)
            {
                return (fType == fastenerType || fType == SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SD || fType == SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SDS)
                      && (tfType == fastenerType || tfType == SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SD || tfType == SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SDS);
            }

            return fType == fastenerType && tfType == fastenerType;
        }

        /// <summary>
        /// Maps a nail's catalog fastener type to the request enum, splitting screws by their enum
        /// name. SDW is tested first and SDS before SD, because a name containing SDS or SDW also
        /// contains SD.
        /// </summary>
        private SSTHGR_FASTENER_TYPE GetFastenerType(DALTATO_NAIL fastener)
        {
            DALTATO_FASTENER_TYPE type = DataServer.GetNail(fastener).Type;
            switch (type)
            {
                case DALTATO_FASTENER_TYPE.DALTATO_NAIL:
                    return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_NAIL;
                case DALTATO_FASTENER_TYPE.DALTATO_BOLT:
                    return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_BOLT;
                case DALTATO_FASTENER_TYPE.DALTATO_ANCHOR:
                    return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_ANCHOR;
                case DALTATO_FASTENER_TYPE.DALTATO_FASTENER_HYBRID:
                    return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_OTHER;
                case DALTATO_FASTENER_TYPE.DALTATO_SCREW:
                    string name = Enum.GetName(typeof(DALTATO_NAIL), fastener);
                    if (name.Contains("SDW"))
                    {
                        return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW;
                    }
                    if (name.Contains("SDS"))
                    {
                        return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SDS;
                    }
                    if (name.Contains("SD"))
                    {
                        return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW_SD;
                    }
                    return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_SCREW;
                default:
                    return SSTHGR_FASTENER_TYPE.DALTATO_FASTENER_OTHER;
            }
        }

        /// <summary>
        /// Hook for a derived load calculation; the base returns 0.
        /// </summary>
        protected virtual double ansiTpi(DaltatoHgrIn6 input, Size size, double inLoad, double netLoad, double effH)
        {
            return 0;
        }

        /// <summary>
        /// Spruce-pine-fir material set, for derived classes that treat those species differently.
        /// </summary>
        protected bool IsSPF(SSTHGR_MATL wd)
        {
            switch (wd)
            {
                case SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_TRUSS_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_GLULAM_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_LVL_SPF:
                case SSTHGR_MATL.SSTHGR_MATL_TLSF:
                case SSTHGR_MATL.SSTHGR_MATL_FTSPF:
                case SSTHGR_MATL.SSTHGR_MATL_IJOIST_SPF_1500:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Scales a capacity and its maximum for one angle. A negative adj picks a formula of the
        /// angle a: -1 gives (90-a)/90, -2 (90-a)/135, -3 (90-a)/140, -4 (90-a)/115, -5 1-sin a.
        /// Nothing changes unless the angle exceeds adjMin; then both values are multiplied and
        /// capped at a nonzero adjMax. Example: net 2000, adj -1, angle 30 gives 1333, and an
        /// adjMax of 1200 lowers it to 1200.
        /// </summary>
        protected void getAdjust(ref double net, ref double max, double angle, double adj, int adjMax, int adjMin)
        {
            // equation
            if (Adjust.IsEqual(adj, -1))
            {
                adj = (90.0 - angle) / 90.0;
            }
            if (Adjust.IsEqual(adj, -2))
            {
                adj = (90.0 - angle) / 135.0;
            }
            if (Adjust.IsEqual(adj, -3))
            {
                adj = (90.0 - angle) / 140.0;
            }
            if (Adjust.IsEqual(adj, -4))
            {
                adj = (90.0 - angle) / 115.0;
            }
            if (Adjust.IsEqual(adj, -5))
            {
                adj = 1 - Math.Sin(angle * Math.PI / 180);
            }

            // adjust is applicable when angle exceeds the range
            if (angle > adjMin)
            {
                net *= adj;
                max *= adj;

                if (adjMax != 0 && net > adjMax)
                {
                    net = adjMax;
                }
                if (adjMax != 0 && max > adjMax)
                {
                    max = adjMax;
                }
            }
        }

        /// <summary>
        /// Zero skew passes only when sk.min is 0. A nonzero skew fails when both limits are 0, and
        /// otherwise must respect each limit that is nonzero. Example: min 0, max 45 accepts 0 and
        /// 30 but not 50; min 15, max 45 rejects 0.
        /// </summary>
        private bool getSkewRange(double sk, Models.Adjust adjust)
        {
            if (sk != 0.0)
            {
                if (adjust.sk.min == 0 && adjust.sk.max == 0)
                {
                    return false;
                }

                if (adjust.sk.min != 0 && sk < adjust.sk.min)
                {
                    return false;
                }

                if (adjust.sk.max != 0 && sk > adjust.sk.max)
                {
                    return false;
                }
                return true;
            }

            if (adjust.sk.min == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A nonzero slope must lie in the closed range of sld.min to sld.max for either slope
        /// direction, and a zero slope passes only when sld.min is 0.
        /// </summary>
        private bool getSlopeRange(double sl, Models.Adjust adjust)
        {
            if (sl != 0.0)
            {
                if (sl >= adjust.sld.min && sl <= adjust.sld.max)
                {
                    return true;
                }
            }
            else if (adjust.sld.min == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Derates the joist's capacity for each angle condition separately and keeps the worst.
        /// Six candidate pairs start at the given values: slope with skew, slope alone, skew alone,
        /// top-flange open or closed, top-flange offset and top-flange slope, the last three only
        /// for top-flange models. sstmin then takes the smallest candidate and its paired maximum,
        /// separately for load and uplift.
        /// </summary>
        protected void AdjustLoad(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Models.Adjust adjust, ref double netLoad, ref double maxLoad, ref double netUplift, ref double maxUplift)
        {
            double s1 = netLoad, s2 = netLoad, s3 = netLoad, s4 = netLoad, s5 = netLoad, s6 = netLoad;
            double s1max = maxLoad, s2max = maxLoad, s3max = maxLoad, s4max = maxLoad, s5max = maxLoad, s6max = maxLoad;

            double t1 = netUplift, t2 = netUplift, t3 = netUplift, t4 = netUplift, t5 = netUplift, t6 = netUplift;
            double t1max = maxUplift, t2max = maxUplift, t3max = maxUplift, t4max = maxUplift, t5max = maxUplift, t6max = maxUplift;

            // Only one joist-angle branch runs: both angles use the combined tables evaluated at a
            // fixed 90, otherwise slope alone or skew alone with the actual angle.
            if (joist.angle.slope != 0 && joist.angle.skew != 0)
            {
                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN)
                {
                    getAdjust(ref s1, ref s1max, 90.0, adjust.sldSk.dnAdj, adjust.sldSk.dnMax, adjust.sldSk.dnMin);
                    getAdjust(ref t1, ref t1max, 90.0, adjust.sldSk.upAdj, adjust.sldSk.upMax, adjust.sldSk.upMin);
                }
                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP)
                {
                    getAdjust(ref s1, ref s1max, 90.0, adjust.sluSk.dnAdj, adjust.sluSk.dnMax, adjust.sluSk.dnMin);
                    getAdjust(ref t1, ref t1max, 90.0, adjust.sluSk.upAdj, adjust.sluSk.upMax, adjust.sluSk.upMin);
                }
            }
            else if (joist.angle.slope != 0)
            {
                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN)
                {
                    getAdjust(ref s2, ref s2max, joist.angle.slope, adjust.sld.dnAdj, adjust.sld.dnMax, adjust.sld.dnMin);
                    getAdjust(ref t2, ref t2max, joist.angle.slope, adjust.sld.upAdj, adjust.sld.upMax, adjust.sld.upMin);
                }
                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP)
                {
                    getAdjust(ref s2, ref s2max, joist.angle.slope, adjust.slu.dnAdj, adjust.slu.dnMax, adjust.slu.dnMin);
                    getAdjust(ref t2, ref t2max, joist.angle.slope, adjust.slu.upAdj, adjust.slu.upMax, adjust.slu.upMin);
                }
            }
            else if (joist.angle.skew != 0)
            {
                getAdjust(ref s3, ref s3max, joist.angle.skew, adjust.sk.dnAdj, adjust.sk.dnMax, adjust.sk.dnMin);
                getAdjust(ref t3, ref t3max, joist.angle.skew, adjust.sk.upAdj, adjust.sk.upMax, adjust.sk.upMin);
            }

            if (input.tfocType == SSTHGR_TFOC.SSTHGR_TFOC_CLOSED && hanger.Model.Topflange != 0)
            {
                getAdjust(ref s4, ref s4max, input.tfoc, adjust.tfc.dnAdj, adjust.tfc.dnMax, adjust.tfc.dnMin);
                getAdjust(ref t4, ref t4max, input.tfoc, adjust.tfc.upAdj, adjust.tfc.upMax, adjust.tfc.upMin);
            }
            else if (input.tfocType == SSTHGR_TFOC.SSTHGR_TFOC_OPEN && hanger.Model.Topflange != 0)
            {
                getAdjust(ref s4, ref s4max, input.tfoc, adjust.tfo.dnAdj, adjust.tfo.dnMax, adjust.tfo.dnMin);
                getAdjust(ref t4, ref t4max, input.tfoc, adjust.tfo.upAdj, adjust.tfo.upMax, adjust.tfo.upMin);
            }

            if (input.tfosType == SSTHGR_TFOS.SSTHGR_TFOS_LEFT || input.tfosType == SSTHGR_TFOS.SSTHGR_TFOS_RIGHT)
            {
                if (hanger.Model.Topflange != 0)
                {
                    // The offset has no angle of its own, so 1.0 is passed and the adjustment
                    // applies only when the table minimum is below 1.
                    getAdjust(ref s5, ref s5max, 1.0, adjust.tfos.dnAdj, adjust.tfos.dnMax, adjust.tfos.dnMin);
                    getAdjust(ref t5, ref t5max, 1.0, adjust.tfos.upAdj, adjust.tfos.upMax, adjust.tfos.upMin);
                }
            }

            if (input.tfsl != 0 && hanger.Model.Topflange != 0)
            {
                getAdjust(ref s6, ref s6max, input.tfsl, adjust.tfsl.dnAdj, adjust.tfsl.dnMax, adjust.tfsl.dnMin);
                getAdjust(ref t6, ref t6max, input.tfsl, adjust.tfsl.upAdj, adjust.tfsl.upMax, adjust.tfsl.upMin);
            }

            // Example: load candidates 2000, 1600, 2000, 1800, 2000 and 2000 give 1600, with the
            // maximum computed alongside that 1600.
            sstmin(ref netLoad, ref maxLoad, s1, s1max, s2, s2max, s3, s3max, s4, s4max, s5, s5max, s6, s6max);
            sstmin(ref netUplift, ref maxUplift, t1, t1max, t2, t2max, t3, t3max, t4, t4max, t5, t5max, t6, t6max);
        }

        /// <summary>
        /// Returns the smallest of six x values together with the y of the same pair; on ties the
        /// earlier pair is kept.
        /// </summary>
        private void sstmin(ref double x, ref double y, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double x5, double y5, double x6, double y6)
        {
            x = x1;
            y = y1;
            if (x2 < x)
            {
                x = x2;
                y = y2;
            }
            if (x3 < x)
            {
                x = x3;
                y = y3;
            }
            if (x4 < x)
            {
                x = x4;
                y = y4;
            }
            if (x5 < x)
            {
                x = x5;
                y = y5;
            }
            if (x6 < x)
            {
                x = x6;
                y = y6;
            }
        }

        /// <summary>
        /// Illegal combination rule for the B, HB, LBV and BA series only. With no slope and no
        /// skew, or no top-flange slope, it allows everything. A left top-flange slope allows left
        /// skew with down slope, right skew alone and right skew with up slope; a right top-flange
        /// slope mirrors that, and every other combination returns true, meaning illegal. Example:
        /// top-flange slope left, skew left, slope up is illegal.
        /// </summary>
        private bool bHbLbv(DaltatoHgrIn6 input, Serie serie, DaltatoHgrJoistIn joist)
        {
            if (serie.Name == "B" || serie.Name == "HB" || serie.Name == "LBV" || serie.Name == "BA")
            {
                string sksd = "";
                if (joist.angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_LEFT)
                {
                    sksd = "L";
                }
                if (joist.angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_RIGHT)
                {
                    sksd = "R";
                }

                string sldd = "";
                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN)
                {
                    sldd = "D";
                }
                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP)
                {
                    sldd = "U";
                }

                string tfsl = "";
                if (input.tfslType == SSTHGR_TFSL.SSTHGR_TFSL_LEFT)
                {
                    tfsl = "L";
                }
                if (input.tfslType == SSTHGR_TFSL.SSTHGR_TFSL_RIGHT)
                {
                    tfsl = "R";
                }

                if (joist.angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_NONE && joist.angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_NONE)
                {
                    return false;
                }

                if (tfsl == "L")
                {
                    if (sksd == "L" && sldd == "D")
                    {
                        return false;
                    }

                    if (sksd == "R" && sldd == "")
                    {
                        return false;
                    }

                    if (sksd == "R" && sldd == "U")
                    {
                        return false;
                    }

                    return true;
                }

                if (tfsl == "R")
                {
                    if (sksd == "L" && sldd == "")
                    {
                        return false;
                    }

                    if (sksd == "L" && sldd == "U")
                    {
                        return false;
                    }

                    if (sksd == "R" && sldd == "D")
                    {
                        return false;
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adjusts a joist nail quantity by name prefix: LSSR minus 2, LSU minus 4, LRU minus 1,
        /// THAS minus 1 when narrower than 3000 and minus 2 otherwise.
        /// </summary>
        protected int jNailFix(Hanger hanger, int qty)
        {
            if (hanger.Name.StartsWith("LSSR"))
            {
                return qty - 2;
            }

            if (hanger.Name.StartsWith("LSU"))
            {
                return qty - 4;
            }

            if (hanger.Name.StartsWith("LRU"))
            {
                return qty - 1;
            }

            if (hanger.Name.StartsWith("THAS"))
            {
                if (hanger.Width() < 3000)
                {
                    return qty - 1;
                }

                return qty - 2;
            }

            return qty;
        }

        /// <summary>
        /// Hook returning a bearing value per material; the base gives 0.
        /// </summary>
        protected virtual double getBrgFix(SSTHGR_MATL n)
        {
            return 0;
        }

        /// <summary>
        /// Hook returning the load-row flag mask for a joist material; the base 0 makes
        /// CompatibleJoistCatalog reject every row.
        /// </summary>
        protected virtual int getFlagType(SSTHGR_MATL type)
        {
            return 0;
        }

        // REVIEW: Need?
        private bool du(string s)
        {
            // DU and DHU names, which CompatibleJoistHeight treats like top-flange models and
            // exempts from the face-mount height rule.
            if (s.StartsWith("DU"))
            {
                return true;
            }
            if (s.StartsWith("DHU"))
            {
                return true;
            }
            return false;
        }

        // REVIEW: Need?
        private bool gu(string s)
        {
            // HGU names except HGUS and HGUQ, plus HHGU, LGU and MGU; these are exempt from the
            // rule that a face-mount joist may not exceed the header by more than 250.
            if (s.StartsWith("HGU") && !s.StartsWith("HGUS") && !s.StartsWith("HGUQ"))
            {
                return true;
            }
            if (s.StartsWith("HHGU"))
            {
                return true;
            }
            if (s.StartsWith("LGU"))
            {
                return true;
            }
            if (s.StartsWith("MGU"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Left and right hips must carry load, and uplift, within 10% of each other by range2,
        /// each test running only when the corresponding total is nonzero. Example: left 1000 and
        /// right 950 pass, 1000 and 850 fail.
        /// </summary>
        protected WhyNotReason CompatibleLoadDistributionLeftRight(DaltatoHgrIn6 input)
        {
            if (inLoad != 0 && (range2(input.joist[jl].loads.load, input.joist[jr].loads.load, 0.9) != 0))
            {
                return WhyNotReason.WM_TrussLoadDistributionLeftRightLoadInsufficient;
            }

            if (inUplift != 0 && (range2(input.joist[jl].loads.uplift, input.joist[jr].loads.uplift, 0.9) != 0))
            {
                return WhyNotReason.WM_TrussLoadDistributionLeftRightUpliftInsufficient;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// The center joist must carry 0.25 ± use of the total and the given side 0.75 ± use, for
        /// load and, separately, uplift, each only when its total is nonzero. Example with use 0.2:
        /// a center share of 0.3 and a side share of 0.7 both pass.
        /// </summary>
        protected WhyNotReason CompatibleLoadDistributionCenterSide(DaltatoHgrIn6 input, int side, double use)
        {
            // REVIEW: use > .1 was transformed here so clamped already.
            if (inLoad != 0 && (range(input.joist[jc].loads.load / inLoad, 0.25 - use, 0.25 + use) != 0))
            {
                return WhyNotReason.WM_TrussLoadDistributionCenterSideCenterLoadInsufficient;
            }

            if (inLoad != 0 && (range(input.joist[side].loads.load / inLoad, 0.75 - use, 0.75 + use) != 0))
            {
                return WhyNotReason.WM_TrussLoadDistributionCenterSideSideLoadInsufficient;
            }

            if (inUplift != 0 && (range(input.joist[jc].loads.uplift / inUplift, 0.25 - use, 0.25 + use) != 0))
            {
                return WhyNotReason.WM_TrussLoadDistributionCenterSideCenterUpliftInsufficient;
            }

            if (inUplift != 0 && (range(input.joist[side].loads.uplift / inUplift, 0.75 - use, 0.75 + use) != 0))
            {
                return WhyNotReason.WM_TrussLoadDistributionCenterSideSideUpliftInsufficient;
            }

            return WhyNotReason.WN_Compatible;
        }

        /// <summary>
        /// Fills the output for a catalog match: model identity and name, web stiffener note,
        /// sizes, angle and top-flange specs, nail data and the ici value. The specs go through
        /// dimfmt, which may mark the model as a custom X version and change modelID and ici.
        /// </summary>
        protected virtual void PrepareOutput(DaltatoHgrIn6 input, int jj, Serie serie, Hanger hanger, Models.Load load, DaltatoHgrOut6 output)
        {
            Size js = input.joist[jj].size;
            Models.Adjust adjust = hanger.Model.Adjust;

            //
            // Prepare primary output now.
            //
            output.modelID = hanger.ID;
            output.model = hanger.Name;
            // The model name is cut at the first '&' when one appears after the first character,
            // so "AB&C" becomes "AB".
            int s = output.model.IndexOf('&');
            if (s > 0)
                output.model = output.model.Remove(s);
            
            // Web stiffener need is computed before the ici adjustments at the end, which read
            // this note bit.
            if (WebStiffenerNeeded(input, input.joist[jj], hanger, load))
            {
                output.note |= SSTHGR_NOTES.SSTHGR_NOTE_WSR;
            }
            output.fastenersProvided = output.model.Contains("-SDS");
            output.ici = load.ici;
            output.msrp = hanger.MSRP;

            // I-joist headers ask for back blocking when the joist load is 0 or above 250.
            if (ij(input.header.type))
            {
                if (input.joist[jj].loads.load == 0 || input.joist[jj].loads.load > 250)
                {
                    output.backBlock = SSTHGR_BACKBLOCK.SSTHGR_BACKBLOCK_YES;
                }
            }

            // Model flag bit 64 sizes the width from the joist: (ply × nominal width + 125) /
            // 1000, so 2 plies of 1750 give 3.625 and the spec "W=3.625".
            if ((hanger.Model.Flag & 64) != 0) // Adjustable width.
            {
                output.wSize = ((input.joist[jj].ply * js.ndsw) + 125.0) / 1000.0;
                dimfmt(hanger, output, "W=", (output.wSize), 0, 3);
            }
            else
            {
                output.wSize = hanger.Width() / 1000.0;
            }

            // Model flag bit 1 takes the height from the joist size's minimum, in inches, with an
            // "H=" spec.
            if ((hanger.Model.Flag & 1) != 0) // Variable height.
            {
                // REVIEW: Mixing of 1/1000's and inch.  Bug?
                output.hSize = js.hMin / 1000.0;
                dimfmt(hanger, output, "H=", (js.hMin / 1000.0), 0, 3);
            }
            else
            {
                output.hSize = hanger.Height() / 1000.0;
            }

            //
            // Prepare secondary output now.
            //
            if (input.joist[jj].angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_LEFT && input.joist[jj].angle.skew > adjust.sk.dnMin)
            {
                // Angle specs are written only beyond the table's dnMin, model flag bit 2
                // suppresses the skew specs and bit 4 the slope specs, and each spec without '='
                // marks the output as a custom X model.
                dimfmt(hanger, output, "SKL", input.joist[jj].angle.skew, hanger.Model.Flag & 2);
            }

            if (input.joist[jj].angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_RIGHT && input.joist[jj].angle.skew > adjust.sk.dnMin)
            {
                dimfmt(hanger, output, "SKR", input.joist[jj].angle.skew, hanger.Model.Flag & 2);
            }

            if (input.joist[jj].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN && input.joist[jj].angle.slope > adjust.sld.dnMin)
            {
                dimfmt(hanger, output, "SLD", input.joist[jj].angle.slope, hanger.Model.Flag & 4);
            }

            if (input.joist[jj].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP && input.joist[jj].angle.slope > adjust.sld.dnMin)
            {
                dimfmt(hanger, output, "SLU", input.joist[jj].angle.slope, hanger.Model.Flag & 4);
            }

            // Top-flange specs apply only to models with a top flange; the offset specs carry no
            // value, so dimfmt writes just the label.
            if (input.tfocType == SSTHGR_TFOC.SSTHGR_TFOC_OPEN && hanger.Model.Topflange != 0)
            {
                dimfmt(hanger, output, "TFO", input.tfoc, 0);
            }

            if (input.tfocType == SSTHGR_TFOC.SSTHGR_TFOC_CLOSED && hanger.Model.Topflange != 0)
            {
                dimfmt(hanger, output, "TFC", input.tfoc, 0);
            }

            if (input.tfslType == SSTHGR_TFSL.SSTHGR_TFSL_LEFT && hanger.Model.Topflange != 0)
            {
                dimfmt(hanger, output, "TFDL", input.tfsl, 0);
            }

            if (input.tfslType == SSTHGR_TFSL.SSTHGR_TFSL_RIGHT && hanger.Model.Topflange != 0)
            {
                dimfmt(hanger, output, "TFDR", input.tfsl, 0);
            }

            if (input.tfosType == SSTHGR_TFOS.SSTHGR_TFOS_LEFT && hanger.Model.Topflange != 0)
            {
                dimfmt(hanger, output, "OSL", 0, 0);
            }

            if (input.tfosType == SSTHGR_TFOS.SSTHGR_TFOS_RIGHT && hanger.Model.Topflange != 0)
            {
                dimfmt(hanger, output, "OSR", 0, 0);
            }

            // Floor truss & face mount skew & slope descriptions are B series only versions 
            // that really only have skew or slope, not both.  In other words, no HGU, MGU, 
            // HU, WMU and U for the floor truss series. Otherwise, the code matches 
            // the model dim() above, but a little differently.
            if (ft(input.joist[jj].type))
            {
                // Floor-truss joists on ftSk class 2 models get a "TYPE:B" spec when the skew
                // exceeds sk.min, and when sloped also the slope exceeds the matching combined
                // table minimum; dimfmt2 only appends the spec and leaves the model name
                // unchanged.
                if (ftSk(hanger.Name) == 2 && input.joist[jj].angle.skew != 0d)
                {
                    if (input.joist[jj].angle.slope != 0d)
                    {
                        if (input.joist[jj].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN
                            && input.joist[jj].angle.skew > adjust.sk.min
                            && input.joist[jj].angle.slope > adjust.sldSk.min)
                        {
                            dimfmt2(ref output.model, ref output.spec, "TYPE:B");
                        }

                        if (input.joist[jj].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP
                            && input.joist[jj].angle.skew > adjust.sk.min
                            && input.joist[jj].angle.slope > adjust.sluSk.min)
                        {
                            dimfmt2(ref output.model, ref output.spec, "TYPE:B");
                        }
                    }
                    // skew only
                    else if (input.joist[jj].angle.skew > adjust.sk.min)
                    {
                        dimfmt2(ref output.model, ref output.spec, "TYPE:B");
                    }
                }
            }

            // Sizes are stored in inches from the model's thousandths, and only the first header
            // nail slot is used on this path.
            output.bSize = hanger.Model.b / 1000.0;
            output.tfSize = hanger.Model.Topflange / 1000.0;
            output.tfNailQty = load.tfNailQty;
            output.tfNailType = load.tfNailType;
            output.hNailQty[0] = load.hNailQty;
            output.hNailType[0] = load.hNailType;
            output.jNailQty = load.jNailQty;
            output.jNailType = load.jNailType;

            // A nonzero ici gains 10 for models without a top flange and 200 when a web stiffener
            // is noted; a zero ici stays 0.
            if (output.ici != 0)
            {
                if (output.tfSize == 0)
                {
                    output.ici += 10;
                }

                if ((output.note & SSTHGR_NOTES.SSTHGR_NOTE_WSR) != 0)
                {
                    output.ici += 200;
                }
            }
        }

        /// <summary>
        /// Fills the output for a truss match: identity, catalog file, height, width, per-position
        /// angle specs, ici, bottom-chord nails and summed joist nails.
        /// </summary>
        private void PrepareOutput(DaltatoHgrIn6 input, Hanger hanger, TrussLoad truss, DaltatoHgrOut6 output)
        {
            output.modelID = hanger.ID;
            output.model = hanger.Name;
            output.catalog = hanger.Catalog;
            // ".pdf" is appended to a catalog name unless it is empty or contains "See Website".
            if (output.catalog != "" && !output.catalog.Contains("See Website"))
            {
                output.catalog += ".pdf";
            }
            output.hSize = hanger.Height() / 1000.0;

            // Row flag bit 1 takes the height from the header, in inches, with an "H=" spec.
            if ((truss.flag & 1) != 0)
            {
                output.hSize = input.header.height;
                dimfmt(hanger, output, "H=", input.header.height, 0, 3);
            }

            int jackWidth = 0, jackPly = 0;
            if (jc >= 0)
            {
                Size jk = input.joist[jc].size;
                if ((truss.flag & 16) != 0)
                {
                    jackWidth = jk.ndsw;
                    jackPly = input.joist[jc].ply;
                }
            }
            if (jackWidth != 0 && jackPly != 0)
            {
                // Jack width spec for rows with flag bit 16: nominal width × ply / 1000 plus
                // 0.15625 per ply, rounded down to a sixteenth. Example: 1500 with 2 plies gives
                // 3.3125 and "W1=3.3125".
                double dim = jackWidth * jackPly / 1000.0 + 0.15625 * jackPly;
                dim = (0.0625 * (int)(dim / 0.0625));
                dimfmt(hanger, output, "W1=", dim, 0, 3);
            }
            // Do we care jack and hip beveled trusses?
            else if (truss.jackWidth != 0 && truss.hipWidth == 0)
            {
                // wSize is set only when exactly one of the jack and hip widths is nonzero and no
                // W1 spec was written; otherwise it keeps its default.
                output.wSize = truss.jackWidth / 1000.0;
            }
            else if (truss.jackWidth == 0 && truss.hipWidth != 0)
            {
                output.wSize = truss.hipWidth / 1000.0;
            }

            if (jl >= 0)
            {
                // Row flag bit 2 suppresses the hip skew specs and bit 4 the jack slope specs; the
                // hip slope specs are always written and therefore mark the output as a custom X
                // model.
                dimfmt(hanger, output, "SKL", input.joist[jl].angle.skew, (truss.flag & 2));
            }
            if (jr >= 0)
            {
                dimfmt(hanger, output, "SKR", input.joist[jr].angle.skew, (truss.flag & 2));
            }

            if (jc >= 0 && input.joist[jc].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN)
            {
                dimfmt(hanger, output, "SLD", input.joist[jc].angle.slope, (truss.flag & 4));
            }
            // Do we care jack and hip with down and up slopes?
            if (jl >= 0 && input.joist[jl].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN)
            {
                dimfmt(hanger, output, "SLDL", input.joist[jl].angle.slope, 0);
            }
            if (jr >= 0 && input.joist[jr].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_DOWN)
            {
                dimfmt(hanger, output, "SLDR", input.joist[jr].angle.slope, 0);
            }

            if (jc >= 0 && input.joist[jc].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP)
            {
                dimfmt(hanger, output, "SLU", input.joist[jc].angle.slope, (truss.flag & 4));
            }
            if (jl >= 0 && input.joist[jl].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP)
            {
                dimfmt(hanger, output, "SLUL", input.joist[jl].angle.slope, 0);
            }
            if (jr >= 0 && input.joist[jr].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_UP)
            {
                dimfmt(hanger, output, "SLUR", input.joist[jr].angle.slope, 0);
            }

            output.bSize = hanger.Truss.b / 1000.0;
            output.ici = truss.ici;
            output.msrp = 2000000;  // The floor truss series doesn't have MSRP due to pictures.
            output.fastenersProvided = hanger.Name.Contains("-SDS");

            // Bottom-chord nails fill the header nail slots from 0, skipping an empty first entry,
            // so a row with only a second entry puts it in slot 0.
            int j = 0, n = 0;
            for (; j < 2; j++)
            {
                if (truss.bcNailQty[j] != 0 || truss.bcNailType[j] != 0)
                {
                    output.hNailQty[n] = truss.bcNailQty[j];
                    output.hNailType[n] = truss.bcNailType[j];
                    n++;
                }
            }
            // Joist nail quantities add up over the occupied positions, while the type is
            // overwritten, so the right hip's type wins over the left hip's and the jack's.
            // Example: jack 4 and two hips of 6 give 16.
            if (jc >= 0)
            {
                output.jNailQty += truss.jackNailQty;
                output.jNailType = truss.jackNailType;
            }
            if (jl >= 0)
            {
                output.jNailQty += truss.hipNailQty;
                output.jNailType = truss.hipNailType;
            }
            if (jr >= 0)
            {
                output.jNailQty += truss.hipNailQty;
                output.jNailType = truss.hipNailType;
            }
        }

        /// <summary>
        /// Replaces any earlier notes with the series notes followed by the hanger notes.
        /// </summary>
        private void AddNotes(DaltatoHgrOut6 output, Serie serie, Hanger hanger)
        {
            output.notes = new List<string>();
            output.notes.AddRange(serie.Notes.Select(x => x.Text));
            output.notes.AddRange(hanger.Notes.Select(x => x.Text));
        }

        /// <summary>
        /// Appends a spec such as "SKL45" to output.spec, separated by spaces, unless nox is
        /// nonzero. Labels without '=' also mark the output as custom: the model gets an X, either
        /// before "-SDS" or at the end, and modelID switches to the custom ID, except that HHSUQ
        /// names keep their text. A name that already ends in X or contains "X-SDS" is left as it
        /// is.
        /// </summary>
        protected void dimfmt(Hanger hanger, DaltatoHgrOut6 output, string dim, double val, int nox, int dec = 0)
        {
            if (nox != 0)
            {
                return;
            }

            string a = dim;
            if (val != 0.0)
            {
                // With no decimals the value is truncated, so a 45.7° skew gives "SKL45"; a zero
                // value writes only the label, as in "OSL".
                if (dec == 0)
                {
                    a += string.Format(CultureInfo.InvariantCulture, "{0:D}", (int)val);
                }
                else
                {
                    // Builds a format such as "{0:F3}", then trims trailing zeros and the dot, so
                    // 3.500 becomes "3.5" and 3.000 becomes "3".
                    string f = string.Format("{0}{1:D}{2}", "{0:F", dec, "}");
                    a += string.Format(CultureInfo.InvariantCulture, f, val);
                    a = a.TrimEnd('0');
                    a = a.TrimEnd('.');
                }
            }

            if (dim.Contains('=') == false && output.model.Count() > 0 && output.model.Last() != 'X' && !output.model.Contains("X-SDS"))
            {
                output.modelID = hanger.IDCustom;         // get the custom version of the hanger
                // Only a positive ici gains the custom surcharge, so a 0 ici stays 0.
                if (output.ici > 0)
                {
                    output.ici += 2500;           // addt'l 0.25ms for custom hanger
                }

                if (!output.model.StartsWith("HHSUQ"))
                {
                    if (output.model.Contains("-SDS"))
                    {
                        output.model = output.model.Replace("-SDS", "X-SDS");
                    }
                    else if (output.model.Last() != 'X')
                    {
                        output.model += "X";
                    }
                }
            }

            if (output.spec.Count() > 0)
            {
                output.spec += " ";
            }
            output.spec += a;
        }

        /// <summary>
        /// Appends a label to spec with a space separator; model is taken by reference but not
        /// changed.
        /// </summary>
        protected void dimfmt2(ref string model, ref string spec, string dim)
        {
            if (spec.Count() > 0)
            {
                spec += " ";
            }
            spec += dim;
        }

        /// <summary>
        /// True when any entry already in the list equals output field by field.
        /// </summary>
        private static bool dup(DaltatoHgrOut6 output, List<DaltatoHgrOut6> list)
        {
            foreach (var h in list)
            {
                if (dup(h, output))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool dup(DaltatoHgrOut6 existing, DaltatoHgrOut6 output)
        {
            // Don't dup the same model.
            // The lists we compare here have the same input, so everything else
            // being possibly the same, we keep the models different.
            // This will also allow us to make a query for a specific model that is not a default
            if (existing.model != output.model)
                return false;

            if (existing.catalog != output.catalog)
                return false;

            // Sizes and every later field are compared exactly, doubles included, so any
            // difference keeps both entries.
            if (existing.wSize != output.wSize) return false;
            if (existing.hSize != output.hSize) return false;
            if (existing.bSize != output.bSize) return false;
            if (existing.tfSize != output.tfSize) return false;

            if (existing.note != output.note)
                return false;

            if (existing.GetHeaderNailType() != output.GetHeaderNailType())
                return false;
            if (existing.GetHeaderNailQty() != output.GetHeaderNailQty())
                return false;

            if (existing.jNailType != output.jNailType)
                return false;
            if (existing.jNailQty != output.jNailQty)
                return false;

            if (existing.tfNailType != output.tfNailType)
                return false;
            if (existing.tfNailQty != output.tfNailQty)
                return false;

            if (existing.load != output.load) return false;
            if (existing.uplift != output.uplift) return false;
            if (existing.ici != output.ici) return false;

            // If the specifications are different, we should show both!
            if (existing.spec != output.spec) return false;

            if (existing.backBlock != output.backBlock) return false;

            return true;
        }

        /// <summary>
        /// Web stiffener rule for I-joists only: two-ply DF_1125 and DF_1250 joists and rows with
        /// load flag bit 16 always need one, the listed name prefixes defer to wsr2, and all other
        /// hangers need none.
        /// </summary>
        protected bool wsr(SSTHGR_MATL joistType, int joistHeight, Models.Load load, Hanger hanger, int joistPly)
        {
            if (!ij(joistType))
            {
                return false;
            }

            // Double web stiffener, ok
            if (joistType == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1125 && joistPly == 2)
            {
                return true;
            }

            if (joistType == SSTHGR_MATL.SSTHGR_MATL_IJOIST_DF_1250 && joistPly == 2)
            {
                return true;
            }

            if ((load.flag & 16) != 0)
            {
                return true;
            }

            if (hanger.Name.StartsWith("LF"))
            {
                return wsr2(hanger, joistHeight, joistType);
            }

            if (hanger.Name.StartsWith("IUS"))
            {
                return wsr2(hanger, joistHeight, joistType);
            }

            if (hanger.Name.StartsWith("IUT"))
            {
                return wsr2(hanger, joistHeight, joistType);
            }

            if (hanger.Name.StartsWith("MIU"))
            {
                return wsr2(hanger, joistHeight, joistType);
            }

            if (hanger.Name.StartsWith("SUL"))
            {
                return wsr2(hanger, joistHeight, joistType);
            }

            if (hanger.Name.StartsWith("SUR"))
            {
                return wsr2(hanger, joistHeight, joistType);
            }

            if (hanger.Name.StartsWith("HSUL"))
            {
                return wsr2(hanger, joistHeight, joistType);
            }

            if (hanger.Name.StartsWith("HSUR"))
            {
                return wsr2(hanger, joistHeight, joistType);
            }

            return false;
        }

        /// <summary>
        /// Height- and type-specific stiffener rule for derived classes; the base says one is
        /// needed.
        /// </summary>
        protected virtual bool wsr2(Hanger hanger, int joistHeight, SSTHGR_MATL joistType)
        {
            return true;
        }

        /// <summary>
        /// Second web stiffener rule: an I-joist at least 3500 wide carrying more than 1425, in a
        /// model whose stirrup gage is 14 or more.
        /// </summary>
        protected bool wsr3(DaltatoHgrJoistIn joist, Hanger hanger)
        {
            if (!ij(joist.type))
            {
                return false;
            }

            if (joist.size.ndsw < 3500)
            {
                return false;
            }

            if (joist.loads.load <= 1425)
            {
                return false;
            }

            if (hanger.Model.Stirrup.getGage() < 14)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A web stiffener is needed when either wsr or wsr3 says so; the result sets the output
        /// note and blocks SD_I50j rows.
        /// </summary>
        protected bool WebStiffenerNeeded(DaltatoHgrIn6 input, DaltatoHgrJoistIn joist, Hanger hanger, Models.Load load)
        {
            return wsr(joist.type, joist.height1000, load, hanger, joist.ply)
                || wsr3(joist, hanger);
        }

        /// <summary>
        /// Hook to adjust ici values on the unsorted list; the base does nothing.
        /// </summary>
        protected virtual void fixIci(List<DaltatoHgrOut6> outputs)
        {
        }

        /// <summary>
        /// Hook run after sorting; the base does nothing.
        /// </summary>
        protected virtual void fixIci2(List<DaltatoHgrOut6> outputs)
        {
        }

        /// <summary>
        /// Replaces the list with an ordered copy, breaking ties by model name; an unlisted sort
        /// code leaves the list and its order as they are.
        /// </summary>
        private void Sort(SSTHGR_SORT sort, ref List<DaltatoHgrOut6> outputs)
        {
            switch (sort)
            {
                case SSTHGR_SORT.SSTHGR_SORT_MODEL:
                    outputs = outputs.OrderBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_WSIZE:
                    outputs = outputs.OrderBy(x => x.wSize).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_HSIZE:
                    outputs = outputs.OrderBy(x => x.hSize).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_BSIZE:
                    outputs = outputs.OrderBy(x => x.bSize).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_TFSIZE:
                    outputs = outputs.OrderBy(x => x.tfSize).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_HNAIL:
                    outputs = outputs.OrderBy(x => x.GetHeaderNailQty()).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_TFNAIL:
                    outputs = outputs.OrderBy(x => x.tfNailQty).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_JNAIL:
                    outputs = outputs.OrderBy(x => x.jNailQty).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_UPLIFT:
                    outputs = outputs.OrderBy(x => x.uplift).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_LOAD:
                    outputs = outputs.OrderBy(x => x.load).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_ICI:
                    outputs = outputs.OrderBy(x => x.ici).ThenBy(x => x.model).ToList();
                    break;
                case SSTHGR_SORT.SSTHGR_SORT_MSRP:
                    outputs = outputs.OrderBy(x => x.msrp).ThenBy(x => x.model).ToList();
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// For every material in the enum, gives either a "see" reference to the type it maps to or
        /// a summary of the catalog sizes whose flag shares a bit with memberFlag. Flag bit 2
        /// selects the header mapping hFix and any other flag the joist mapping jFix.
        /// </summary>
        public Dictionary<SSTHGR_MATL, string> GetHangerMemberSizesMap(DALTATO_BUILDING_CODE buildingCode, int memberFlag)
        {
            var sizes = DataServer.GetSizes(buildingCode).Where(x => ((int)x.flag & memberFlag) != 0);
            Dictionary<SSTHGR_MATL, string> map = new Dictionary<SSTHGR_MATL, string>();
            foreach (SSTHGR_MATL material in Enum.GetValues(typeof(SSTHGR_MATL)))
            {
                SSTHGR_MATL m = (memberFlag & 2) != 0 ? hFix(material) : jFix(material);
                if (m != material)
                {
                    map.Add(material, "see " + m.ToString());
                }
                else
                {
                    string rsl = GetHangerMemberSizes(material, sizes);
                    map.Add(material, rsl);
                }
            }

            return map;
        }

        /// <summary>
        /// Summarises the sizes of one material as the smallest minimum and largest maximum of
        /// width and height; a material without sizes gives an empty string.
        /// </summary>
        private string GetHangerMemberSizes(SSTHGR_MATL material, IEnumerable<Models.Size> member)
        {
            var sizes = member.Where(x => x.type == material);
            if (sizes.Any())
            {
                var wMin = sizes.Min(x => x.wMin);
                var wMax = sizes.Max(x => x.wMax);
                var hMin = sizes.Min(x => x.hMin);
                var hMax = sizes.Max(x => x.hMax);
                return "wmin = " + wMin.ToString() + "; " +
                       "wmax = " + wMax.ToString() + "; " +
                       "hmin = " + hMin.ToString() + "; " +
                       "hmax = " + hMax.ToString() + "; ";
            }
            return "";
        }

        /** @brief Find out what else that is compatible there is to select, given the input.

        This function is slower than the regular calculate, as it goes through all possible combinations.

        For example, a requested hanger style that has no connector might be compatible with a slope/skew if the
        angle is changed.

        This way, the end user can click "retry same as previously, except with soand-soangle or different hanger types".

        Note that istead of only relaxing one parameter, lets relax all parameters at once for a simpler frontend. They can find out
        for themselves what works for their code etc. Also, each condition can be prioritized, so that the most important criteria are
        met first.
        */
        public DALTATOConnectorStatus FindAlternatives(DaltatoHgrIn6 input)
        {
            // Relaxes one input setting at a time in this priority order and reports the first
            // relaxation under which Calculate finds anything, or no error when none does. The
            // tests do not call Validate, so every run uses the positions, mask, minMaterial and
            // totals stored by the last Validate.
            if (TestAlternativeHangerStyle(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_STYLE);
            }

            if (TestAlternativeFastenerType(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_FASTENER);
            }

            if (TestAlternativeConcealed(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_CONCEALED);
            }

            if (TestAlternativeWebStiffeners(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_WEBSTIFFENERS);
            }

            if (TestAlternativeSeries(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_SERIES);
            }

            if (TestAlternativeTopFlangeOffset(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_TFOS);
            }

            if (TestAlternativeTopFlangeSlope(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_TFSL);
            }

            if (TestAlternativeTopFlangeOpenClose(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_TFOC);
            }

            if (TestAlternativeVerticalAlignment(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_VERT_ALIG);
            }

            if (TestAlternativeJoistSlope(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_SLOPE);
            }

            if (TestAlternativeJoistSkew(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_SKEW);
            }

            if (TestAlternativeJoistUplift(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_UPLIFT);
            }

            if (TestAlternativeJoistLoad(input))
            {
                return PrepareAlternative(DALTATOConnectorError.DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_LOAD);
            }

            return new DALTATOConnectorStatus(DALTATOConnectorError.DALTATO_ERROR_NONE, "");
        }

        /// <summary>
        /// Builds the status for an alternative from the note whose ID equals the error code, or
        /// from a generated note naming the code when none exists, with the text prefixed by "No
        /// results found".
        /// </summary>
        private DALTATOConnectorStatus PrepareAlternative(DALTATOConnectorError alternative)
        {
            string s = "No results found\n";

            Note note = DataServer.GetNotes().Find(x => x.ID == (int)alternative);
            if (note == null)
            {
                note = new Note((int)alternative, Note.Note_Type.NT_ERROR, "Unknown reason with error code: " + alternative.ToString(), alternative.ToString());
            }

            return new DALTATOConnectorStatus(alternative, s + note.Text, note.ErrorName, false);
        }

        /// <summary>
        /// Tries again with any hanger style; a request that already allows any style is not
        /// retried.
        /// </summary>
        private bool TestAlternativeHangerStyle(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.style == SSTHGR_STYLE.SSTHGR_STYLE_ANY)
            {
                return false;
            }
            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.style = SSTHGR_STYLE.SSTHGR_STYLE_ANY;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Tries again with any fastener type; already ANY means there is nothing to relax.
        /// </summary>
        private bool TestAlternativeFastenerType(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.fastenerType == SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_ANY)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.fastenerType = SSTHGR_FASTENER_TYPE.SSTHGR_FASTENER_ANY;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Tries again with either concealed or winged flanges allowed.
        /// </summary>
        private bool TestAlternativeConcealed(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.sideType == SSTHGR_CONCEALED_FLANGE.SSTHGR_CONCEALED_FLANGE_ANY)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.sideType = SSTHGR_CONCEALED_FLANGE.SSTHGR_CONCEALED_FLANGE_ANY;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Tries again with the web stiffener filter set to FREE.
        /// </summary>
        private bool TestAlternativeWebStiffeners(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.filters.webStiffeners == DaltatoHgrFilterIn.SSTHGR_WEB_STIFFENER.SSTHGR_WS_FREE)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.filters.webStiffeners = DaltatoHgrFilterIn.SSTHGR_WEB_STIFFENER.SSTHGR_WS_FREE;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Clears both the series and model filters; when both are already empty the test is
        /// skipped.
        /// </summary>
        private bool TestAlternativeSeries(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.filters.series == "" && originalinput.filters.model == "")
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.filters.series = "";
            input.filters.model = "";

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Tries again without a top-flange offset.
        /// </summary>
        private bool TestAlternativeTopFlangeOffset(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.tfosType == SSTHGR_TFOS.SSTHGR_TFOS_NONE)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.tfosType = SSTHGR_TFOS.SSTHGR_TFOS_NONE;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Tries again with no top-flange slope, clearing the angle together with its type so the
        /// pairing rule stays consistent.
        /// </summary>
        private bool TestAlternativeTopFlangeSlope(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.tfslType == SSTHGR_TFSL.SSTHGR_TFSL_NONE)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.tfslType = SSTHGR_TFSL.SSTHGR_TFSL_NONE;
            input.tfsl = 0;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Tries again with no open or closed top-flange angle, clearing angle and type together.
        /// </summary>
        private bool TestAlternativeTopFlangeOpenClose(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.tfocType == SSTHGR_TFOC.SSTHGR_TFOC_NONE)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.tfocType = SSTHGR_TFOC.SSTHGR_TFOC_NONE;
            input.tfoc = 0;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Tries again with vertical alignment off, clearing the offset as well.
        /// </summary>
        private bool TestAlternativeVerticalAlignment(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.verticalAlignement.alignmentDirection == SSTHGR_ALIGNMENT_DIRECTION.SSTHGR_ALIGNMENT_NONE)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.verticalAlignement.alignmentDirection = SSTHGR_ALIGNMENT_DIRECTION.SSTHGR_ALIGNMENT_NONE;
            input.verticalAlignement.alignmentOffset = 0;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        /// <summary>
        /// Flattens every joist slot at once; the position mask from validation is kept, since
        /// slope does not affect positions.
        /// </summary>
        private bool TestAlternativeJoistSlope(DaltatoHgrIn6 originalinput)
        {
            if ((originalinput.joist[0].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_NONE)
             && (originalinput.joist[1].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_NONE)
             && (originalinput.joist[2].angle.slopeType == SSTHGR_SLOPE.SSTHGR_SLOPE_NONE))
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            input.joist[0].angle.slopeType = SSTHGR_SLOPE.SSTHGR_SLOPE_NONE;
            input.joist[0].angle.slope = 0;
            input.joist[1].angle.slopeType = SSTHGR_SLOPE.SSTHGR_SLOPE_NONE;
            input.joist[1].angle.slope = 0;
            input.joist[2].angle.slopeType = SSTHGR_SLOPE.SSTHGR_SLOPE_NONE;
            input.joist[2].angle.slope = 0;

            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            return Calculate(input, ref outputs) != 0;
        }

        // Only searches the first joist.
        private bool TestAlternativeJoistSkew(DaltatoHgrIn6 originalinput)
        {
            // Only the first slot is tried, and only when its skew exceeds 45°, which is then
            // lowered to 45; skews above 4° but up to 45° return false without a run.
            if ((originalinput.joist[0].angle.skewType == SSTHGR_SKEW.SSTHGR_SKEW_NONE) || originalinput.joist[0].angle.skew <= 4.0)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            if (originalinput.joist[0].angle.skew > 45.0)
            {
                input.joist[0].angle.skew = 45.0;

                List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
                if (Calculate(input, ref outputs) != 0)
                {
                    return true;
                }
            }

            return false;
        }

        private bool TestAlternativeJoistUplift(DaltatoHgrIn6 originalinput)
        {
            if (originalinput.joist[0].loads.uplift == 0
             && originalinput.joist[1].loads.uplift == 0
             && originalinput.joist[2].loads.uplift == 0)
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            // Halves every slot's uplift and runs Calculate once.
            input.joist[0].loads.uplift = input.joist[0].loads.uplift / 2;
            input.joist[1].loads.uplift = input.joist[1].loads.uplift / 2;
            input.joist[2].loads.uplift = input.joist[2].loads.uplift / 2;

            // The distribution test reads the inUplift field, so it is set to the total over
            // occupied slots for this run and then restored.
            double savedUplift = inUplift;
            inUplift = input.joist.Where(x => x.type != SSTHGR_MATL.SSTHGR_MATL_NONE).Sum(x => (double)x.loads.uplift);
            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            bool found = Calculate(input, ref outputs) != 0;
            inUplift = savedUplift;
            return found;
        }

        private bool TestAlternativeJoistLoad(DaltatoHgrIn6 originalinput)
        {
            if ((originalinput.joist[0].loads.load == 0)
             && (originalinput.joist[1].loads.load == 0)
             && (originalinput.joist[2].loads.load == 0))
            {
                return false;
            }

            DaltatoHgrIn6 input = originalinput.DeepCopy();
            // Halves every slot's load and runs Calculate once.
            input.joist[0].loads.load = input.joist[0].loads.load / 2;
            input.joist[1].loads.load = input.joist[1].loads.load / 2;
            input.joist[2].loads.load = input.joist[2].loads.load / 2;

            // The distribution test reads the inLoad field, so it is set to the total over
            // occupied slots for this run and then restored.
            double savedLoad = inLoad;
            inLoad = input.joist.Where(x => x.type != SSTHGR_MATL.SSTHGR_MATL_NONE).Sum(x => (double)x.loads.load);
            List<DaltatoHgrOut6> outputs = new List<DaltatoHgrOut6>();
            bool found = Calculate(input, ref outputs) != 0;
            inLoad = savedLoad;
            return found;
        }

        // SD9 and SD 10 are for RC/LSL and wood only.  They won't work in block.
        protected void filterBlockSD9SD10(ref List<DaltatoHgrOut6> outputs)
        {
            // Only models ending in X, the custom versions marked by dimfmt, are examined, and one
            // listed header nail in any slot removes the whole entry.
            for (int q = 0; q < outputs.Count; q++)
            {
                if (outputs[q].model.EndsWith("X"))
                {
                    // nothing special about the first nail, if we get 3 of 4 nails that are SD9/SD10
                    // we should still remove the hanger since we'll end up overdriving 1 nail.
                    foreach (var nail in outputs[q].hNailType)
                    {
                        // A nail is listed when its integer value is defined in the
                        // DALTATO_NAIL_BLOCK_SD9SD10 enum.
                        if (Enum.IsDefined(typeof(DALTATO_NAIL_BLOCK_SD9SD10), (int)nail))
                        {
                            // Decrementing q after RemoveAt makes the loop revisit the index that
                            // the next entry shifted into.
                            outputs.RemoveAt(q--);
                            break;
                        }
                    }
                }
            }
        }
    }
}
