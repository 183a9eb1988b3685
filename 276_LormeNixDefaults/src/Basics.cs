/*
 * Stores per-truss basic settings on top of a generic base that supplies span, slopes, spacing,
 * both ends and detail settings, and adds quantity, fabrication, stress and layout options.
 * Quantity is computed from the base's ModelQuantity and AugmentingQuantity according to
 * QuantityControl, and switching the mode rebases AugmentingQuantity so the visible total is kept.
 * Initialize sets defaults, Clone and Copy give each object its own two int arrays, and
 * serialization goes field by field through SerializationHelper. Changing TrussStatus into
 * Preliminary calls the non-serialized InvalidationHandler.
 */
using LormeNix.BuildingCode;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.IO;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.LocalizationManager;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Primitive;
using LormeNix.Geometry.Utilities;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Objects;
using System;
using System.Runtime.Serialization;
using tpInterfaces;

namespace LormeNix.Defaults
{
	[Serializable]
	public class Basics : AlmedexBasics<DetailBasics, DetailInfo, TrussEndInfo>, ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable, IBasicsExtended
	{
		/// <summary>
		/// Selects how Quantity is derived: the model count alone, the model count plus
		/// AugmentingQuantity, or AugmentingQuantity alone.
		/// </summary>
		public enum QuantityCalculation
		{
			[LocDisplayName(IntegrationInterfacesString.QuantityPropertyControl_Model)]
			Modeled,

			[LocDisplayName(IntegrationInterfacesString.QuantityPropertyControl_ModelPlusUserAdded)]
			ModelAdjustment,

			[LocDisplayName(IntegrationInterfacesString.QuantityPropertyControl_UserDefined)]
			UserDefined,
		}

		private PersistedPropertiesFlags _settingFlags;

		private string _settingName;

		private int numberOfRoofSetupTrusses;

		private int numberOfFloorSetupTrusses;

		private float alternateSpacing1;

		private float alternateSpacing2;

		private bool showAlternateSpacing;

		private TrussDesignConnectionStatusEnum designConnectionStatus;

		private bool turboweb;

		private bool turbowebSquare;

		private bool optimizeWebsAutomatically;

		private float towCantLimit;

		private float towMoveLimit;

		private int[] fabSetAll;

		private int[] numFabSet;

		private bool squareCutRoofWebs;

		private string level;

		private bool bRightMatchLeft;

		private bool _mdsm;

		private int _mdsmQuantity;

		private int _pliesOnGirder;

		private int _pliesOnMDSMTruss;

		private int _girderCount;

		private bool useToeNails;

		private string conditionName;

		private RepStressIncreasingStatusEnum _repStressStatus;

		private bool userDefinedRepStress;

		private bool repStress;

		private bool additionalRepStress;

		private QuantityCalculation _quantityControl;

		/// <summary>
		/// Offset added to the model count in ModelAdjustment mode, or the whole quantity in
		/// UserDefined mode; a switch to Modeled resets it to zero.
		/// </summary>
		private int _augmentingQutantiy;

		private string _ldgFileName;

		private const int NUMFABSETS = 3;

		/// <summary>
		/// Excluded from serialization, so a deserialized instance has no handler until one is
		/// assigned.
		/// </summary>
		[NonSerialized]
		private InvalidationHandlerDelegate _invalidationHandler;

		/// <summary>
		/// Example: ModelQuantity 10 and AugmentingQuantity 3 give 10 in Modeled, 13 in
		/// ModelAdjustment and 3 in UserDefined; a value outside the enum falls back to the model
		/// count.
		/// </summary>
		public override int Quantity
		{
			get
			{
				return QuantityControl switch
				{
					QuantityCalculation.Modeled => base.ModelQuantity, 
					QuantityCalculation.ModelAdjustment => base.ModelQuantity + AugmentingQuantity, 
					QuantityCalculation.UserDefined => AugmentingQuantity, 
					_ => base.ModelQuantity, 
				};
			}
			// A write goes to whichever field the current mode reads as the whole total.
			set
			{
				switch (QuantityControl)
				{
				case QuantityCalculation.Modeled:
					base.ModelQuantity = value;
					break;
				case QuantityCalculation.ModelAdjustment:
					// In ModelAdjustment mode the assigned value is dropped, so Quantity stays
					// model count plus offset.
					break;
				case QuantityCalculation.UserDefined:
				// Any value outside the enum also stores into AugmentingQuantity.
				default:
					AugmentingQuantity = value;
					break;
				}
			}
		}

