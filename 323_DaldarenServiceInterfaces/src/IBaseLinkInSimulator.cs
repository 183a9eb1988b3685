using System;
using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A simulator entity that other members link to (a template's members, and the templates
    /// themselves for their base lines): it gives the lines a link of the kind is made to. Written
    /// from its users, part 204's simulator templates and their members.
    /// </summary>
    public interface IBaseLinkInSimulator
    {
        /// <summary>The lines a link of the kind to this entity follows (none when it has none).</summary>
        List<LineSeg> ResolveLink(Enum linkType);
    }
}
