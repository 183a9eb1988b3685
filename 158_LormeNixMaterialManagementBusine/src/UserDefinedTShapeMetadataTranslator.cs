/*
 * Translates user-defined T-shapes between material objects and the attribute dictionary behind
 * the base class's metadata XML. Each BuildProperties overload casts to its T-shape type and
 * passes width, grade, mass per unit length, flange depth, depth, web thickness, treatment and max
 * length to one FillProperties, so domain materials and UDMItemType items write the same keys.
 * CreateMetadata restores only the T-shape values; name, width, weight and max length come from
 * the base after it returns.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class UserDefinedTShapeMetadataTranslator : UserDefinedMaterialMetadataTranslator
	{
		#region Constructor

		public UserDefinedTShapeMetadataTranslator()
			: base(MaterialClassType.UDTShapes)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		protected override void BuildProperties(IMaterial material, IDictionary<string, object> properties)
		{
			// A material of another type throws InvalidCastException here.
			var uMat = (UserDefinedTShape)material;

			FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitLength, uMat.FlangeDepth, uMat.Depth, uMat.WebThickness, uMat.Treatment, uMat.MaxLength);
        }


        protected override void BuildProperties(UDMItemType material, IDictionary<string, object> properties)
        {
            var uMat = (UDMTShapeItem)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitLength, uMat.FlangeDepth, uMat.Depth, uMat.WebThickness, uMat.Treatment, uMat.MaxLength);
        }

        protected override UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties)
		{
			return new UserDefinedTShapeMetadata
			       	{
						Depth = GetPropertyValue<float>(properties, _depthAttrib),
						FlangeDepth = GetPropertyValue<float>(properties, _flangeDepthAttrib),
			       		Treatment = GetPropertyValue<string>(properties, _treatmentAttrib),
						WebThickness = GetPropertyValue<float>(properties, _webThicknessAttrib),
						Grade = GetPropertyValue<string>(properties, _gradeAttrib)
			       	};
		}

		private void FillProperties(IDictionary<string, object> properties, float width, string grade, float mass, float flangeDepth, float depth, float webThickness, string treatment, float maxLength)
		{
			properties[_widthAttrib] = width;
			properties[_gradeAttrib] = grade;
			// Mass per unit length goes under the weight key and is read back as Weight.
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