		public QuantityCalculation QuantityControl
		{
			get
			{
				return _quantityControl;
			}
			set
			{
				// The total is read under the old mode before the field changes, so the new mode
				// can be seeded to show the same number.
				int num = Quantity;
				_quantityControl = value;
				switch (value)
				{
				case QuantityCalculation.Modeled:
					// Switching to Modeled discards the offset, so Quantity becomes the model
					// count.
					AugmentingQuantity = 0;
					break;
				case QuantityCalculation.ModelAdjustment:
					// Example: an old total of 13 with ModelQuantity 10 gives an offset of 3, so
					// Quantity still reads 13.
					AugmentingQuantity = num - base.ModelQuantity;
					break;
				case QuantityCalculation.UserDefined:
					// The old total becomes the user-defined count.
					AugmentingQuantity = num;
					break;
				}
			}
		}

		public int AugmentingQuantity
		{
			get
			{
				return _augmentingQutantiy;
			}
			set
			{
				_augmentingQutantiy = value;
			}
		}

		public string LdgFileName
		{
			get
			{
				return _ldgFileName;
			}
			set
			{
				_ldgFileName = value;
			}
		}

		public bool RepStress
		{
			get
			{
				return repStress;
			}
			set
			{
				repStress = value;
			}
		}

		public bool AdditionalRepStress
		{
			get
			{
				return additionalRepStress;
			}
			set
			{
				additionalRepStress = value;
			}
		}

		public RepStressIncreasingStatusEnum RepStressStatus
		{
			get
			{
				return _repStressStatus;
			}
			set
			{
				_repStressStatus = value;
			}
		}

		public bool UserDefinedRepStress
		{
			get
			{
				return userDefinedRepStress;
			}
			set
			{
				userDefinedRepStress = value;
			}
		}

		public int NumberOfRoofSetupTrusses
		{
			get
			{
				return numberOfRoofSetupTrusses;
			}
			set
			{
				numberOfRoofSetupTrusses = value;
			}
		}

		public int NumberOfFloorSetupTrusses
		{
			get
			{
				return numberOfFloorSetupTrusses;
			}
			set
			{
				numberOfFloorSetupTrusses = value;
			}
		}

		public float AlternateSpacing1
		{
			get
			{
				return alternateSpacing1;
			}
			set
			{
				alternateSpacing1 = value;
			}
		}

		public float AlternateSpacing2
		{
			get
			{
				return alternateSpacing2;
			}
			set
			{
				alternateSpacing2 = value;
			}
		}

		public bool ShowAlternateSpacing
		{
			get
			{
				return showAlternateSpacing;
			}
			set
			{
				showAlternateSpacing = value;
			}
		}

		public TrussDesignConnectionStatusEnum DesignConnectionStatus
		{
			get
			{
				return designConnectionStatus;
			}
			set
			{
				designConnectionStatus = value;
			}
		}

		public bool IsTurboweb
		{
			get
			{
				return turboweb;
			}
			set
			{
				turboweb = value;
			}
		}

		public bool TurbowebSquare
		{
			get
			{
				return turbowebSquare;
			}
			set
			{
				turbowebSquare = value;
			}
		}

		public bool OptimizeWebsAutomatically
		{
			get
			{
				return optimizeWebsAutomatically;
			}
			set
			{
				optimizeWebsAutomatically = value;
			}
		}

		public float TOWCantLimit
		{
			get
			{
				return towCantLimit;
			}
			set
			{
				towCantLimit = value;
			}
		}

		public float TOWMoveLimit
		{
			get
			{
				return towMoveLimit;
			}
			set
			{
				towMoveLimit = value;
			}
		}

		public int[] FabSetAll
		{
			get
			{
				return fabSetAll;
			}
			set
			{
				fabSetAll = value;
			}
		}

		public int[] NumFabSet
		{
			get
			{
				return numFabSet;
			}
			set
			{
				numFabSet = value;
			}
		}

		public bool SquareCutRoofWebs
		{
			get
			{
				return squareCutRoofWebs;
			}
			set
			{
				squareCutRoofWebs = value;
			}
		}

