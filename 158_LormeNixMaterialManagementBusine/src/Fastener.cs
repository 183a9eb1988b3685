using System;
using System.Data.SqlTypes;
using LormeNix.Common;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI.Converters;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities.Materials;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Base for all fastener kinds, and the fastener of a kind that has no class of its own. Each
    /// subclass fixes FastenerType through its constructor, so the enum always matches the
    /// concrete type.
    /// </summary>
    [Serializable]
	[IncludeInOutputGroup("material")]
    public class Fastener : LormeNix.MaterialManagement.BusinessEntities.Materials.ProprietaryMaterial, LormeNix.MaterialManagement.BusinessInterfaces.IFastener
	{
        /// <summary>
        /// Default, no parameter constructor used by the custom materials tool.
        /// </summary>
        public Fastener()
            : base(Guid.Empty)
        {
        }

		/// <summary>
		/// Parameterless path used by subclass default constructors. Dimensions stay zero and only
		/// the type is set.
		/// </summary>
		protected Fastener(LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum fastenerType) {
			_fastenerType = fastenerType;
        }

        /// <summary>
        /// This constructor supports all possible properties defined on this entity.
        /// </summary>
        /// <param name="materialsId">Unique identifier of a material.</param>
        /// <param name="materialCategoriesId">Unique identifier of the Material's category.</param>
        /// <param name="name">Name of the material.</param>
        /// <param name="description">Description of the material</param>
        /// <param name="alias">Alias of this material</param>
        /// <param name="imagesID">Unique identifier of the image for this material</param>
        /// <param name="image">Image for this material</param>
        /// <param name="fastenerType">The type of this fastener (Bolt, Nail... ect)</param>
        /// <param name="diameter">The diameter of this fastener.</param>
        /// <param name="length">The length of this fastener.</param>
        /// <param name="extension">The extension of this fastener.</param>
        /// <param name="manufacturersid">Material's manufacturer's ID.</param>
        /// <param name="weight">The weight of this fastener.</param>
        /// <param name="isObsolete">A Boolean flag that indicates whether this fastener is still in use or not.</param>
        /// <param name="timestamp">Used to determine if an existing backup is still valid or not</param>
		internal Fastener(Guid materialsId, 
			Guid materialCategoriesId, 
			string name, 
			string description,
			string alias,
			Nullable<Guid> imagesID,
			object image,
			LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum fastenerType,
			float diameter,
			float length,
			string extension,
			Guid manufacturersid,
			float weight,
			bool isObsolete,
			SqlBinary timestamp)
			: base(materialsId,
				materialCategoriesId,
				manufacturersid,
				name,
				description,
				alias,
				extension,
				imagesID,
				image,
				false,
				false,
				isObsolete,
				timestamp)
		{
			_fastenerType = fastenerType;
			_diameter = diameter;
			_length = length;
			// The manufacturer id is kept here as well as passed to the base, so it can be exposed
			// as ManufacturerId.
			_manufacturerId = manufacturersid;
			_weight = weight;
		}

        #region IMaterial Members

        /// <summary>
        /// Indicates the MaterialClassType of the shape
        /// </summary>
        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            // Every fastener reports the same class type, whatever its FastenerType is.
            get { return MaterialClassType.Connector; }
        }

        #endregion

		#region IFastener Members

        /// <summary>
        /// The type of this fastener.  For example, Nail, Bolt...
        /// </summary>
		public virtual LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum FastenerType
        {
            // FastenerTypeName reads the field directly, not this property, so an override here
            // does not change the display name.
            get { return _fastenerType; }
        }

		public virtual float Diameter
        {
            get { return _diameter; }
        }

		public virtual float Length
        {
            get { return _length; }
        }

		/// <summary>
		/// Left out of output because the manufacturer is already carried by the base material
		/// data.
		/// </summary>
		[ExcludeFromOutput]
        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
        }

		public float Weight
		{
            // Unlike Diameter, Length and FastenerType, this is not virtual, so derived types
            // cannot override it.
			get { return _weight; }
		}

		#endregion

        /// <summary>
        /// The string representing the <see cref="FastenerType"/> of this fastener.
        /// </summary>
        [ExcludeFromOutput]
        public string FastenerTypeName => EnumToDisplayConverter.ToDisplayString(_fastenerType);

		#region Private members

		private readonly LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum _fastenerType;
		private readonly Guid _manufacturerId;	
		/// <summary>
		/// Protected and not readonly so that Nut constructors can assign it after the base call.
		/// </summary>
		protected float _diameter;
		private readonly float _length;
		private readonly float _weight;

		#endregion Private menbers
	}


    [Serializable]
    public sealed class Bolt : Fastener
    {
		#region constructors

		public Bolt () : 
			base(LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Bolt) {}

		internal Bolt(Guid materialsId, Guid materialCategoriesId, string name, string description,
							string alias, Guid? imagesID,
							object image, float diameter, float length, string extension, Guid manuId, float weight, bool isObsolete,
							SqlBinary timeStamp) :
			base(materialsId,  materialCategoriesId, name, description, alias, imagesID, 
					image, LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Bolt, diameter, length, 
					extension, manuId,
					weight, isObsolete, 
					timeStamp) {}

		#endregion constructors

	}

    [Serializable]
    public sealed class Screw : Fastener
    {
		public Screw() : 
			base(LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Screw) {}

		#region constructors

		internal Screw(Guid materialsId, Guid materialCategoriesId, string name, string description, 
						string alias, Guid? imagesID,
						object image, float diameter, float length, string extension, Guid manuId, float weight,
						bool isObsolete, SqlBinary timestamp) : 
			base(materialsId, materialCategoriesId, name, description, alias, 
					imagesID, image, LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Screw, diameter,
					length, extension, manuId, weight, isObsolete, timestamp) {}
		#endregion constructors

	}

    [Serializable]
    public sealed class Nail : Fastener
    {
		public Nail() :
			base(LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Nail) {}

		#region constructors

		internal Nail(Guid materialsId, Guid materialCategoriesId, string name, string description, 
						string alias, Guid? imagesID,
						object image, float diameter, float length, string extension, Guid manuId, float weight,
						bool isObsolete, SqlBinary timestamp) :
			base(materialsId, materialCategoriesId, name, description, alias, imagesID, 
					   	image, LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Nail, diameter, 
					   	length, extension, manuId, weight, isObsolete, timestamp) {}

		#endregion constructors
    }

    [Serializable]
    public sealed class Nut : Fastener
    {
		public Nut() : 
			base(LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Nut) {}

		#region constructors

		internal Nut(
			Guid materialsId,
			Guid materialCategoriesId,
			string name,
			string description,
			string alias,
			Guid? imagesID, object image,
			float diameter,
			float length,
			string extension,
			Guid manuId,
			float weight,
			bool isObsolete,
			SqlBinary timestamp)
			:
			base(materialsId,
				materialCategoriesId,
				name,
				description,
				alias,
				imagesID,
				image,
				LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Nut,
				diameter,
				length,
				extension,
				manuId,
				weight,
				isObsolete,
				timestamp)
		{
			// Repeats the assignment the base already made. Keeps the value in place if the base
			// constructor changes it.
			_diameter = diameter;
		    // XmlExtension is presumably filled from the extension argument by the base, so the
		    // inside diameter is read from the stored XML.
		    if (!String.IsNullOrEmpty(XmlExtension))
		    {
                var s = new System.Xml.XmlDocument();
		        // Malformed XML throws here and aborts construction.
		        s.LoadXml(XmlExtension);
		        var node = s.DocumentElement;
		        var insideDiameter = GetXmlNodeValue(node, "InsideDiameter");
		        if (!String.IsNullOrEmpty(insideDiameter))
		        {
		            // Invariant culture so that a value like "0.5" parses the same regardless of
		            // machine locale. Non-numeric text throws FormatException.
		            _insideDiameter = float.Parse(insideDiameter,
                                                  System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
		        }
		    }
		}

        /// <summary>
        /// Overload for callers that already hold the inside diameter. It passes an empty
        /// extension, so no XML is parsed.
        /// </summary>
        internal Nut(
            Guid materialsId,
            Guid materialCategoriesId,
            string name,
            string description,
            string alias,
            Guid? imagesID, object image,
            float diameter,
            float length,
            float insideDiameter,
            Guid manuId,
            float weight,
            bool isObsolete,
            SqlBinary timestamp)
            :
            base(materialsId,
                materialCategoriesId,
                name,
                description,
                alias,
                imagesID,
                image,
                LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Nut,
                diameter,
                length,
                "",
                manuId,
                weight,
                isObsolete,
                timestamp)
        {
            _diameter = diameter;
            _insideDiameter = insideDiameter;
        }

		public float InsideDiameter
		{
			get { return _insideDiameter; }
		}

		#endregion constructors

		/// <summary>
		/// Zero when the extension has no InsideDiameter node or when no extension is given.
		/// </summary>
		private readonly float _insideDiameter;
    }


    [Serializable]
    public sealed class Misc : Fastener
    {
        public Misc() :
            base(LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Misc) { }

		#region constructors

		internal Misc(
			Guid materialsId,
			Guid materialCategoriesId,
			string name,
			string description,
			string alias,
			Guid? imagesID, object image,
			float diameter,
			float length,
			string extension,
			Guid manuId,
			float weight,
			bool isObsolete,
			SqlBinary timeStamp) :
			base(materialsId,
				materialCategoriesId,
				name,
				description,
				alias,
				imagesID,
				image,
				LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Misc,
				diameter,
				length,
				extension,
				manuId,
				weight,
			isObsolete,
			timeStamp)
		{ }
		#endregion constructors
    }

    [Serializable]
    public sealed class Epoxy : Fastener
    {
        public Epoxy() :
            base(LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Epoxy) { }

		#region constructors
		internal Epoxy(
			Guid materialsId,
			Guid materialCategoriesId,
			string name,
			string description,
			string alias,
			Guid? imagesID, object image,
			float diameter,
			float length,
			string extension,
			Guid manuId,
			float weight,
			bool isObsolete,
			SqlBinary timeStamp) :
			base(materialsId,
				materialCategoriesId,
				name,
				description,
				alias,
				imagesID,
				image,
				LormeNix.MaterialManagement.BusinessInterfaces.FastenerTypesEnum.Epoxy,
				diameter,
				length,
				extension,
				manuId,
				weight,
			isObsolete,
			timeStamp)
		{ }

		#endregion constructors
    }
}
