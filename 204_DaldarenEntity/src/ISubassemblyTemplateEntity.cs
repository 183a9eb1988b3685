/*
 * The base for template entities: drawable and geometrically editable, with settable display
 * properties, a reference segment adjustment and a parameterless ReCreate.
 */
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using Daldaren.ConstructionXML.WallData;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public interface ISubassemblyTemplateEntity : IEntity, IGeometricEditable, IDraw
    {
        void AdjustReferenceSegment();
        DisplayPropertiesBase EntityDisplayProperties { get; set;}
        void ReCreate();
    }
}
