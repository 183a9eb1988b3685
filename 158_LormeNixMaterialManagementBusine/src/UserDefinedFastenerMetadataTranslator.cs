/*
 * Maps user-defined fasteners, given as IMaterial or as UDMItemType item, to diameter, length and
 * weight attributes and reads them back into UserDefinedFastenerMetadata. Only those three keys
 * are written besides the name the base adds, so metadata produced here parses back with Width and
 * MaxLength of 0 from GetPropertyValue's default.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class UserDefinedFastenerMetadataTranslator : UserDefinedMaterialMetadataTranslator
	{
		#region Constructor

		public UserDefinedFastenerMetadataTranslator()
			: base(MaterialClassType.UDFasteners)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		protected override void BuildProperties(IMaterial material, IDictionary<string, object> properties)
		{
            // Throws InvalidCastException for anything other than a UserDefinedFastener.
            var uMat = (UserDefinedFastener)material;

            FillProperties(properties, uMat.Diameter, uMat.Length, uMat.Weight);
        }

        protected override void BuildProperties(UDMItemType material, IDictionary<string, object> properties)
        {
            var uMat = (UDMFastenerItem)material;

            FillProperties(properties, uMat.Diameter, uMat.Length, uMat.Weight);
        }

		protected override UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties)
		{
			// Weight set here is set again from the same key by the base ParseMetadata.
			return new UserDefinedFastenerMetadata
			       	{
			       		Diameter = GetPropertyValue<float>(properties, _diameterAttrib),
			       		Length = GetPropertyValue<float>(properties, _lengthAttrib),
		                Weight = GetPropertyValue<float>(properties, _weightAttrib)
			       	};
		}

		private void FillProperties(IDictionary<string, object> properties, float diameter, float length, float weight)
		{
			properties[_diameterAttrib] = diameter;
			properties[_lengthAttrib] = length;
            properties[_weightAttrib] = weight;
		}

		#endregion
	}
}
