/*
 * Maps user-defined strips to width, grade, weight and depth attributes, taking the weight from
 * MassPerUnitLength in both the IMaterial and the UDMItemType overload, and reads depth and grade
 * back into UserDefinedStripMetadata. Since no max length is written, a strip parsed from metadata
 * produced here has MaxLength 0.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class UserDefinedStripMetadataTranslator : UserDefinedMaterialMetadataTranslator
	{
		#region Constructor

		public UserDefinedStripMetadataTranslator()
			: base(MaterialClassType.UDStrip)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		protected override void BuildProperties(IMaterial material, IDictionary<string, object> properties)
		{
			// Throws InvalidCastException if the material is not a UserDefinedStrip.
			var uMat = (UserDefinedStrip)material;

			FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitLength, uMat.Depth);
		}


        protected override void BuildProperties(UDMItemType material, IDictionary<string, object> properties)
        {
            var uMat = (UDMStripItem)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitLength, uMat.Depth);
        }

        protected override UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties)
		{
			// Width and weight are left to the base ParseMetadata.
			return new UserDefinedStripMetadata
			       	{
						Depth = GetPropertyValue<float>(properties, _depthAttrib),
						Grade = GetPropertyValue<string>(properties, _gradeAttrib)
			       	};
		}

		private void FillProperties(IDictionary<string, object> properties, float width, string grade, float mass, float depth)
		{
			properties[_widthAttrib] = width;
			properties[_gradeAttrib] = grade;
			properties[_weightAttrib] = mass;
            properties[_depthAttrib] = depth;
		}

		#endregion
	}
}
