/*
 * Panel contract that redeclares end joints as IAlmedexEngrJoint. It adds settable actual, bending
 * and buckling lengths, per-case buckling lengths, side, design and loading types, deflection
 * maxima as DeflnValues and DeflnPoints lists, and its member list.
 */
using System;
using System.Collections.Generic;
using LormeNix.Geometry.Utilities;
using LormeNix.Pieces;

namespace LormeNix.Analogs.Analysis
{
    public interface IAlmedexEngrPanel : IEngrPanel, IPanel2, ICloneable
    {
        new IAlmedexEngrJoint StartJoint { get; }
        new IAlmedexEngrJoint EndJoint { get; }
        float ActualLength { get; set; }
        float BendingLengthMidPanel { get; set; }
        float BendingLengthPanelPoint { get; set; }
        float BuklingLength { get; set; }
        Location iLeft_or_Right { get; }
        List<float> BucklingLengthByLoadCase { get; set; }
        PanelDesignType iTypeDesign { get; }
        PanelLoadingType iTypeLoading { get; }
        IList<DeflnValues> MaxDeflnLocal { get; set; }
        IList<DeflnPoints> MaxDeflnGlobal { get; set; }
        IList<IAlmedexEngrMember> EngrMbrs { get; }
    }
}
