using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.TrussBase;

namespace LormeNix.Integration.Utilities
{
    /// <summary>
    /// A truss as the truss library keeps it: the truss, its library id, its chord profile, who
    /// edited it last and when, or only the path of the .tre file it was read from.
    /// </summary>
    [Serializable]
    public class TLPersist
    {
        public TLPersist(ITruss truss)
            : this(truss, null, null, string.Empty, false, false)
        {
        }

        /// <summary>
        /// A new persist gets a new id. The editing user and time are taken only when the flags
        /// say that this save changes the truss.
        /// </summary>
        public TLPersist(ITruss truss, IEnumerable<Point2D> bottomChordPoints, IEnumerable<Point2D> topChordPoints,
            string userToLastEdit, bool updateUser, bool updateTimeStamp)
        {
            Truss = truss;
            ID = Guid.NewGuid();
            BottomChordPoints = bottomChordPoints;
            TopChordPoints = topChordPoints;
            LastUserEdited = updateUser ? userToLastEdit : string.Empty;
            LastEdit = updateTimeStamp ? DateTime.Now : DateTime.MinValue;
        }

        public Guid ID { get; set; }

        public ITruss Truss { get; }

        public string TrePath { get; set; }

        public IEnumerable<Point2D> TopChordPoints { get; set; }

        public IEnumerable<Point2D> BottomChordPoints { get; set; }

        public DateTime LastEdit { get; }

        public string LastUserEdited { get; }
    }
}
