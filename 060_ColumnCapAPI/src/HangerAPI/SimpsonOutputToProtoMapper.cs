/*
 * Turns sizing output DTOs into QuadeVan proto messages. The collection overload walks every
 * result and every output in order, sends each output through the single-output overload, and
 * gathers the non-null models into one flat hanger list. The single-output overload fills
 * identity, dimensions, capacities and installation. Along the way it converts inches to meters,
 * pounds to newtons and nail enums to text through private helpers. The class is static and holds
 * only constants, so calls share no state and can be made in any order.
 */
using QuadeVan;
using ColumnCapAPI.HangerAPI.SimpsonDtos;
using GalraRen.Enums;
using System;

namespace ColumnCapAPI.HangerAPI
{
    /// <summary>
    /// Map Simpson HangerOutputDto and DaltatoHgrOut DTOs into QuadeVan proto messages.
    /// </summary>
    public static class SimpsonOutputToProtoMapper
    {
        // Conversion factors using TD_ constants
        private const double TD_INCHES2METERS = 0.0254;               // in -> m
        /// <summary>
        /// Standard gravity times the exact kilograms in one pound gives newtons per pound-force,
        /// about 4.4482216152605. Example: a 2500 lb capacity becomes 2500 * 4.4482216152605 =
        /// 11120.554 N.
        /// </summary>
        private const double TD_LBSTONEWTONS = 9.80665 * 0.45359237;  // lb -> N

        /// <summary>
        /// Map a HangerOutputDto into a HangerSolution proto message.
        /// </summary>
        public static HangerSolution ToProto(HangerOutputDto outDto)
        {
            // A null DTO yields null rather than an empty solution, so callers must check the
            // result before reading its hangers.
            if (outDto == null) return null;

            // The solution is created before ResultList is checked, so a DTO with a null or empty
            // ResultList still returns a solution, just with no hangers.
            var sol = new HangerSolution();

            // Flatten all ResultList[*].Outputs => HangerModel list
            if (outDto.ResultList != null)
            {
                // Results are read in index order, and each result's outputs in index order too,
                // so the hanger list keeps the flattened input order and loses the grouping by
                // result. Example: results holding 2 and 3 outputs give 5 hangers, with the first
                // result's 2 at the front.
                for (int r = 0; r < outDto.ResultList.Count; r++)
                {
                    var res = outDto.ResultList[r];
                    // The null-conditional check skips both a null entry in ResultList and a
                    // result whose Outputs list is null, so neither case throws.
                    if (res?.Outputs != null)
                    {
                        for (int i = 0; i < res.Outputs.Count; i++)
                        {
                            // This resolves to the single-output overload, which returns null for
                            // a null output entry.
                            var hm = ToProto(res.Outputs[i]);
                            // Null models are dropped here, so the hanger count can be lower than
                            // the total of all Outputs counts.
                            if (hm != null) sol.hangers.Add(hm);
                        }
                    }
                }
            }

            // The same new solution object is returned on every non-null call, whether or not any
            // hangers were added.
            return sol;
        }

