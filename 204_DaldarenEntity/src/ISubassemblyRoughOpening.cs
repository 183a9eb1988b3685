/*
 * A rough opening template entity with a polygon, a settable template rough opening, and a
 * bool-returning update of its display properties.
 */
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    public interface ISubassemblyRoughOpening:ISubassemblyTemplateEntity
    {
        PolygonN Poly { get; }
        ISubassemblyRoughOpening TemplateRoughOpening { get; set; }
        bool UpdateEditableDisplayProps(DisplayPropertiesBase newProps);

    }
}
