/*
 * Defines the string property for material treatment: its id, field name and display key.
 */
using System;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the treatment property.
    /// </summary>
    public sealed class TreatmentPropertyType : StringPropertyType
    {
        /// <summary>
        /// A fixed Guid created once, shared by PropertyTypeID.
        /// </summary>
        public static Guid Id { get; } = new Guid("BD5117EB-1871-4176-A449-4884F61FDF77");

        public override Guid PropertyTypeID => Id;

        public override string FieldName => "Treatment";

        public override string DisplayName => "LormeNixProperty_Treatment";
    }
}
