/*
 * Translates C-shape user-defined materials to and from the attribute dictionary that the
 * UserDefinedMaterialMetadataTranslator base turns into metadata XML and back. Both
 * BuildProperties overloads, one for an IMaterial and one for a UDMItemType item, cast to their
 * C-shape type and send the same eight values through FillProperties, so both sources write
 * identical keys. CreateMetadata reads back the C-shape values, and the base then sets name,
 * width, weight and max length itself.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class UserDefinedCShapeMetadataTranslator : UserDefinedMaterialMetadataTranslator
	{
		#region Constructor

		public UserDefinedCShapeMetadataTranslator()
			: base(MaterialClassType.UDCShapes)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		protected override void BuildProperties(IMaterial material, IDictionary<string, object> properties)
		{
			// Throws InvalidCastException if the material is not a UserDefinedCShape.
			var uMat = (UserDefinedCShape)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitLength, uMat.FlangeDepth, uMat.Depth, uMat.WebThickness, uMat.Treatment, uMat.MaxLength);
        }

        protected override void BuildProperties(UDMItemType material, IDictionary<string, object> properties)
        {
            var uMat = (UDMCShapeItem)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitLength, uMat.FlangeDepth, uMat.Depth, uMat.WebThickness, uMat.Treatment, uMat.MaxLength);
        }

		protected override UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties)
		{
			// MaxLength assigned here is assigned again from the same key by the base
			// ParseMetadata after this returns.
			return new UserDefinedCShapeMetadata
			       	{
						Depth = GetPropertyValue<float>(properties, _depthAttrib),
						FlangeDepth = GetPropertyValue<float>(properties, _flangeDepthAttrib),
			       		Treatment = GetPropertyValue<string>(properties, _treatmentAttrib),
						WebThickness = GetPropertyValue<float>(properties, _webThicknessAttrib),
						Grade = GetPropertyValue<string>(properties, _gradeAttrib),
                        MaxLength = GetPropertyValue<float>(properties, _maxLengthAttrib)
			       	};
		}

		private void FillProperties(IDictionary<string, object> properties, float width, string grade, float mass, float flangeDepth, float depth, float webThickness, string treatment, float maxLength)
		{
			properties[_widthAttrib] = width;
			properties[_gradeAttrib] = grade;
			// The weight key carries MassPerUnitLength, and the base reads it back into Weight.
			properties[_weightAttrib] = mass;
			properties[_flangeDepthAttrib] = flangeDepth;
			properties[_depthAttrib] = depth;
			properties[_webThicknessAttrib] = webThickness;
			properties[_treatmentAttrib] = treatment;
            properties[_maxLengthAttrib] = maxLength;
		}

		#endregion
	}
}