        /// <summary>
        /// Map a single DaltatoHgrOut -> HangerModel proto message.
        /// </summary>
        public static HangerModel ToProto(DaltatoHgrOut6Dto src)
        {
            // Returning null here is what lets the collection overload drop null output entries
            // instead of adding empty models.
            if (src == null) return null;

            // Null model and spec strings become empty strings, so the proto never carries null
            // text. Sizes go through SafeMeters as inches. Example: an hSize of 11.25 gives
            // 0.28575 m. Load and uplift go through SafeNewtons, so they arrive in newtons, not
            // pounds.
            var proto = new HangerModel
            {
                identity = new HangerModel.Identity
                {
                    model = src.model ?? string.Empty,
                    special = src.spec ?? string.Empty,
                    manufacturer = Manufacturer.Simpson   // always Simpson for this generator
                },
                dimensions = new HangerModel.Dimensions
                {
                    height = SafeMeters(src.hSize),
                    width = SafeMeters(src.wSize),
                    seatLength = SafeMeters(src.bSize)
                },
                capacities = new HangerModel.Capacities
                {
                    maxLoad = SafeNewtons(src.load),
                    maxUplift = SafeNewtons(src.uplift)
                }
            };

            // Installation
            var inst = new HangerModel.Installation();

            // Top flange nails
            inst.topFlangeNails = new HangerModel.Nailing
            {
                name = NailToString(src.tfNailType),
                quantity = src.tfNailQty
            };

            // Header nails: map only the primary pair
            if (src.hNailType != null && src.hNailType.Length > 0 &&
                src.hNailQty != null && src.hNailQty.Length > 0)
            {
                // Only index 0 of each header array is read, and any later entries are dropped.
                // Both arrays must be non-null with at least one element. If they differ in
                // length, the extra entries of the longer one are ignored.
                inst.headerNails = new HangerModel.Nailing
                {
                    name = NailToString(src.hNailType[0]),
                    quantity = src.hNailQty[0]
                };
            }
            else
            {
                // When header data is missing, an empty Nailing with quantity 0 is still set, so
                // headerNails is always present and consumers need no null check. The name here is
                // an empty string, unlike a DALTATO_NAIL_NONE value, which NailToString turns into
                // its enum name.
                inst.headerNails = new HangerModel.Nailing { name = string.Empty, quantity = 0 };
            }

            // Joist nails
            inst.joistNails = new HangerModel.Nailing
            {
                name = NailToString(src.jNailType),
                quantity = src.jNailQty
            };

            inst.note = string.Empty; // optional narrative
            // The flag is true only when the note equals that one enum value, and every other note
            // gives false. The note itself is not copied, because inst.note is always left empty
            // above.
            inst.webstiffenerRequired = (src.note == SSTHGR_NOTES.SSTHGR_NOTE_WSR);
            // The cost index is copied as it is, with no unit conversion.
            inst.installedCostIndex = src.ici;

            // The installation is attached only after all three nailings and the flags are filled,
            // so the returned model is complete.
            proto.installation = inst;
            return proto;
        }

        /// <summary>
        /// The input is a double, so integer or float size fields are widened before the multiply.
        /// Example: 3.5 in * 0.0254 = 0.0889 m.
        /// </summary>
        private static double SafeMeters(double inches)
        {
            // A double multiply does not throw, so the catch never runs. NaN or infinite inches
            // pass through as NaN or infinity, and negative sizes stay negative.
            try { return inches * TD_INCHES2METERS; } catch { return 0.0; }
        }

        private static double SafeNewtons(int pounds)
        {
            // The int is widened to double before the multiply, so even int.MaxValue pounds gives
            // a finite value with no overflow, and the catch never runs. A negative load stays
            // negative. Example: 1000 lb * 4.4482216152605 = 4448.2216152605 N.
            try { return pounds * TD_LBSTONEWTONS; } catch { return 0.0; }
        }

