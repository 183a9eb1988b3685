/*
 * Joint result contract with settable deflections, rotation and reactions, plus copying from any
 * IJntForce.
 */
using System;

namespace LormeNix.Analogs.Analysis
{
    public interface IAlmedexJntForce : IJntForce, ICloneable
    {
        float DeflectionX { get; set; }
        float DeflectionY { get; set; }
        float RotationZ { get; set; }
        float ReactionX { get; set; }
        float ReactionY { get; set; }
        float ReactionZ { get; set; }
        void Copy(IJntForce from);
    }
}
