/*
 * Wraps a DiaphragmAssembly material in a read-only handle. The constructor copies series,
 * manufacturer id, SdpwsOrder, sheathing type, structural flag and thickness, nail size, joist
 * width, nail lines, boundary and field nailing values, the blocked flag and minimum fastener
 * penetration from the provider's TypedMaterial. Every property has only a getter over a readonly
 * field, so the values are fixed once built and the class never raises OnPropertyChanged.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System;

	using Common;

	using Model;

	/// <summary>
	/// Encapsulates a DiaphragmAssembly.
	/// </summary>
	public sealed class DiaphragmAssemblyHandle : TypedMaterialHandle<DiaphragmAssembly>, ModelAccess.Interface.IDiaphragmAssembly
	{
		/// <inheritdoc />
		public override MaterialType MaterialType
		{
			get
			{
				// Fixed by the class, independent of the wrapped data.
				return MaterialType.DiaphragmAssembly;
			}
		}

		/// <inheritdoc />
		public string Series
		{
			get
			{
				return _series;
			}
		}
		private readonly string _series;

		/// <inheritdoc />
		public Guid ManufacturerId
		{
			get
			{
				return _manufacturerId;
			}
		}
		private readonly Guid _manufacturerId;

		/// <inheritdoc />
		public int SdpwsOrder
		{
			get
			{
				return _sdpwsOrder;
			}
		}
		/// <summary>
		/// Readonly: set only in the constructor, so the value stays as read from the material.
		/// </summary>
		private readonly int _sdpwsOrder;

		/// <inheritdoc />
		public SheetProductType SheathingType
		{
			get
			{
				return _sheathingType;
			}
		}
		/// <summary>
		/// The enum is copied as is, and any underlying number the model holds is kept even if it
		/// matches no named member.
		/// </summary>
		private readonly SheetProductType _sheathingType;

		/// <inheritdoc />
		public bool StructuralSheathing
		{
			get
			{
				return _structuralSheathing;
			}
		}
		/// <summary>
		/// StructuralSheathing and Blocked are plain bools copied from the model, with no
		/// defaulting here.
		/// </summary>
		private readonly bool _structuralSheathing;

		/// <inheritdoc />
		public float SheathingThickness
		{
			get
			{
				return _sheathingThickness;
			}
		}
		private readonly float _sheathingThickness;

		/// <inheritdoc />
		public NailSizeType NailSize
		{
			get
			{
				return _nailSize;
			}
		}
		private readonly NailSizeType _nailSize;

		/// <inheritdoc />
		public float JoistWidth
		{
			get
			{
				return _joistWidth;
			}
		}
		private readonly float _joistWidth;

		/// <inheritdoc />
		public int NailLines
		{
			get
			{
				return _nailLines;
			}
		}
		private readonly int _nailLines;

		/// <inheritdoc />
		public float DiaphragmBoundaryNailing
		{
			get
			{
				return _diaphragmBoundaryNailing;
			}
		}
		private readonly float _diaphragmBoundaryNailing;

		/// <inheritdoc />
		public float OtherBoundaryNailing
		{
			get
			{
				return _otherBoundaryNailing;
			}
		}
		private readonly float _otherBoundaryNailing;

		/// <inheritdoc />
		public float FieldNailMaxJoistSpacing
		{
			get
			{
				return _fieldNailMaxJoistSpacing;
			}
		}
		private readonly float _fieldNailMaxJoistSpacing;

		/// <inheritdoc />
		public bool Blocked
		{
			get
			{
				return _blocked;
			}
		}
		private readonly bool _blocked;

		/// <inheritdoc />
		public float MinFastenerPenetration
		{
			get
			{
				return _minFastenerPenetration;
			}
		}
		private readonly float _minFastenerPenetration;

		/// <summary>
		/// The base constructor runs first. Fields are then assigned in an order that differs from
		/// their declarations, which is harmless because no field is computed from another.
		/// </summary>
		internal DiaphragmAssemblyHandle(Model.ITypedMaterialProvider<DiaphragmAssembly> materialProvider) : base(materialProvider)
		{
			DiaphragmAssembly theMaterial = materialProvider.TypedMaterial;
			_manufacturerId = theMaterial.ManufacturerId;
			_series = theMaterial.Series;
			_sdpwsOrder = theMaterial.SdpwsOrder;
			_sheathingType = theMaterial.SheathingType;
			_structuralSheathing = theMaterial.StructuralSheathing;
			_sheathingThickness = theMaterial.SheathingThickness;
			_nailSize = theMaterial.NailSize;
			_joistWidth = theMaterial.JoistWidth;
			_nailLines = theMaterial.NailLines;
			_diaphragmBoundaryNailing = theMaterial.DiaphragmBoundaryNailing;
			_otherBoundaryNailing = theMaterial.OtherBoundaryNailing;
			_fieldNailMaxJoistSpacing = theMaterial.FieldNailMaxJoistSpacing;
			_blocked = theMaterial.Blocked;
			_minFastenerPenetration = theMaterial.MinFastenerPenetration;
		}
		/// <summary>
		/// Passes this handle and considerListId to a new ConsiderMaterialHandle typed on
		/// DiaphragmAssemblyHandle.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<DiaphragmAssemblyHandle>(considerListId, this);
		}
	}
}
