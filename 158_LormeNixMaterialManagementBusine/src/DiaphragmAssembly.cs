/*
 * Holds one diaphragm assembly material as a record that cannot change after construction. The
 * internal constructor passes identity, naming, image, obsolescence and timestamp data to
 * ProprietaryMaterial and copies twelve assembly values into readonly fields. Each assembly
 * property then returns one of those fields, so whatever the loading code passes in comes back
 * unchanged.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

using STS = LormeNix.Materials.Common.SheetProductType;
using NST = LormeNix.Materials.Common.NailSizeType;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Summary description for DiaphragmAssembly.
	/// </summary>
	[Serializable]
	[IncludeInOutputGroup("material")]
	public sealed class DiaphragmAssembly : ProprietaryMaterial,
			IDiaphragmAssembly
	{
		#region public constructors

		/// <summary>
		/// Sets none of the assembly fields, so they keep their type defaults: zero, false, or the
		/// enum's zero value. Because the fields are readonly, nothing can fill them in later.
		/// </summary>
		public DiaphragmAssembly()
		{
		}

		/// <summary>
		/// Passes string.Empty where Eliminator passes its extension, so a diaphragm assembly never
		/// carries extension text through the base. No value is range-checked here.
		/// </summary>
		internal DiaphragmAssembly(
			Guid materialsId,
			Guid materialCategoriesId,
			Guid manufacturerId,
			string name,
			string description,
			string alias,
			Guid? imagesID, object image, 
			int sdpwsOrder,
			STS sheathingType,
			bool structuralSheathing,
			float sheathingThickness,
			NST nailSize,
			float joistWidth,
			int nailLines,
			float diaphragmBoundaryNailing,
			float otherBoundaryNailing,
			float fieldNailMaxJoistSpacing,
			bool blocked,
			float minFastenerPenetration,
			bool isObsolete,
			SqlBinary timestamp
			)
			: base(
				materialsId,
				materialCategoriesId,
				manufacturerId,
				name,
				description,
				alias,
				string.Empty,
				imagesID,
				image,
				false,
				false,
				isObsolete,
				timestamp)
		{
			// Fields are assigned in parameter order. The boundary nailing values and the maximum
			// joist spacing are stored exactly as given, with no conversion.
			_sdpwsOrder = sdpwsOrder;
			_sheathingType = sheathingType;
			_structuralSheathing = structuralSheathing;
			_sheathingThickness = sheathingThickness;
			_nailSize = nailSize;
			_joistWidth = joistWidth;
			_nailLines = nailLines;
			_diaphragmBoundaryNailing = diaphragmBoundaryNailing;
			_otherBoundaryNailing = otherBoundaryNailing;
			_fieldNailMaxJoistSpacing = fieldNailMaxJoistSpacing;
			_blocked = blocked;
			_minFastenerPenetration = minFastenerPenetration;
		}

		#endregion

		#region IDiaphragmAssembly Members

        /// <summary>
        /// Always reports DiaphragmAssembly whatever the field values. It is marked
        /// ExcludeFromOutput, while the assembly properties below are not.
        /// </summary>
        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
		{
			get { return MaterialClassType.DiaphragmAssembly; }
		}

		public int SdpwsOrder
		{
			get { return _sdpwsOrder; }
		}

		public STS SheathingType
		{
			get { return _sheathingType; }
		}

		public bool StructuralSheathing
		{
			get { return _structuralSheathing; }
		}

		public float SheathingThickness
		{
			get { return _sheathingThickness; }
		}

		public NST NailSize
		{
			get { return _nailSize; }
		}

		public float JoistWidth
		{
			get { return _joistWidth; }
		}

		public int NailLines
		{
			get { return _nailLines; }
		}

		public float DiaphragmBoundaryNailing
		{
			get { return _diaphragmBoundaryNailing; }
		}

		public float OtherBoundaryNailing
		{
			get { return _otherBoundaryNailing; }
		}

		public float FieldNailMaxJoistSpacing
		{
			get { return _fieldNailMaxJoistSpacing; }
		}

		public bool Blocked
		{
			get { return _blocked; }
		}

		public float MinFastenerPenetration
		{
			get { return _minFastenerPenetration; }
		}


		#endregion

		#region private members

		/// <summary>
		/// Readonly, so an instance made by the parameterless constructor stays empty for its whole
		/// life.
		/// </summary>
		private readonly int _sdpwsOrder;
        private readonly STS _sheathingType;
        private readonly bool _structuralSheathing;
        private readonly float _sheathingThickness;
        private readonly NST _nailSize;
        private readonly float _joistWidth;
        private readonly int _nailLines;
        private readonly float _diaphragmBoundaryNailing;
        private readonly float _otherBoundaryNailing;
        private readonly float _fieldNailMaxJoistSpacing;
        private readonly bool _blocked;
        private readonly float _minFastenerPenetration;
		#endregion
	}
}
