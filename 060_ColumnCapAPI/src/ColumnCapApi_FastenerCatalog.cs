/*
 * Downloads a column-cap catalog once per process over the web API, keeps only the entries
 * IsDesired accepts, and converts each into a ColumnCapModel in metric units. It then answers
 * either a filtered list for a set of connecting members or a single lookup by SKU, style and
 * rotation flag. Both public methods share the static catalog field and fill it on first use with
 * the credentials given at that time. Filtering runs every entry through IsCompatible, which joins
 * style, geometry and load checks chosen by cap type; each load check treats a zero capacity as
 * unlimited. A JSON round-trip deep clone, reached through a generic extension method, sits
 * alongside.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using ColumnCapAPI.HangerAPI;
using QuadeVan;


namespace ColumnCapAPI
{
    public class ColumnCapUtil
    {
        /// <summary>
        /// Multiplier from inches to meters, applied to every geometry value read from the catalog.
        /// </summary>
        const double TD_INCHES = 0.0254;
        /// <summary>
        /// Multiplier from pounds-force to newtons, applied to every capacity value; e.g. 1,000
        /// becomes about 4,448.2.
        /// </summary>
        const double TD_POUNDS = 4.4482216152605;

        /// <summary>
        /// Process-wide cache shared by both public lookups. It is filled on the first call and not
        /// refreshed here, so later calls with other credentials still get the first download.
        /// </summary>
        static List<ColumnCapModel> catalog;

        // Take client data and retrieve list of column caps
        public static List<ColumnCapModel> GetSimpsonColumnCaps(ColumnCapInputModel inputs, string clientId, string clientSecret)
        {
            //make use of existing catalog
            if (catalog == null)
                catalog = GetSimpsonColumnCap(clientId, clientSecret);

            // MapFilters turns the caller's inputs into the member set that IsCompatible reads,
            // and the raw inputs are not used after this.
            ColumnCapAPIMappingHelper mappingHelper = new ColumnCapAPIMappingHelper();

            //Map user inputs to col cap inputs
            ColumnCapInputModel modifiedInputs = mappingHelper.MapFilters(inputs);

            return catalog.Where(x => IsCompatible(x, modifiedInputs)).ToList();
        }

        // Take a specific column cap and retrieve its database entry
        public static ColumnCapModel GetSimpsonColumnCap(string name, ColumnCapModel.CapTypeEnum style, bool inverted, string clientId, string clientSecret)
        {
            //make use of existing catalog
            if (catalog == null)
                catalog = GetSimpsonColumnCap(clientId, clientSecret);

            // Returns the first entry whose SKU, style and rotation flag all match, or null when
            // none does; the inverted argument is compared with AllowRotation.
            return catalog.FirstOrDefault(x => 
                x.Sku == name && 
                x.CapStyle == style && 
                x.AllowRotation == inverted);
        }


        // Retrieve the full catalog with data
        private static List<ColumnCapModel> GetSimpsonColumnCap(string clientId, string clientSecret)
        {
            AuthenticationTokenResponse token = SimpsonAPI.Instance.Token(clientId, clientSecret);
            // A non-empty requestData ("Get") makes GenericAPICall send a GET to this path,
            // resolved against SimpsonAPI.baseURL.
            var response = SimpsonAPI.GenericAPIResponse("gws/pbs/data", new ColumnCapDatabaseRequest(), token.access_token, "Get", "application/json");
            // The reply is expected to be JSON holding a Data list of groups, each with an Items
            // list of cap records.
            GaltenixAPIColumnCapDataDTO catalogDTO = JsonConvert.DeserializeObject<GaltenixAPIColumnCapDataDTO>(response);

            //remove all unecessary non CC Items
            catalogDTO.Data.ForEach(y => y.Items.RemoveAll(x => !IsDesired(x)));

            //Map Database
            List<ColumnCapModel> catalog = new List<ColumnCapModel>();
            // Groups are flattened into one list in response order, and each item left after
            // IsDesired becomes exactly one model.
            catalogDTO.Data.ForEach(y => y.Items.ForEach(x => catalog.Add(CreateColumnCapModel(x))));

            return catalog;
        }

        #region Mapper

        // Mapping each item to app database
        private static ColumnCapModel CreateColumnCapModel(GaltenixAPIColumnCapDTO dto)
        {
            // Units are converted here, once, so cached models hold lengths in meters and forces
            // in newtons.
            ColumnCapModel capModel = new ColumnCapModel();

            //Assign strongly typed cap styles
            switch (dto.CapStyle)
            {
                // Only these five strings are mapped. Any other value leaves CapStyle at its enum
                // default, and the entry then matches only a filter for that default style.
                case "endCap":
                    capModel.CapStyle = ColumnCapModel.CapTypeEnum.End_Cap;
                    break;
                case "midBeamCap":
                    capModel.CapStyle = ColumnCapModel.CapTypeEnum.Mid_Cap;
                    break;
                case "lCap":
                    capModel.CapStyle = ColumnCapModel.CapTypeEnum.L_Cap;
                    break;
                case "tCap":
                    capModel.CapStyle = ColumnCapModel.CapTypeEnum.T_Cap;
                    break;
                case "crossCap":
                    capModel.CapStyle = ColumnCapModel.CapTypeEnum.Cross_Cap;
                    break;
            }

            capModel.Sku = dto.Sku;
            capModel.Series = dto.Series;
            capModel.CorrosionResistance = dto.CorrosionResistance;

            // Convert int to bool first
            capModel.AllowRotation = dto.AllowRotation == 1;

            // Both seat lengths get the same fixed values for every entry and are not read from
            // the record.
            capModel.MainSeatLength = 0.1397;
            capModel.SideSeatLength = 0.1016;

            // Assign strongly typed handing
            switch (dto.Handing)
            {
                // Any code other than these four leaves Handing at its enum default.
                case "O":
                    capModel.Handing = ColumnCapModel.HandingSide.NA;
                    break;
                case "L":
                    capModel.Handing = ColumnCapModel.HandingSide.Left;
                    break;
                case "R":
                    capModel.Handing = ColumnCapModel.HandingSide.Right;
                    break;
                case "L/R":
                    capModel.Handing = ColumnCapModel.HandingSide.Both;
                    break;
            }

            // Every capacity is scaled by TD_POUNDS. A record value of zero stays zero, which
            // IsCompatibleLoad later reads as no limit.
            capModel.Capacities = new ColumnCapModel.CapacityModel
            {
                Column = new ColumnCapModel.CapacityModel.ColumnModel
                {
                    TotalUplift = dto.TotalUplift * TD_POUNDS,
                    TotalDownload = dto.TotalDownload * TD_POUNDS,
                    LateralLoads = dto.LateralLoads * TD_POUNDS
                },
                MainBeam = new ColumnCapModel.CapacityModel.BeamModel
                {
                    Uplift = dto.MaxMainBeamUplift * TD_POUNDS,
                    Download = dto.MaxMainBeamDownload * TD_POUNDS
                },
                SideBeam = new ColumnCapModel.CapacityModel.BeamModel
                {
                    Uplift = dto.MaxSideBeamUplift * TD_POUNDS,
                    Download = dto.MaxSideBeamDownload * TD_POUNDS
                }
            };

            // Copied as received, with no unit conversion.
            capModel.Installation = new ColumnCapModel.InstallationModel
            {
                FasteningMethod = dto.FasteningMethod,
                InstalledCost = dto.InstalledCost
            };

            // Each Dimension takes standard, minimum and maximum in that order, each scaled by
            // TD_INCHES; e.g. a 3.5 standard width becomes 0.0889. SideBeam1 is built from the
            // record's SideBeam fields and SideBeam2 from its SideBeam2 fields.
            capModel.GeometryRestrictions = new ColumnCapModel.GeometryModel
            {
                Column = new ColumnCapModel.GeometryModel.ColumnModel
                {
                    Width = new ColumnCapModel.GeometryModel.Dimension(
                        dto.ColumnWidthStd * TD_INCHES,
                        dto.ColumnWidthMin * TD_INCHES,
                        dto.ColumnWidthMax * TD_INCHES),

                    Depth = new ColumnCapModel.GeometryModel.Dimension(
                        dto.ColumnDepthStd * TD_INCHES,
                        dto.ColumnDepthMin * TD_INCHES,
                        dto.ColumnDepthMax * TD_INCHES)
                },

                MainBeam = new ColumnCapModel.GeometryModel.BeamModel
                {
                    Height = new ColumnCapModel.GeometryModel.Dimension(
                        dto.MainBeamHeightStd * TD_INCHES,
                        dto.MainBeamHeightMin * TD_INCHES,
                        dto.MainBeamHeightMax * TD_INCHES),
                    Width = new ColumnCapModel.GeometryModel.Dimension(
                        dto.MainBeamWidthStd * TD_INCHES,
                        dto.MainBeamWidthMin * TD_INCHES,
                        dto.MainBeamWidthMax * TD_INCHES),
                },

                SideBeam1 = new ColumnCapModel.GeometryModel.BeamModel
                {
                    Height = new ColumnCapModel.GeometryModel.Dimension(
                        dto.SideBeamHeightStd * TD_INCHES,
                        dto.SideBeamHeightMin * TD_INCHES,
                        dto.SideBeamHeightMax * TD_INCHES),
                    Width = new ColumnCapModel.GeometryModel.Dimension(
                        dto.SideBeamWidthStd * TD_INCHES,
                        dto.SideBeamWidthMin * TD_INCHES,
                        dto.SideBeamWidthMax * TD_INCHES),
                },

                SideBeam2 = new ColumnCapModel.GeometryModel.BeamModel
                {
                    Height = new ColumnCapModel.GeometryModel.Dimension(
                        dto.SideBeam2HeightStd * TD_INCHES,
                        dto.SideBeam2HeightMin * TD_INCHES,
                        dto.SideBeam2HeightMax * TD_INCHES),
                    Width = new ColumnCapModel.GeometryModel.Dimension(
                        dto.SideBeam2WidthStd * TD_INCHES,
                        dto.SideBeam2WidthMin * TD_INCHES,
                        dto.SideBeam2WidthMax * TD_INCHES),
                }
            };

            return capModel;
        }
          /// <summary>
          /// An item is kept only when Series contains "CC" and Sku has no "X". Both are
          /// case-sensitive substring tests, so a Sku with a lowercase x is kept.
          /// </summary>
          private static bool IsDesired(GaltenixAPIColumnCapDTO cap) { return cap.Series.Contains("CC") && !cap.Sku.Contains("X"); }
        #endregion

        #region Filtering Columns
        /// <summary>
        /// A column member must be present, because First throws when no member has the Column
        /// position. The main beam's fields are read by the checks below, so it is needed too. Side
        /// members come from Find and are null when absent.
        /// </summary>
        private static bool IsCompatible(ColumnCapModel model, ColumnCapInputModel filter)
        {
            ColumnCapInputModel.ConnectingMember column = filter.Members.First(x => x.position == ColumnCapInputModel.ConnectingMember.MemberPosition.Column);
            ColumnCapInputModel.ConnectingMember mainBeam = filter.Members.Find(m => m.position == ColumnCapInputModel.ConnectingMember.MemberPosition.Main_Beam);
            ColumnCapInputModel.ConnectingMember sideBeam1 = filter.Members.Find(m => m.position == ColumnCapInputModel.ConnectingMember.MemberPosition.Side_Beam_A);
            ColumnCapInputModel.ConnectingMember sideBeam2 = filter.Members.Find(m => m.position == ColumnCapInputModel.ConnectingMember.MemberPosition.Side_Beam_B);

            // These four checks apply to every cap type, and && stops at the first failure.
            bool isCompatible = IsCompatibleModel(model, filter.columnCapType) &&
                IsCompatibleBeamModel(model.GeometryRestrictions.MainBeam, mainBeam) &&
                IsCompatibleColumn(model.GeometryRestrictions.Column, column) &&
                IsCompatibleMainLoads(model, mainBeam);

            // Extra checks depend on the requested type: cross caps test two side beams, L and T
            // caps one, end and mid caps none. &= still runs each check after isCompatible is
            // false, so the side members these branches use must exist.
            switch (filter.columnCapType)
            {
                case ColumnCapModel.CapTypeEnum.Cross_Cap:
                    isCompatible &= IsCompatibleBeamModel(model.GeometryRestrictions.SideBeam1, sideBeam1);
                    isCompatible &= IsCompatibleBeamModel(model.GeometryRestrictions.SideBeam2, sideBeam2);
                    // Each side load is compared with the side-beam capacities.
                    isCompatible &= IsCompatibleSideLoads(model, sideBeam1, sideBeam2);
                    isCompatible &= IsCompatibleTotalLoads(model, mainBeam, sideBeam1, sideBeam2);
                    break;
                case ColumnCapModel.CapTypeEnum.L_Cap:
                case ColumnCapModel.CapTypeEnum.T_Cap:
                    isCompatible &= IsCompatibleBeamModel(model.GeometryRestrictions.SideBeam1, sideBeam1);
                    isCompatible &= IsCompatibleSideLoads(model, sideBeam1);
                    isCompatible &= IsCompatibleTotalLoads(model, mainBeam, sideBeam1);
                    break;
                case ColumnCapModel.CapTypeEnum.End_Cap:
                case ColumnCapModel.CapTypeEnum.Mid_Cap:
                    isCompatible &= IsCompatibleTotalLoads(model, mainBeam);
                    break;
            }

            return isCompatible;
        }

        private static bool IsCompatibleModel(ColumnCapModel model, ColumnCapModel.CapTypeEnum style)
        {
            return model.CapStyle == style;
        }

        /// <summary>
        /// The column passes only if both width and depth fall within the cap's Dimension rules; a
        /// failing width returns before depth is checked.
        /// </summary>
        private static bool IsCompatibleColumn(ColumnCapModel.GeometryModel.ColumnModel columnModel, ColumnCapInputModel.ConnectingMember columnFilter)
        {
            if (!columnModel.Width.IsValid(columnFilter.width))
                return false;

            if (!columnModel.Depth.IsValid(columnFilter.depth))
                return false;

            return true;
        }

        private static bool IsCompatibleBeamModel(ColumnCapModel.GeometryModel.BeamModel beamModel, ColumnCapInputModel.ConnectingMember beamFilter)
        {
            if (!beamModel.Width.IsValid(beamFilter.width))
                return false;

            // The beam's height restriction is compared with the member's depth value.
            if (!beamModel.Height.IsValid(beamFilter.depth))
                return false;

            return true;
        }

        private static bool IsCompatibleTotalLoads(ColumnCapModel model, ColumnCapInputModel.ConnectingMember main, ColumnCapInputModel.ConnectingMember sideA = null, ColumnCapInputModel.ConnectingMember sideB = null)
        {
            // Loads are summed over the members passed, with absent sides counting as zero; e.g.
            // main 10, side A 4 and no side B give 14 against TotalDownload. Uplift is summed the
            // same way below.
            if (!IsCompatibleLoad(model.Capacities.Column.TotalDownload, main.load + (sideA != null ? sideA.load : 0) + (sideB != null ? sideB.load : 0)))
                return false;

            if (!IsCompatibleLoad(model.Capacities.Column.TotalUplift, main.uplift + (sideA != null ? sideA.uplift : 0) + (sideB != null ? sideB.uplift : 0)))
                return false;

            return true;
        }

        private static bool IsCompatibleMainLoads(ColumnCapModel model, ColumnCapInputModel.ConnectingMember filter)
        {
            // Main-beam loads are tested against the cap's own main-beam capacities, apart from
            // the column totals.
            if (!IsCompatibleLoad(model.Capacities.MainBeam.Download, filter.load))
                return false;

            if (!IsCompatibleLoad(model.Capacities.MainBeam.Uplift, filter.uplift))
                return false;

            return true;
        }

        private static bool IsCompatibleSideLoads(ColumnCapModel model, ColumnCapInputModel.ConnectingMember sideA, ColumnCapInputModel.ConnectingMember sideB = null)
        {
            // Each side is tested alone against the same side-beam capacity, not summed. With a
            // capacity of 5, two sides of 4 both pass here, and only the column total test sees
            // their sum.
            if (!IsCompatibleLoad(model.Capacities.SideBeam.Download, sideA.load) || (sideB != null && !IsCompatibleLoad(model.Capacities.SideBeam.Download, sideB.load)))
                return false;

            if (!IsCompatibleLoad(model.Capacities.SideBeam.Uplift, sideA.uplift) || (sideB != null && !IsCompatibleLoad(model.Capacities.SideBeam.Uplift, sideB.uplift)))
                return false;

            return true;
        }

        /// <summary>
        /// A capacity of zero is treated as unlimited. Otherwise the load may equal the capacity,
        /// so a max of 100 accepts 100 and rejects 100.5.
        /// </summary>
        private static bool IsCompatibleLoad(double max, double load) { return max == 0 || max >= load; }
        #endregion

    }



    /// <summary>
    /// Generic extension methods. Most of these methods create a deep clone on an object
    /// </summary>
    static class CloneExtension
    {
        /// <summary>
        /// Creates a clone using NewtonSoft JSON serialization and deserialization, using type information
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static T Clone<T>(this T item)
        {
            // A failed or null clone comes back from GlobalUtil.Clone as null and is cast to T.
            return (T)GlobalUtil.Clone(item);
        }
    }

    class GlobalUtil
    {
        /// <summary>
        /// Clones an object's parameters deeply by using Json Type Descriptors
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static object Clone(object item)
        {
            try
            {
                if (item == null)
                {
                    return null;
                }
                // TypeNameHandling.Auto writes $type metadata where a value's runtime type differs
                // from its declared type, so derived objects in the graph come back as their own
                // types.
                var json = JsonConvert.SerializeObject(item, Formatting.Indented,
                    new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
                // Deserializing to item.GetType() restores the root's runtime type; only members
                // that Json.NET serializes are copied.
                return JsonConvert.DeserializeObject(json, item.GetType(), new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
            }
            catch (Exception)
            {
                // Any serialization error also gives null, so callers cannot tell a failure from a
                // null input.
                return null;
            }
        }
    }

}
