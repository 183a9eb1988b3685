/*
 * Defines a real-valued material property stored under field "BeamDepth". It has a fixed GUID and
 * a matching "LormeNixProperty_" display key. Create builds the instance and sets its external
 * unit code before returning it.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class BeamDepthPropertyType : RealPropertyType
    {
        /// <summary>
        /// The GUID is shared by every instance through this static field, so PropertyTypeID stays
        /// constant.
        /// </summary>
        private static readonly Guid _id = new Guid("980512A1-32B1-4FB7-90BA-825C0B527672");

        public override Guid PropertyTypeID
        {
            get
            {
                return _id;
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.FieldName"/>
		public override string FieldName
        {
            get
            {
                return "BeamDepth";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_BeamDepth";
            }
        }

        public static BeamDepthPropertyType Create()
        {
            var type = new BeamDepthPropertyType();

            // The unit is set on the new object after construction, so instances made without
            // Create do not get it.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
