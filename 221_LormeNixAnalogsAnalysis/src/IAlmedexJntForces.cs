/*
 * Joint forces collection whose Forces list is typed as IAlmedexJntForce.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Analogs.Analysis
{
    public interface IAlmedexJntForces : IJntForces, ICloneable
    {
        new IList<IAlmedexJntForce> Forces { get; }
    }
}
