/*
 * Maps user-defined insulation to width, weight, length and depth attributes, with both
 * BuildProperties overloads casting and sharing FillProperties, and reads length and depth back
 * into UserDefinedInsulationMetadata while the base fills width and weight. No max length is
 * written, so metadata produced here parses back with MaxLength 0.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class UserDefinedInsulationMetadataTranslator : UserDefinedMaterialMetadataTranslator
	{
		#region Constructor

		public UserDefinedInsulationMetadataTranslator()
			: base(MaterialClassType.UDInsulation)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		protected override void BuildProperties(IMaterial material, IDictionary<string, object> properties)
		{
			var uMat = (UserDefinedInsulation)material;

            FillProperties(properties, uMat.Width, uMat.MassPerUnitArea, uMat.Length, uMat.Depth);
        }

        protected override void BuildProperties(UDMItemType material, IDictionary<string, object> properties)
        {
            var uMat = (UDMInsulationItem)material;

            FillProperties(properties, uMat.Width, uMat.MassPerUnitArea, uMat.Length, uMat.Depth);
        }

		protected override UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties)
		{
			return new UserDefinedInsulationMetadata
			       	{
						Length = GetPropertyValue<float>(properties, _lengthAttrib),
                        Depth = GetPropertyValue<float>(properties, _depthAttrib)
			       	};
		}

		private void FillProperties(IDictionary<string, object> properties, float width, float mass, float length, float depth)
		{
			properties[_widthAttrib] = width;
			// For insulation the weight key holds MassPerUnitArea, not a per-length mass.
			properties[_weightAttrib] = mass;
			properties[_lengthAttrib] = length;
            properties[_depthAttrib] = depth;
		}

		#endregion
	}
}
