using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;

namespace LormeNix.Truss
{
    /// <summary>
    /// A truss's connection to another entity, as the structure information keeps it: taken from the
    /// model's ITrussConnection, compared between design conditions, cloned with them.
    /// </summary>
    [Serializable]
    public class StructureTrussConnection : ISerializable
    {
        private TrussConnectionChordType chord;
        private TrussConnectionChordType oncomingChord;
        private bool isSupporter;
        private BearingSupportType supportedType;
        private bool hasDesignableConnector;
        private float connectionAngle;
        private Point2D startPosition;
        private Point2D endPosition;
        private string connectingEntityName;

        public StructureTrussConnection(ITrussConnection trussConnection)
        {
            chord = trussConnection.Chord;
            oncomingChord = trussConnection.OncomingChord;
            isSupporter = trussConnection.IsSupporter;
            supportedType = trussConnection.SupportedType;
            hasDesignableConnector = trussConnection.HasDesignableConnector;
            connectionAngle = trussConnection.ConnectionAngle;
            startPosition = trussConnection.StartPosition;
            endPosition = trussConnection.EndPosition;
            connectingEntityName = trussConnection.ConnectingEntityName;
        }

        public StructureTrussConnection(StructureTrussConnection from)
        {
            chord = from.chord;
            oncomingChord = from.oncomingChord;
            isSupporter = from.isSupporter;
            supportedType = from.supportedType;
            hasDesignableConnector = from.hasDesignableConnector;
            connectionAngle = from.connectionAngle;
            startPosition = from.startPosition;
            endPosition = from.endPosition;
            connectingEntityName = from.connectingEntityName;
        }

        protected StructureTrussConnection(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        public TrussConnectionChordType Chord => chord;

        public TrussConnectionChordType OncomingChord => oncomingChord;

        /// <summary>The connecting entity's name: its truss label followed by "(".</summary>
        public string ConnectingEntityName => connectingEntityName;

        public bool IsSupporter => isSupporter;

        public BearingSupportType SupportedType => supportedType;

        public bool HasDesignableConnector => hasDesignableConnector;

        /// <summary>
        /// The same connection: same chords, roles and connector, the angle within the angle tolerance
        /// and the same positions.
        /// </summary>
        public virtual bool AreSame(StructureTrussConnection other)
        {
            return other != null && chord == other.chord && oncomingChord == other.oncomingChord &&
                   isSupporter == other.isSupporter && supportedType == other.supportedType &&
                   hasDesignableConnector == other.hasDesignableConnector &&
                   Math.Abs(connectionAngle - other.connectionAngle) <= Tolerance.Angle &&
                   startPosition == other.startPosition && endPosition == other.endPosition;
        }

        public StructureTrussConnection Clone()
        {
            return (StructureTrussConnection)MemberwiseClone();
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