		/// <summary>
		/// Returns the stored flag only while both ends agree: heel height, seat cut, butt cut,
		/// overhang length, overhang height and bearing size within 0.03125, and overhang type and
		/// top-chord overhang exactly. Any difference returns false whatever the flag holds. The
		/// setter stores the flag without checking the ends.
		/// </summary>
		public bool isRightMatchLeft
		{
			get
			{
				float valueTolerance = 0.03125f;
				if (!LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(base.LeftEnd.HeelHeight, base.RightEnd.HeelHeight, valueTolerance) || !LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(base.LeftEnd.SeatCut, base.RightEnd.SeatCut, valueTolerance) || !LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(base.LeftEnd.ButtCut, base.RightEnd.ButtCut, valueTolerance) || !LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(base.LeftEnd.Overhang.OverhangLength, base.RightEnd.Overhang.OverhangLength, valueTolerance) || !LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(base.LeftEnd.Overhang.OverhangHeight, base.RightEnd.Overhang.OverhangHeight, valueTolerance) || base.LeftEnd.Overhang.OverhangType != base.RightEnd.Overhang.OverhangType || base.LeftEnd.Overhang.TopChordOverhang != base.RightEnd.Overhang.TopChordOverhang || !LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(base.LeftEnd.BearingSize, base.RightEnd.BearingSize, valueTolerance))
				{
					return false;
				}
				return bRightMatchLeft;
			}
			set
			{
				bRightMatchLeft = value;
			}
		}

		public string Level
		{
			get
			{
				return level;
			}
			set
			{
				level = value;
			}
		}

		public bool UseToeNails
		{
			get
			{
				return useToeNails;
			}
			set
			{
				useToeNails = value;
			}
		}

		public string ConditionName
		{
			get
			{
				return conditionName;
			}
			set
			{
				conditionName = value;
			}
		}

		public bool MDSM
		{
			get
			{
				return _mdsm;
			}
			set
			{
				_mdsm = value;
			}
		}

		public int MDSMQuantity
		{
			get
			{
				return _mdsmQuantity;
			}
			set
			{
				_mdsmQuantity = value;
			}
		}

		public int PliesOnGirder
		{
			get
			{
				return _pliesOnGirder;
			}
			set
			{
				_pliesOnGirder = value;
			}
		}

		public int PliesOnMDSMTruss
		{
			get
			{
				return _pliesOnMDSMTruss;
			}
			set
			{
				_pliesOnMDSMTruss = value;
			}
		}

		public int GirderCount
		{
			get
			{
				return _girderCount;
			}
			set
			{
				_girderCount = value;
			}
		}

		public InvalidationHandlerDelegate InvalidationHandler
		{
			get
			{
				return _invalidationHandler;
			}
			set
			{
				_invalidationHandler = value;
			}
		}

		public override TrussStatus TrussStatus
		{
			get
			{
				return base.TrussStatus;
			}
			set
			{
				// The previous status is captured first so the handler runs only on a change into
				// Preliminary from another status and only when a handler is set; setting
				// Preliminary again does nothing.
				TrussStatus trussStatus = base.TrussStatus;
				base.TrussStatus = value;
				if (trussStatus != TrussStatus.Preliminary && base.TrussStatus == TrussStatus.Preliminary && InvalidationHandler != null)
				{
					InvalidationHandler();
				}
			}
		}

		public Basics()
		{
		}

		/// <summary>
		/// Replaces both ends and the detail settings with new objects and sets fixed defaults;
		/// among the flags set here, AdditionalRepStress is the only one that starts true.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			base.Span = 336f;
			base.TopSlope = 6f;
			base.BottomSlope = 0f;
			base.Spacing = 16f;
			base.LeftEnd = new TrussEndInfo();
			base.RightEnd = new TrussEndInfo();
			base.DetailBasics = new DetailBasics();
			NumberOfRoofSetupTrusses = 0;
			NumberOfFloorSetupTrusses = 0;
			AlternateSpacing1 = 0f;
			AlternateSpacing2 = 0f;
			ShowAlternateSpacing = false;
			DesignConnectionStatus = TrussDesignConnectionStatusEnum.NeverConnected;
			IsTurboweb = false;
			TurbowebSquare = false;
			OptimizeWebsAutomatically = false;
			TOWCantLimit = 0f;
			TOWMoveLimit = 0f;
			// Both fabrication arrays start as three zeros.
			FabSetAll = new int[3];
			NumFabSet = new int[3];
			SquareCutRoofWebs = false;
			Level = "First Floor";
			isRightMatchLeft = false;
			MDSM = false;
			MDSMQuantity = 0;
			PliesOnGirder = 0;
			PliesOnMDSMTruss = 0;
			GirderCount = 0;
			UseToeNails = false;
			ConditionName = "";
			RepStress = false;
			AdditionalRepStress = true;
			RepStressStatus = RepStressIncreasingStatusEnum.SET_BY_PROGRAM;
			UserDefinedRepStress = false;
			LdgFileName = "";
			SettingFlags = (PersistedPropertiesFlags)0;
			SettingName = string.Empty;
			// Fields are written directly because the QuantityControl setter would read Quantity
			// and rebase the offset.
			_quantityControl = QuantityCalculation.Modeled;
			_augmentingQutantiy = 0;
		}

