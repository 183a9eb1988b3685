/*
 * Translates user-defined rectangular materials to and from the attribute dictionary used by the
 * base class's metadata XML. The IMaterial overload takes the mass from
 * UserDefinedRectangular.Weight and the UDMItemType overload from
 * UDMRectangularItem.MassPerLength, but both write it under the weight key through the same
 * FillProperties, along with width, grade, nominal sizes, depth, treatment, condition, size and
 * max length. CreateMetadata reads back the rectangular-only values, leaving name, width, weight
 * and max length to the base.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class UserDefinedRectangularMetadataTranslator : UserDefinedMaterialMetadataTranslator
	{
		#region Constructor

		public UserDefinedRectangularMetadataTranslator()
			: base(MaterialClassType.UDRectangular)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		protected override void BuildProperties(IMaterial material, IDictionary<string, object> properties)
		{
			// Any other material type throws InvalidCastException.
			var uMat = (UserDefinedRectangular)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.Weight, uMat.NominalWidth, uMat.NominalDepth, uMat.Depth, uMat.Treatment, uMat.Condition, uMat.Size, uMat.MaxLength);
        }

        protected override void BuildProperties(UDMItemType material, IDictionary<string, object> properties)
        {
            var uMat = (UDMRectangularItem)material;

            FillProperties(properties, uMat.Width, uMat.Grade, uMat.MassPerLength, uMat.NominalWidth, uMat.NominalDepth, uMat.Depth, uMat.Treatment, uMat.Condition, uMat.Size, uMat.MaxLength);
        }

        protected override UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties)
		{
			return new UserDefinedRectangularMetadata
			       	{
            				Grade = GetPropertyValue<string>(properties, _gradeAttrib),
						NominalWidth = GetPropertyValue<float>(properties, _nomWidthAttrib),
						NominalDepth = GetPropertyValue<float>(properties, _nomDepthAttrib),
						Depth = GetPropertyValue<float>(properties, _depthAttrib),
						Treatment = GetPropertyValue<string>(properties, _treatmentAttrib),
						Condition = GetPropertyValue<string>(properties, _conditionAttrib),
						Size = GetPropertyValue<string>(properties, _sizeAttrib)
			       	};
		}

		private void FillProperties(IDictionary<string, object> properties, float width, string grade, float massPerLength, float nominalWidth, float nominalDepth, float depth, string treatment, string condition, string size, float maxLength)
		{
			properties[_widthAttrib] = width;
			properties[_gradeAttrib] = grade;
			properties[_weightAttrib] = massPerLength;
			// Nominal width and depth have keys of their own, separate from the actual width and
			// depth keys, so both pairs come back on parsing.
			properties[_nomWidthAttrib] = nominalWidth;
			properties[_nomDepthAttrib] = nominalDepth;
			properties[_depthAttrib] = depth;
			properties[_treatmentAttrib] = treatment;
			properties[_conditionAttrib] = condition;
			properties[_sizeAttrib] = size;
            properties[_maxLengthAttrib] = maxLength;
		}

		#endregion
	}
}
