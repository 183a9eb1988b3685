/*
 * Maps user-defined sheets, given as IMaterial or UDMItemType item, to width, grade, weight,
 * length and depth attributes through one FillProperties, and reads grade, length and depth back
 * into UserDefinedSheetMetadata while the base fills name, width and weight. Max length is not
 * written, so metadata produced here parses back with MaxLength 0.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class UserDefinedSheetMetadataTranslator : UserDefinedMaterialMetadataTranslator
	{
		#region Constructor

		public UserDefinedSheetMetadataTranslator()
			: base(MaterialClassType.UDSheet)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		protected override void BuildProperties(IMaterial material, IDictionary<string, object> properties)
		{
            // Throws InvalidCastException for anything but a UserDefinedSheet.
            var uMat = (UserDefinedSheet)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitArea, uMat.Length, uMat.Depth);
        }

        protected override void BuildProperties(UDMItemType material, IDictionary<string, object> properties)
        {
            var uMat = (UDMSheetItem)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitArea, uMat.Length, uMat.Depth);
        }

        protected override UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties)
		{
			return new UserDefinedSheetMetadata
			       	{
						Grade = GetPropertyValue<string>(properties, _gradeAttrib),
						Length = GetPropertyValue<float>(properties, _lengthAttrib),
                        Depth = GetPropertyValue<float>(properties, _depthAttrib)
			       	};
		}

		private void FillProperties(IDictionary<string, object> properties, float width, string grade, float mass, float length, float depth)
		{
			properties[_widthAttrib] = width;
			properties[_gradeAttrib] = grade;
			// For sheets the weight key holds MassPerUnitArea.
			properties[_weightAttrib] = mass;
			properties[_lengthAttrib] = length;
            properties[_depthAttrib] = depth;
		}

		#endregion
	}
}
