/*
 * Shared two-way translation between user-defined materials and a metadata string. GetMetadata and
 * GetReplicaMetadata start a dictionary holding the name, let the subclass's BuildProperties add
 * its attributes, and hand the dictionary to CreatePropertiesXml from MaterialMetadataTranslator.
 * ParseMetadata goes the other way: it collects the attributes of the first propElementName
 * element, asks the subclass's CreateMetadata for the typed object, then sets the four shared
 * values. Subclasses supply only the three abstract methods and use the constants below as keys,
 * so the keys written and the keys read must match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal abstract class UserDefinedMaterialMetadataTranslator : MaterialMetadataTranslator
	{
		#region Constructor

		protected UserDefinedMaterialMetadataTranslator(MaterialClassType matClassType)
			: base(matClassType)
		{
		}

		#endregion

		#region UserDefinedMaterialMetadataTranslator overrides and helpers

		/// <summary>
		/// Each constant is both a dictionary key and an XML attribute name; renaming one makes
		/// metadata written with the old name parse that value as its default.
		/// </summary>
		protected const string _nameAttrib = "name";
		protected const string _widthAttrib = "width";
		protected const string _weightAttrib = "weight";
		protected const string _gradeAttrib = "grade";
		protected const string _depthAttrib = "depth";
		protected const string _nomWidthAttrib = "nomWidth";
		protected const string _nomDepthAttrib = "nomDepth";
		protected const string _treatmentAttrib = "treatment";
		protected const string _lengthAttrib = "length";
		protected const string _webThicknessAttrib = "webThickness";
		protected const string _flangeDepthAttrib = "flangeDepth";
		protected const string _conditionAttrib = "condition";
		protected const string _sizeAttrib = "size";
		protected const string _diameterAttrib = "diameter";
		protected const string _maxLengthAttrib = "maxLength";

		public override string GetMetadata(IMaterial material)
		{
            // The name comes from IMaterialProduct.OriginalName, so a material that does not
            // implement IMaterialProduct throws InvalidCastException.
            IDictionary<string, object> properties = CreateBaseProperties(((IMaterialProduct)material).OriginalName);
			BuildProperties(material, properties);
			return CreatePropertiesXml(properties);
		}

        public override string GetReplicaMetadata(object material)
        {
            // Replica items are UDMItemType objects and carry their name directly.
            var iMaterial = (UDMItemType)material;

            IDictionary<string, object> properties = CreateBaseProperties(iMaterial.Name);
            BuildProperties(iMaterial, properties);
            return CreatePropertiesXml(properties);
        }

		/// <summary>
		/// Create the material specific properties.
		/// </summary>
		/// <param name="material"></param>
		/// <param name="properties"></param>
		protected abstract void BuildProperties(IMaterial material, IDictionary<string, object> properties);

        protected abstract void BuildProperties(UDMItemType material, IDictionary<string, object> properties);

		private IDictionary<string, object> CreateBaseProperties(string materialName)
		{
			var properties = new Dictionary<string, object>();
			
			properties[_nameAttrib] = materialName;
			
			return properties;
		}

		public override IMaterialMetadata ParseMetadata(string metadata)
		{
			using (StringReader reader = new StringReader(metadata))
			using (XmlReader xml = XmlReader.Create(reader))
			{
				// Moves to the first element with the property element name; the values are taken
				// from its attributes only, so child content is not read.
				xml.ReadToFollowing(propElementName);

				var properties = new Dictionary<string, string>();

				while (xml.MoveToNextAttribute())
				{
					properties[xml.Name] = xml.Value;
				}
				
				// The shared values are assigned after CreateMetadata, so they override anything a
				// subclass sets for Name, Width, Weight or MaxLength.
				UserDefinedMaterialMetadata userMetadata = CreateMetadata(properties);
				userMetadata.Name = GetPropertyValue<string>(properties, _nameAttrib);
				userMetadata.Width = GetPropertyValue<float>(properties, _widthAttrib);
				userMetadata.Weight = GetPropertyValue<float>(properties, _weightAttrib);
	            userMetadata.MaxLength = GetPropertyValue<float>(properties, _maxLengthAttrib);
	            
	            return userMetadata;
			}
		}

		/// <summary>
		/// Take the xml strings parsed from the metadata
		/// and create the material specific metadata.
		/// </summary>
		/// <param name="properties"></param>
		/// <returns></returns>
		protected abstract UserDefinedMaterialMetadata CreateMetadata(IDictionary<string, string> properties);

		/// <summary>
		/// Tries to retrieve the requested property. 
		/// Not found -> default(T)
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="properties"></param>
		/// <param name="propName"></param>
		/// <returns></returns>
		protected T GetPropertyValue<T>(IDictionary<string, string> properties, string propName)
		{
			// For example, with width="12.5" in the dictionary,
			// GetPropertyValue<float>(properties, "width") returns 12.5 and a missing key returns
			// 0; a value that is present but empty or non-numeric throws FormatException instead
			// of falling back to the default.
			T value = default(T);

			string propValue;
			if (properties.TryGetValue(propName, out propValue))
			{
				// The invariant culture makes "12.5" parse the same whatever the current culture
				// is.
				value = (T)Convert.ChangeType(propValue, typeof(T), CultureInfo.InvariantCulture);
			}

			return value;
		}

		#endregion
	}
}
