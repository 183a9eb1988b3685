/*
 * Records one connection between this truss and another entity. It holds the chord and end points
 * on this side; the oncoming entity's chord, end points and ID; the connection angle; whether a
 * designable connector exists; the support role; and user-set bearing heights. Everything is
 * optional and stored without checks.
 */
using System;

namespace LormeNix.Serialization.Truss

{

    public sealed class StructureTrussConnection
    {
        /// <summary>
        /// Chord, StartPosition and EndPosition describe this side of the joint. The Oncoming
        /// properties hold the same kind of data for the other entity, identified by OncomingId.
        /// </summary>
        public TrussConnectionChordType? Chord { get; set; }
        public string ConnectingEntityName { get; set; }
        public float? ConnectionAngle { get; set; }
        public Point2D EndPosition { get; set; }
        public EngineeredConnectionData EngineeredData { get; set; }
        public bool? HasDesignableConnector { get; set; }
        public bool? IsSupporter { get; set; }
        public TrussConnectionChordType? OncomingChord { get; set; }
        public Point2D OncomingEndPosition { get; set; }
        public System.Guid? OncomingId { get; set; }
        public Point2D OncomingStartPosition { get; set; }
        public Point2D StartPosition { get; set; }
        public BearingSupportType? SupportedType { get; set; }
        /// <summary>
        /// Two user-defined heights are kept, one for the supported bearing location and one for
        /// the supporter's. This class does not relate either of them to IsSupporter.
        /// </summary>
        public float? UserDefinedHeightOfSupportedBearingLocation { get; set; }
        public float? UserDefinedHeightOfSupporterBearingLocation { get; set; }

        public StructureTrussConnection() { }

        /// <summary>
        /// Assigns each of the fifteen arguments to its property as given, with no validation.
        /// </summary>
        public StructureTrussConnection(TrussConnectionChordType? chord, string connectingEntityName, float? connectionAngle, Point2D endPosition, EngineeredConnectionData engineeredData, bool? hasDesignableConnector, bool? isSupporter, TrussConnectionChordType? oncomingChord, Point2D oncomingEndPosition, System.Guid? oncomingId, Point2D oncomingStartPosition, Point2D startPosition, BearingSupportType? supportedType, float? userDefinedHeightOfSupportedBearingLocation, float? userDefinedHeightOfSupporterBearingLocation) {
            Chord = chord;
            ConnectingEntityName = connectingEntityName;
            ConnectionAngle = connectionAngle;
            EndPosition = endPosition;
            EngineeredData = engineeredData;
            HasDesignableConnector = hasDesignableConnector;
            IsSupporter = isSupporter;
            OncomingChord = oncomingChord;
            OncomingEndPosition = oncomingEndPosition;
            OncomingId = oncomingId;
            OncomingStartPosition = oncomingStartPosition;
            StartPosition = startPosition;
            SupportedType = supportedType;
            UserDefinedHeightOfSupportedBearingLocation = userDefinedHeightOfSupportedBearingLocation;
            UserDefinedHeightOfSupporterBearingLocation = userDefinedHeightOfSupporterBearingLocation;
        }
    }
}
