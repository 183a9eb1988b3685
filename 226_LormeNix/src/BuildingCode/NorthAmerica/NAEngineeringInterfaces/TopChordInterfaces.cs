/*
 * Contracts for top-chord bearing checks. Query data carries a joint's detail type, diagonal web
 * count, chord and web sizes, chord grade, floor depth, gap and wall angle, and a limit source
 * turns that data into a result holding three reaction limits. Bearing joint info objects can be
 * cloned, serialized and copied from another instance, and they list errors for a given reaction
 * value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces
{
    public interface ITopChordBearingJointError
    {
        string ErrorMessage { get; }
        string LocationString { get; }
    }

    /// <summary>
    /// Implementers must supply Clone from ICloneable and GetObjectData from ISerializable in
    /// addition to Copy.
    /// </summary>
    public interface ITopChordBearingJointInfo : ICloneable, ISerializable
    {
        TC_BEARING_DUP JointDetailType { get; }
        List<ITopChordBearingJointError> GetJointErrors(float reaction);
        Guid BearingID { get; }
        void Copy(ITopChordBearingJointInfo from);
    }

    public interface ITopChordReacLimit
    {
        ITopChordReacLimitQueryResult GetTCBearingLimit(ITopChordReacLimitQueryData queryData);
    }

    public interface ITopChordReacLimitQueryData
    {
        int NoOfTCDiagonalWebs { get; }
        TC_BEARING_DUP JointDetailType { get; }
        bool HasDoubleTopChord { get; }
        float ChordWidth { get; }
        float WebWidth { get; }
        float TopChordSize { get; }
        string ChordGrade { get; }
        string SPosi { get; }
        float FloorDepth { get; }
        string TrimEndMaterialName { get; }
        bool IsDoublePosi { get; }
        float MaxBearingGap { get; }
        float BearingWallAcuteAngleToTruss { get; }
    }

    public interface ITopChordReacLimitQueryResult
    {
        /// <summary>
        /// A result holds three separate limits: with a tie plate, without a tie plate, and
        /// TPlateReactionLimit. The interface itself does not pick which one applies.
        /// </summary>
        float ReactionLimitWithTiePlate { get; }
        float ReactionLimitWithoutTiePlate { get; }
        float TPlateReactionLimit { get; }
    }

    public enum TrussZone
    {
        LeftEndZone = 0,
        RightEndZone = 1,
        /// <summary>
        /// Intersection follows Interior = 2, so it is 3.
        /// </summary>
        Interior = 2,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        Intersection,
    }
}
