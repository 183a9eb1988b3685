using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The studs and sheathing that fill a valley, piggyback or hip overframe truss: how the
	/// studs are spaced, how far apart, the shortest stud kept, and where the sheathing goes, its
	/// plies and material. It starts as the lay-in gable's infill does: studs 24 inches apart
	/// laid from left to right, no stud under 8 inches, no sheathing.
	/// </summary>
	[Serializable]
	public class InfillProperties : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
	{
		private SpacingMethod spacingMethod;
		private float verticalStudSpacing;
		private float minimumStudLength;
		private SheathArea sheathArea;
		private SheathPly sheathPlys;
		private NonDesignMaterialSelection sheathingMaterial;

		public InfillProperties()
		{
			InitializeDefaultValues();
		}

		public InfillProperties(InfillProperties src)
		{
			spacingMethod = src.spacingMethod;
			verticalStudSpacing = src.verticalStudSpacing;
			minimumStudLength = src.minimumStudLength;
			sheathArea = src.sheathArea;
			sheathPlys = src.sheathPlys;
			sheathingMaterial = NonDesignMaterialSelection.NewInstance(src.sheathingMaterial);
		}

		protected InfillProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// The loaded sheathing selection is replaced by the interned one of its category.
		/// </summary>
		public void OnDeserialization(object sender)
		{
			sheathingMaterial = NonDesignMaterialSelection.Intern(MaterialApplicationCategory.TrussSheathing, sheathingMaterial);
		}

		public override void InitializeDefaultValues()
		{
			spacingMethod = SpacingMethod.LeftToRight;
			verticalStudSpacing = Units.TolTwentyFourInchToInternal;
			minimumStudLength = Units.TolEightInchToInternal;
			sheathArea = SheathArea.None;
			sheathPlys = SheathPly.OnePly;
			sheathingMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.TrussSheathing, SuiteHelpers.Facilities.RootOrganization.Id);
		}

		public SpacingMethod SpacingMethod
		{
			get { return spacingMethod; }
			set { spacingMethod = value; }
		}

		public float VerticalStudSpacing
		{
			get { return verticalStudSpacing; }
			set { verticalStudSpacing = value; }
		}

		public float MinimumStudLength
		{
			get { return minimumStudLength; }
			set { minimumStudLength = value; }
		}

		public SheathArea SheathArea
		{
			get { return sheathArea; }
			set { sheathArea = value; }
		}

		public SheathPly SheathPlys
		{
			get { return sheathPlys; }
			set { sheathPlys = value; }
		}

		public NonDesignMaterialSelection SheathingMaterial
		{
			get { return sheathingMaterial; }
			set { sheathingMaterial = value; }
		}
	}
}
