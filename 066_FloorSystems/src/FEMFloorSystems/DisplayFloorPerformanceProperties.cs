/*
 * Turns floor-system design results into a property-grid view of framing and decking
 * recommendations, each with a price. The constructor groups each FEMFloorSystem's results under
 * the level that dominates its name. It builds one SystemResults per system and stores it in
 * _systemMap under a "level\name" key, while _jobTree keeps the names listed under each level.
 * Each SystemResults prices the modelled framing and sheathing, wraps the bucketed recommendations
 * in joist, beam or sheathing price objects, and picks a default for each bucket. The public
 * pickers, price properties and reframing actions all act on _activeSystem, and
 * UpdateCurrentSystem must run before that field changes so the user's choices are written into
 * the outgoing system's ReframingAction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Units;
using Lormenix.Design;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System.Text.RegularExpressions;
using Daldaren.Materials;
using Daldaren.Interfaces;
using Daldaren.Engineering;

namespace FloorSystems.FEMFloorSystems
{
    [Serializable]
    public partial class DisplayFloorPerformanceProperties : DisplayPropertiesBase, IFloorPerformanceProperties
    {
        /// <summary>
        /// Sentinel that the price properties return when the active system's reframe selection is
        /// not WholeSystem. Because it is negative, callers can tell it apart from any real total.
        /// </summary>
        public static readonly float CostsOnlyAvailableForWholeSystem = -50f;
        /// <summary>
        /// Sentinel that ModelledTotalPrice and SelectedMaterialsTotalPrice return when any
        /// system's total comes out at zero or below, so a partly priced job never shows a partial
        /// sum.
        /// </summary>
        public static readonly float OneOrMoreUncostedSystems = -100f;
        /// <summary>
        /// Marks "no elements of this kind" for rim, blocking or beam totals. ForceZeroPrice stops
        /// only on an exact zero and adds only positive values, so this tiny negative neither
        /// blanks nor changes a total: (500, -0.0001, 200) gives 700.
        /// </summary>
        public static readonly float NoEntitiesOfType = -0.0001f;

        /// <summary>
        /// Orders levels ascending by SortedNumber, so the constructor visits levels, and fills
        /// _jobTree, in that order.
        /// </summary>
        private class LevelSorter : IComparer<BribeLio>
        {
            public int Compare(BribeLio x, BribeLio y) { return x.SortedNumber.CompareTo(y.SortedNumber); }
        }

        /// <summary>
        /// Prices a beam recommendation as the recommended beam material over the whole modelled
        /// beam length, plus the modelled non-beam framing, which a beam choice leaves as it is.
        /// </summary>
        private class BeamResultRecommendation : ResultRecommendationAbstract
        {
            private float _totalBeamLength;
            private float _otherFramingMaterialPrice;

            /// <summary>
            /// totalBeamLength is the summed beam length in inches from TotalBeamLength.
            /// otherFramingMaterialPrice is the ForceZeroPrice total of the modelled joists, rim
            /// and blocking.
            /// </summary>
            public BeamResultRecommendation(FEMResultRecommendation result, ResultType resultType, float modeledMaterialSystemPrice, float totalBeamLength, float otherFramingMaterialPrice)
                : base(result, resultType, modeledMaterialSystemPrice)
            {
                _totalBeamLength = totalBeamLength;
                _otherFramingMaterialPrice = otherFramingMaterialPrice;
            }

            /// <summary>
            /// Computed on every read from the recommended product, so it follows the product held
            /// in the recommendation rather than a stored value.
            /// </summary>
            public override float RecommendedMaterialSystemPrice => BeamMaterialPrice + _otherFramingMaterialPrice;

            /// <summary>
            /// Unit cost times total length in inches times the recommendation's plies; for
            /// example, cost 0.5 over 240 inches with 2 plies gives 240.
            /// </summary>
            private float BeamMaterialPrice => Product.MaterialDetails.Cost * _totalBeamLength * Recommendation.Material.Plies;

            /// <summary>
            /// Writes one BeamRecommendation element with prices to two decimals. The caller owns
            /// the writer and the enclosing set element.
            /// </summary>
            public override void OutputRecommendationToTrace(XmlTextWriter writer)
            {
                writer.WriteStartElement("BeamRecommendation");
                writer.WriteElementString("BeamMaterial", Product.MaterialDetails.Name);
                writer.WriteElementString("BeamMaterialPrice", BeamMaterialPrice.ToString("F2"));
                writer.WriteElementString("TotalFramingPrice", RecommendedMaterialSystemPrice.ToString("F2"));
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Prices a joist recommendation for the whole system: joists rescaled to the recommended
        /// spacing and plies, rim and blocking repriced where their depth must follow the new
        /// joist, and the modelled beams added unchanged.
        /// </summary>
        private class JoistResultRecommendation : ResultRecommendationAbstract
        {
            private readonly FEMFloorSystem _system;
            private readonly float _totalSystemRecommendationPrice;
            private readonly float _recommendedJoistSystemPrice;
            private readonly float _recommendedRimSystemCost;
            private readonly float _recommendedBlockingSystemCost;
            private readonly IProduct _newRimProduct;
            private readonly IProduct _newBlockingProduct;

            /// <summary>
            /// Every price is computed once here and stored, so the object reflects the system as
            /// it was at construction. jobPortal is only passed on to the static price calculator
            /// when accessories need a new product.
            /// </summary>
            public JoistResultRecommendation(FEMResultRecommendation result, ResultType resultType, float modeledMaterialSystemPrice, float totalModelledBeamPrice, FEMFloorSystem system, IJobPortalEx jobPortal) : base(result, resultType, modeledMaterialSystemPrice)
            {
                _system = system;
                // Must run before the total below, which reads all three part prices from their
                // fields.
                _recommendedJoistSystemPrice = RecommendedJoistSystemCost();
                // Rim and blocking each also hand back any replacement product found, which is
                // used only by the trace output.
                _recommendedRimSystemCost = TotalAccessoryPrice(_system, jobPortal, true, out _newRimProduct);
                _recommendedBlockingSystemCost = TotalAccessoryPrice(_system, jobPortal, false, out _newBlockingProduct);
                // A zero from any part makes the whole total zero, meaning unknown, while negative
                // sentinels such as NoEntitiesOfType are skipped and add nothing.
                _totalSystemRecommendationPrice = ForceZeroPrice(_recommendedJoistSystemPrice, _recommendedRimSystemCost, _recommendedBlockingSystemCost, totalModelledBeamPrice);
            }

            public override float RecommendedMaterialSystemPrice => _totalSystemRecommendationPrice;

            /// <summary>
            /// Adds up, sheet by sheet, what the recommended joist would cost over each floor
            /// container's joist run. It uses the recommended unit cost, spacing in inches and
            /// plies.
            /// </summary>
            private float RecommendedJoistSystemCost()
            {
                float rrSystemPrice = 0f;
                int rrPlies = Recommendation.Material.Plies;
                float rrOCS = Recommendation.Material.OnCenterSpacing(LengthMeasurementUnit.Inch);
                float rrPrice = Product.MaterialDetails.Cost;

                // Each sheet stands for one floor container; its joists are matched through
                // FloorContainerId against the linear elements' ParentId.
                foreach (FEMFloor sheet in _system.SheetElements)
                {
                    float sheetOCS = sheet.OnCenterSpacing;
                    float totalSheetPrice = TotalJoistPriceForFloorContainer(sheet.FloorContainerId, _system);
                    float totalSheetLength = TotalJoistLengthForFloorContainer(sheet.FloorContainerId, _system);

                    // When the sheet already uses the recommended spacing within tolerance, the
                    // recommended material simply replaces the modelled one over the same joist
                    // length.
                    if (sheetOCS.IsEqual(rrOCS, Units.ToleranceDistance))
                    {
                        // For example, cost 2 over 1000 inches with 1 ply adds 2000.
                        rrSystemPrice += rrPrice * totalSheetLength * rrPlies;
                    }
                    else
                    {
                        float sheetPrice = FloorContainerMaterialPrice(sheet.FloorContainerId, _system);
                        int sheetPlies = sheet.JoistPlies;
                        // For the same material at a different spacing, the sheet's own priced
                        // joists are rescaled instead of being repriced per length.
                        if (sheet.JoistMaterialId.Equals(Product.MaterialDetails.ID))
                        {
                            // use sheet price directly ( per lf ) for per sq ft. Since OCS and FC Panels price are same material
                            float newSheetPrice = sheetOCS / rrOCS * totalSheetPrice;
                            // Then scales by plies: going from 1 modelled ply to 2 recommended
                            // plies doubles 1350 to 2700.
                            rrSystemPrice += newSheetPrice * ((float)rrPlies / sheetPlies);
                        }
                        else
                        {
                            // For a different material, the recommended cost over the modelled
                            // length is scaled by spacing and plies: cost 2, 1000 inches, 12/16
                            // spacing and 1/1 plies give 1500.
                            rrSystemPrice += rrPrice * totalSheetLength * (sheetOCS / rrOCS) * ((float)rrPlies / sheetPlies);
                        }
                    }
                }
                return rrSystemPrice;
            }
            /// <summary>
            /// Totals rim (isRim true) or blocking (false) for the recommended joist. It returns 0
            /// when any element prices at zero and NoEntitiesOfType when there are no such
            /// elements. newProduct is the replacement found by the last element that needed a
            /// depth match, or null.
            /// </summary>
            private float TotalAccessoryPrice( FEMFloorSystem system, IJobPortalEx jobPortal, bool isRim, out IProduct newProduct )
            {   	
                float price = 0;
                bool onlyZeroLengthFoundOfType = true;
                newProduct = null;
                // An element with both IsRim and IsBlocking set is counted in both the rim pass
                // and the blocking pass.
                foreach (FEMLinearElement accessory in system.LinearElements.Where(l => isRim ? l.IsRim : l.IsBlocking))
                {
                    // Any element of the type, even one of zero length, clears the no-entities
                    // flag.
                    onlyZeroLengthFoundOfType = false;
                    float linearElementPrice = 0;
                    // Accessories flagged to match the joist take the recommended joist's unit
                    // cost with their own length and plies.
                    if (accessory.MatchJoistMaterial)
                    {
                        // Match price of joist
                        linearElementPrice = MaterialPrice * accessory.MemberPayload.Length(LengthMeasurementUnit.Inch) * accessory.MemberPayload.DefaultProduct.Plies;
                    }
                    else if (IsJoistHeightDifferent(accessory.MemberPayload.DefaultProduct.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inch)))
                    {
                        // Find a good match based on OCS and joists material
                        float finalPrice = GetPrice( accessory, jobPortal, out newProduct );

                        // A price that rounds to 0.00 counts as no match, and the element falls
                        // back to its own modelled price.
                        if ((System.Math.Round(finalPrice, 2) > 0))
                        {
                            linearElementPrice = finalPrice * accessory.MemberPayload.Length(LengthMeasurementUnit.Inch) * accessory.MemberPayload.DefaultProduct.Plies;
                        }
                        else
                        {
                            // Fallback when no product at the recommended depth could be priced.
                            linearElementPrice = SystemResults.GetFEMLinearElementPrice( accessory );
                        }
                    }
                    else
                    {
                        // default original input
                        linearElementPrice = SystemResults.GetFEMLinearElementPrice(accessory);
                    }

                    // One unpriced element makes the whole accessory total unknown, which
                    // ForceZeroPrice then carries into the recommendation total as zero.
                    if( linearElementPrice == 0f ) 
                    { 
                        return 0;
                    }

                    price += linearElementPrice;
                }

                // Set only when the loop never ran, so an empty category is told apart from a
                // zero-priced one.
                if (onlyZeroLengthFoundOfType)
                {
                    return NoEntitiesOfType;
                }
                return price;
            }

            /// <summary>
            /// Looks in the element's DesignMaterialSelection for a material at the recommended
            /// joist depth. It builds a product from that material with the element's plies and
            /// spacing, and asks the shared price calculator for its unit price; with no match it
            /// returns 0 and a null product.
            /// </summary>
            private float GetPrice(FEMLinearElement femLinearElement, IJobPortalEx jobPortal, out IProduct newProduct )
            { 
                // The depth in inches comes from the recommended joist, not from the accessory
                // itself.
                IMaterial material = FloorContainerUtilities.MaterialMatchAtDepth(Product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inch), femLinearElement.DesignMaterialSelection);
                if( material != null ) 
                {
                    newProduct = Daldaren.Engineering.Product.NewInstance( material.InventoryMaterial, femLinearElement.MemberPayload.DefaultProduct.Plies, femLinearElement.MemberPayload.DefaultProduct.OnCenterSpacing(LengthMeasurementUnit.Inch) );
                    // _priceCalculator is the static delegate set by the outer constructor, so
                    // every instance uses whichever calculator was assigned last.
                    return _priceCalculator( newProduct, jobPortal);
                }
                newProduct = null;
                return 0;
            }

            /// <summary>
            /// True when the given depth differs from the recommended joist depth by more than
            /// Units.ToleranceDistance.
            /// </summary>
            private bool IsJoistHeightDifferent(float modelledHeight)
            {
                float product = Product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inch);
                bool JoistHeightDifferent;

                JoistHeightDifferent = modelledHeight.IsNotEqual(product, Units.ToleranceDistance);
                return JoistHeightDifferent;
            }

            /// <summary>
            /// Adds up the modelled price of the joists whose ParentId is the given floor
            /// container. A single zero-priced joist returns 0, meaning unknown.
            /// </summary>
            private static float TotalJoistPriceForFloorContainer(Guid floorContainerId, FEMFloorSystem system)
            {
                float price = 0;
                foreach (FEMLinearElement joist in system.LinearElements.Where(l => l.MemberPayload.MemberType == DesignEngineMemberType.Joist && l.ParentId.Equals(floorContainerId)))
                {
                    float linearElementPrice = SystemResults.GetFEMLinearElementPrice(joist);
                    if (linearElementPrice == 0f)
                    {
                        return 0;
                    }

                    price += linearElementPrice;
                }
                return price;
            }
            /// <summary>
            /// Averages the unit cost of the container's joists and rounds it to two decimals, e.g.
            /// 1.10 and 1.30 give 1.20. A zero unit cost on any joist returns 0.
            /// </summary>
            private static float FloorContainerMaterialPrice(Guid floorContainerId, FEMFloorSystem system)
            {
                float price = 0;
                int total = 0;
                foreach (FEMLinearElement joist in system.LinearElements.Where(l => l.MemberPayload.MemberType == DesignEngineMemberType.Joist && l.ParentId.Equals(floorContainerId)))
                {
                    float linearElementPrice = joist.MemberPayload.DefaultProduct.MaterialDetails.Cost;
                    if (linearElementPrice == 0f)
                    {
                        return 0;
                    }

                    price += linearElementPrice;
                    total++;
                }
                return (float)Math.Round((price / total), 2);
            }
            /// <summary>
            /// Summed length in inches of the container's joists; it is 0 when the container has
            /// none.
            /// </summary>
            private static float TotalJoistLengthForFloorContainer(Guid floorContainerId, FEMFloorSystem system)
            {
                float length = 0;
                foreach (FEMLinearElement joist in system.LinearElements.Where(l => l.MemberPayload.MemberType == DesignEngineMemberType.Joist && l.ParentId.Equals(floorContainerId)))
                {
                    length += joist.MemberPayload.Length(LengthMeasurementUnit.Inch);
                }
                return length;
            }

            /// <summary>
            /// Writes the recommended joist's name, depth, spacing and each part price, then the
            /// total. The NewRimProduct and NewBlockingProduct elements appear only when a
            /// replacement product was found.
            /// </summary>
            public override void OutputRecommendationToTrace(XmlTextWriter writer)
            {
                writer.WriteStartElement("JoistRecommendation");
                writer.WriteElementString("JoistMaterial", Product.MaterialDetails.Name);
                writer.WriteElementString("JoistHeight", Product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inch).ToString("F1"));
                writer.WriteElementString("OnCenterSpacing", Product.OnCenterSpacing(LengthMeasurementUnit.Inch).ToString("F1"));
                writer.WriteElementString("JoistPrice", _recommendedJoistSystemPrice.ToString("F2"));
                if( _newRimProduct != null )
                { 
                    writer.WriteElementString("NewRimProduct", _newRimProduct.MaterialDetails.Name);
                } 
                writer.WriteElementString("RimPrice", _recommendedRimSystemCost.ToString("F2"));
                if( _newBlockingProduct != null )
                { 
                    writer.WriteElementString("NewBlockingProduct", _newBlockingProduct.MaterialDetails.Name);
                } 
                writer.WriteElementString("BlockingPrice", _recommendedBlockingSystemCost.ToString("F2"));
                writer.WriteElementString("TotalFramingPrice", RecommendedMaterialSystemPrice.ToString("F2"));
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Prices a sheathing recommendation as the recommended unit cost over the modelled
        /// sheathing area, so the area is never recomputed for the new material.
        /// </summary>
        private class SheathingResultRecommendation : ResultRecommendationAbstract
        {
            private readonly float _totalSheathingArea;

            public SheathingResultRecommendation(FEMResultRecommendation result, ResultType resultType, float modeledMaterialSystemPrice, float totalSheathingArea) : base(result, resultType, modeledMaterialSystemPrice)
            {
                _totalSheathingArea = totalSheathingArea;
            }

            /// <summary>
            /// For example, a cost of 1.2 over an area of 500 gives 600.
            /// </summary>
            public override float RecommendedMaterialSystemPrice => Product.MaterialDetails.Cost * _totalSheathingArea;

            public override void OutputRecommendationToTrace(XmlTextWriter writer)
            {
                writer.WriteStartElement("SheathingRecommendation");
                writer.WriteElementString("SheathingMaterial", Product.MaterialDetails.Name);
                writer.WriteElementString("SheathingPrice", RecommendedMaterialSystemPrice.ToString("F2"));
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Totals the positive values and treats an exact zero as unknown: (100, -0.0001, 50) gives
        /// 150, (100, 0, 50) gives 0. Negative sentinels are skipped rather than subtracted.
        /// </summary>
        private static float ForceZeroPrice(params float[] values)
        {
            float total = 0f;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == 0f)
                {
                    // Since ResultsRecommendation.Count can be zero
                    // for some red messages, the TotalAccessoryPrice 
                    // cannot be calculated (since no priced items).
                    // Indicate that it is unknown.
                    return 0f;
                }
                // Only positive values are summed, so the -0.0001, -50 and -100 sentinels never
                // lower a total.
                if (values[i] > 0f)
                {
                    total += values[i];
                }
            }
            return total;
        }

        /// <summary>
        /// Maps a decking rating bucket from -4 to 3 to its localized name; any other number gives
        /// an empty string.
        /// </summary>
        private static string BucketName(int bucketNumber)
        {
            switch (bucketNumber)
            {
                case -4:
                    return Strings.Text(Strings.ID.PMBUCKETNAME_NEG4);
                case -3:
                    return Strings.Text(Strings.ID.PMBUCKETNAME_NEG3);
                case -2:
                    return Strings.Text(Strings.ID.PMBUCKETNAME_NEG2);
                case -1:
                    return Strings.Text(Strings.ID.PMBUCKETNAME_NEG1);
                case 0:
                    return Strings.Text(Strings.ID.PMBUCKETNAME_0);
                case 1:
                    return Strings.Text(Strings.ID.PMBUCKETNAME_1);
                case 2:
                    return Strings.Text(Strings.ID.PMBUCKETNAME_2);
                case 3:
                    return Strings.Text(Strings.ID.PMBUCKETNAME_3);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps a frequency linearly from LOW_END to HIGH_END onto 0 to 100, clamped, then
        /// truncates to a whole number: 10.5 gives (10.5 - 6.75) / 7.5 = 0.5, shown as "50". Values
        /// of 6.75 or less give "0", and 14.25 or more give "100".
        /// </summary>
        public string CalculatePercentRating(double expectedFrequency)
        {
            return ((int)(Math.Max(0d, Math.Min(1d, (expectedFrequency - LOW_END) / (HIGH_END - LOW_END))) * 100d)).ToString();
        }

        /// <summary>
        /// Splits a system name into the most frequent parenthesised token and the rest. For "Floor
        /// A (L1) (L1) (L2)" the counts are L1 = 2 and L2 = 1, so dominantLevel is "L1" and fcNames
        /// is the name with every "(L1)" removed.
        /// </summary>
        private static void ParseName(string fullName, out string dominantLevel, out string fcNames)
        {
            fcNames = string.Empty;
            dominantLevel = string.Empty;
            Dictionary<string, int> levelCounts = new Dictionary<string, int>();
            // Case-insensitive match of parenthesised runs made of letters, digits, spaces and
            // hyphens; any other character inside the brackets stops that group from matching.
            MatchCollection matches = Regex.Matches(fullName, "(?i)\\([A-Z0-9 -]+\\)");
            if (matches.Count > 0)
            {
                foreach (Match match in matches)
                {
                    string level = match.ToString();
                    level = level.Replace("(", string.Empty);
                    level = level.Replace(")", string.Empty);
                    if (!levelCounts.ContainsKey(level))
                    {
                        levelCounts.Add(level, 0);
                    }
                    levelCounts[level]++;
                }
            }

            // Only a strictly greater count replaces the leader, so in a tie the entry met first
            // while enumerating the dictionary stays dominant.
            int highestCount = 0;
            foreach (KeyValuePair<string, int> pair in levelCounts)
            {
                if (pair.Value > highestCount)
                {
                    highestCount = pair.Value;
                    dominantLevel = pair.Key;
                }
            }
            // With no match dominantLevel stays empty, so this only strips any literal "()" from
            // the name.
            fcNames = fullName.Replace("(" + dominantLevel + ")", string.Empty);
        }

        /// <summary>
        /// Base for joist, beam and sheathing recommendations. It holds the recommendation, its
        /// kind and the modelled price it is compared against, and derives the price difference,
        /// the ratio and the display strings from the subclass's RecommendedMaterialSystemPrice.
        /// </summary>
        private abstract class ResultRecommendationAbstract
        {
            /// <summary>
            /// These maintain the longest string values of
            /// different fields across recommendations.
            /// </summary>
            private static int _matWidth = 0;
            private static int _deckWidth = 0;
            private static int _mat2Width = 0;
            private static int _matPrice = 0;
            private static int _matRecc = 0;
            
            /// <summary>
            /// Supplies Product and Recommendation; the product is read from it on every access.
            /// </summary>
            private FEMResultRecommendation _result;
            private ResultType _resultType;
            private readonly float _modeledMaterialSystemPrice;

            public abstract float RecommendedMaterialSystemPrice { get; }

            public abstract void OutputRecommendationToTrace(XmlTextWriter writer);

            public ResultRecommendationAbstract(Daldaren.ServiceInterfaces.FloorSystems.FEMResultRecommendation result, ResultType resultType, float modeledMaterialSystemPrice)
            {
                _modeledMaterialSystemPrice = modeledMaterialSystemPrice;
                _resultType = resultType;
                _result = result;
            }
            public float ModelledMaterialSystemPrice => _modeledMaterialSystemPrice;

            public ResultType ResultType => _resultType;

            /// <summary>
            /// Recommended over modelled, e.g. 1150 / 1000 = 1.15. A zero modelled price gives
            /// infinity or NaN, which GetPricePercentageChange shows as an error string.
            /// </summary>
            public float RelativeMaterialSystemPrice => RecommendedMaterialSystemPrice / ModelledMaterialSystemPrice;

            public float MaterialPrice => Product.MaterialDetails.Cost;

            /// <summary>
            /// Negative when the recommendation is cheaper. SortByPrice orders by this value, so
            /// the first entry in each sorted set costs least.
            /// </summary>
            public float PriceDifference => RecommendedMaterialSystemPrice - ModelledMaterialSystemPrice;

            public IProduct Product => _result.Material;

            public FEMResultRecommendation Recommendation => _result;

            /// <summary>
            /// Widens the shared column widths to fit this recommendation's fields. It must run on
            /// every listed item before ToString is called, or the columns will not line up.
            /// </summary>
            public void SetFieldWidths()
            {
                // Since this is a static value across multiple instances, on smaller pages they will all be sized to the largest one.  
                if (_resultType == ResultType.Joist || _resultType == ResultType.Beam)
                {
                    int nameLen = _result.Material.MaterialDetails.Name.Length;
                    if (nameLen > _matWidth)
                    {
                        _matWidth = nameLen;
                    }

                    // Beams have no spacing column, so they count as width 1 and joists count the
                    // length of their spacing text.
                    if (_resultType == ResultType.Joist)
                    {
                        nameLen = _result.Material.OnCenterSpacing(LengthMeasurementUnit.Inch).ToString().Length;
                    }
                    else
                    {
                        nameLen = 1;
                    }

                    if (nameLen > _mat2Width)
                    {
                        _mat2Width = nameLen;
                    }

                    // The widths are measured with the current culture's currency format, the same
                    // format MaterialString uses.
                    nameLen = _result.Material.MaterialDetails.Cost.ToString("C").Length;
                    if (nameLen > _matPrice)
                    {
                        _matPrice = nameLen;
                    }

                    nameLen = RecommendedMaterialSystemPrice.ToString("C").Length;
                    if (nameLen > _matRecc)
                    {
                        _matRecc = nameLen;
                    }
                }
                else if (_resultType == ResultType.Deck)
                {
                    int nameLen = _result.Material.MaterialDetails.Name.Length;
                    if (nameLen > _deckWidth)
                    {
                        _deckWidth = nameLen;
                    }
                }
            }
            
            /// <summary>
            /// The long, padded form with unit cost, system price and percentage change. It is the
            /// display text and the selection key for the material pickers.
            /// </summary>
            public override string ToString()
            {
                return MaterialString( _result, _resultType, RecommendedMaterialSystemPrice, RelativeMaterialSystemPrice, true);
            }

            /// <summary>
            /// The short form with name and spacing or plies only; the price argument is ignored
            /// because showCost is false.
            /// </summary>
            public string ShortString()
            { 
                return MaterialString( _result, _resultType, PriceDifference, RelativeMaterialSystemPrice, false);
            }

            /// <summary>
            /// Builds the text for a joist, beam or deck recommendation. Any other type gives an
            /// empty string.
            /// </summary>
            private static string MaterialString(FEMResultRecommendation rr, ResultType resultType, float recommendedMaterialSystemPrice, float rrRelativePrice, bool showCost)
            {
                float price = rr.Material.MaterialDetails.Cost;
                string mat = string.Empty;

                if (resultType == ResultType.Joist)
                {
                    // The spacing suffix adds eight characters, a quote mark plus " o.c.s.", which
                    // is why the column below is _mat2Width + 8 wide: spacing 16 gives the
                    // 10-character text 16" o.c.s.
                    string jStr = rr.Material.OnCenterSpacing(LengthMeasurementUnit.Inch).ToString() + "\" o.c.s.";
                    int cols = _mat2Width + 8;
                    if (showCost)
                    {
                        mat = string.Format("{0} | {1} | {2}/ft | {3} | {4}", rr.Material.MaterialDetails.Name.PadRight(_matWidth), jStr.PadLeft(cols),
                            price.ToString("C").PadLeft(_matPrice), recommendedMaterialSystemPrice.ToString("C").PadLeft(_matRecc), GetPricePercentageChange(rrRelativePrice));
                    }
                    else
                    {
                        mat = string.Format("{0}-{1}", rr.Material.MaterialDetails.Name, jStr);
                    }
                }
                else if (resultType == ResultType.Beam)
                {
                    if (showCost)
                    { 
                        mat = string.Format("{0}  | {1}-ply | {2}/ft | {3} | {4}", rr.Material.MaterialDetails.Name.PadRight(_matWidth),
                            rr.Material.Plies, price.ToString("C").PadLeft(_matPrice), recommendedMaterialSystemPrice.ToString("C").PadLeft(_matRecc), GetPricePercentageChange(rrRelativePrice));
                    }
                    else
                    {
                        mat = string.Format("{0} {1}-ply", rr.Material.MaterialDetails.Name, rr.Material.Plies);
                    }
                }
                else if (resultType == ResultType.Deck)
                {
                    if (showCost)
                    {
                        mat = string.Format("{0} | {1}/sq ft | {2} | {3}", rr.Material.MaterialDetails.Name.PadRight(_deckWidth),
                            price.ToString("C"), recommendedMaterialSystemPrice.ToString("C"), GetPricePercentageChange(rrRelativePrice));
                    }
                    else
                    {
                        mat = string.Format("{0}", rr.Material.MaterialDetails.Name);
                    }
                }

                return mat;
            }

            /// <summary>
            /// Turns the price ratio into a signed whole percentage padded to five characters: 1.15
            /// gives "   15%" and 0.9 gives "  -10%".
            /// </summary>
            private static string GetPricePercentageChange( float relativePrice )
            {
                // NaN or infinity comes from a zero modelled price; a localized error text is
                // shown instead of a number.
                if ( Single.IsNaN( relativePrice ) || Single.IsInfinity( relativePrice ))
                {
                    return Strings.Text(Strings.ID.PMPRICECALCULATIONERROR);
                }
                else
                {
                    return ((int) Math.Round( 100f * (relativePrice - 1) )).ToString().PadLeft(5) + "%";
                }
            }
        }

        /// <summary>
        /// Selects the pricing class and the text layout used for a recommendation.
        /// </summary>
        private enum ResultType
        {
            Joist,
            Beam,
            Deck
        }

        /// <summary>
        /// Builds every SystemResults and selects the first one listed as active. Systems are
        /// visited level by level in SortedNumber order, and by name within each level.
        /// </summary>
        public DisplayFloorPerformanceProperties(IJobPortalEx jp, Dictionary<FEMFloorSystem, FEMSystemDesignResults> resultsMap, PriceCalculator pc)
        {
            // Stored in a static field so the nested recommendation classes can price replacement
            // accessories; it must be set before any SystemResults is built below.
            _priceCalculator = pc;
            _jobPortal = jp;
            _jobTree = new Dictionary<string, List<string>>();
            _systemMap = new Dictionary<string, SystemResults>();
            _selectedReframeEntities = new List<IEntity>();
            string startName = string.Empty;
            string startLevelName = string.Empty;
            // The job's levels are copied into a list so they can be sorted without changing the
            // job's own collection.
            List<BribeLio> levels = new List<BribeLio>();
            foreach (BribeLio l in jp.Job.Levels)
            {
                levels.Add(l);
            }

            LevelSorter ls = new LevelSorter();
            levels.Sort(ls);
            foreach (BribeLio l in levels)
            {
                Dictionary<string, KeyValuePair<FEMFloorSystem, FEMSystemDesignResults>> sorter = new Dictionary<string, KeyValuePair<FEMFloorSystem, FEMSystemDesignResults>>();
                List<string> sorterList = new List<string>();

                // Gathers the systems whose dominant level name equals this level's name. The
                // remaining names must be distinct within a level, because Dictionary.Add rejects
                // a repeated key.
                foreach (KeyValuePair<FEMFloorSystem, FEMSystemDesignResults> results in resultsMap)
                {
                    ParseName(results.Key.Name, out string levelName, out string fcName);
                    if( levelName == l.Name ) 
                    { 
                        sorter.Add( fcName, results );
                        sorterList.Add( fcName );
                    }
                }

                // Ordinal-free default string sort of the remaining names fixes the order in which
                // systems appear under the level.
                sorterList.Sort();
                foreach (string fcName in sorterList)
                {
                    KeyValuePair<FEMFloorSystem, FEMSystemDesignResults> results = sorter[fcName];
                    // Systems without any recommendation are left out of both _jobTree and
                    // _systemMap.
                    if (results.Value.Recommendations.Count == 0) 
                    { 
                        continue;
                    }

                    // Parsed again to get the dominant level and container name for this entry.
                    ParseName(results.Key.Name, out string dominantLevel, out string floorContainerName);
                    if (!_jobTree.ContainsKey(dominantLevel))
                    {
                        _jobTree.Add(dominantLevel, new List<string>());
                    }

                    // The first recommendation whose Type name parses as a RecommendationType
                    // value supplies the reference of the entity that governs the design.
                    string rulingEntityReference = string.Empty;
                    foreach( FEMResultRecommendation rec in results.Value.Recommendations )
                    {
                        if(Enum.TryParse(rec.Type.ToString(), out RecommendationType dummy))
                        {
                            rulingEntityReference = rec.Reference;
                            break;
                        }
                    }

                    bool joistRecommendation = true;
                    IEntity rulingEntity = null;
                    if (rulingEntityReference != string.Empty)
                    {   
                        // The reference is parsed as a Guid; a failed lookup leaves this a joist
                        // system.
                        rulingEntity = jp.Job.FindChildEntity(new Guid(rulingEntityReference));
                        // A governing beam makes this a beam system, whose recommendations then
                        // replace that one beam.
                        if (rulingEntity != null && ((IStructural)rulingEntity).StructureType == StructuralType.Beam)
                        { 
                            joistRecommendation = false;
                        }
                    }
                    // The full list of the job's floor containers is passed to each SystemResults
                    // for its ExcludeFailed filter.
                    List<IFloorContainer> allSystemFloorContainers = _jobPortal.Job.Entities.Filter<IFloorContainer>().ToList();
                    SystemResults systemResult = new SystemResults(results.Key, results.Value, joistRecommendation, jp, allSystemFloorContainers, rulingEntity);

                    // Beam systems are listed by the beam's name joined to the container name, so
                    // several beams on one level show as separate entries.
                    if (!joistRecommendation)
                    {   // Item selected was a beam, not a joist
                        floorContainerName = rulingEntity.EntityName + Strings.Text(Strings.ID.PMSYSTEMRBEAMSYSTEMR) + floorContainerName; 
                        systemResult.RulingBeam = rulingEntity;
                    }   

                    // Names are indented three spaces before the duplicate check, so the keys and
                    // displayed names both carry this indent.
                    floorContainerName = "   " + floorContainerName;
			        // Adds a " (n)" suffix when the level already lists this name.
			        floorContainerName = AvoidDuplicateName(floorContainerName, _jobTree[dominantLevel]);
                    _jobTree[dominantLevel].Add(floorContainerName);
                    // The "level\name" key is the same text that the FloorSystems picker shows and
                    // hands back when the user selects a system.
                    _systemMap.Add(dominantLevel + "\\" + floorContainerName, systemResult);

                    systemResult.SystemName = dominantLevel + "\\" + floorContainerName;
                    // Picks can only be chosen after the name is set and the buckets are built.
                    systemResult.SetPicks();

                    // Only the first system added across all levels becomes the start selection.
                    if (startName == string.Empty)
                    {
                        startName = dominantLevel + "\\" + floorContainerName;
                        startLevelName = floorContainerName;
                    }
                }

                // Runs after each level, but startName never changes once set, so it always
                // selects the first system added.
                if (_systemMap.Count > 0 && _systemMap.TryGetValue(startName, out SystemResults sr))
                {
                    _activeSystem = sr;
                    _totalModelledPrice = _activeSystem.TotalModelledPrice;
                }
            }
        }

        /// <summary>
        /// Returns the name unchanged, or with " (n)" added when the level already lists it. With
        /// entries "   A" and "   A (2)", adding "   A" gives "   A (3)"; with only "   A" it gives
        /// "   A (2)".
        /// </summary>
        private static string AvoidDuplicateName(string name, List<string> levelEntries)
        {
            if (levelEntries.Contains(name))
            {
                int numDupes = 1;
                // The number comes from the last entry whose final text between brackets parses as
                // an integer, not from the largest such number.
                foreach (string name2 in levelEntries)
                {
                    char[] delimiters = { '(', ')' };
                    // Splitting "   A (2)" on the brackets gives "   A " and "2"; the empty piece
                    // after the closing bracket is dropped.
                    string[] parts = name2.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 1 && int.TryParse(parts[parts.Length - 1], out int parsedDupes))
                    {
                        numDupes = parsedDupes;
                    }
                }
                numDupes++;
                return string.Format("{0} ({1})", name, numDupes.ToString());
            }
            else
            {
                return name;
            }
        }

        private partial class SystemResults
        {
            /// <summary>
            /// Ascending by price difference to the modelled system, so the cheapest option is
            /// first.
            /// </summary>
            private class SortByPrice : IComparer<ResultRecommendationAbstract>
            {
                public int Compare(ResultRecommendationAbstract x, ResultRecommendationAbstract y) { return x.PriceDifference.CompareTo(y.PriceDifference); }
            }

            /// <summary>
            /// The bucket numbers carried by recommendations; any other bucket number is ignored
            /// when the sets are filled.
            /// </summary>
            private const int GoodBucket = 1;
            private const int BetterBucket = 2;
            private const int BestBucket = 3;

            private string _id;
            private bool _joistSystem;
            private IEntity _rulingBeam;
            private string _deckID;
            private ResultRecommendationAbstract _modelledRecommendation;
            private ResultRecommendationAbstract _modelledDeckRecommendation;
            private FEMFloorSystem _system;
            private string _systemName;
            private ReframingAction _reframingAction;
            private IJobPortalEx _jobPortal;

            /// <summary>
            /// Bucket number to the list shown for it. Height filtering and decking refreshes
            /// replace these lists, while the _goodSet to _bestSetDeck fields keep the lists built
            /// at construction.
            /// </summary>
            private readonly Dictionary<int, List<ResultRecommendationAbstract>> _resultsByCategory = new Dictionary<int, List<ResultRecommendationAbstract>>();
            private readonly Dictionary<int, List<ResultRecommendationAbstract>> _resultsByCategoryDeck = new Dictionary<int, List<ResultRecommendationAbstract>>();

            private readonly float _totalModelledJoistPrice;
            private readonly float _totalModelledBeamLength;
            private readonly float _totalModelledBeamPrice;
            private readonly float _totalModelledRimPrice;
            private readonly float _totalModelledBlockingPrice;
            private readonly float _totalModelledSheathingPrice;
            private readonly float _totalModelledSheathingArea;
            private readonly float _totalModelledSystemPrice;
            private readonly float _totalNonBeamModelledFramingPrice;

            /// <summary>
            /// The chosen entry within each framing bucket. Setting any of them through its
            /// property also makes it the selected pick.
            /// </summary>
            private ResultRecommendationAbstract _goodPick;
            private ResultRecommendationAbstract _betterPick;
            private ResultRecommendationAbstract _bestPick;

            private ResultRecommendationAbstract _goodPickDeck;
            private ResultRecommendationAbstract _betterPickDeck;
            private ResultRecommendationAbstract _bestPickDeck;

            /// <summary>
            /// The framing and decking choices used for pricing and reframing when the matching
            /// keep-current flag is false.
            /// </summary>
            private ResultRecommendationAbstract _selectedPick;
            private ResultRecommendationAbstract _selectedPickDeck;

            /// <summary>
            /// Both start true, so the modelled framing and decking are used until the user turns
            /// them off.
            /// </summary>
            private bool _keepCurrentFraming;
            private bool _keepCurrentDecking;
            private ReframeSelection _reframeSelection;
            private List<IEntity> _selectedReframeEntities;

            private List<ResultRecommendationAbstract> _goodSet;
            private List<ResultRecommendationAbstract> _betterSet;
            private List<ResultRecommendationAbstract> _bestSet;

            private List<ResultRecommendationAbstract> _goodSetDeck;
            private List<ResultRecommendationAbstract> _betterSetDeck;
            private List<ResultRecommendationAbstract> _bestSetDeck;
            /// <summary>
            /// Holds every decking rating loaded at construction, so the decking buckets can be
            /// rebuilt for another joist spacing without new design results.
            /// </summary>
            private DeckingRatings _deckingRatings;
            private List<string> _designNotes;
            /// <summary>
            /// Turns a linear element's Reference text into a Guid for SystemBeams; each reference
            /// must be a valid Guid.
            /// </summary>
            private Converter<FEMLinearElement, Guid> ConverterToGuid = delegate (FEMLinearElement arg)
            {
                return new Guid(arg.Reference);
            };

            /// <summary>
            /// Prices the modelled system, finds the modelled recommendation, sorts the framing and
            /// decking recommendations into their buckets, filters and sorts them, and records the
            /// field widths. SetPicks must be called afterwards to choose defaults.
            /// </summary>
            public SystemResults(FEMFloorSystem system, FEMSystemDesignResults resultsList, bool joistRecommendation, IJobPortalEx jobPortal, List<IFloorContainer> allSystemFloors, IEntity rulingEntity)
            {
                _reframingAction = new ReframingAction();
                _system = system;
                _systemName = system.Name;
                _joistSystem = joistRecommendation;
                _jobPortal = jobPortal;
                _designNotes = resultsList.GeneralNotes;

                _keepCurrentFraming = true;
                _keepCurrentDecking = true;
                // Every framing recommendation here gets the same type: joist for a joist system,
                // beam otherwise.
                ResultType t;
                if (Joists)
                {
                    t = ResultType.Joist;
                }
                else
                {
                    t = ResultType.Beam;
                }

                _goodSet = new List<ResultRecommendationAbstract>();
                _betterSet = new List<ResultRecommendationAbstract>();
                _bestSet = new List<ResultRecommendationAbstract>();
                _deckingRatings = new DeckingRatings();

                _goodSetDeck = new List<ResultRecommendationAbstract>();
                _betterSetDeck = new List<ResultRecommendationAbstract>();
                _bestSetDeck = new List<ResultRecommendationAbstract>();

                _modelledRecommendation = null;
                _modelledDeckRecommendation = null;
                _id = string.Empty;
                _deckID = string.Empty;
                bool sameBeam = false;
                bool sameSheathing = false;

                // These totals are computed once, before any recommendation is built, because the
                // recommendations take them as their modelled baseline.
                _totalModelledJoistPrice = TotalJoistPrice(system);
                _totalModelledBeamLength = TotalBeamLength(system);
                _totalModelledBeamPrice = TotalBeamPrice(system);
                _totalModelledRimPrice = TotalAccessoryPrice( system, true );
                _totalModelledBlockingPrice = TotalAccessoryPrice( system, false );
                _totalModelledSheathingPrice = TotalSheathingPrice(system);
                _totalModelledSheathingArea = TotalSheathingArea(system);
                // A zero in any part makes the whole modelled price zero, and a zero or negative
                // total makes ModelledTotalPrice report OneOrMoreUncostedSystems.
                _totalModelledSystemPrice = ForceZeroPrice(_totalModelledJoistPrice, _totalModelledBeamPrice, _totalModelledRimPrice, _totalModelledBlockingPrice, _totalModelledSheathingPrice);
                // The non-beam framing total that a beam recommendation carries over unchanged.
                _totalNonBeamModelledFramingPrice = ForceZeroPrice(_totalModelledJoistPrice, _totalModelledRimPrice, _totalModelledBlockingPrice);

                // Determine Modelled path and associated pricing, and ID
                //	A - Joist/Beam:	Modelled
                //  B - Joist/Beam: Good
                //	C - Joist/Beam:	Better
                //  D - Joist/Beam: Best
                //	
                //	E - Deck : Good
                //	F - Deck	: Better
                //	G - Deck	: Best			
                foreach (FEMResultRecommendation rr in resultsList.Recommendations)
                {
                    // The first joist-type recommendation with a usable material becomes the
                    // modelled one; later joist-type entries are candidates for the buckets.
                    if (rr.Type == RecommendationType.Joist)
                    {
                        if (_modelledRecommendation == null)
                        {
                            FEMResultRecommendation newRec = rr;
                            // A modelled entry without a material is rebuilt from the modelled
                            // entity's own material, plies and spacing, but only for solids not
                            // flagged as Drawn.
                            if (rr.Material == null)
                            {
                                IEntity se = _jobPortal.Job.FindChildEntity(new Guid(rr.Reference));
                                if (se is IExposesMemberProblemSolid solidEntity && !solidEntity.StructureSubTypeFlags.HasFlag(StructuralSubTypeFlag.Drawn))
                                {   // this item is not found on inventory.mmdl, construct a payload based on modelled object. We do not require the actual payload, just the spacing and ply and product
                                    IProduct prod = Product.NewInstance(solidEntity.SolidDesignMaterial.SelectedDesignMaterial.ContainedMaterial.InventoryMaterial, solidEntity.Ply, solidEntity.SolidDesignMaterial.SelectedDesignMaterial.Spacing);
                                    newRec = new FEMResultRecommendation(prod, rr);
                            }   }

                            // If no material could be found, the modelled slot stays empty and the
                            // next joist-type entry is tried as the modelled one.
                            if (newRec.Material != null)
                            {
                                if (Joists)
                                {
                                    _modelledRecommendation = new JoistResultRecommendation(newRec, t, SystemModelledFramingPrice, _totalModelledBeamPrice, _system, jobPortal);
                                }
                                else
                                {
                                    // Beam recommendations take the beam length and the non-beam
                                    // framing as fixed parts of their price.
                                    _modelledRecommendation = new BeamResultRecommendation(newRec, t, SystemModelledFramingPrice, _totalModelledBeamLength, _totalNonBeamModelledFramingPrice);
                                }
                                // Later candidates are kept only if they refer to this same
                                // member.
                                _id = newRec.Reference;
                            }
                        }
                        else if (rr.Material != null)
                        {
                            // Reduces to comparing this entry's reference with the modelled one;
                            // only entries for the modelled member reach the buckets.
                            if (rr.Reference == _id)
                            {
                                sameBeam = true;
                            }
                            else if (rr.Reference != _id)
                            {
                                sameBeam = false;
                            }

                            if (sameBeam)
                            {
                                List<ResultRecommendationAbstract> dest = null;
                                // Buckets outside 1 to 3 leave dest null and the entry is dropped.
                                switch (rr.Bucket)
                                {
                                    case GoodBucket:
                                        dest = _goodSet;
                                        break;
                                    case BetterBucket:
                                        dest = _betterSet;
                                        break;
                                    case BestBucket:
                                        dest = _bestSet;
                                        break;
                                }
                                if (dest != null)
                                {
                                    AssignRecommendationToSet(rr, dest, t);
                                }
                            }
                        }
                    }
                    else if (rr.Type == RecommendationType.Decking)
                    {
                        // Decking ratings are loaded only when a material is present, since each
                        // rating is priced from its material's cost.
                        if (rr.Material != null)
                        {   // there are cases when the material may be null, therefore messing up with pricing. 
                            _deckingRatings.LoadRating(rr);
                        }
                    }
                }

                // The decking buckets are built for the modelled joist spacing, so this needs a
                // modelled recommendation.
                List<FEMResultRecommendation> ratingsForSpacingList = _deckingRatings.RatingsForSpacing(_modelledRecommendation.Product.OnCenterSpacing(LengthMeasurementUnit.Inch));

                foreach (FEMResultRecommendation rr in ratingsForSpacingList)
                {
                    // The first rating's reference sets _deckID, and sameSheathing stays true only
                    // for the leading run of entries with that reference; once another reference
                    // appears it stays false.
                    if (_deckID == string.Empty)
                    {
                        _deckID = rr.Reference;
                        sameSheathing = true;
                    }
                    else if (rr.Reference != _deckID)
                    {
                        sameSheathing = false;
                    }

                    if (sameSheathing)
                    {
                        // The reference names the decking entity, whose parent floor container
                        // tells which decking is modelled.
                        Guid systemFCId = new Guid(rr.Reference);
                        IEntity systemFC = _jobPortal.Job.FindChildEntity(systemFCId);

                        if (systemFC is IParentFloorDecking entityCanBeSheathing)
                        {
                            IFloorContainer namedParent = (IFloorContainer)systemFC.Parent;
                            if (namedParent is IFloorContainer floor)
                            {
                                // The modelled deck recommendation is the rating whose material
                                // matches the container's current decking; if several match, the
                                // last one wins.
                                if (floor.Decking.ID.Equals(rr.Material.MaterialDetails.ID))
                                {
                                    _modelledDeckRecommendation = new SheathingResultRecommendation(rr, ResultType.Deck, _totalModelledSheathingPrice, _totalModelledSheathingArea);
                                }
                            }
                        }
                    }

                    // Every rating with a bucket from 1 to 3 is listed, whether or not it matches
                    // the modelled decking.
                    List<ResultRecommendationAbstract> dest = null;
                    switch (rr.Bucket)
                    {
                        case GoodBucket:
                            dest = _goodSetDeck;
                            break;
                        case BetterBucket:
                            dest = _betterSetDeck;
                            break;
                        case BestBucket:
                            dest = _bestSetDeck;
                            break;
                    }
                    if (dest != null)
                    {
                        dest.Add(new SheathingResultRecommendation(rr, ResultType.Deck, _totalModelledSheathingPrice, _totalModelledSheathingArea));
                    }
                }

                SortByPrice comparison = new SortByPrice();

                // When the ExcludeFailed setting is on, each framing set goes through
                // FilterExcluded first; decking sets are not passed to it.
                if( ProgramSettings.TalmeRaProperties.ExcludeFailed ) 
                { 
                    FilterExcluded( _goodSet, allSystemFloors, rulingEntity );
                    FilterExcluded( _betterSet, allSystemFloors, rulingEntity );
                    FilterExcluded( _bestSet, allSystemFloors, rulingEntity );
                } 
                // Keeps one entry per material name before sorting, so each product shows once per
                // bucket.
                FilterWithinSeries(_goodSet);
                FilterWithinSeries(_betterSet);
                FilterWithinSeries(_bestSet);

                // Sorting after the series filter puts the cheapest remaining option at index 0,
                // which SetPicks chooses as the default.
                _goodSet.Sort(comparison);
                _betterSet.Sort(comparison);
                _bestSet.Sort(comparison);

                _resultsByCategory.Add(GoodBucket, _goodSet);
                _resultsByCategory.Add(BetterBucket, _betterSet);
                _resultsByCategory.Add(BestBucket, _bestSet);
                // Widths are shared by every recommendation in the program, so they are widened
                // here for all sets before any text is built.
                SetDisplayWidths(_goodSet);
                SetDisplayWidths(_betterSet);
                SetDisplayWidths(_bestSet);

                FilterWithinSeries(_goodSetDeck);
                FilterWithinSeries(_betterSetDeck);
                FilterWithinSeries(_bestSetDeck);

                _goodSetDeck.Sort(comparison);
                _betterSetDeck.Sort(comparison);
                _bestSetDeck.Sort(comparison);

                _resultsByCategoryDeck.Add(GoodBucket, _goodSetDeck);
                _resultsByCategoryDeck.Add(BetterBucket, _betterSetDeck);
                _resultsByCategoryDeck.Add(BestBucket, _bestSetDeck);
                SetDisplayWidths(_goodSetDeck);
                SetDisplayWidths(_betterSetDeck);
                SetDisplayWidths(_bestSetDeck);
            }

            /// <summary>
            /// Rebuilds the decking buckets for a new joist spacing from the stored ratings and
            /// resets the decking picks. The construction-time deck sets used by the trace output
            /// stay as they are.
            /// </summary>
            internal void RefreshDeckingCategories(float spacing)
            {
                List<FEMResultRecommendation> tempList = _deckingRatings.RatingsForSpacing(spacing);

                // Cleared first because Add below would reject the existing bucket keys.
                _resultsByCategoryDeck.Clear();

                SortByPrice comparison = new SortByPrice();

                List<ResultRecommendationAbstract> goodList = new List<ResultRecommendationAbstract>();
                List<ResultRecommendationAbstract> betterList = new List<ResultRecommendationAbstract>();
                List<ResultRecommendationAbstract> bestList = new List<ResultRecommendationAbstract>();
                foreach (FEMResultRecommendation rr in tempList)
                {
                    List<ResultRecommendationAbstract> dest = null;
                    switch (rr.Bucket)
                    {
                        case GoodBucket:
                            dest = goodList;
                            break;
                        case BetterBucket:
                            dest = betterList;
                            break;
                        case BestBucket:
                            dest = bestList;
                            break;
                    }
                    if (dest != null)
                    {
                        dest.Add(new SheathingResultRecommendation(rr, ResultType.Deck, _totalModelledSheathingPrice, _totalModelledSheathingArea));
                    }
                }

                FilterWithinSeries(goodList);
                FilterWithinSeries(betterList);
                FilterWithinSeries(bestList);

                goodList.Sort(comparison);
                betterList.Sort(comparison);
                bestList.Sort(comparison);

                _resultsByCategoryDeck.Add(GoodBucket, goodList);
                _resultsByCategoryDeck.Add(BetterBucket, betterList);
                _resultsByCategoryDeck.Add(BestBucket, bestList);
                SetDisplayWidths(goodList);
                SetDisplayWidths(betterList);
                SetDisplayWidths(bestList);

                // Earlier decking picks may not be in the new lists, so they are chosen again.
                ResetDeckPicks();
            }

            /// <summary>
            /// Calls SetFieldWidths on each item, widening the shared columns for the whole list.
            /// </summary>
            private static void SetDisplayWidths(List<ResultRecommendationAbstract> recommendations)
            {
                foreach (ResultRecommendationAbstract item in recommendations)
                {
                    item.SetFieldWidths();
                }
            }

            /// <summary>
            /// Keeps one recommendation per material name: for joists the widest spacing, for beams
            /// the fewest plies, for decking the first seen. The list is refilled in place, so
            /// callers see the result in the same list object.
            /// </summary>
            private static void FilterWithinSeries(List<ResultRecommendationAbstract> recommendations)
            {
                Dictionary<string, ResultRecommendationAbstract> temp = new Dictionary<string, ResultRecommendationAbstract>();
                foreach (ResultRecommendationAbstract rr in recommendations)
                {
                    if (temp.ContainsKey(rr.Recommendation.Material.MaterialDetails.Name))
                    {
                        ResultRecommendationAbstract existing = temp[rr.Recommendation.Material.MaterialDetails.Name];
                        if (rr.ResultType == ResultType.Joist)
                        {
                            // Only a strictly greater spacing replaces the kept entry; with equal
                            // spacings the first one stays.
                            if (rr.Recommendation.Material.OnCenterSpacing(LengthMeasurementUnit.Inch) > existing.Recommendation.Material.OnCenterSpacing(LengthMeasurementUnit.Inch))
                            {
                                temp[rr.Recommendation.Material.MaterialDetails.Name] = rr;
                            }
                        }
                        else if (rr.ResultType == ResultType.Beam)
                        {
                            // Only strictly fewer plies replace the kept entry.
                            if (rr.Recommendation.Material.Plies < existing.Recommendation.Material.Plies)
                            {
                                temp[rr.Recommendation.Material.MaterialDetails.Name] = rr;
                            }
                        }
                        else if (rr.ResultType == ResultType.Deck)
                        {
                            // Decking keeps the first entry for each name.
                            continue;
                        }
                    }
                    else
                    {
                        temp.Add(rr.Recommendation.Material.MaterialDetails.Name, rr);
                    }
                }

                // Refilled in dictionary enumeration order; callers sort afterwards.
                recommendations.Clear();
                foreach (KeyValuePair<string, ResultRecommendationAbstract> pair in temp)
                {
                    recommendations.Add(pair.Value);
                }
            }

            /// <summary>
            /// Wraps one bucketed recommendation in the joist or beam pricing class that matches
            /// the system, using the stored modelled totals as its baseline.
            /// </summary>
            private void AssignRecommendationToSet(FEMResultRecommendation recommendation, List<ResultRecommendationAbstract> set, ResultType resultType)
            {
                if (Joists)
                {
                    set.Add(new JoistResultRecommendation(recommendation, resultType, SystemModelledFramingPrice, _totalModelledBeamPrice, _system, _jobPortal));
                }
                else
                {
                    set.Add(new BeamResultRecommendation(recommendation, resultType, SystemModelledFramingPrice, _totalModelledBeamLength, _totalNonBeamModelledFramingPrice));
                }
            }

            /// <summary>
            /// Sets each framing pick to the first, cheapest entry of its bucket. The selected pick
            /// ends at the highest non-empty bucket: with good and best filled and better empty,
            /// best is selected. An empty bucket leaves its earlier pick unchanged.
            /// </summary>
            internal void SetPicks()
            {
                if (_resultsByCategory[GoodBucket].Count > 0)
                {
                    _goodPick = _resultsByCategory[GoodBucket][0];
                    _selectedPick = _goodPick;
                }
                if (_resultsByCategory[BetterBucket].Count > 0)
                {
                    _betterPick = _resultsByCategory[BetterBucket][0];
                    _selectedPick = _betterPick;
                }
                if (_resultsByCategory[BestBucket].Count > 0)
                {
                    _bestPick = _resultsByCategory[BestBucket][0];
                    _selectedPick = _bestPick;
                }

                // Decking defaults are reset with the framing ones.
                ResetDeckPicks();
            }

            /// <summary>
            /// Same rule as SetPicks for decking, except that all four decking picks are cleared
            /// first, so an empty bucket leaves its pick null.
            /// </summary>
            internal void ResetDeckPicks()
            {
                _goodPickDeck = null;
                _betterPickDeck = null;
                _bestPickDeck = null;
                _selectedPickDeck = null;
                if (_resultsByCategoryDeck[GoodBucket].Count > 0)
                {
                    _goodPickDeck = _resultsByCategoryDeck[GoodBucket][0];
                    _selectedPickDeck = _goodPickDeck;
                }
                if (_resultsByCategoryDeck[BetterBucket].Count > 0)
                {
                    _betterPickDeck = _resultsByCategoryDeck[BetterBucket][0];
                    _selectedPickDeck = _betterPickDeck;
                }
                if (_resultsByCategoryDeck[BestBucket].Count > 0)
                {
                    _bestPickDeck = _resultsByCategoryDeck[BestBucket][0];
                    _selectedPickDeck = _bestPickDeck;
                }
            }

            /// <summary>
            /// Keeps the recommendations whose product depth in inches equals height within
            /// Units.ToleranceDistance.
            /// </summary>
            private List<ResultRecommendationAbstract> GetFilteredList(float height, List<ResultRecommendationAbstract> fullSet)
            {
                List<ResultRecommendationAbstract> filteredList = new List<ResultRecommendationAbstract>();

                foreach (ResultRecommendationAbstract recommendation in fullSet)
                {
                    if (recommendation.Product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inch).IsEqual(height, Units.ToleranceDistance))
                    {
                        filteredList.Add(recommendation);
                    }
                }
                return filteredList;
            }

            /// <summary>
            /// Shows only recommendations of one depth, or all of them again. The full lists in
            /// _goodSet, _betterSet and _bestSet are never changed, so filtering can be undone.
            /// </summary>
            public void FilterJoistRecommendationsByHeight(bool filter, float height)
            {
                if (filter)
                {
                    _resultsByCategory[GoodBucket] = GetFilteredList(height, _goodSet);
                    _resultsByCategory[BetterBucket] = GetFilteredList(height, _betterSet);
                    _resultsByCategory[BestBucket] = GetFilteredList(height, _bestSet);

                    // The picks are chosen again only when the current selection is not of the
                    // chosen depth; otherwise the user's choice is kept.
                    if (_selectedPick != null && _selectedPick.Product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inch).IsNotEqual(height, Units.ToleranceDistance))
                    {
                        SetPicks();
                    }
                }
                else
                {
                    // Turning the filter off shows the full lists again but leaves the picks as
                    // they are.
                    _resultsByCategory[GoodBucket] = _goodSet;
                    _resultsByCategory[BetterBucket] = _betterSet;
                    _resultsByCategory[BestBucket] = _bestSet;
                }
            }

            public bool Joists => _joistSystem;
            public IEntity RulingBeam { get { return _rulingBeam; } set { _rulingBeam = value; } }
            /// <summary>
            /// _id holds the modelled member's reference and must be a Guid string; it is empty
            /// when no modelled recommendation was found.
            /// </summary>
            public Guid GUID => new Guid(_id);
            public ResultRecommendationAbstract ModelledRecommendation => _modelledRecommendation;
            public ResultRecommendationAbstract ModelledDeckRecommendation => _modelledDeckRecommendation;
            /// <summary>
            /// The modelled decking's rating at the spacing now in use: the modelled joist spacing
            /// when framing is kept or nothing is selected, and the selected joist's spacing
            /// otherwise. With no modelled decking, Guid.Empty is looked up.
            /// </summary>
            public int ModelledDeckRecommendationBucket
            {
                get
                {
                    float spacing;
                    if (KeepCurrentFraming || SelectedPick == null)
                    {
                        spacing = ModelledRecommendation.Product.OnCenterSpacing(LengthMeasurementUnit.Inch);
                    }
                    else
                    {
                        spacing = SelectedPick.Product.OnCenterSpacing(LengthMeasurementUnit.Inch);
                    }
                    Guid deckId = ModelledDeckRecommendation == null ? Guid.Empty : ModelledDeckRecommendation.Recommendation.Material.MaterialDetails.ID;
                    return _deckingRatings.MaterialRatingAtSpacing(spacing, deckId);
                }
            }
            /// <summary>
            /// The modelled decking's rating at the modelled joist spacing, whatever framing is
            /// selected.
            /// </summary>
            public int ModelledDeckRatingRecommendationBucket
            {
                get
                {
                    float spacing = ModelledRecommendation.Product.OnCenterSpacing(LengthMeasurementUnit.Inch);
                    Guid deckId = ModelledDeckRecommendation == null ? Guid.Empty : ModelledDeckRecommendation.Recommendation.Material.MaterialDetails.ID;
                    return _deckingRatings.MaterialRatingAtSpacing(spacing, deckId);
                }
            }
            /// <summary>
            /// The selected decking's rating at the spacing now in use; it reads SelectedPickDeck,
            /// so callers check it is set.
            /// </summary>
            public int SelectedDeckRecommendationBucket
            {
                get
                {
                    float spacing;
                    if (KeepCurrentFraming || SelectedPick == null)
                    {
                        spacing = ModelledRecommendation.Product.OnCenterSpacing(LengthMeasurementUnit.Inch);
                    }
                    else
                    {
                        spacing = SelectedPick.Product.OnCenterSpacing(LengthMeasurementUnit.Inch);
                    }
                    return _deckingRatings.MaterialRatingAtSpacing(spacing, SelectedPickDeck.Recommendation.Material.MaterialDetails.ID);
                }
            }
            /// <summary>
            /// Each pick setter also moves the selection, so the most recently changed bucket
            /// decides the price and the reframing material.
            /// </summary>
            public ResultRecommendationAbstract GoodPick { get { return _goodPick; } set { _goodPick = value; _selectedPick = value; } }
            public ResultRecommendationAbstract BetterPick { get { return _betterPick; } set { _betterPick = value; _selectedPick = value; } }
            public ResultRecommendationAbstract BestPick { get { return _bestPick; } set { _bestPick = value; _selectedPick = value; } }
            public ResultRecommendationAbstract GoodPickDeck { get { return _goodPickDeck; } set { _goodPickDeck = value; _selectedPickDeck = value; } }
            public ResultRecommendationAbstract BetterPickDeck { get { return _betterPickDeck; } set { _betterPickDeck = value; _selectedPickDeck = value; } }
            public ResultRecommendationAbstract BestPickDeck { get { return _bestPickDeck; } set { _bestPickDeck = value; _selectedPickDeck = value; } }
            public List<string> DesignNotes => _designNotes;
            public bool KeepCurrentFraming { get { return _keepCurrentFraming; } set { _keepCurrentFraming = value; } }
            public bool KeepCurrentDecking { get { return _keepCurrentDecking; } set { _keepCurrentDecking = value; } }
            public ResultRecommendationAbstract SelectedPick => _selectedPick;
            public ResultRecommendationAbstract SelectedPickDeck => _selectedPickDeck;
            public List<ResultRecommendationAbstract> ListGood => _resultsByCategory[GoodBucket];
            public List<ResultRecommendationAbstract> ListBetter => _resultsByCategory[BetterBucket];
            public List<ResultRecommendationAbstract> ListBest => _resultsByCategory[BestBucket];
            public List<ResultRecommendationAbstract> ListGoodDeck => _resultsByCategoryDeck[GoodBucket];
            public List<ResultRecommendationAbstract> ListBetterDeck => _resultsByCategoryDeck[BetterBucket];
            public List<ResultRecommendationAbstract> ListBestDeck => _resultsByCategoryDeck[BestBucket];
            public ReframingAction ReframingAction => _reframingAction;
            public string SystemName { get { return _systemName; } set { _systemName = value; } }
            public ReframeSelection ReframeSelection { get { return _reframeSelection; } set { _reframeSelection = value; } }
            /// <summary>
            /// Created on first read when null, so callers always get a list they can fill.
            /// </summary>
            public List<IEntity> SelectedReframeEntities
            {
                get
                {
                    if (_selectedReframeEntities == null)
                    {
                        _selectedReframeEntities = new List<IEntity>();
                    }
                    return _selectedReframeEntities;
                }
            }

            /// <summary>
            /// One Guid per sheet element; a container with several sheets appears several times.
            /// </summary>
            public List<Guid> SystemFloorContainers
            {
                get
                {
                    List<Guid> fcIdList = new List<Guid>();
                    foreach (FEMFloor sheet in _system.SheetElements)
                    {
                        fcIdList.Add(sheet.FloorContainerId);
                    }
                    return fcIdList;
                }
            }

            /// <summary>
            /// Selects elements by StructuralType, not by member type as IsBeam does, and converts
            /// each reference to a Guid.
            /// </summary>
            public List<Guid> SystemBeams => _system.LinearElements.Where(w => w.StructuralType == StructuralType.Beam).ToList().ConvertAll(ConverterToGuid);

            public float SystemModelledPrice => _totalModelledSystemPrice;
            /// <summary>
            /// Recomputed on each read from the modelled parts, with the same zero and sentinel
            /// rules as the stored system total.
            /// </summary>
            public float SystemModelledFramingPrice => ForceZeroPrice(_totalModelledBeamPrice, _totalModelledJoistPrice, _totalModelledRimPrice, _totalModelledBlockingPrice);
            public float SystemModelledDeckingPrice => _totalModelledSheathingPrice;
            public string TotalModelledPrice => _totalModelledSystemPrice.ToString("C");

            /// <summary>
            /// Framing price of the current joist choice, plus decking when includeDecking is true;
            /// the stored modelled totals serve as the baseline.
            /// </summary>
            public float JoistSelectedSystemPrice(bool includeDecking)
            {
                float sp = TotalJoistSystemPrice(includeDecking,
                    _keepCurrentFraming, _keepCurrentDecking,
                    _selectedPick, _selectedPickDeck, _system, _jobPortal,
                    _totalModelledBeamPrice, _totalModelledJoistPrice, _totalModelledRimPrice, _totalModelledBlockingPrice, _totalModelledSheathingPrice);
                return sp;
            }
            /// <summary>
            /// Decking is passed only when included, although TotalBeamSystemPrice also checks
            /// includeDecking itself.
            /// </summary>
            public float BeamSelectedSystemPrice(bool includeDecking)
            {
                ResultRecommendationAbstract selectedDeckRecommendation = null;
                if (includeDecking)
                {
                    selectedDeckRecommendation = _selectedPickDeck;
                }
                float sp = TotalBeamSystemPrice(includeDecking,
                    _keepCurrentFraming, _keepCurrentDecking,
                    _selectedPick, selectedDeckRecommendation,
                    _totalModelledBeamPrice, _totalModelledJoistPrice, _totalModelledRimPrice, _totalModelledBlockingPrice, _totalModelledSheathingPrice);
                return sp;
            }

            /// <summary>
            /// Adds framing and decking prices. Keeping framing uses the ForceZeroPrice of the
            /// modelled parts; otherwise the pick's price is used, or 0 when there is no pick. For
            /// example, joists 1200, rim 300, beams 500 and no blocking (-0.0001) make 2000, and a
            /// decking pick of 800 raises that to 2800.
            /// </summary>
            static private float TotalJoistSystemPrice(bool includeDecking, bool keepCurrentFraming, bool keepCurrentDecking,
                ResultRecommendationAbstract joistPick, ResultRecommendationAbstract sheathingPick, FEMFloorSystem system, IJobPortalEx jobPortal,
                float totalModelledBeamPrice, float totalModelledJoistPrice, float totalModelledRimPrice, float totalModelledBlockingPrice, float totalModelledSheathingPrice)
            {
                float sheathingPrice = 0f;
                float joistPrice = 0f;

                // Decking counts only when asked for. Keeping it uses the modelled sheathing
                // price; otherwise the decking pick is used, or nothing when there is none.
                if (includeDecking)
                {
                    if (keepCurrentDecking)
                    {
                        sheathingPrice = totalModelledSheathingPrice;
                    }
                    else if( sheathingPick != null )
                    {
                        sheathingPrice = sheathingPick.RecommendedMaterialSystemPrice;
                    }
                }
                if (keepCurrentFraming)
                {
                    joistPrice = ForceZeroPrice(totalModelledJoistPrice, totalModelledBlockingPrice, totalModelledRimPrice, totalModelledBeamPrice);
                }
                else if (joistPick != null)
                {
                    joistPrice = joistPick.RecommendedMaterialSystemPrice;
                }

                // No zero check here, so a zero framing price still adds the decking price.
                return joistPrice + sheathingPrice;
            }
            /// <summary>
            /// Same rules as TotalJoistSystemPrice for a beam system; the parts are passed in a
            /// different order, which does not change the sum.
            /// </summary>
            static private float TotalBeamSystemPrice(bool includeDecking, bool keepCurrentFraming, bool keepCurrentDecking,
                ResultRecommendationAbstract beamPick, ResultRecommendationAbstract sheathingPick,
                float totalModelledBeamPrice, float totalModelledJoistPrice, float totalModelledRimPrice, float totalModelledBlockingPrice, float totalModelledSheathingPrice)
            {
                float sheathingPrice = 0f;
                float beamPrice = 0f;
                if (includeDecking)
                {
                    if (keepCurrentDecking)
                    {
                        sheathingPrice = totalModelledSheathingPrice;
                    }
                    else if( sheathingPick != null )
                    {
                        sheathingPrice = sheathingPick.RecommendedMaterialSystemPrice;
                    }
                }
                if (keepCurrentFraming)
                {
                    beamPrice = ForceZeroPrice(totalModelledBeamPrice, totalModelledJoistPrice, totalModelledRimPrice, totalModelledBlockingPrice);
                }
                else if (beamPick != null)
                {
                    beamPrice = beamPick.RecommendedMaterialSystemPrice;
                }

                return beamPrice + sheathingPrice;
            }

            /// <summary>
            /// Length in inches times unit cost times plies of the element's default product, e.g.
            /// 144 × 0.8 × 2 = 230.4.
            /// </summary>
            static internal float GetFEMLinearElementPrice(FEMLinearElement femLinearElement)
            {
                return femLinearElement.MemberPayload.Length(LengthMeasurementUnit.Inch) * femLinearElement.MemberPayload.DefaultProduct.MaterialDetails.Cost * femLinearElement.MemberPayload.DefaultProduct.Plies;
            }
            /// <summary>
            /// Adds the modelled price of every joist member in the system. A single zero-priced
            /// joist returns 0, meaning unknown.
            /// </summary>
            static private float TotalJoistPrice(FEMFloorSystem system)
            {   
                float price = 0;
                foreach (FEMLinearElement joist in system.LinearElements.Where(l => l.MemberPayload.MemberType == DesignEngineMemberType.Joist))
                {
                    float linearElementPrice = GetFEMLinearElementPrice(joist);
                    if (linearElementPrice == 0f)
                    {   
                        return 0;
                    }
                    price += linearElementPrice;
                }
                return price;
            }
            /// <summary>
            /// Summed length in inches of every element IsBeam accepts, whatever its manufacturer
            /// or inventory entry.
            /// </summary>
            static private float TotalBeamLength(FEMFloorSystem system)
            {
                float length = 0;
                foreach (FEMLinearElement beam in system.LinearElements)
                {
                    if (IsBeam(beam))
                    {
                        length += beam.MemberPayload.Length(LengthMeasurementUnit.Inch);
                    }
                }
                return length;
            }
            /// <summary>
            /// Prices only non-generic beams found in inventory. It returns 0 if any of them prices
            /// at zero, and NoEntitiesOfType when none could be priced, which covers no beams, only
            /// generic beams, or inventory beams absent from the data map.
            /// </summary>
            static private float TotalBeamPrice(FEMFloorSystem system)
            {
                float price = 0;
                bool onlyZeroLengthBeamsFound = true;
                bool inventoryBeamFound = false;
                bool genericBeamFound = false;


                bool inventoryBeamNotFound = false;
                foreach (FEMLinearElement beam in system.LinearElements)
                {
                    if (IsBeam(beam))
                    {
                        IProduct BeamProduct = beam.MemberPayload.DefaultProduct;
                        onlyZeroLengthBeamsFound = false;
                        // Generic-manufacturer beams are only noted and add nothing to the price.
                        if (!MaterialManufacturers.IsGeneric(BeamProduct.MaterialDetails.ManufacturersID))
                        {
                            IInventoryMaterial im = DataMap.GetInventoryMaterial(BeamProduct.MaterialDetails.ID);
                            // Beams whose material the data map does not know are skipped, not
                            // treated as zero.
                            if( im == null ) 
                            {   
                                inventoryBeamNotFound = true;
                                continue;
                            }   

                            float beamPrice = GetFEMLinearElementPrice(beam);
                            if ( beamPrice  == 0f)
                            {
                                return 0;
                            }

                            inventoryBeamFound = true;
                            price += beamPrice;
                        }
                        else
                        {
                            genericBeamFound = true;
                        }
                    }
                }

                // With mixed beams, any priced inventory beam is enough for the sum of the priced
                // beams to be returned.
                if ( onlyZeroLengthBeamsFound || (genericBeamFound && inventoryBeamFound == false) || (inventoryBeamFound == false && inventoryBeamNotFound == true) )
                {
                    return NoEntitiesOfType;
                }

                return price;
            }

            /// <summary>
            /// True for beam members and for GLT members that are neither rim nor blocking, so GLT
            /// rim and blocking are priced only as accessories.
            /// </summary>
            static private bool IsBeam( FEMLinearElement femLinearElement )
            {
                return femLinearElement.MemberPayload.MemberType == DesignEngineMemberType.Beam || 
                  (femLinearElement.MemberPayload.MemberType == DesignEngineMemberType.GLT && femLinearElement.IsRim == false && femLinearElement.IsBlocking == false); 
            }

            /// <summary>
            /// Modelled rim (isRim true) or blocking (false) total. A zero-priced element returns
            /// 0, and no elements of the type returns NoEntitiesOfType.
            /// </summary>
            static private float TotalAccessoryPrice(FEMFloorSystem system, bool isRim)
            {
                float price = 0;
                bool onlyZeroLengthFoundOfType = true;

                foreach (FEMLinearElement accessory in system.LinearElements.Where(l => isRim ? l.IsRim : l.IsBlocking))
                {
                    onlyZeroLengthFoundOfType = false;
                    float linearElementPrice = GetFEMLinearElementPrice(accessory);
                    if ( linearElementPrice == 0f) 
                    { 
                        return 0;
                    }
                    price += linearElementPrice;
                }

                if (onlyZeroLengthFoundOfType)
                {
                    return NoEntitiesOfType;
                }
                return price;
            }

            /// <summary>
            /// Unit cost of each sheet's current product times its sheathing area; there is no zero
            /// check, so an empty system gives 0.
            /// </summary>
            static private float TotalSheathingPrice(FEMFloorSystem system)
            {
                float price = 0;
                foreach (FEMFloor sheet in system.SheetElements)
                {
                    price += sheet.CurrentProduct.MaterialDetails.Cost * sheet.SheathingArea;
                }
                return price;
            }

            static private float TotalSheathingArea(FEMFloorSystem system)
            {
                float area = 0;
                foreach (FEMFloor sheet in system.SheetElements)
                {
                    area += sheet.SheathingArea;
                }
                return area;
            }

            /// <summary>
            /// Writes one System element with the modelled materials and prices and the
            /// construction-time framing and decking sets. It ignores the height filter and any
            /// decking refresh.
            /// </summary>
            public void OutputSystemToTrace(XmlTextWriter writer)
            {
                writer.WriteStartElement("System");
                writer.WriteElementString("SystemName", SystemName);

                writer.WriteStartElement("Modelled");
                if (Joists)
                {
                    // Reads the modelled recommendation, so it must exist.
                    writer.WriteElementString("JoistMaterial", _modelledRecommendation.Product.MaterialDetails.Name);
                    writer.WriteElementString("JoistHeight", _modelledRecommendation.Product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Inch).ToString("F1"));
                    writer.WriteElementString("OnCenterSpacing", _modelledRecommendation.Product.OnCenterSpacing(LengthMeasurementUnit.Inch).ToString("F1"));
                }
                else
                {
                    writer.WriteElementString("BeamMaterial", _modelledRecommendation.Product.MaterialDetails.Name);
                }
                writer.WriteElementString("JoistPrice", _totalModelledJoistPrice.ToString("F2"));
                writer.WriteElementString("BeamPrice", _totalModelledBeamPrice.ToString("F2"));
                writer.WriteElementString("RimPrice", _totalModelledRimPrice.ToString("F2"));
                writer.WriteElementString("BlockingPrice", _totalModelledBlockingPrice.ToString("F2"));
                writer.WriteElementString("TotalFramingPrice", SystemModelledFramingPrice.ToString("F2"));
                writer.WriteElementString("SheathingPrice", _totalModelledSheathingPrice.ToString("F2"));
                writer.WriteEndElement();

                // The good, better and best sets are written as Standard, Enhanced and Premium.
                writer.WriteStartElement("FramingRecommendations");
                OutputSetToTrace("StandardFraming", _goodSet, writer);
                OutputSetToTrace("EnhancedFraming", _betterSet, writer);
                OutputSetToTrace("PremiumFraming", _bestSet, writer);
                writer.WriteEndElement();

                writer.WriteStartElement("SheathingRecommendations");
                OutputSetToTrace("StandardDecking", _goodSetDeck, writer);
                OutputSetToTrace("EnhancedDecking", _betterSetDeck, writer);
                OutputSetToTrace("PremiumDecking", _bestSetDeck, writer);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            /// <summary>
            /// Wraps the items' own trace elements in one element named after the set; an empty set
            /// gives an empty element.
            /// </summary>
            private void OutputSetToTrace(string setName, List<ResultRecommendationAbstract> set, XmlTextWriter writer)
            {
                writer.WriteStartElement(setName);
                foreach (ResultRecommendationAbstract recommendation in set)
                {
                    recommendation.OutputRecommendationToTrace(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Shared by every instance; the most recent constructor call decides which calculator
        /// prices replacement accessories.
        /// </summary>
        private static PriceCalculator _priceCalculator;

        /// <summary>
        /// Frequency range that CalculatePercentRating maps onto 0 to 100 percent.
        /// </summary>
        private const double HIGH_END = 14.25;
        private const double LOW_END = 6.75;

        public IJobPortalEx JobPortal => _jobPortal;

        /// <summary>
        /// Raised after the height filter changes the joist lists, so the view can reload them.
        /// </summary>
        public delegate void RefreshJoistRecommendationsHandler();
        public event RefreshJoistRecommendationsHandler RefreshJoistRecommendations;

        public delegate void RefreshSelectionModeHandler();
        public event RefreshSelectionModeHandler RefreshSelectionMode;

        public delegate void RefreshSelectedFramingHandler();
        public event RefreshSelectedFramingHandler RefreshSelectedFraming;

        public delegate void RefreshSelectedDeckingHandler();
        public event RefreshSelectedDeckingHandler RefreshSelectedDecking;

        [Browsable(false)]
        public event SelectionTypeEventHandler SelectionTypeSelected;

        [Browsable(false)]
        public event SystemSelectionEventHandler SystemSelected;

        [Browsable(false)]
        public event LevelSelectionEventHandler LevelSelected;

        [Browsable(false)]
        public event RequiredFloorDesignReframingSelectionHandler ReframeButtonRequiredFloorDesignReframingSelection;

        [Browsable(false)]
        public event UpdateEntitySelectionEventHandler UpdateEntitySelection;

        [Browsable(false)]
        public event ClearEntitySelectionEventHandler ClearEntitySelection;

        /// <summary>
        /// Level name to the display names of its systems, in constructor order; each name joined
        /// as "level\name" is a key of _systemMap.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, List<string>> _jobTree;
        private Dictionary<string, SystemResults> _systemMap;
        private SystemResults _activeSystem;
        private string _totalModelledPrice;
        private IJobPortalEx _jobPortal;
        private List<IEntity> _selectedReframeEntities;
        private string _startingLevel;
        private double _expectedFrequency;
        /// <summary>
        /// Not serialized, so it returns to false when the object is deserialized.
        /// </summary>
        [NonSerialized]
        private bool _keepSelectedEntitiesWhenUpdatingReframeSelection;

        /// <summary>
        /// Raised only when a handler is attached.
        /// </summary>
        public void RaiseReframeButtonRequiredFloorDesignReframingSelectionEvent(bool enable)
        {
            if (ReframeButtonRequiredFloorDesignReframingSelection != null)
            {
                ReframeButtonRequiredFloorDesignReframingSelection(enable);
            }
        }

        /// <summary>
        /// Writes the active system's choices into its ReframingAction: the new framing and decking
        /// materials, the reframe selection, and the entities to reframe. It does nothing with no
        /// active system, and must run before the active system is replaced or read.
        /// </summary>
        private void UpdateCurrentSystem()
        {
            if (_activeSystem != null)
            {
                // Keeping framing clears the new material. Without a pick, an earlier NewMaterial
                // is left in place.
                if (_activeSystem.KeepCurrentFraming)
                {
                    _activeSystem.ReframingAction.NewMaterial = null;
                }
                else if (_activeSystem.SelectedPick != null)
                {
                    _activeSystem.ReframingAction.NewMaterial = _activeSystem.SelectedPick.Product;
                }

                // Decking has no such case: with no decking pick the new decking material is
                // cleared.
                if (_activeSystem.KeepCurrentDecking)
                {
                    _activeSystem.ReframingAction.NewDeckingMaterial = null;
                }
                else if( _activeSystem.SelectedPickDeck == null )
                { 
                    _activeSystem.ReframingAction.NewDeckingMaterial = null;
                }
                else
                {
                    _activeSystem.ReframingAction.NewDeckingMaterial = _activeSystem.SelectedPickDeck.Product;
                }

                _activeSystem.ReframingAction.ReframeSelection = ReframeSelection;
                List<IEntity> reframingItems = new List<IEntity>();
                List<IEntity> deckingReframingItems = new List<IEntity>();

                // The active system's floor containers, resolved from the job by the Guids of its
                // sheets.
                List<IFloorContainer> systemFloorContainerList = ActiveSystemFloorContainers(_jobPortal).Filter<IFloorContainer>(false).ToList();
                if (_activeSystem.Joists)
                {
                    // Whole-system reframing of joists covers every container, for framing and
                    // decking alike.
                    if (ReframeSelection == ReframeSelection.WholeSystem)
                    {
                        foreach (IFloorContainer fc in systemFloorContainerList)
                        {
                            reframingItems.Add(fc);
                            deckingReframingItems.Add(fc);
                        }
                    }
                    else
                    {
                        // For a partial selection, the system's stored entity list is replaced by
                        // the current selection, so it can be restored when the user comes back to
                        // this system.
                        _activeSystem.SelectedReframeEntities.Clear();
                        foreach (IEntity ent in SelectedReframeEntities)
                        {
                            _activeSystem.SelectedReframeEntities.Add(ent);
                            reframingItems.Add(ent);
                        }
                        // Decking is still changed per container, so all containers are listed
                        // when decking is not kept.
                        if (!_activeSystem.KeepCurrentDecking)
                        {
                            foreach (IFloorContainer fc in systemFloorContainerList)
                            {
                                deckingReframingItems.Add(fc);
                            }
                        }
                    }
                }
                else
                {
                    // A beam system reframes only its governing beam.
                    reframingItems.Add(_activeSystem.RulingBeam);
                    if (!_activeSystem.KeepCurrentDecking)
                    {   // and perhaps there may be special cases when there are multiple BT4X8 with different clear span with Deck/Not Deck/ Thickness/ Narrow/ FrameSpacing. 
                        // Misc Joist -> Posts -> BT4-8 Beam 2 post (not deck), beam 3 posts(deck) all these beams are still BT4X8
                        foreach (IFloorContainer fc in systemFloorContainerList)
                        {
                            deckingReframingItems.Add(fc);
                        }
                    }
                }
                // Whole lists are replaced, not merged, so every call writes the current state.
                _activeSystem.ReframingAction.ReframingItems = reframingItems;
                _activeSystem.ReframingAction.DeckingReframingItems = deckingReframingItems;
            }
        }

        /// <summary>
        /// Stores the active system's choices, clears the active system and raises LevelSelected;
        /// it expects a LevelSelected handler to be attached.
        /// </summary>
        public void SelectLevel(string levelName)
        {
            UpdateCurrentSystem();
            _activeSystem = null;
            LevelSelected(levelName);
        }

        /// <summary>
        /// Makes the named system active and restores its saved entity selection, raising the
        /// selection events and SystemSelected. Unknown names are ignored.
        /// </summary>
        public void SelectFloorSystem(string selectedSystem)
        {
            string systemName = selectedSystem;
            if (_systemMap.TryGetValue(systemName, out SystemResults sr))
            {
                // With no active system there are no choices to store, so the entity selection is
                // first cleared and loaded from the incoming system.
                if (_activeSystem == null)
                {
                    UpdateSelectedItems(sr);
                }
                else
                {
                    UpdateCurrentSystem();
                }

                _activeSystem = sr;
                // A system that already has saved entities keeps them when the reframe selection
                // is next set.
                KeepSelectedEntitiesWhenUpdatingReframeSelection = _activeSystem.SelectedReframeEntities.Any();
                UpdateSelectedItems(_activeSystem);
                if (SystemSelected != null)
                {
                    SystemSelected(this);
                }
            }
        }

        /// <summary>
        /// Raises ClearEntitySelection, copies the system's saved entities into the shared
        /// SelectedReframeEntities list, then raises UpdateEntitySelection with the system's list,
        /// in that order so the view clears before it redraws.
        /// </summary>
        private void UpdateSelectedItems(SystemResults system)
        {
            // Clear any currently selected entities before updating the selection
            if(ClearEntitySelection != null)
            {
                ClearEntitySelection();
            }
            // Refresh the selected entities
            SelectedReframeEntities.Clear();
            SelectedReframeEntities.AddRange(system.SelectedReframeEntities);
            if(UpdateEntitySelection != null)
            {
                UpdateEntitySelection(system.SelectedReframeEntities);
            }
        }

		/// <summary>
		/// Reads and writes the active system's setting; with no active system it reads WholeSystem
		/// and ignores writes.
		/// </summary>
		[Browsable( false )]
		public ReframeSelection ReframeSelection
		{
			get
			{
				if( _activeSystem != null ) 
				{ 
					return _activeSystem.ReframeSelection;
				}
				return ReframeSelection.WholeSystem;
			}

			private set 
			{
				if( _activeSystem != null ) 
				{ 
					_activeSystem.ReframeSelection = value;
				} 
			}
		}

        /// <summary>
        /// The beam that governs a beam system, or null when there is none or no system is active.
        /// </summary>
        public IEntity ActiveSystemRulingBeam()
        {
            if (_activeSystem != null)
            {
                return _activeSystem.RulingBeam;
            }
            return null;
        }

		/// <summary>
		/// Returns the job's structural beams that hold floor design results and whose IDs match
		/// the active system's beam references, in reference order; references with no match are
		/// skipped.
		/// </summary>
		public EntityCollection ActiveSystemAllBeams( IJobPortalEx jobPortal )
		{
			EntityCollection ec = new EntityCollection();
			if( _activeSystem != null )
			{
				List<IContainFloorSystemDesignResults> beamList = jobPortal.Job.Entities.Filter<IContainFloorSystemDesignResults>().Where(w => w is IStructural s && s.StructureType == StructuralType.Beam ).ToList();

            	foreach (Guid guid in _activeSystem.SystemBeams)
				{
					IContainFloorSystemDesignResults cfsdr  = beamList.FirstOrDefault( bm => bm.ID == guid);
					if( cfsdr != null )
					{ 
						ec.Add( cfsdr as IEntity );
					}
				} 
			}
			return ec;
		}

		/// <summary>
		/// Returns the job's floor containers matching the active system's sheets, in sheet order,
		/// skipping IDs not found in the job.
		/// </summary>
		public EntityCollection ActiveSystemFloorContainers( IJobPortalEx jobPortal )
		{
			EntityCollection ec = new EntityCollection();
			if( _activeSystem != null )
			{
				List<IFloorContainer> containerList = jobPortal.Job.Entities.Filter<IFloorContainer>().ToList();

            	foreach (Guid guid in _activeSystem.SystemFloorContainers)
				{
					IFloorContainer iFC  = containerList.FirstOrDefault( fc => fc.ID == guid);
					if( iFC != null )
					{ 
						ec.Add( iFC as IEntity );
					}
				} 
			}
			return ec;
		}

		/// <summary>
		/// Filters only when a RefreshJoistRecommendations handler is attached and a system is
		/// active, and then raises it so the view reloads the lists.
		/// </summary>
		public void FilterJoistRecommendationsByHeight( bool filter, float height )
		{
			if( RefreshJoistRecommendations != null && _activeSystem != null )
			{
				_activeSystem.FilterJoistRecommendationsByHeight( filter, height );
				RefreshJoistRecommendations();
			} 
		}

		/// <summary>
		/// Shared list for the current view. UpdateSelectedItems refills it from a system, and
		/// UpdateCurrentSystem copies it back for partial selections.
		/// </summary>
		[Browsable( false )]
		public List<IEntity> SelectedReframeEntities => _selectedReframeEntities;
		
		[Browsable( false )]
		public string StartingLevel { get { return _startingLevel; } set { _startingLevel = value; } }

		/// <summary>
		/// Reports the decking or framing keep flag of the active system, or false when none is
		/// active.
		/// </summary>
		[Browsable( false )]
		public bool ActiveSystemKeepCurrentMaterial(bool decking)
		{
			if( _activeSystem != null )
			{
				if(decking)
				{ 
					return _activeSystem.KeepCurrentDecking;
				}
				return _activeSystem.KeepCurrentFraming;
			}
			return false;
		}

		/// <summary>
		/// Sets the decking or framing keep flag on the active system; nothing happens with no
		/// active system.
		/// </summary>
		[Browsable( false )]
		public void SetActiveSystemKeepCurrentMaterialState( bool keepCurrent, bool decking )
		{
			if( _activeSystem != null )
			{
				if( decking ) 
				{ 
					_activeSystem.KeepCurrentDecking = keepCurrent;
				}
				else
				{ 
					_activeSystem.KeepCurrentFraming = keepCurrent; 		
					// The framing choice sets the joist spacing, so the decking buckets are
					// rebuilt for it.
					RefreshActiveSystemDeckingRatings();
				} 
			}
		}

		/// <summary>
		/// Rebuilds the active system's decking buckets for the spacing in use, from the modelled
		/// joist when framing is kept or from the selected joist; with neither, nothing changes.
		/// </summary>
		[Browsable( false )]
		public void RefreshActiveSystemDeckingRatings()
		{
			if( _activeSystem != null )
			{
				if( _activeSystem.KeepCurrentFraming ) 
				{ 
					float spacing = _activeSystem.ModelledRecommendation.Recommendation.Material.OnCenterSpacing(LengthMeasurementUnit.Inch);
					_activeSystem.RefreshDeckingCategories( spacing );
				} 
				else if( _activeSystem.SelectedPick != null )
				{ 
					float spacing = _activeSystem.SelectedPick.Recommendation.Material.OnCenterSpacing(LengthMeasurementUnit.Inch);
					_activeSystem.RefreshDeckingCategories( spacing );
				}
			}
		}

		/// <summary>
		/// Returns one ReframingAction per system, after first storing the active system's current
		/// choices so they are included.
		/// </summary>
		[Browsable( false )]
		public List<IReframingAction> FloorReframingActions
		{ 
			get 
			{ 
				List<IReframingAction> recommendations = new List<IReframingAction>();
				UpdateCurrentSystem();
				foreach( KeyValuePair<string,SystemResults> pair in _systemMap )
				{ 
					recommendations.Add( pair.Value.ReframingAction );
				}
				return recommendations;
			} 
		}

		/// <summary>
		/// Short text of the framing in use: the modelled one when kept, the selected one
		/// otherwise, and empty when neither applies.
		/// </summary>
		[Browsable( false )]
		[LocDisplayNameAttribute( Strings.ID.PMCURRENTMATERIAL )]
		public string SelectedMaterial
		{
			get
			{
				if(_activeSystem != null)
				{
					if( _activeSystem.KeepCurrentFraming )
					{ 
						return _activeSystem.ModelledRecommendation.ShortString();
					}
					else if( _activeSystem.SelectedPick != null )
					{ 
						return _activeSystem.SelectedPick.ShortString();
					}
					return string.Empty;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Rating of the framing in use via CalculatePercentRating; it also stores the frequency in
		/// _expectedFrequency as it reads.
		/// </summary>
		[Browsable( false )]
		[LocDisplayNameAttribute( Strings.ID.PMCOMPARATIVEFREQUENCY )]
		public string SelectedMaterialRating 
		{ 
			get 
			{ 
				if(_activeSystem != null)
				{
					if( _activeSystem.KeepCurrentFraming )
					{ 
						_expectedFrequency = (double)_activeSystem.ModelledRecommendation.Recommendation.ExpectedFrequency;
						return CalculatePercentRating( _expectedFrequency );
					}
					else if( _activeSystem.SelectedPick != null )
					{ 
						_expectedFrequency = (double)_activeSystem.SelectedPick.Recommendation.ExpectedFrequency;
						return CalculatePercentRating( _expectedFrequency );
					}
					return string.Empty;
				} 
				return string.Empty; 
			} 
		}
 
		/// <summary>
		/// Short text of the decking in use; empty when decking is kept but no modelled deck
		/// recommendation exists.
		/// </summary>
		[Browsable( false )]
		[LocDisplayNameAttribute( Strings.ID.PMCURRENTDECKMATERIAL )]
		public string SelectedDeckMaterial
		{
			get
			{
				if(_activeSystem != null )
				{
					if( _activeSystem.KeepCurrentDecking )
					{
						return  _activeSystem.ModelledDeckRecommendation == null? string.Empty: _activeSystem.ModelledDeckRecommendation.ShortString();
					}
					else if( _activeSystem.SelectedPickDeck != null )
					{ 
						return  _activeSystem.SelectedPickDeck.ShortString();
					}
					return string.Empty;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Localized rating name of the decking in use, from the bucket number at the spacing now
		/// in use.
		/// </summary>
		[Browsable( false )]
		[LocDisplayNameAttribute( Strings.ID.PMCOMPARATIVEDECKFREQUENCY )]
		public string SelectedDeckMaterialRating
		{
			get 
			{ 
				if(_activeSystem != null)
				{
					if( _activeSystem.KeepCurrentDecking )
					{ 
						return BucketName( _activeSystem.ModelledDeckRecommendationBucket );
					}
					else if( _activeSystem.SelectedPickDeck != null )
					{ 
						return BucketName( _activeSystem.SelectedDeckRecommendationBucket );
					}
					return string.Empty;
				}
				return string.Empty; 
			} 
		}
		/// <summary>
		/// Short text of the modelled framing, or " -- " when no system or modelled recommendation
		/// exists.
		/// </summary>
		[Browsable( false )]
		public string ModelledMaterial
		{
			get
			{
				if( _activeSystem != null && _activeSystem.ModelledRecommendation != null)
				{
					ResultRecommendationAbstract res = _activeSystem.ModelledRecommendation;
					return res.ShortString();
				}
				return " -- ";
			}
		}

		[Browsable( false )]
		public string ModelledMaterialRating
		{
			get 
			{ 
				if( _activeSystem != null && _activeSystem.ModelledRecommendation != null)
				{
					_expectedFrequency = (double)_activeSystem.ModelledRecommendation.Recommendation.ExpectedFrequency;
					return CalculatePercentRating( _expectedFrequency );
				}
				return " -- "; 
			} 
		}

		/// <summary>
		/// Modelled sheathing price of the active system, CostsOnlyAvailableForWholeSystem for a
		/// partial selection, and 0 with no active system.
		/// </summary>
		[Browsable( false )]
		public float ModelledDeckingPrice
		{
			get
			{
				if (_activeSystem != null)
				{
					if (_activeSystem.ReframeSelection != ReframeSelection.WholeSystem)
					{   // we cannot get proper pricing when only selected items are selected.
						return CostsOnlyAvailableForWholeSystem;
					}
					return _activeSystem.SystemModelledDeckingPrice;
				}
				return 0;
			}
		}

		[Browsable( false )]
		public float ModelledFramingPrice
		{
			get
			{
				if (_activeSystem != null)
				{
					if (_activeSystem.ReframeSelection != ReframeSelection.WholeSystem)
					{   // we cannot get proper pricing when only selected items are selected.
						return CostsOnlyAvailableForWholeSystem;
					}
					return _activeSystem.SystemModelledFramingPrice;
				}
				return 0;
			}
		}

		/// <summary>
		/// Decking price of the current choice, with the same partial-selection sentinel; it is 0
		/// when decking is not kept and nothing is picked.
		/// </summary>
		[Browsable( false )]
		public float SelectedDeckingPrice
		{
			get
			{
				if (_activeSystem != null)
				{
					if (_activeSystem.ReframeSelection != ReframeSelection.WholeSystem)
					{   // we cannot get proper pricing when only selected items are selected.
						return CostsOnlyAvailableForWholeSystem;
					}
					if (_activeSystem.KeepCurrentDecking)
					{
						return _activeSystem.SystemModelledDeckingPrice;
					}
					if (_activeSystem.SelectedPickDeck != null)
					{
						return _activeSystem.SelectedPickDeck.RecommendedMaterialSystemPrice;
					}
				}
				return 0;
			}
		}
		[Browsable( false )]
		public string ModelledDeckingMaterial
		{
			get
			{
				if( _activeSystem != null && _activeSystem.ModelledDeckRecommendation != null)
				{
					ResultRecommendationAbstract res = _activeSystem.ModelledDeckRecommendation;
					return res.ShortString();
				}
				return " -- ";
			}
		}
		[Browsable( false )]
		public string ModelledDeckingRating
		{
			get 
			{
				if( _activeSystem != null && _activeSystem.ModelledDeckRecommendation != null)
				{ 
					return BucketName( _activeSystem.ModelledDeckRatingRecommendationBucket );
				}
				return " -- "; 
			}
		}

		/// <summary>
		/// Framing price alone, since decking is excluded, for a joist or beam system; partial
		/// selections give the sentinel.
		/// </summary>
		[Browsable( false )]
		public float SelectedFramingPrice
		{
			get
			{
				if (_activeSystem != null)
				{
					if (_activeSystem.ReframeSelection != ReframeSelection.WholeSystem)
					{   // we cannot get proper pricing when only selected items are selected.
						return CostsOnlyAvailableForWholeSystem;
					}
					if (_activeSystem.Joists)
					{
						return _activeSystem.JoistSelectedSystemPrice(false);
					}
					return _activeSystem.BeamSelectedSystemPrice(false);
				}
				return 0;
			}
		}

		/// <summary>
		/// Sum of the modelled prices of every system, or OneOrMoreUncostedSystems when any
		/// system's total is zero or below.
		/// </summary>
		[Browsable( false )]
		public float ModelledTotalPrice
		{
			get
			{
				float price = 0;
				bool oneOrMoreFailed = false;
				foreach (SystemResults res in _systemMap.Values)
				{
					float total = res.SystemModelledPrice;
					// A zero total from ForceZeroPrice means unknown, and any such system turns
					// the whole result into the sentinel.
					if (total <= 0)
					{
						oneOrMoreFailed = true;
					}
					price += res.SystemModelledPrice;
				}
				if (oneOrMoreFailed)
				{
					price = OneOrMoreUncostedSystems;
				}
				return price;
			}
		}

		/// <summary>
		/// Sum of each system's chosen framing and decking price, with the same all-or-sentinel
		/// rule as ModelledTotalPrice.
		/// </summary>
		[Browsable( false )]
		public float SelectedMaterialsTotalPrice
		{
			get 
			{ 
				float price = 0;
				bool oneOrMoreFailed = false;
				foreach (SystemResults res in _systemMap.Values)
				{
					if (res.Joists)
					{
						float totalJoists = res.JoistSelectedSystemPrice(true);
						if ( totalJoists <= 0)
						{
							oneOrMoreFailed = true;
						}
						price += totalJoists;
					}
					else
					{
						float totalBeams = res.BeamSelectedSystemPrice(true);
						if ( totalBeams <= 0)
						{
							oneOrMoreFailed = true;
						}
						price += totalBeams;
					}
				}
				if (oneOrMoreFailed)
				{
					price = OneOrMoreUncostedSystems;
				}
				return price;
			}
		}

		/// <summary>
		/// An empty list when no system is active, so callers never get null here.
		/// </summary>
		[Browsable( false )]
		public List<string> ActiveSystemNotes
		{
			get
			{
				if (_activeSystem == null)
				{
					return new List<string>();
				}
				return _activeSystem.DesignNotes;
			}
		}

		[Browsable( false )]
		public bool IsJoistSystem => _activeSystem != null && _activeSystem.Joists;

		/// <summary>
		/// Set when a system with saved entities is selected, and passed with SelectionTypeSelected
		/// so those entities survive the next reframe selection update.
		/// </summary>
		[Browsable( false )]
		private bool KeepSelectedEntitiesWhenUpdatingReframeSelection
		{
			get
			{
				return _keepSelectedEntitiesWhenUpdatingReframeSelection;
			}
			set
			{
				_keepSelectedEntitiesWhenUpdatingReframeSelection = value;
			}
		}

		[Browsable( false )]
		public override string DisplayPropertyName => "Northwind FloorValue® Results";

		[Browsable(false)]
		public override string DisplayPropertyTypeName => "DisplayFloorPerformanceProperties";

		/// <summary>
		/// Lists every system as "level\name" in _jobTree order and marks the active one; setting
		/// it stores the outgoing system's choices before switching.
		/// </summary>
		[SortHint( 1 )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint(Strings.ID.PMSYSTEMRFLOORSYSTEMSERSYSTEMR, 10)]
		[LocDisplayName( Strings.ID.PMSELECTEDFLOORSYSTEM )]
		[LocDescription( Strings.ID.PMSELECTED_FLOOR_SYSTEM_PERFORMANCE_D )]
		public StringPicker FloorSystems
		{
			get
			{
				StringPicker sp = new StringPicker();

				string firstname = null;
				foreach (KeyValuePair<string, List<string>> kvp in _jobTree)
				{
					foreach (string name in kvp.Value)
					{
						string n = kvp.Key + "\\" + name;
						sp.Contents.Add(new StringPickerNode(n, n));
						if (firstname == null)
						{
							firstname = n;
						}
					}
				}
				if (_activeSystem != null)
				{
					sp.SelectString(_activeSystem.SystemName, false);
				}
				return sp;
			}
			// Names not found in _systemMap are ignored.
			set
			{
				string name = (string)value.CurrentData;
				if (_systemMap.TryGetValue(name, out SystemResults sr))
				{
					UpdateCurrentSystem();
					_activeSystem = sr;
					// Kept in step with the newly active system.
					_totalModelledPrice = _activeSystem.TotalModelledPrice;
				}
			}
		}

		/// <summary>
		/// Shows the active system's reframe selection. Setting it updates that selection, raises
		/// SelectionTypeSelected and RefreshSelectionMode, and then clears the keep-entities flag.
		/// </summary>
		[SortHint(10)]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.PMSYSTEMRFLOORSYSTEMSERSYSTEMR, 10 )]
		[LocDisplayName( Strings.ID.PMREFRAMINGCHOICE )]
		[LocDescription( Strings.ID.PMREFRAMING_SELECTION_DESCRIPTION )]
		public EnumPicker ReframeChoices
		{
			get
			{
				EnumPicker ep = new EnumPicker(ReframeSelection);
				return ep; 
			} 
			set
			{
				ReframeSelection previousSelection = ReframeSelection;
				ReframeSelection = (ReframeSelection)((StringPicker)value).CurrentData;
				// A real change drops any saved entities; setting the same value keeps them for
				// this one event.
				if(ReframeSelection != previousSelection)
				{
					KeepSelectedEntitiesWhenUpdatingReframeSelection = false;
				}
				if(SelectionTypeSelected != null)
				{
					SelectionTypeSelected(this.ReframeSelection, KeepSelectedEntitiesWhenUpdatingReframeSelection);
				}
				// Cleared after use, so the saved entities survive only the first reframe
				// selection update after a system is selected.
				KeepSelectedEntitiesWhenUpdatingReframeSelection = false;
				if (RefreshSelectionMode != null)
				{
					RefreshSelectionMode();
				}
			}
		}

		/// <summary>
		/// Lists the good framing bucket under each item's long text and selects the current good
		/// pick. It stays empty until a good pick exists.
		/// </summary>
		[SortHint( 20 )]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.PMSYSTEMRFLOORSYSTEMSERSYSTEMR, 10 )]
		[LocDisplayName( Strings.ID.PMSTANDARDFRAMING )]
		[LocDescription( Strings.ID.PMSTANDARD_FRAMING_DESCRIPTION )]
		public StringPicker GoodMaterials
		{
			get
			{
                StringPicker sp = new StringPicker();
                if (_activeSystem != null && _activeSystem.GoodPick != null)
                {
                    foreach (ResultRecommendationAbstract res in _activeSystem.ListGood)
                    {
                        sp.Contents.Add(new StringPickerNode(res.ToString(), res));
                    }
                    if(sp.Contents.Count > 0) 
                    { 
                        sp.SelectString(_activeSystem.GoodPick.ToString(), false);
                    } 
                }
                return sp;
            }
			// Setting through GoodPick also makes this the selected pick, then the view is told to
			// refresh the framing.
			set
			{
				ResultRecommendationAbstract res = (ResultRecommendationAbstract)value.CurrentData;
				if (res != null && _activeSystem != null)
				{
					_activeSystem.GoodPick = res;
					if (RefreshSelectedFraming != null)
					{
						RefreshSelectedFraming();
					}
				}
			}
		}

		/// <summary>
		/// Same as GoodMaterials for the better framing bucket.
		/// </summary>
		[SortHint( 30 )]
		[CategorySortHint( Strings.ID.PMSYSTEMRFLOORSYSTEMSERSYSTEMR, 10 )]
		[LocDisplayName( Strings.ID.PMENHANCED_FRAMING )]
		[LocDescription( Strings.ID.PMENHANCED_FRAMING_DESCRIPTION )]
		public StringPicker BetterMaterials
		{
			get
			{
				StringPicker sp = new StringPicker();
				if (_activeSystem != null && _activeSystem.BetterPick != null)
				{
					foreach (ResultRecommendationAbstract res in _activeSystem.ListBetter)
					{
						sp.Contents.Add(new StringPickerNode(res.ToString(), res));
					}
					if(sp.Contents.Count > 0) 
					{ 
						sp.SelectString(_activeSystem.BetterPick.ToString(), false);
					}
				}
				return sp;
			}
			set
			{
				ResultRecommendationAbstract res = (ResultRecommendationAbstract)value.CurrentData;
				if (res != null && _activeSystem != null)
				{
					_activeSystem.BetterPick = res;
					if (RefreshSelectedFraming != null)
					{
						RefreshSelectedFraming();
					}
				}
			}
		}

		/// <summary>
		/// Same as GoodMaterials for the best framing bucket.
		/// </summary>
		[SortHint( 40 )]
		[CategorySortHint( Strings.ID.PMSYSTEMRFLOORSYSTEMSERSYSTEMR, 10 )]
		[LocDisplayName( Strings.ID.PMPREMIUM_FRAMING )]
		[LocDescription( Strings.ID.PMPREMIUM_FRAMING_DESCRIPTION )]
		public StringPicker BestMaterials
		{
			get
			{
				StringPicker sp = new StringPicker();
				if (_activeSystem != null && _activeSystem.BestPick != null)
				{
					foreach (ResultRecommendationAbstract res in _activeSystem.ListBest)
					{
						sp.Contents.Add(new StringPickerNode(res.ToString(), res));
					}
					if(sp.Contents.Count > 0) 
					{ 
						sp.SelectString(_activeSystem.BestPick.ToString(), false);
					}
				}
				return sp;
			}
			set
			{
				ResultRecommendationAbstract res = (ResultRecommendationAbstract)value.CurrentData;
				if (res != null && _activeSystem != null)
				{
					_activeSystem.BestPick = res;
					if (RefreshSelectedFraming != null)
					{
						RefreshSelectedFraming();
					}
				}
			}
		}

		/// <summary>
		/// Same as GoodMaterials for the good decking bucket, raising RefreshSelectedDecking after
		/// a choice.
		/// </summary>
		[SortHint( 50 )]
		[CategorySortHint( Strings.ID.PMSYSTEMRFLOORSYSTEMSERSYSTEMR, 10 )]
		[LocDisplayName( Strings.ID.PMSTANDARDDECKING )]
		[LocDescription( Strings.ID.PMSTANDARD_DECKING_DESCRIPTION )]
		public StringPicker GoodDeckMaterials
		{
			get
			{
				StringPicker sp = new StringPicker();
				if (_activeSystem != null && _activeSystem.GoodPickDeck != null)
				{
					foreach (ResultRecommendationAbstract res in _activeSystem.ListGoodDeck)
					{
						sp.Contents.Add(new StringPickerNode(res.ToString(), res));
					}
					if(sp.Contents.Count > 0) 
					{ 
						sp.SelectString(_activeSystem.GoodPickDeck.ToString(), false);
					}
				}
				return sp;
			}
			set
			{
				ResultRecommendationAbstract res = (ResultRecommendationAbstract)value.CurrentData;
				if (res != null && _activeSystem != null)
				{
					_activeSystem.GoodPickDeck = res;
					if (RefreshSelectedDecking != null)
					{
						RefreshSelectedDecking();
					}
				}
			}
		}

		/// <summary>
		/// Same as GoodDeckMaterials for the better decking bucket.
		/// </summary>
		[SortHint( 60 )]
		[CategorySortHint( Strings.ID.PMSYSTEMRFLOORSYSTEMSERSYSTEMR, 10 )]
		[LocDisplayName( Strings.ID.PMENHANCED_DECKING )]
		[LocDescription( Strings.ID.PMENHANCED_DECKING_DESCRIPTION )]
		public StringPicker BetterDeckMaterials
		{
			get
			{
				StringPicker sp = new StringPicker();
				if (_activeSystem != null && _activeSystem.BetterPickDeck != null)
				{
					foreach (ResultRecommendationAbstract res in _activeSystem.ListBetterDeck)
					{
						sp.Contents.Add(new StringPickerNode(res.ToString(), res));
					}
					if(sp.Contents.Count > 0) 
					{ 
						sp.SelectString(_activeSystem.BetterPickDeck.ToString(), false);
					}
				}
				return sp;
			}
			set
			{
				ResultRecommendationAbstract res = (ResultRecommendationAbstract)value.CurrentData;
				if (res != null && _activeSystem != null)
				{
					_activeSystem.BetterPickDeck = res;
					if (RefreshSelectedDecking != null)
					{
						RefreshSelectedDecking();
					}
				}
			}
		}

		/// <summary>
		/// Same as GoodDeckMaterials for the best decking bucket.
		/// </summary>
		[SortHint( 70 )]
		[CategorySortHint( Strings.ID.PMSYSTEMRFLOORSYSTEMSERSYSTEMR, 10 )]
		[LocDisplayName( Strings.ID.PMPREMIUM_DECKING )]
		[LocDescription( Strings.ID.PMPREMIUM_DECKING_DESCRIPTION )]
		public StringPicker BestDeckMaterials
		{
			get
			{
				StringPicker sp = new StringPicker();
				if (_activeSystem != null && _activeSystem.BestPickDeck != null)
				{
					foreach (ResultRecommendationAbstract res in _activeSystem.ListBestDeck)
					{
						sp.Contents.Add(new StringPickerNode(res.ToString(), res));
					}
					if(sp.Contents.Count > 0) 
					{ 
						sp.SelectString(_activeSystem.BestPickDeck.ToString(), false);
					}
				}
				return sp;
			}
			set
			{
				ResultRecommendationAbstract res = (ResultRecommendationAbstract)value.CurrentData;
				if (res != null && _activeSystem != null)
				{
					_activeSystem.BestPickDeck = res;
					if (RefreshSelectedDecking != null)
					{
						RefreshSelectedDecking();
					}
				}
			}
		}

		/// <summary>
		/// Writes the pricing of every system to an XML trace file named after the job, replacing
		/// any file of that name.
		/// </summary>
		public void OutputFloorPerformancePricingToTrace(string jobName)
		{
			string fileNameBase = jobName + "_FEM_SYSTEM_PRICING";
			string description = "FEM design pricing for " + fileNameBase + ".mmdl";

			string fileName = fileNameBase + ".xml";
			string path = FileWriter.GetPath(FileWriter.ContentType.Trace, fileName);
			// The file is deleted first so the new trace starts from an empty file.
			if (System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
			// ASCII encoding with indentation; the leading comment names the job-based file.
			System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(path, System.Text.Encoding.ASCII);
			writer.Formatting = System.Xml.Formatting.Indented;
			writer.WriteComment(description);

			writer.WriteStartElement("FloorDesignSystems");
			// One System element per entry in _systemMap, then the root is closed before the
			// writer is closed.
			foreach (SystemResults results in _systemMap.Values)
			{
				results.OutputSystemToTrace(writer);
			}
			writer.WriteEndElement();
			writer.Close();
		}
    }
}