        /// <summary>
        /// Convert a Simpson nail enum to a readable string for the proto.
        /// </summary>
        private static string NailToString(DALTATO_NAIL nail)
        {
            // Entries that map to a curated text give a display name. Entries that return their
            // own enum name give the identifier text, for example "DALTATO_NAIL_16d_HDG", so the proto
            // can hold a mix of display names and identifiers.
            switch (nail)
            {
                // Each case from here down to TNT18114H returns fixed display text, which can
                // differ from the enum name in spelling, spacing and case. The catalog covers
                // welds, bolts, anchors, dowels and screws as well as nails, and the text
                // describes each of them.
                case DALTATO_NAIL.DALTATO_NAIL_8D15: return "8dx1.5";
                case DALTATO_NAIL.DALTATO_NAIL_10D: return "10d";
                case DALTATO_NAIL.DALTATO_NAIL_10D15: return "10dx1.5";
                case DALTATO_NAIL.DALTATO_NAIL_10D25: return "10dx2.5";
                case DALTATO_NAIL.DALTATO_NAIL_16D: return "16d";
                case DALTATO_NAIL.DALTATO_NAIL_16D25: return "16dx2.5";
                case DALTATO_NAIL.DALTATO_NAIL_16DPLX: return "16dDPLX";
                case DALTATO_NAIL.DALTATO_NAIL_N54A: return "N54A";
                case DALTATO_NAIL.DALTATO_NAIL_SD9112: return "SD9112";
                case DALTATO_NAIL.DALTATO_NAIL_SD9212: return "SD9212";
                case DALTATO_NAIL.DALTATO_NAIL_SD10112: return "SD10112";
                case DALTATO_NAIL.DALTATO_NAIL_SD10212: return "SD10212";
                case DALTATO_NAIL.DALTATO_NAIL_SDS25212: return "SDS25212";
                case DALTATO_NAIL.DALTATO_NAIL_SDS25112: return "SDS25112";
                case DALTATO_NAIL.DALTATO_NAIL_SDS25134: return "SDS25134";
                case DALTATO_NAIL.DALTATO_NAIL_SDS25300: return "SDS25300";
                case DALTATO_NAIL.DALTATO_NAIL_SDS25312: return "SDS25312";
                case DALTATO_NAIL.DALTATO_NAIL_SDS22312DBB_STN22: return "SDWS22312DBB + STN22";
                case DALTATO_NAIL.DALTATO_NAIL_STRONG_GRIP: return "Strong-Grip";
                case DALTATO_NAIL.DALTATO_NAIL_PRONGS: return "Prong";
                case DALTATO_NAIL.DALTATO_NAIL_SN8X14: return "#8x1.25";
                case DALTATO_NAIL.DALTATO_NAIL_TNT25134H: return "TNT25134H";
                case DALTATO_NAIL.DALTATO_NAIL_TNT25214H: return "TNT25214H";
                case DALTATO_NAIL.DALTATO_NAIL_TNT25234H: return "TNT25234H";
                case DALTATO_NAIL.DALTATO_NAIL_THD37400H: return "THD37400H";
                case DALTATO_NAIL.DALTATO_NAIL_THD75500H: return "THD75500H";
                case DALTATO_NAIL.DALTATO_NAIL_THDB62500H: return "THDB62500H";
                case DALTATO_NAIL.DALTATO_NAIL_WELD18: return "1/8 WELD";
                case DALTATO_NAIL.DALTATO_NAIL_WELD316: return "3/16 WELD";
                case DALTATO_NAIL.DALTATO_NAIL_WELD14: return "1/4 WELD";
                case DALTATO_NAIL.DALTATO_NAIL_34MB: return "3/4 MB";
                case DALTATO_NAIL.DALTATO_NAIL_1MB: return "1 MB";
                case DALTATO_NAIL.DALTATO_NAIL_PDPAT62KP: return "PDPAT-62KP";
                case DALTATO_NAIL.DALTATO_NAIL_8D: return "8d";
                case DALTATO_NAIL.DALTATO_NAIL_SDS14X3: return "SDS 1/4x3";
                case DALTATO_NAIL.DALTATO_NAIL_CATALOG: return "SEE CATALOG";
                case DALTATO_NAIL.DALTATO_NAIL_SDS14X45: return "SDS 1/4x4-1/2";
                case DALTATO_NAIL.DALTATO_NAIL_SDS14X6: return "SDS 1/4x6";
                case DALTATO_NAIL.DALTATO_NAIL_TITEN14: return "TITEN 1/4";
                case DALTATO_NAIL.DALTATO_NAIL_12MB: return "1/2 MB";
                case DALTATO_NAIL.DALTATO_NAIL_58MB: return "5/8 MB";
                case DALTATO_NAIL.DALTATO_NAIL_SDS14X2: return "SDS 1/4x2";
                case DALTATO_NAIL.DALTATO_NAIL_RFB4X5: return "RFB#4x5";
                case DALTATO_NAIL.DALTATO_NAIL_RFB5X5: return "RFB#5x5";
                case DALTATO_NAIL.DALTATO_NAIL_RFB5X8: return "RFB#5x8";
                case DALTATO_NAIL.DALTATO_NAIL_SDS14X25: return "SDS 1/4x2-1/2";
                case DALTATO_NAIL.DALTATO_NAIL_78MB: return "7/8 MB";
                case DALTATO_NAIL.DALTATO_NAIL_TITEN316X225: return "TITEN 3/16x2 1/4";
                case DALTATO_NAIL.DALTATO_NAIL_SDS14X15: return "SDS 1/4x1-1/2";
                case DALTATO_NAIL.DALTATO_NAIL_16DSINKER: return "16d Sinker";
                case DALTATO_NAIL.DALTATO_NAIL_58ANCHOR: return "5/8 Anchor";
                case DALTATO_NAIL.DALTATO_NAIL_TITEN14X225: return "TITEN 1/4x2 1/4";
                case DALTATO_NAIL.DALTATO_NAIL_SPEC: return "Spec.";
                case DALTATO_NAIL.DALTATO_NAIL_TITEN14X175: return "TITEN 1/4x1 3/4";
                case DALTATO_NAIL.DALTATO_NAIL_SN8X15: return "#8x1.5";
                case DALTATO_NAIL.DALTATO_NAIL_SDS14X175: return "SDS 1/4x1-3/4";
                case DALTATO_NAIL.DALTATO_NAIL_TTN38X5HD: return "TITEN 3/8x5 HD";
                case DALTATO_NAIL.DALTATO_NAIL_34ANCHOR: return "3/4 Anchor";
                case DALTATO_NAIL.DALTATO_NAIL_THDBP: return "THD & BP";
                case DALTATO_NAIL.DALTATO_NAIL_TTN38X4HD: return "TITEN 3/8x4 HD";
                case DALTATO_NAIL.DALTATO_NAIL_SB78X24: return "SB7/8X24";
                case DALTATO_NAIL.DALTATO_NAIL_RFB5X8SET: return "RFB#5X8 & SET Epoxy";
                case DALTATO_NAIL.DALTATO_NAIL_RFB5X12SET: return "RFB#5X12 & SET Epoxy";
                case DALTATO_NAIL.DALTATO_NAIL_16DCL: return "16d clinched";
                case DALTATO_NAIL.DALTATO_NAIL_10DCL: return "10d clinched";
                case DALTATO_NAIL.DALTATO_NAIL_SB58X24: return "SB5/8X24";
                case DALTATO_NAIL.DALTATO_NAIL_RFB4X6: return "RFB#4x6";
                case DALTATO_NAIL.DALTATO_NAIL_RFB5X16: return "RFB#5x16";
                case DALTATO_NAIL.DALTATO_NAIL_SDS14X35: return "SDS 1/4x3-1/2";
                case DALTATO_NAIL.DALTATO_NAIL_14X225TTN2: return "1/4X2-1/4 TITEN 2";
                case DALTATO_NAIL.DALTATO_NAIL_14X175TTN2: return "1/4x1-3/4 TITEN 2";
                case DALTATO_NAIL.DALTATO_NAIL_SDS25200: return "SDS25200";
                case DALTATO_NAIL.DALTATO_NAIL_SDS25412: return "SDS25412";
                case DALTATO_NAIL.DALTATO_NAIL_SDS25600: return "SDS25600";
                case DALTATO_NAIL.DALTATO_NAIL_RFB4X4SET: return "RFB#4X4 & SET-3G";
                case DALTATO_NAIL.DALTATO_NAIL_RFB4X6SET: return "RFB#4X6 & SET-3G";
                case DALTATO_NAIL.DALTATO_NAIL_RFB4X7SET: return "RFB#4X7 & SET-3G";
                case DALTATO_NAIL.DALTATO_NAIL_RFB4X8SET: return "RFB#4X8 & SET-3G";
                case DALTATO_NAIL.DALTATO_NAIL_10d_HDG: return "10d Common HDG Nail";
                case DALTATO_NAIL.DALTATO_NAIL_98MB: return "1 1/8 Machine Bolt";
                case DALTATO_NAIL.DALTATO_NAIL_12AB: return "1/2 Anchor Bolt";
                // This text and the next one use the Unicode fraction characters ¼ and ½, so the
                // text sent to consumers is not pure ASCII.
                case DALTATO_NAIL.DALTATO_NAIL_16d314_HDG: return "0.148 x 3¼ HDG Nail (16d Sinker)";
                case DALTATO_NAIL.DALTATO_NAIL_SDWC15450: return "0.152 x 4½ SDWC TRUSS Screw";
                case DALTATO_NAIL.DALTATO_NAIL_27512_DWL: return "1/2 x 2 3/4 Dowel";
                case DALTATO_NAIL.DALTATO_NAIL_32512_DWL: return "1/2 x 3 1/4 Dowel";
                case DALTATO_NAIL.DALTATO_NAIL_47512_DWL: return "1/2 x 4 3/4 Dowel";
                case DALTATO_NAIL.DALTATO_NAIL_TNT25114H: return "TNT25114H";
                case DALTATO_NAIL.DALTATO_NAIL_TNT18214H: return "TNT18214H";
                case DALTATO_NAIL.DALTATO_NAIL_TNT18114H: return "TNT18114H";

                // Remaining variants are reported by their enum name
                case DALTATO_NAIL.DALTATO_NAIL_16d_316SS_RS: return DALTATO_NAIL.DALTATO_NAIL_16d_316SS_RS.ToString();
                // This group gives the same text as the default branch, namely the enum member's
                // own name through ToString. For example, this case yields
                // "DALTATO_NAIL_10d_316SS_RS".
                case DALTATO_NAIL.DALTATO_NAIL_10d_316SS_RS: return DALTATO_NAIL.DALTATO_NAIL_10d_316SS_RS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25112SS: return DALTATO_NAIL.DALTATO_NAIL_SDS25112SS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_8d_316SS_SM: return DALTATO_NAIL.DALTATO_NAIL_8d_316SS_SM.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_10d15_316SS_SM: return DALTATO_NAIL.DALTATO_NAIL_10d15_316SS_SM.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_8d15_316SS_SM: return DALTATO_NAIL.DALTATO_NAIL_8d15_316SS_SM.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_16d_316SS_SM: return DALTATO_NAIL.DALTATO_NAIL_16d_316SS_SM.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_10d_316SS_SM: return DALTATO_NAIL.DALTATO_NAIL_10d_316SS_SM.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_8d_316SS_RS: return DALTATO_NAIL.DALTATO_NAIL_8d_316SS_RS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_10d15_316SS_RS: return DALTATO_NAIL.DALTATO_NAIL_10d15_316SS_RS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_8d15_316SS_RS: return DALTATO_NAIL.DALTATO_NAIL_8d15_316SS_RS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_16d_HDG: return DALTATO_NAIL.DALTATO_NAIL_16d_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_10dx15_HDG: return DALTATO_NAIL.DALTATO_NAIL_10dx15_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_8d_HDG: return DALTATO_NAIL.DALTATO_NAIL_8d_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_8dx15_HDG: return DALTATO_NAIL.DALTATO_NAIL_8dx15_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_16d25_HDG: return DALTATO_NAIL.DALTATO_NAIL_16d25_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_16d25_316SS_RS: return DALTATO_NAIL.DALTATO_NAIL_16d25_316SS_RS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_16d25_316SS_SM: return DALTATO_NAIL.DALTATO_NAIL_16d25_316SS_SM.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_10d25_HDG: return DALTATO_NAIL.DALTATO_NAIL_10d25_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_10d25_316SS_RS: return DALTATO_NAIL.DALTATO_NAIL_10d25_316SS_RS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_10d25_316SS_SM: return DALTATO_NAIL.DALTATO_NAIL_10d25_316SS_SM.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_N54A_HDG: return DALTATO_NAIL.DALTATO_NAIL_N54A_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SD9212SS: return DALTATO_NAIL.DALTATO_NAIL_SD9212SS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SD10112DDB: return DALTATO_NAIL.DALTATO_NAIL_SD10112DDB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25200SS: return DALTATO_NAIL.DALTATO_NAIL_SDS25200SS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25212SS: return DALTATO_NAIL.DALTATO_NAIL_SDS25212SS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25300SS: return DALTATO_NAIL.DALTATO_NAIL_SDS25300SS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25312SS: return DALTATO_NAIL.DALTATO_NAIL_SDS25312SS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25400: return DALTATO_NAIL.DALTATO_NAIL_SDS25400.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25500: return DALTATO_NAIL.DALTATO_NAIL_SDS25500.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25634: return DALTATO_NAIL.DALTATO_NAIL_SDS25634.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_SDS25800: return DALTATO_NAIL.DALTATO_NAIL_SDS25800.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_12412MB: return DALTATO_NAIL.DALTATO_NAIL_12412MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_12600MB: return DALTATO_NAIL.DALTATO_NAIL_12600MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_58500MB: return DALTATO_NAIL.DALTATO_NAIL_58500MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_58600MB: return DALTATO_NAIL.DALTATO_NAIL_58600MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_58700MB: return DALTATO_NAIL.DALTATO_NAIL_58700MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_58800MB: return DALTATO_NAIL.DALTATO_NAIL_58800MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_34400MB: return DALTATO_NAIL.DALTATO_NAIL_34400MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_34500MB: return DALTATO_NAIL.DALTATO_NAIL_34500MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_34600MB: return DALTATO_NAIL.DALTATO_NAIL_34600MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_34700MB: return DALTATO_NAIL.DALTATO_NAIL_34700MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_34800MB: return DALTATO_NAIL.DALTATO_NAIL_34800MB.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_THD37500H: return DALTATO_NAIL.DALTATO_NAIL_THD37500H.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_16d314_316SS_RS: return DALTATO_NAIL.DALTATO_NAIL_16d314_316SS_RS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_16d314_316SS_SM: return DALTATO_NAIL.DALTATO_NAIL_16d314_316SS_SM.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_12ANCHOR: return DALTATO_NAIL.DALTATO_NAIL_12ANCHOR.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_12ANCHOR_HDG: return DALTATO_NAIL.DALTATO_NAIL_12ANCHOR_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_34ANCHOR_HDG: return DALTATO_NAIL.DALTATO_NAIL_34ANCHOR_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_58ANCHOR_HDG: return DALTATO_NAIL.DALTATO_NAIL_58ANCHOR_HDG.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_12ANCHOR_316SS: return DALTATO_NAIL.DALTATO_NAIL_12ANCHOR_316SS.ToString();
                case DALTATO_NAIL.DALTATO_NAIL_78ANCHOR: return DALTATO_NAIL.DALTATO_NAIL_78ANCHOR.ToString();
                case DALTATO_NAIL.DALTATO_Nail_12Anchor_Generic: return DALTATO_NAIL.DALTATO_Nail_12Anchor_Generic.ToString();
                case DALTATO_NAIL.DALTATO_Nail_58Anchor_Generic: return DALTATO_NAIL.DALTATO_Nail_58Anchor_Generic.ToString();

                // These values, NONE among them, fall through to the default branch, so
                // DALTATO_NAIL_NONE comes out as the text "DALTATO_NAIL_NONE" and not as an empty
                // string.
                case DALTATO_NAIL.DALTATO_NAIL_NONE:
                case DALTATO_NAIL.DALTATO_NAIL_N20A:
                case DALTATO_NAIL.DALTATO_NAIL_N20AN:
                case DALTATO_NAIL.DALTATO_NAIL_TAPCON14:
                case DALTATO_NAIL.DALTATO_NAIL_TAPCON316:
                case DALTATO_NAIL.DALTATO_NAIL_SSTB16:
                case DALTATO_NAIL.DALTATO_NAIL_SSTB24:
                case DALTATO_NAIL.DALTATO_NAIL_SSTB28:
                case DALTATO_NAIL.DALTATO_NAIL_TTN25214H:
                case DALTATO_NAIL.DALTATO_NAIL_SSTB14:
                case DALTATO_NAIL.DALTATO_NAIL_375X30:
                case DALTATO_NAIL.DALTATO_NAIL_4X75:
                case DALTATO_NAIL.DALTATO_NAIL_4X90:
                case DALTATO_NAIL.DALTATO_NAIL_SDS62X63:
                case DALTATO_NAIL.DALTATO_NAIL_SB1X30:
                case DALTATO_NAIL.DALTATO_NAIL_SSTB34:
                case DALTATO_NAIL.DALTATO_NAIL_SSTB36:
                case DALTATO_NAIL.DALTATO_NAIL_M6X30:
                case DALTATO_NAIL.DALTATO_NAIL_TTN25234H:
                case DALTATO_NAIL.DALTATO_NAIL_TTN25314H:
                case DALTATO_NAIL.DALTATO_NAIL_TTN25114H:
                case DALTATO_NAIL.DALTATO_NAIL_SDWC15600:
                default:
                    // Any value without a case above also ends here, so the method never returns
                    // null and always gives Enum.ToString's text for the value.
                    return nail.ToString();
            }
        }
    }
}
