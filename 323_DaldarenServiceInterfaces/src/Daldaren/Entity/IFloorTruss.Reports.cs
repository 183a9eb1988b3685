using System;

// What the truss reports (part 186) and the structure integration (part 185) read of a floor truss
// and of a lay-in gable truss, which no part declares: written from their callers. Their settings
// are held untyped, as the post's and the beam's (part 323 can't name parts 331 and 318, which hold
// FloorTrussProperties and LayinGableTrussProperties); the Properties extensions there give them typed.
namespace Daldaren.Entity
{
    public partial interface IFloorTruss
    {
        /// <summary>The entity type (truss type) the truss is of.</summary>
        Guid EntityTypeID { get; }

        /// <summary>The truss's settings as its entity holds them (part 331's FloorTrussProperties).</summary>
        LormeNix.DisplayProperties.PropertiesBase EntityProperties { get; }

        /// <summary>The bearings that carry the truss in its job.</summary>
        System.Collections.Generic.IEnumerable<Daldaren.ServiceInterfaces.IBearing> GetActiveBearings();

        /// <summary>
        /// Where the bearing carries the truss in its elevation: the distances from the truss's start
        /// to the near and the far edge of the bearing's contact, and the height it bears at. False
        /// (the values left as they were) when the bearing's contact does not meet the truss.
        /// </summary>
        bool CalculateBearingInfo(Daldaren.ServiceInterfaces.IBearing bearing, ref float basePointX, ref float ceilingPointX, ref float elevation);
    }
}
