using System;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// Static factory so callers receive the interface types and never construct the concrete
    /// entities themselves.
    /// </summary>
    public class SubassemblyTemplateEntityFactory
    {
        /// <summary>
        /// Creates a new instance of SubassemblyTemplateMember entity from the specified properties.
        /// </summary>
        /// <param name="props">SubassemblyTemplateMemberProperties.</param>
        /// <param name="refLine">Reference LineEq.</param>
        /// <param name="startLines">Start LineEqArray of intersecting lines.</param>
        /// <param name="endLines">End LineEqArray of intersecting lines.</param>
        public static ISubassemblyTemplateMember NewMemberInstance(SubassemblyTemplateMemberProperties props, LineEq refLine, LineEqArray startLines, LineEqArray endLines)
        {
            return new SubassemblyTemplateMember(props, refLine, startLines, endLines);
        }

        /// <summary>
        /// Creates a new instance of SubassemblyTemplateMember entity from the specified properties.
        /// </summary>
        /// <param name="props">SubassemblyTemplateMemberProperties.</param>
        /// <param name="refSeg">Reference LineSeg.</param>
        public static ISubassemblyTemplateMember NewMemberInstance(SubassemblyTemplateMemberProperties props, LineSeg refSeg)
        {
            return new SubassemblyTemplateMember(props, refSeg);
        }
        
        /// <summary>
        /// Creates a new instance of SubassemblyTemplateHeaderAssembly entity from the specified properties.
        /// </summary>
        /// <param name="props">SubassemblyTemplateHeaderAssemblyProperties.</param>
        /// <param name="refSeg">Reference LineSeg.</param>
        public static ISubassemblyTemplateHeaderAssembly NewHeaderAssemblyInstance(SubassemblyTemplateHeaderAssemblyProperties props, LineSeg refSeg)
        {
            return new SubassemblyTemplateHeaderAssembly(props, refSeg);
        }

        /// <summary>
        /// Creates a new instance of SubassemblyTemplateHeaderAssembly entity from the specified properties.
        /// </summary>
        /// <param name="props">SubassemblyTemplateHeaderAssemblyProperties.</param>
        /// <param name="refLine">Reference LineEq.</param>
        /// <param name="startLine">Start LineEq.</param>
        /// <param name="endLine">End LineEq.</param>
        /// <param name="facilityId">Facility id.</param>
        public static ISubassemblyTemplateHeaderAssembly NewHeaderAssemblyInstance(SubassemblyTemplateHeaderAssemblyProperties props, LineEq refLine, LineEq startLine, LineEq endLine, Guid facilityId)
        {
            return new SubassemblyTemplateHeaderAssembly(props, refLine, startLine, endLine, facilityId);
        }

        /// <summary>
        /// Creates a new instance of SubassemblyTemplateMemberGroup entity from the specified properties.
        /// </summary>
        /// <param name="props">SubassemblyTemplateMemberProperties.</param>
        /// <param name="poly">Reference Polygon.</param>
        public static ISubassemblyTemplateMemberGroup NewMemberGroupInstance(SubassemblyTemplateMemberProperties props, PolygonN poly)
        {
            return new SubassemblyTemplateMemberGroup(props, poly);
        }

        /// <summary>
        /// Creates a new instance of SubassemblyRoughOpening entity from the specified properties.
        /// </summary>
        /// <param name="props">SubassemblyRoughOpeningProperties.</param>
        /// <param name="poly">Reference Polygon.</param>
        public static ISubassemblyRoughOpening NewRoughOpeningInstance(SubassemblyRoughOpeningProperties props, PolygonN poly)
        {
            return new SubassemblyRoughOpening(props, poly);
        }
    }
}
