/*
 * Translates user-defined I-shapes between material objects and the attribute dictionary behind
 * the base class's metadata XML. Both BuildProperties overloads cast to their I-shape type and
 * send width, grade, mass per unit length, flange depth, depth, web thickness, treatment and max
 * length through one FillProperties, so the two sources write the same keys. CreateMetadata reads
 * back only the shape-specific values; name, width, weight and max length are filled by the base
 * after it returns.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class UserDefinedIShapeMetadataTranslator : UserDefinedMaterialMetadataTranslator
	{
		#region Constructor

		public UserDefinedIShapeMetadataTranslator()
			: base(MaterialClassType.UDIShapes)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		protected override void BuildProperties(IMaterial material, IDictionary<string, object> properties)
		{
			// A material of another type throws InvalidCastException here.
			var uMat = (UserDefinedIShape)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitLength, uMat.FlangeDepth, uMat.Depth, uMat.WebThickness, uMat.Treatment, uMat.MaxLength);

		}

        protected override void BuildProperties(UDMItemType material, IDictionary<string, object> properties)
        {
            var uMat = (UDMIShapeItem)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerUnitLength, uMat.FlangeDepth, uMat.Depth, uMat.WebThickness, uMat.Treatment, uMat.MaxLength);

        }

        protected override UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties)
		{
			return new UserDefinedIShapeMetadata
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
			// Mass per unit length is stored under the weight key and comes back as Weight.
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
