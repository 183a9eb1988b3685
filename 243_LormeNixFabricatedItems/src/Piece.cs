/*
 * Abstract base for pieces that gives each a Guid and derives material views from the subclass's
 * Material, either converted through DataModel or read as a business product key. Normal
 * construction generates the Guid, while deserialization leaves the fields to the serialization
 * helper.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;

namespace LormeNix.FabricatedItems
{
	[Serializable]
	public abstract class Piece : IPiece
	{
		private Guid _id;

		public Guid ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public abstract string Label { get; }

		public abstract IMaterial Material { get; set; }

		public IMaterialModel MaterialModel
		{
			get
			{
				return DataModel.ToModel(Material);
			}
		}

		public Materials.ModelAccess.Interface.IMaterialProduct MaterialProduct
		{
			get
			{
				return DataModel.ToModel(Material)?.Handle;
			}
		}

		public MaterialKey MaterialKey
		{
			get
			{
				// A null Material gives a null key, but a non-null Material that does not
				// implement the business IMaterialProduct makes the cast throw.
				return ((MaterialManagement.BusinessInterfaces.IMaterialProduct)Material)?.Key;
			}
		}

		public Piece()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			_id = Guid.NewGuid();
		}

		protected Piece(SerializationInfo info, StreamingContext context)
		{
			Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
		}
	}
}
