/*
 * Holds the settings for a roof truss bottom-chord bearing detail: the detail type, ribbon
 * placement and materials, leg-down and end-vertical options, and nested end-detail and box-gutter
 * property objects. When the NBWS configuration is current, the ribbon queries read from
 * EndDetailProps. Otherwise they derive from the detail type, the placement and the two ribbon
 * material selections. Instances are built with defaults, copied from another instance, or
 * deserialized, and a deserialization callback upgrades old data and interns the selections.
 * SameDetailProperties compares two instances of the same runtime type field by field, skipping
 * ribbon fields that do not apply to this instance.
 */
namespace Daldaren.Shared.DisplayProperties
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Runtime.Serialization;
	using LormeNix.DisplayProperties;
	using LormeNix.Settings;
	using Daldaren.Configuration;
	using Daldaren.Utilities;
	using Daldaren.Frame.Geometry;
	using Daldaren.Interfaces;
	using Daldaren.Materials;
	using Daldaren.Serialization;
	using static Daldaren.SuiteHelpers.Facilities;
	using Utilities;

	[Serializable]
	public abstract class BottomChordBearingDetailProperties : PropertiesBase, IRoofTrussDetailProperty, IPersist, ISerializable, IDeserializationCallback, ISettingDependency
	{
		#region Instance Variables

		/// <summary>
		/// Defaults to NoRibbon; outside NBWS, HasRibbon is true only when this is Ribbon.
		/// </summary>
		private PosiStrutRoofEndDetailTypes bottomChordBearingDetailType;
		private RibbonPlacementTypes ribbonPlacementType;
		private NonDesignMaterialSelection topRibbonMaterialSelection;
		private NonDesignMaterialSelection bottomRibbonMaterialSelection;
		private bool legDown;
		private bool extendVertical;
		/// <summary>
		/// InitializeDefaultValues never sets this, so it stays null on a default-built instance.
		/// The copy constructor shares the reference, and SameProperties compares it with !=.
		/// </summary>
		protected StringPickerNode legDownLinkedStringPickerNode;
		private EndVerticalPlyCount endVerticalPlies;
		private AdditionalEndVerticalPlyCount additionalEndVerticalPlies;
		private MemberOrientationType verticalMemberOrientation;
		private float endVerticalSetback;

		/// <summary>
		/// Under the NBWS configuration every ribbon query reads from this object, so it must be
		/// non-null there.
		/// </summary>
		private EndDetailProperties _endDetailProps;
		private BoxGutterProperties _boxGutterProps;

		/// <summary>
		/// Set to Current by both constructors and after deserialization. SameProperties compares
		/// it, so instances only match once both are stamped.
		/// </summary>
		private SerializedVersion _serializedVersion;

		#endregion

		#region Getters

		public PosiStrutRoofEndDetailTypes DetailType
		{
			get { return this.bottomChordBearingDetailType; }

			internal set { this.bottomChordBearingDetailType = value; }
		}

		public RibbonPlacementTypes RibbonPlacementType
		{
			get { return this.ribbonPlacementType; }

			internal set { this.ribbonPlacementType = value; }
		}

		public NonDesignMaterialSelection TopRibbonMaterialSelection
		{
			get { return this.topRibbonMaterialSelection; }

			internal set { this.topRibbonMaterialSelection = value; }
		}

		public NonDesignMaterialSelection BottomRibbonMaterialSelection
		{
			get { return this.bottomRibbonMaterialSelection; }

			internal set { this.bottomRibbonMaterialSelection = value; }
		}

		public bool LegDown
		{
			get { return this.legDown; }

			internal set { this.legDown = value; }
		}

		public bool ExtendVertical
		{
			get { return this.extendVertical; }

			internal set { this.extendVertical = value; }
		}

		public virtual StringPickerNode LegDownLinkedStringPickerNode
		{
			get { return this.legDownLinkedStringPickerNode; }

			set { this.legDownLinkedStringPickerNode = value; }
		}

		public EndVerticalPlyCount EndVerticalPlies
		{
			get { return this.endVerticalPlies; }

			internal set { this.endVerticalPlies = value; }
		}

		public virtual AdditionalEndVerticalPlyCount AdditionalEndVerticalPlies
		{
			get { return this.additionalEndVerticalPlies; }

			internal set { this.additionalEndVerticalPlies = value; }
		}

		public MemberOrientationType VerticalMemberOrientation
		{
			get { return this.verticalMemberOrientation; }

			internal set { this.verticalMemberOrientation = value; }
		}

		public float EndVerticalSetback
		{
			get { return this.endVerticalSetback; }

			internal set { this.endVerticalSetback = value; }
		}

		public bool HasRibbon
		{
			get
			{
				// The NBWS configuration defers entirely to EndDetailProps and ignores DetailType.
				return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NBWS) ? this.EndDetailProps.HasRibbon : this.DetailType == PosiStrutRoofEndDetailTypes.Ribbon;
			}
		}

		public bool HasTopRibbon
		{
			get
			{
				// Outside NBWS, both a Ribbon detail type and Top placement are needed; with
				// Bottom placement the answer is false.
				return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NBWS)
					? this.EndDetailProps.HasTopRibbon
					: this.HasRibbon && this.RibbonPlacementType == RibbonPlacementTypes.Top;
			}
		}

		public float TopRibbonDepth
		{
			get
			{
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NBWS))
				{
					return this.EndDetailProps.FirstNotchTopRibbonDepth;
				}

				// Gives 0 without a top ribbon, so a Ribbon detail with Bottom placement reports
				// depth 0. Otherwise it gives the selected material's actual depth.
				return this.HasTopRibbon ? this.TopRibbonMaterialSelection.MaterialSelection.SelectedMaterial.ActualDepth : 0;
			}
		}

		public float TopRibbonWidth
		{
			get
			{
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NBWS))
				{
					// Under NBWS the width is the instance material width times the first-notch
					// short-end-vertical count; for example, width 1.5 with a count of 2 gives 3.
					return this.EndDetailProps.ShortEndVerticalsMaterialSelection.MaterialSelection.SelectedInstanceMaterial.ActualWidth * this.EndDetailProps.FirstNotchShortEndVerticals;
				}

				return this.HasTopRibbon ? this.TopRibbonMaterialSelection.MaterialSelection.SelectedMaterial.ActualWidth : 0;
			}
		}

		public bool HasBottomRibbon
		{
			get
			{
				return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NBWS)
					? this.EndDetailProps.HasBottomRibbon
					: this.HasRibbon && this.RibbonPlacementType == RibbonPlacementTypes.Bottom;
			}
		}

		public float BottomRibbonWidth
		{
			get
			{
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NBWS))
				{
					// Uses the same NBWS formula as TopRibbonWidth, so top and bottom widths are
					// equal in that configuration.
					return this.EndDetailProps.ShortEndVerticalsMaterialSelection.MaterialSelection.SelectedInstanceMaterial.ActualWidth * this.EndDetailProps.FirstNotchShortEndVerticals;
				}

				// Outside NBWS the width is 0 unless the detail is Ribbon with Bottom placement.
				return this.HasBottomRibbon ? this.BottomRibbonMaterialSelection.MaterialSelection.SelectedMaterial.ActualWidth : 0;
			}
		}

		public EndDetailProperties EndDetailProps
		{
			get { return this._endDetailProps; }
			set { this._endDetailProps = value; }
		}

		public BoxGutterProperties BoxGutterProps
		{
			get { return this._boxGutterProps; }
			set { this._boxGutterProps = value; }
		}

		#endregion

		#region Constructors

		public BottomChordBearingDetailProperties()
		{
			// Defaults are applied before the version stamp, so a new instance counts as current
			// and skips the upgrade in OnDeserialization.
			InitializeDefaultValues();
			this._serializedVersion = SerializedVersion.Current;
		}

		public BottomChordBearingDetailProperties(BottomChordBearingDetailProperties src)
			: base(src)
		{
			this.DetailType = src.DetailType;
			this.ribbonPlacementType = src.RibbonPlacementType;
			// NewInstance builds fresh selection objects from the source's, rather than assigning
			// the source's references.
			this.topRibbonMaterialSelection = NonDesignMaterialSelection.NewInstance(src.topRibbonMaterialSelection);
			this.bottomRibbonMaterialSelection = NonDesignMaterialSelection.NewInstance(src.bottomRibbonMaterialSelection);
			this.legDown = src.LegDown;
			this.extendVertical = src.ExtendVertical;
			this.endVerticalPlies = src.EndVerticalPlies;
			this.additionalEndVerticalPlies = src.AdditionalEndVerticalPlies;
			this.legDownLinkedStringPickerNode = src.legDownLinkedStringPickerNode;
			this.VerticalMemberOrientation = src.VerticalMemberOrientation;
			this.EndVerticalSetback = src.EndVerticalSetback;
			// The nested end-detail and box-gutter objects are rebuilt from the source through New
			// and the copy constructor.
			this.EndDetailProps = EndDetailProperties.New(src.EndDetailProps);
			this.BoxGutterProps = new BoxGutterProperties(src.BoxGutterProps);
			this._serializedVersion = SerializedVersion.Current;
		}

		#endregion

		/// <summary>
		/// Returns true if a shallow comparison on the property sections is equal
		/// </summary>
		public virtual bool SameDetailProperties(Object obj)
		{
			// The exact runtime type must match, so an instance never equals one of a derived or
			// sibling type.
			if (obj == null || this.GetType( ) != obj.GetType( ))
			{
				return false;
			}

			var other = (BottomChordBearingDetailProperties)obj;

			return SameProperties(other);
		}

		[SuppressMessage("ReSharper", "IdentifierTypo")]
		private protected virtual bool SameProperties(BottomChordBearingDetailProperties other)
		{
			// The ribbon, placement and leg-down checks are guarded by this instance's flags only.
			// For example, if this has no ribbon, a differing ribbonPlacementType on the other is
			// ignored. EndVerticalSetback is compared within tolerance rather than exactly.
			if (this.DetailType != other.DetailType ||
			    this.HasRibbon && this.ribbonPlacementType != other.ribbonPlacementType ||
			    this.HasTopRibbon && this.topRibbonMaterialSelection != other.topRibbonMaterialSelection ||
			    this.HasBottomRibbon && this.bottomRibbonMaterialSelection != other.bottomRibbonMaterialSelection ||
			    this.HasRibbon && this.legDown != other.legDown ||
			    (this.endVerticalPlies != other.endVerticalPlies || this.ExtendVertical != other.extendVertical) ||
			    this.LegDown && this.additionalEndVerticalPlies != other.additionalEndVerticalPlies ||
			    this.legDownLinkedStringPickerNode != other.legDownLinkedStringPickerNode ||
			    this.VerticalMemberOrientation != other.VerticalMemberOrientation ||
			    !this.EndVerticalSetback.EqualWithinTolerance(other.EndVerticalSetback) ||
			    this.EndDetailProps != other.EndDetailProps ||
			    this.BoxGutterProps != other.BoxGutterProps ||
			    this._serializedVersion != other._serializedVersion)
			{
				return false;
			}

			return true;
		}

		#region PropertiesBase

		public abstract IRoofTrussDetailProperty Copy();

		public override void InitializeDefaultValues()
		{
			// The detail type starts without a ribbon, so the ribbon materials and Top placement
			// have no effect until it changes.
			this.DetailType = PosiStrutRoofEndDetailTypes.NoRibbon;
			this.RibbonPlacementType = RibbonPlacementTypes.Top;
			this.topRibbonMaterialSelection = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.FloorMembers_Ribbon, RootOrganization.Id);
			this.bottomRibbonMaterialSelection = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.FloorMembers_Ribbon, RootOrganization.Id);
			this.LegDown = false;
			this.ExtendVertical = false;
			// End verticals default to two plies, with zero additional plies and plumb
			// orientation.
			this.EndVerticalPlies = EndVerticalPlyCount.Two;
			this.AdditionalEndVerticalPlies = AdditionalEndVerticalPlyCount.Zero;
			this.VerticalMemberOrientation = MemberOrientationType.Plumb;
			this.EndVerticalSetback = 0;
			this.EndDetailProps = EndDetailProperties.New();
			this.BoxGutterProps = new BoxGutterProperties();
		}

		#endregion

		#region Serialization

		protected BottomChordBearingDetailProperties(SerializationInfo info, StreamingContext context)
		{
			// InitializeDefaultValues is not run here. Field values come from
			// SerializeHelper.DataIn and are then adjusted by the OnDeserialization callback.
			SerializeHelper.DataIn(this, info, context);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// The &lt;= check in OnDeserialization depends on this numeric order. A new version must
		/// get a larger value, and Current must move to it.
		/// </summary>
		private enum SerializedVersion
		{
			AddedCommonDetailProps = 0,
			Current = 1,
		}

		void
			IDeserializationCallback.OnDeserialization(object sender)
		{
			// Data at the old version gets a fresh default EndDetailProps in place of whatever was
			// read. If DataIn leaves the version unset, the enum default 0 also takes this path.
			if (this._serializedVersion <= SerializedVersion.AddedCommonDetailProps)
			{
				this.EndDetailProps = EndDetailProperties.New();
			}

			// Intern's return value replaces each field, so later code works with the interned
			// instances.
			this.topRibbonMaterialSelection = NonDesignMaterialSelection.Intern(this.topRibbonMaterialSelection);
			this.bottomRibbonMaterialSelection = NonDesignMaterialSelection.Intern(this.bottomRibbonMaterialSelection);
			this.EndDetailProps = EndDetailProperties.Intern(this.EndDetailProps);
			// The instance is restamped as current so that later comparisons with newly built
			// instances don't fail on version alone.
			this._serializedVersion = SerializedVersion.Current;
		}

		#endregion

		#region ISettingDependency

		public IEnumerable<SettingDependencyData> GetSettingDependencies()
		{
			// Reports no setting dependencies, as an empty sequence rather than null.
			return Enumerable.Empty<SettingDependencyData>();
		}

		#endregion

		public bool ContainConsiderLists
		{
			get
			{
				// Returns true for every instance.
				return true;
			}
		}
	}
}
