/*
 * Holds name and details text for displaying part of a hanger design, and can be cloned.
 */
#region Using Directives

using System;

#endregion

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IHangerDesignDisplayInfo : ICloneable
    {
         string Name{get;}
         string Details{get;}
    }
}
