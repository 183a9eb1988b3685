/*
 * Holds a connection location and the connected member's labels; the object can be cloned, and
 * Copy takes its values from another instance.
 */
using System;
using LormeNix.Geometry;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IConstructFixingInformation : ICloneable
    {
        Point2D ConnectionLocation{get;}
        string ConnectedMemberInternalLabel { get; }
        string ConnectedMemberExternalLabel { get; }

        void Copy(IConstructFixingInformation from);
}
}
