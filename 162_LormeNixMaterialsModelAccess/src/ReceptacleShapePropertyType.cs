/*
 * Defines the receptacle-shape enum property. Its ID comes from ShapeItem.ReceptacleShapeID rather
 * than a local Guid, it is stored under the field "Shape", and its values map to
 * ReceptacleShapeEnum.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ReceptacleShapePropertyType : EnumPropertyType
    {
        public override Guid PropertyTypeID
        {
            get { return ShapeItem.ReceptacleShapeID; }
        }

        public override string FieldName
        {
            get { return "Shape"; }
        }

        public override string DisplayName
        {
            get { return "LormeNixProperty_ReceptacleShapeEnum"; }
        }

        public override Type EnumForm
        {
            get { return typeof(ReceptacleShapeEnum); }
        }

        public override string PropertyValueResString
        {
            // Pattern with one placeholder for an enum value's resource key.
            get { return "ReceptacleShapeEnum_{0}"; }
        }
    }
}
