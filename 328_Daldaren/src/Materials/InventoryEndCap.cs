using System;
using System.Runtime.Serialization;

using Daldaren.Records;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace Daldaren.Materials
{

	/// <summary>
	/// Serializable end cap record holding only a description and manufacturer id beyond the base
	/// fields.
	/// </summary>
	[Serializable]
	class InventoryEndCap : InventoryMaterial, IInventoryEndCap
	{
		public override MaterialCategory MaterialCategory
		{
			get { return MaterialCategory.EndCap; }
		}

		public override MaterialType MaterialType
		{
			get { return Daldaren.Materials.MaterialType.EndCap; }
		}

		// Custom data members
		private Guid _manufacturerID;
		/// <summary>
		/// Null unless set by the description overload, the copy, Update or the database
		/// constructor.
		/// </summary>
		private string _description;

		//version of current code and this class as it is stored on the hard drive
		//this number is saved and loaded so the code can fix itself 
		//if the file is old - (no way to put a version inside an COM dll)
		private const byte _version = 0;

		public Guid ManufacturerID { get { return _manufacturerID; } }

		public string Description { get { return _description; } }

		/// <summary>
		/// Always 0; the base ActualDepth carries the real height.
		/// </summary>
		public float Depth { get { return 0; } }

		private InventoryEndCap(SerializationInfo info, StreamingContext context)
		{
			Serialization.SerializeHelper.DataIn(this, info, context);
		}

		//good place to set the uid.
		public InventoryEndCap(Guid id, string name,
			float actualWidth, float actualDepth, MaterialManufacturer manufacturer,
			bool inInventory, string alternateID,
			MaterialSource source,
			bool canBeRotated, ProductTags productTags,
			bool isPerm)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			// manufacturer must not be null here, since its ID is read directly.
			_manufacturerID = manufacturer.ID;
		}//end-InventoryEndCap

		//good place to set the uid.
		public InventoryEndCap(Guid id, string name,
			float actualWidth, float actualDepth, MaterialManufacturer manufacturer,
			bool inInventory, string alternateID,
			MaterialSource source,
			bool canBeRotated, ProductTags productTags,
			bool isPerm,
			string description)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			_description = description;
			_manufacturerID = manufacturer.ID;
		}// end-InventoryEndCap

		public override void Update(InventoryMaterial src)
		{
			base.Update(src);

			// A src of another type updates only the base fields.
			if (src is InventoryEndCap)
			{
				var end = (InventoryEndCap)src;
				_description = end._description;
				_manufacturerID = end._manufacturerID;
			}
		}// end-Update

		public InventoryEndCap(InventoryEndCap src)
			: base(src)
		{
			_description = src._description;
			_manufacturerID = src._manufacturerID;
		}// end-copy constructor

		//conversion/copy constructor
		public InventoryEndCap(EndCapHandle mat, Manufacturers manufacturers) 
			: base(mat)
		{
			// Derived local members
			_description = mat.Description;
			// Both the raw id and the resolved Manufacturer come from mat.ManufacturerId, so they
			// start out consistent.
			_manufacturerID = mat.ManufacturerId;
			Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

			ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
			// The handle's Height becomes the base depth.
			ActualDepth = unitConverter.DistanceFromSuite(mat.Height);

			MaterialType = Daldaren.Materials.MaterialType.EndCap;
			MaterialCategory = Daldaren.Materials.MaterialCategory.EndCap;

		} //end-Daldaren_InventoryEndCap_InventoryEndCap

		internal override bool IsSame(InventoryMaterial material)
		{
			if (!base.IsSame(material))
				return false;

			// Cast throws when material is a different type that passed base.IsSame.
			InventoryEndCap mat = (InventoryEndCap)material;
			return (_manufacturerID == mat._manufacturerID && _description == mat._description);
		}//end-IsSame

		//derived from current material object
		internal override InventoryMaterial Copy()
		{
			return new InventoryEndCap(this);
		}// end-Copy

	}// end-InventoryEndCap
}