		/// <summary>
		/// The base clone builds the copy, then both arrays are cloned so edits to one object's
		/// fabrication sets do not show in the other.
		/// </summary>
		public override object Clone()
		{
			Basics basics = (Basics)base.Clone();
			basics.numFabSet = ((numFabSet == null) ? null : ((int[])numFabSet.Clone()));
			basics.fabSetAll = ((fabSetAll == null) ? null : ((int[])fabSetAll.Clone()));
			return basics;
		}

		/// <summary>
		/// base.Initialize runs before SerializationHelper fills fields from the stream; this
		/// class's own Initialize is not called, so its defaults are not applied here.
		/// </summary>
		public Basics(SerializationInfo info, StreamingContext context)
		{
			base.Initialize();
			SerializationHelper.SetFields(this, info, context);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		public PersistedPropertiesFlags SettingFlags
		{
			get
			{
				return _settingFlags;
			}
			set
			{
				_settingFlags = value;
			}
		}

		public string SettingName
		{
			get
			{
				return _settingName;
			}
			set
			{
				_settingName = value;
			}
		}

		/// <summary>
		/// Ignores a null source or itself, lets the base copy its part, then copies this class's
		/// members only when the source is a Basics. Arrays are refilled in place when lengths
		/// match and cloned otherwise, so this object never holds the source's arrays.
		/// InvalidationHandler is not copied.
		/// </summary>
		public override void Copy(AlmedexBasics<DetailBasics, DetailInfo, TrussEndInfo> from)
		{
			if (from == null || this == from)
			{
				return;
			}
			base.Copy(from);
			Basics obj = from as Basics;
			if (obj != null)
			{
				NumberOfRoofSetupTrusses = obj.NumberOfRoofSetupTrusses;
				NumberOfFloorSetupTrusses = obj.NumberOfFloorSetupTrusses;
				AlternateSpacing1 = obj.AlternateSpacing1;
				AlternateSpacing2 = obj.AlternateSpacing2;
				ShowAlternateSpacing = obj.ShowAlternateSpacing;
				DesignConnectionStatus = obj.DesignConnectionStatus;
				IsTurboweb = obj.IsTurboweb;
				TurbowebSquare = obj.TurbowebSquare;
				OptimizeWebsAutomatically = obj.OptimizeWebsAutomatically;
				TOWCantLimit = obj.TOWCantLimit;
				TOWMoveLimit = obj.TOWMoveLimit;
				SquareCutRoofWebs = obj.SquareCutRoofWebs;
				Level = obj.Level;
				isRightMatchLeft = obj.isRightMatchLeft;
				MDSM = obj.MDSM;
				MDSMQuantity = obj.MDSMQuantity;
				PliesOnGirder = obj.PliesOnGirder;
				PliesOnMDSMTruss = obj.PliesOnMDSMTruss;
				GirderCount = obj.GirderCount;
				UseToeNails = obj.UseToeNails;
				ConditionName = obj.ConditionName;
				// RepStress and UserDefinedRepStress are read from the source's fields, which
				// their properties return unchanged.
				RepStress = obj.repStress;
				AdditionalRepStress = obj.AdditionalRepStress;
				RepStressStatus = obj.RepStressStatus;
				UserDefinedRepStress = obj.userDefinedRepStress;
				LdgFileName = obj.LdgFileName;
				SettingFlags = obj.SettingFlags;
				SettingName = obj.SettingName;
				if (obj.FabSetAll == null)
				{
					FabSetAll = null;
				}
				else if (FabSetAll == null || FabSetAll.Length != obj.FabSetAll.Length)
				{
					FabSetAll = (int[])obj.FabSetAll.Clone();
				}
				else
				{
					for (int i = 0; i < FabSetAll.Length; i++)
					{
						FabSetAll[i] = obj.FabSetAll[i];
					}
				}
				if (obj.NumFabSet == null)
				{
					NumFabSet = null;
				}
				else if (NumFabSet == null || NumFabSet.Length != obj.NumFabSet.Length)
				{
					NumFabSet = (int[])obj.NumFabSet.Clone();
				}
				else
				{
					for (int i = 0; i < NumFabSet.Length; i++)
					{
						NumFabSet[i] = obj.NumFabSet[i];
					}
				}
				// QuantityControl is set first because its setter rebases AugmentingQuantity from
				// this object's current totals; ModelQuantity and AugmentingQuantity are then
				// overwritten with the source's, so the result matches the source whatever that
				// rebase produced.
				QuantityControl = obj.QuantityControl;
				ModelQuantity = obj.ModelQuantity;
				AugmentingQuantity = obj.AugmentingQuantity;
			}
		}
	}
}
