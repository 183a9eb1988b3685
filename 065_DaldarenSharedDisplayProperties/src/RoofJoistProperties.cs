/*
 * Stores the settings of a roof or ceiling joist on top of the shared roof solid settings:
 * material selections, fastener, service level, ceiling, fabrication type and connector
 * generation. Both material selections are created lazily on first read, using the root
 * organization; for the main material, IsCeilingJoist picks the category. CreateCopy goes through
 * a private copy constructor that copies the fields, rebuilds the accessory material and may
 * re-create the main material under another category. Deserialization hands older data that
 * carries "referenceJoistLine" to LoadLegacyProps, which remaps some overhang values;
 * OnDeserialization then interns the accessory material. CreateDisplayProps and
 * CreateDisplayPropsForCompositeDisplay wrap the object for the grid.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using Daldaren.DesignInterface;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.ServiceLayerManager;
using Daldaren.SuiteHelpers;
using Design = Lormenix.Design;

#pragma warning disable 618
namespace Daldaren.Shared.DisplayProperties
{
	#region RoofJoistProperties

	/// <summary>
	///Holder for Roof Joist properties
	/// </summary>
	[Serializable]
	public class RoofJoistProperties : RoofSolidProperties
	{
		#region Private Data Members
		/// <summary>
		/// Set this before Material is first read, because the lazy default picks its category from
		/// it. Changing it afterwards does not alter a material that has already been built.
		/// </summary>
		private bool _isCeilingJoist = false; // Is PlaneType Ceiling Joist?
		private DesignMaterialSelection material;
		private NonDesignMaterialSelection roofAccessoryMaterial;
		private ConnectorActivity connectorGeneration;
		private Design.PreferredFastener preferredFastener;
		private FastenerManufacturer preferredFastenerManufacturer;
		private Design.ServiceLevel serviceLevel;
		private AppliedCeilings appliedCeiling;
		private ServiceInterfaces.FabricatedType _fabricationType;
		#endregion

		#region Public interface
		public bool IsCeilingJoist
		{
			get { return _isCeilingJoist; }
			set { _isCeilingJoist = value; }
		}

		public override DesignMaterialSelection Material
		{
			get
			{
				// Built on first read rather than at construction. Assigning null makes the next
				// read build a fresh default.
				if (material == null)
				{
					if (IsCeilingJoist)
						material = DesignMaterialSelection.NewInstance(GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers_Joist_Ceiling), Facilities.RootOrganization.Id);
					else
						material = DesignMaterialSelection.NewInstance(GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers_Joist), Facilities.RootOrganization.Id);
				}
				return material;
			}
			set
			{
				material = value;
			}
		}

		public NonDesignMaterialSelection RoofAccessoryMaterial
		{
			get
			{
				// Same lazy pattern as Material, but always in the roof accessory category,
				// whatever IsCeilingJoist says.
				if (roofAccessoryMaterial == null)
				{
					roofAccessoryMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.RoofAccessoryMaterial, Facilities.RootOrganization.Id);
				}
				return roofAccessoryMaterial;
			}
			set
			{
				roofAccessoryMaterial = value;
			}
		}

		public ConnectorActivity ConnectorGeneration
		{
			get { return connectorGeneration; }
			set { connectorGeneration = value; }
		}

		public Design.PreferredFastener PreferredFastener
		{
			get { return preferredFastener; }
			set { preferredFastener = value; }
		}

		public FastenerManufacturer PreferredFastenerManufacturer
		{
			get { return preferredFastenerManufacturer; }
			set { preferredFastenerManufacturer = value; }
		}

		public Design.ServiceLevel ServiceLevel
		{
			get { return serviceLevel; }
			set { serviceLevel = value; }
		}

		public AppliedCeilings AppliedCeiling
		{
			get { return appliedCeiling; }
			set { appliedCeiling = value; }
		}

		public override bool IsMemberAnalysisInfoApplicable
		{
			get
			{
				// Comes from a static computed once for the type, so every instance returns the
				// same answer.
				return _memberAnalysisInfoApplicable;
			}
		}

		public FabricatedType FabricationType
		{
			get
			{
				return _fabricationType;
			}

			set
			{
				_fabricationType = value;
			}
		}

		public RoofAccessoryDirection DefaultRoofAccessoryOrientation
		{
			get
			{
				// A beveled lower bearing plate gives a square accessory; every other lower
				// bearing gives plumb.
				if (LowerBearingDetail == LowerBearing.BeveledPlate)
					return RoofAccessoryDirection.Square;
				return RoofAccessoryDirection.Plumb;
			}
		}
		#endregion

		#region Construsctor/Initialization
		public RoofJoistProperties()  // Necessary for serialization the old way (previous to .NETFramework)
		{
		}

		/// <summary>
		/// Private, so copies are made through CreateCopy. With a null src, only the base copy
		/// applies.
		/// </summary>
		private RoofJoistProperties(RoofJoistProperties src):base(src)
		{
			if (src != null)
			{
				preferredFastener = src.preferredFastener;
				preferredFastenerManufacturer = src.preferredFastenerManufacturer;
				serviceLevel = src.serviceLevel;
				connectorGeneration = src.connectorGeneration;
				appliedCeiling = src.appliedCeiling;
				_fabricationType = src.FabricationType;
				IsCeilingJoist = src.IsCeilingJoist;
				// The accessory material is reset first, then rebuilt through NewInstance from the
				// source selection and its SelectedMaterialIsFlat flag instead of being assigned
				// directly. If the source has none, it stays null and the getter builds a default
				// later.
				roofAccessoryMaterial = null;
				if (src.roofAccessoryMaterial != null)
				{
					roofAccessoryMaterial = NonDesignMaterialSelection.NewInstance(src.RoofAccessoryMaterial, src.RoofAccessoryMaterial.SelectedMaterialIsFlat);
				}

				// IsCeilingJoist is copied above, so if no material is set yet, reading Material
				// here builds the default for the right category. Only a category differing from
				// the roof joist one triggers re-creation, under the ceiling or roof category as
				// IsCeilingJoist dictates.
				if (Material.ApplicationCategory != GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers_Joist))
				{
					if (IsCeilingJoist == true)
					{
						Material = DesignMaterialSelection.NewInstanceSubstituteCategory(GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers_Joist_Ceiling), Material);
					}
					else
					{
						Material = DesignMaterialSelection.NewInstanceSubstituteCategory(GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers_Joist), Material);
					}
				}
			}
		}

		public override RoofSolidProperties CreateCopy()
		{
			return new RoofJoistProperties(this);
		}

		public override DisplayRoofSolidProperties CreateDisplayProps(Design.IDesignStatusResults results)
		{
			return new DisplayRoofJoistProperties(this, results);
		}

		public override DisplayRoofSolidProperties CreateDisplayPropsForCompositeDisplay(Design.IDesignStatusResults results)
		{
			return DisplayRoofJoistProperties.CreateForCompositeDisplay(this, results);
		}

		/// <summary>
		/// Runs the base defaults first. The joist defaults are then BCSI service level, default
		/// fastener, no roof accessory material (rebuilt lazily on read), connectors off the roof
		/// plane, no ceiling and notched fabrication.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();

			// Default to BCSI Service Level
			preferredFastener = Design.PreferredFastener.Default;
			serviceLevel = Design.ServiceLevel.BCSI;
			roofAccessoryMaterial = null;

			// Set default value of connector generation
			connectorGeneration = ConnectorActivity.NotRoofPlane;
			appliedCeiling = AppliedCeilings.NoCeiling;
			_fabricationType = FabricatedType.Notched;
		}
		#endregion

		#region Private helper methods
		/// <summary>
		/// The base constructor reads the current data. Only a stream that holds the key
		/// "referenceJoistLine" takes the legacy path.
		/// </summary>
		private RoofJoistProperties(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (info.Contains("referenceJoistLine"))
				LoadLegacyProps(info);
		}

		private void LoadLegacyProps(SerializationInfo info)
		{
			HorizontalJustification = (BasicEdge)info.GetValue("JoistEdge_justification", typeof(BasicEdge));
			LeftEndCut = (EndCut)info.GetValue("leftCut", typeof(EndCut));
			RightEndCut = (EndCut)info.GetValue("rightCut", typeof(EndCut));
			LeftVerticalEndCut = (VerticalEndCut)info.GetValue("leftVerticalEndCut", typeof(VerticalEndCut));
			RightVerticalEndCut = (VerticalEndCut)info.GetValue("rightVerticalEndCut", typeof(VerticalEndCut));
			AllowLengthOverride = (bool)info.GetValue("allowLengthOverride", typeof(bool));
			LengthOverride = (float)info.GetValue("lengthOverride", typeof(float));
			Material = (DesignMaterialSelection)info.GetValue("_joistMaterialList", typeof(DesignMaterialSelection));
			RoofAccessoryMaterial = (NonDesignMaterialSelection)info.GetValue("_roofAccessoryMaterial", typeof(NonDesignMaterialSelection));

			// The two enabled flags are read only when the stream carries them; otherwise they
			// keep the values from base deserialization.
			if (info.Contains("upperOverhangDetailEnabled"))
			{
				UpperOverhangDetailEnabled = (bool)info.GetValue("upperOverhangDetailEnabled", typeof(bool));
				LowerOverhangDetailEnabled = (bool)info.GetValue("lowerOverhangDetailEnabled", typeof(bool));
			}

			LowerOverhangDetail = (LowerOverhang)info.GetValue("overhangDetail", typeof(LowerOverhang));
			// A stored None and a stored ScabToFlange swap places, so None becomes ScabToFlange
			// and ScabToFlange becomes None. Any other value passes through unchanged.
			if (LowerOverhangDetail == LowerOverhang.None)
				LowerOverhangDetail = LowerOverhang.ScabToFlange;
			else if (LowerOverhangDetail == LowerOverhang.ScabToFlange)
				LowerOverhangDetail = LowerOverhang.None;

			UpperOverhangDetail = (UpperOverhang)info.GetValue("upperOverhangDetail", typeof(UpperOverhang));
			// A raw value of 0 becomes ScabToWeb, and a stored ScabToWeb becomes Extend. The else
			// makes this a one-step mapping, so a 0 does not go on to become Extend.
			if ((int)UpperOverhangDetail == 0)
				UpperOverhangDetail = UpperOverhang.ScabToWeb;
			else if (UpperOverhangDetail == UpperOverhang.ScabToWeb)
				UpperOverhangDetail = UpperOverhang.Extend;

			LowerBearingDetail = (LowerBearing)info.GetValue("lowerBearing", typeof(LowerBearing));
			IntermediateBearingDetail = (IntermediateBearing)info.GetValue("intermediateBearing", typeof(IntermediateBearing));
			UpperBearingDetail = (UpperBearing)info.GetValue("upperBearing", typeof(UpperBearing));

			Old_RefSeg = (LineSeg3D)info.GetValue("referenceJoistLine", typeof(LineSeg3D));
			// The end cut lines are optional in legacy data; without the key, they keep the values
			// from base deserialization.
			if (info.Contains("leftEndCutLine"))
			{
				Old_LeftEndCutSeg = (LineSeg)info.GetValue("leftEndCutLine", typeof(LineSeg));
				Old_RightEndCutSeg = (LineSeg)info.GetValue("rightEndCutLine", typeof(LineSeg));
			}
		}

		override public void OnDeserialization(Object sender)
		{
			base.OnDeserialization(sender);
			// Runs after the base handler, replacing the deserialized accessory selection with the
			// result of Intern.
			roofAccessoryMaterial = NonDesignMaterialSelection.Intern(roofAccessoryMaterial);
		}

		/// <summary>
		/// Evaluated once when the type initializes: true only when the applicable roof joist
		/// category equals the member analysis roof joist category.
		/// </summary>
		[NonSerialized]
		private static bool _memberAnalysisInfoApplicable = MaterialApplicationCategory.MemberAnalysisRoofJoist == GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.RoofMembers_Joist);
		#endregion
	}
	#endregion
}
