/*
 * String-valued property type identified by a fixed Guid, stored under the field "Series" and
 * shown with the key "LormeNixProperty_Series".
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SeriesPropertyType : StringPropertyType
    {
        public static Guid Id { get; } = new Guid("7834832D-640A-4693-ADA1-80D82D58A378");

        public override Guid PropertyTypeID
        {
            get { return Id; }
        }

        public override string FieldName
        {
            get { return "Series"; }
        }

        public override string DisplayName
        {
            get { return "LormeNixProperty_Series"; }
        }
    }
}
