/*
 * Sorts compass directions into four groups (cardinal, diagonal, and the alternative form of each)
 * and stores one value per direction with a shared fallback. DirectionDictionary keeps only
 * explicitly set directions in an inner Dictionary, and reads of anything unset return
 * DefaultValue. DirectionsToConsider picks which directions enumeration and SetAllValues walk: the
 * eight standard ones, or every Direction value. The filtering copy constructor uses the grouping
 * helpers and GetMatchingAlternative to drop or fill alternative entries when converting between
 * those modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.UI.Diagrams;
using LormeNix.Utilities;

namespace LormeNix.DisplayProperties {
    public static class DirectionUtils {
        /// <summary>
        /// Only the four plain cardinals return true. The other twelve listed directions return
        /// false, and any other value throws.
        /// </summary>
        public static bool IsCardinal( this Direction direction ) {
            switch ( direction ) {
            case (Direction.North):
            case (Direction.South):
            case (Direction.East):
            case (Direction.West):
                return true;
            case (Direction.NorthAlternative):
            case (Direction.SouthAlternative):
            case (Direction.EastAlternative):
            case (Direction.WestAlternative):
            case (Direction.NorthEast):
            case (Direction.NorthWest):
            case (Direction.SouthEast):
            case (Direction.SouthWest):
            case (Direction.NorthEastAlternative):
            case (Direction.NorthWestAlternative):
            case (Direction.SouthEastAlternative):
            case (Direction.SouthWestAlternative):
                return false;
            default:
                throw new Exception( "Unhandled case." );
            }
        }

        /// <summary>
        /// True only for the four plain diagonals. Cardinals and all alternatives are false, and
        /// unlisted values throw as in IsCardinal.
        /// </summary>
        public static bool IsPrimaryIntercardinal( this Direction direction ) {
            switch ( direction ) {
            case (Direction.NorthEast):
            case (Direction.NorthWest):
            case (Direction.SouthEast):
            case (Direction.SouthWest):
                return true;
            case (Direction.North):
            case (Direction.South):
            case (Direction.East):
            case (Direction.West):
            case (Direction.NorthAlternative):
            case (Direction.SouthAlternative):
            case (Direction.EastAlternative):
            case (Direction.WestAlternative):
            case (Direction.NorthEastAlternative):
            case (Direction.NorthWestAlternative):
            case (Direction.SouthEastAlternative):
            case (Direction.SouthWestAlternative):
                return false;
            default:
                throw new Exception( "Unhandled case." );
            }
        }

        /// <summary>
        /// True only for the alternative forms of the four cardinals.
        /// </summary>
        public static bool IsAlternativeCardinal( this Direction direction ) {
            switch ( direction ) {
            case (Direction.NorthAlternative):
            case (Direction.SouthAlternative):
            case (Direction.EastAlternative):
            case (Direction.WestAlternative):
                return true;
            case (Direction.North):
            case (Direction.South):
            case (Direction.East):
            case (Direction.West):
            case (Direction.NorthEast):
            case (Direction.NorthWest):
            case (Direction.SouthEast):
            case (Direction.SouthWest):
            case (Direction.NorthEastAlternative):
            case (Direction.NorthWestAlternative):
            case (Direction.SouthEastAlternative):
            case (Direction.SouthWestAlternative):
                return false;
            default:
                throw new Exception( "Unhandled case." );
            }
        }

        /// <summary>
        /// True only for the alternative forms of the four diagonals. Together the four predicates
        /// split the sixteen listed directions with no overlap.
        /// </summary>
        public static bool IsAlternativePrimaryIntercardinal( this Direction direction ) {
            switch ( direction ) {
            case (Direction.NorthEastAlternative):
            case (Direction.NorthWestAlternative):
            case (Direction.SouthEastAlternative):
            case (Direction.SouthWestAlternative):
                return true;
            case (Direction.North):
            case (Direction.South):
            case (Direction.East):
            case (Direction.West):
            case (Direction.NorthAlternative):
            case (Direction.SouthAlternative):
            case (Direction.EastAlternative):
            case (Direction.WestAlternative):
            case (Direction.NorthEast):
            case (Direction.NorthWest):
            case (Direction.SouthEast):
            case (Direction.SouthWest):
                return false;
            default:
                throw new Exception( "Unhandled case." );
            }
        }

        /// <summary>
        /// Returns a new array on each call, in clockwise order North, East, South, West, so
        /// callers may change it without affecting others.
        /// </summary>
        public static Enum[] GetCardinals() {
            return new Enum[] {
				Direction.North,
				Direction.East,
				Direction.South,
				Direction.West
			};
        }
        /// <summary>
        /// These are the eight directions walked in Standard mode: cardinals first, then diagonals,
        /// with no alternative forms.
        /// </summary>
        public static Enum[] GetCardinalsAndOrdinals() {
            return new Enum[] {
				Direction.North,
				Direction.East,
				Direction.South,
				Direction.West,
				Direction.NorthEast,
				Direction.NorthWest,
				Direction.SouthEast,
				Direction.SouthWest
			};
        }


        /// <summary>
        /// Get the matching alternative direction for the base direction.
        /// </summary>
        /// <param name="direction">The direction to get the matching
        /// alternative direciton for.</param>
        public static Direction GetMatchingAlternative( this Direction direction ) {
            // Values without a case, including the alternatives themselves, map to themselves; for
            // example, NorthAlternative returns NorthAlternative, so calling this twice gives the
            // same result.
            Direction retval;
            switch ( direction ) {
            case Direction.North:
                retval = Direction.NorthAlternative;
                break;
            case Direction.East:
                retval = Direction.EastAlternative;
                break;
            case Direction.South:
                retval = Direction.SouthAlternative;
                break;
            case Direction.West:
                retval = Direction.WestAlternative;
                break;
            case Direction.NorthEast:
                retval = Direction.NorthEastAlternative;
                break;
            case Direction.SouthEast:
                retval = Direction.SouthEastAlternative;
                break;
            case Direction.SouthWest:
                retval = Direction.SouthWestAlternative;
                break;
            case Direction.NorthWest:
                retval = Direction.NorthWestAlternative;
                break;
            default:
                retval = direction;
                break;
            }
            return retval;
        }
    }

    /// <summary>
    /// Sparse per-direction store. Unset directions read as DefaultValue, so a new instance behaves
    /// as if every direction held the default.
    /// </summary>
    [Serializable]
    public sealed class DirectionDictionary<TValue> : IEnumerable<KeyValuePair<Direction,TValue>> {
        public DirectionDictionary( TValue defaultValue )
            : this( defaultValue, DirectionDictionaryConsideration.Standard ) {
        }

        /// <summary>
        /// Starts empty. numberOfDirections only affects which directions enumeration and
        /// SetAllValues visit, not which keys the indexer accepts.
        /// </summary>
        public DirectionDictionary( TValue defaultValue, DirectionDictionaryConsideration numberOfDirections ) {
            DefaultValue = defaultValue;
            DirectionsToConsider = numberOfDirections;

            Dictionary = new Dictionary<Direction, TValue>( );
        }

        /// <summary>
        /// Converts between modes. In StandardAndAlternative mode, source {North: 5} gives {North:
        /// 5, NorthAlternative: 5}, while source {North: 5, NorthAlternative: 7} keeps 7 because an
        /// explicit alternative wins. In Standard mode, alternative entries are dropped. Unset
        /// directions stay unset and fall back to the copied DefaultValue.
        /// </summary>
        public DirectionDictionary( DirectionDictionary<TValue> source, DirectionDictionaryConsideration numberOfDirections ) {
            if ( source == null ) {
                throw new ArgumentNullException( "source" );
            }
            DefaultValue = source.DefaultValue;
            DirectionsToConsider = numberOfDirections;
            Dictionary = new Dictionary<Direction, TValue>( );
            foreach ( KeyValuePair<Direction, TValue> pair in source.Dictionary ) {
                Direction direction = pair.Key;
                TValue value = pair.Value;
                // A source key outside the sixteen listed directions makes IsCardinal throw, which
                // aborts the copy.
                if ( direction.IsCardinal() || direction.IsPrimaryIntercardinal() ) {
                    Dictionary[direction] = value;
                    if ( numberOfDirections == DirectionDictionaryConsideration.StandardAndAlternative ) {
                        Direction alternativeDirection = direction.GetMatchingAlternative();
                        // Skipping here when the source holds its own alternative makes the result
                        // the same whatever order the source dictionary yields its pairs in.
                        if ( !source.Dictionary.ContainsKey( alternativeDirection ) ) {
                            Dictionary[alternativeDirection] = value;
                        }
                    }
                }else
                if ( direction.IsAlternativeCardinal() || direction.IsAlternativePrimaryIntercardinal() ) {
                    if ( numberOfDirections == DirectionDictionaryConsideration.StandardAndAlternative ) {
                        Dictionary[direction] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Plain copy that keeps the source mode. The inner Dictionary is new, so later sets on
        /// either object stay separate, though reference-typed values are shared.
        /// </summary>
        public DirectionDictionary( DirectionDictionary<TValue> source ) {
            if ( source == null ) {
                throw new ArgumentNullException( "source" );
            }
            DefaultValue = source.DefaultValue;
            DirectionsToConsider = source.DirectionsToConsider;
            Dictionary = new Dictionary<Direction, TValue>( source.Dictionary );
        }

        /// <summary>
        /// Yields every considered direction, whether set or not, reading through the indexer so
        /// unset ones come out as DefaultValue. Directions flagged by EnumDataExtractor.IsObsolete
        /// are skipped, so a fresh Standard instance with default 0 yields up to eight pairs, all
        /// 0.
        /// </summary>
        public IEnumerator<KeyValuePair<Direction, TValue>> GetEnumerator() {
            foreach ( Direction dir in Directions ) {
                if ( EnumDataExtractor.IsObsolete( dir ) == false ) {
                    yield return new KeyValuePair<Direction, TValue>( dir, this[dir] );
                }
            }
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }


        /// <summary>
        /// Writes are not limited by DirectionsToConsider. In Standard mode, a value set for
        /// NorthAlternative is kept and readable here but never enumerated.
        /// </summary>
        public TValue this[Direction key] {
            get {
                TValue value;
                if ( Dictionary.TryGetValue( key, out value ) ) {
                    return value;
                }
                return DefaultValue;
            }
            set {
                Dictionary[key] = value;
            }
        }

        [Conditional( "DEBUG" )]
        private static void DEBUG_ValidateDirection( Direction direction, DirectionDictionaryConsideration dirsToConsider ) {
        }

        /// <summary>
        /// Stores an explicit entry for each considered direction, obsolete ones included, so later
        /// reads no longer depend on DefaultValue.
        /// </summary>
        public void SetAllValues( TValue value ) {
            foreach ( Direction direction in Directions ) {
                this[direction] = value;
            }
        }

        /// <summary>
        /// Set only by the constructors; copies inherit it from their source.
        /// </summary>
        public TValue DefaultValue {
            get {
                return defaultValue;
            }
            private set {
                defaultValue = value;
            }
        }

        private Dictionary<Direction, TValue> Dictionary {
            get {
                return dictionary;
            }
            set {
                dictionary = value;
            }
        }

        public DirectionDictionaryConsideration DirectionsToConsider {
            get {
                return directionsToConsider;
            }
            private set {
                directionsToConsider = value;
            }
        }

        /// <summary>
        /// Standard gives the eight directions from GetCardinalsAndOrdinals, and
        /// StandardAndAlternative gives every Direction value in numeric order. Any other mode
        /// throws when enumerating or calling SetAllValues.
        /// </summary>
        private IEnumerable<Enum> Directions {
            get {
                switch ( DirectionsToConsider ) {
                case DirectionDictionaryConsideration.Standard:
                    return DirectionUtils.GetCardinalsAndOrdinals();
                case DirectionDictionaryConsideration.StandardAndAlternative:
                    return Enum.GetValues( typeof( Direction ) ).Cast<Enum>();
                default:
                    throw new Exception( "Unhandled DirectionalConsideration" );
                }
            }
        }

        private TValue defaultValue;
        private Dictionary<Direction, TValue> dictionary;
        private DirectionDictionaryConsideration directionsToConsider;
    }
}
