/*
 * Chord contract that redeclares joints, type and panels with new, typing panels as
 * IAlmedexEngrPanel, and adds an angle and cloning.
 */
using System;
using System.Collections.Generic;
using LormeNix.Defaults;

namespace LormeNix.Analogs.Analysis
{
    public interface IAlmedexEngrChord : IEngrChord, IChord2, ICloneable
    {
        new IEngrJoint StartJoint { get; }
        new IEngrJoint EndJoint { get; }
        new ChordType iType { get; }
        new IList<IAlmedexEngrPanel> Panels { get; }
        float fAngle { get; }
    }
}
