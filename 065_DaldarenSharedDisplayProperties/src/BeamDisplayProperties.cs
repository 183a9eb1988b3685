/*
 * Defines the editable property objects behind beam commands: a shared abstract display base for
 * roof and ceiling beams, an input and display pair for each of the two beam kinds, and a small
 * settings pair for the drop-beam command. Each input class holds the beam data and a scheme GUID.
 * It builds its matching display wrapper through CreateDisplayProps and copies itself through a
 * private copy constructor. The display wrapper edits that input object through
 * ContainedProperties, building picker objects on get and writing their values back on set.
 * Sub-property sets live in the inherited CompositeProperties collection and are replaced by
 * display type name. Serialization of the input and drop-beam types is handed to SerializeHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;
using Daldaren.Shared.SchemesTemplates;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{  
	public abstract class DisplayInputBeamPropertiesBase : DisplayInputRoofSolidProperties
	{
		/// <summary>
		/// Current solid-deflection sub-properties. The only assignment is through the setter
		/// below, which keeps this field and CompositeProperties in step.
		/// </summary>
		private DisplayPropertiesBase setForSolidDeflection;
		[Browsable(false)]
		public DisplayPropertiesBase SetForSolidDeflection
		{
			get { return setForSolidDeflection; }
			set
			{
				// Routing through SetCompositeProperties takes the previous set out of
				// CompositeProperties before the new one is stored, so the old set doesn't linger
				// in the collection.
				setForSolidDeflection = SetCompositeProperties(setForSolidDeflection, value);
			}
		}

		/// <summary>
		/// Replaces one sub-property set in CompositeProperties and returns the new value for the
		/// caller to store. Removal matches by DisplayPropertyTypeName, not by reference, so every
		/// entry sharing the current set's type name goes, including entries added elsewhere.
		/// Example: current A and an unrelated B both report type name "X" and the list is [A, B,
		/// C]; calling with new set D leaves [C, D]. Passing the same object again removes it and
		/// re-adds it at the end, leaving one entry. A null current removes nothing; a null new
		/// adds nothing and returns null.
		/// </summary>
		protected T SetCompositeProperties<T>(T currentDisplayProperties, T newDisplayProperties) where T : IDisplayProperties
		{
			if (currentDisplayProperties != null)
			{
				// Matches are copied into a list first so the removal loop doesn't change
				// CompositeProperties while the Where query is still enumerating it.
				List<IDisplayProperties> propertiesToRemove = new List<IDisplayProperties>(CompositeProperties.Where(
					delegate(IDisplayProperties properties) { return properties.DisplayPropertyTypeName == currentDisplayProperties.DisplayPropertyTypeName; }));
				foreach (IDisplayProperties properties in propertiesToRemove)
				{
					CompositeProperties.Remove(properties);
				}
			}
			if (newDisplayProperties != null)
			{
				CompositeProperties.Add(newDisplayProperties);
			}

			return newDisplayProperties;
		}

		/// <summary>
		/// The plane input type row is shown only for grid input.
		/// </summary>
		[Browsable(false)]
		public override bool IsPlaneInputTypeBrowsable { get { return IsInputGrid; } }

		/// <summary>
		/// src becomes the object behind ContainedProperties; subclasses cast it to their own input
		/// type on access.
		/// </summary>
		public DisplayInputBeamPropertiesBase(InputRoofSolidProperties src)
			: base(src)
		{
		}

		#region Display Properties

		#region Member Properties Category

		/// <summary>
		/// Shown only when the program setting allows individual material properties and CanRun is
		/// true; the beam subclasses tie CanRun to the Standard beam type. The getter builds a
		/// fresh SpacingPicker from the current material, passing 3 ft and 48 ft after conversion
		/// to internal units. The setter stores only DesignMaterialSelection back into Material, so
		/// no other picker state is kept. Repaint refresh makes the grid redraw the other rows
		/// after a change.
		/// </summary>
		[SortHint((ushort)140)]
		[DynamicCategorySortHint("CategoryDataDisplayName", (ushort)1)]
		[LocDisplayName(Strings.ID.memberProperties_Spacing)]
		[LocDescription(Strings.ID.memberProperties_Spacing_Desc)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[BrowsableByProgramSetting(typeof(ViewProperties), "DisplayIndividualMaterialProperties")]
		[DynamicBrowsable("CanRun")]
		public SpacingPicker DisplaySpacing
		{
			get
			{
				return new SpacingPicker(ContainedProperties.EntityProps.Material, UnitsFactory.DefaultInstance.DistanceToInternal((float)3, Units.LengthUnits.Feet),
													UnitsFactory.DefaultInstance.DistanceToInternal((float)48, Units.LengthUnits.Feet));
			}
			set
			{
				ContainedProperties.EntityProps.Material = value.DesignMaterialSelection;
			}
		}

		/// <summary>
		/// Shown when EnableFirstMemberSpacing allows it. The getter wraps FirstMemberSpacing with
		/// 1 inch, converted to internal units, and float.MaxValue as the trailing arguments; the
		/// setter copies back only the numeric Value.
		/// </summary>
		[SortHint((ushort)200)]
		[DynamicCategorySortHint("CategoryDataDisplayName", (ushort)1)]
		[LocDisplayName(Strings.ID.memberProperties_FirstMemberSpacing)]
		[LocDescription(Strings.ID.memberProperties_FirstMemberSpacing_Desc)]
		[DynamicBrowsable("EnableFirstMemberSpacing")]
		public Distance DisplayFirstMemberSpacing
		{
			get { return new Distance(ContainedProperties.FirstMemberSpacing, UnitsFactory.DefaultInstance.DistanceToInternal((float)1, Units.LengthUnits.Inches), float.MaxValue); }
			set { ContainedProperties.FirstMemberSpacing = value.Value; }
		}
		#endregion
		#endregion
	}

    #region Drop Beam

    /// <summary>
    /// Settings for the drop-beam command. The field initializers and InitializeDefaultValues give
    /// the same defaults, MatchSlope and 0, so change them together. Field initializers run in
    /// every constructor, including the deserialization one, so these defaults are in place before
    /// DataIn fills the object.
    /// </summary>
    [Serializable]
	public class DropBeamCommandProperties : PropertiesBase, IPersist, ISerializable
	{
		private RoofBeamProperties.RoofBeamAlignment alignment = RoofBeamProperties.RoofBeamAlignment.MatchSlope;
		public RoofBeamProperties.RoofBeamAlignment Alignment { get { return alignment; } set { alignment = value; } }

		private float verticalOffset = 0;
		public float VerticalOffset { get { return verticalOffset; } set { verticalOffset = value; } }

		public DropBeamCommandProperties()
		{
		}

		/// <summary>
		/// Copy constructor. A null source leaves the defaults in place instead of throwing.
		/// </summary>
		public DropBeamCommandProperties(DropBeamCommandProperties p)
		{
			if (p != null)
			{
				alignment = p.alignment;
				verticalOffset = p.verticalOffset;
			}
		}

        #region Serialization

        /// <summary>
        /// Deserialization constructor that ISerializable requires. Reading the fields is left to
        /// SerializeHelper.DataIn, paired with DataOut in GetObjectData.
        /// </summary>
        private DropBeamCommandProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an ISerializable
		/// reference.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		#endregion

		public override void InitializeDefaultValues()
		{
			verticalOffset = 0;
			alignment = RoofBeamProperties.RoofBeamAlignment.MatchSlope;
		}

	}
	/// <summary>
	/// Property-grid wrapper around a DropBeamCommandProperties that it owns. Both constructors
	/// create a new instance, copying from baseProps when one is given, so edits here don't reach
	/// the object the caller passed in.
	/// </summary>
	[Serializable]
	public class DropBeamCommandDisplayProperties : DisplayPropertiesBase
	{
		internal DropBeamCommandProperties properties;
		[Browsable(false)]
		public DropBeamCommandProperties Properties { get { return properties; } }
		/// <summary>
		/// Each flag is stored on its own and ANDed with ViewedAsProperties, so the row is hidden
		/// whenever the wrapper isn't viewed as properties, whatever the flag says.
		/// </summary>
		[Browsable(false)]
		public bool IsAlignmentBrowsable { get { return isAlignmentBrowsable && ViewedAsProperties; } set { isAlignmentBrowsable = value; } }
		[Browsable(false)]
		public bool IsVerticalOffsetBrowsable { get { return isVerticalOffsetBrowsable && ViewedAsProperties; } set { isVerticalOffsetBrowsable = value; } }

		bool isAlignmentBrowsable = true;
		bool isVerticalOffsetBrowsable = true;

		public DropBeamCommandDisplayProperties()
		{
			properties = new DropBeamCommandProperties();
		}

		public DropBeamCommandDisplayProperties(DropBeamCommandProperties baseProps)
		{
			properties = new DropBeamCommandProperties(baseProps);
		}

		[LocDisplayName(Strings.ID.settingGroup_addDropBeamAlignment)]
		[LocDescription(Strings.ID.settingGroup_addDropBeamAlignment_description)]
		[DynamicBrowsable("IsAlignmentBrowsable")]
		public EnumPicker Alignment
		{
			// The setter casts CurrentData straight back to RoofBeamAlignment. It relies on a
			// picker like the one the getter builds, whose data starts as that enum.
			get { return new EnumPicker(Properties.Alignment); }
			set { Properties.Alignment = (RoofBeamProperties.RoofBeamAlignment)value.CurrentData; }
		}

		[LocDisplayName(Strings.ID.settingGroup_addDropBeamOffset)]
		[LocDescription(Strings.ID.settingGroup_addDropBeamOffset_description)]
		[DynamicBrowsable("IsVerticalOffsetBrowsable")]
		public Distance VerticalOffset
		{
			// Each get builds a new Distance from the stored offset with -100 and 100 as its
			// trailing arguments; only Value is written back.
			get { return new Distance(Properties.VerticalOffset, -100.0f, 100.0f); }
			set { Properties.VerticalOffset = value.Value; }
		}

		#region IDisplayProperties Members

		/// <summary>
		/// Fixed literals, not looked up through Strings the way the beam classes' names are.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName { get { return "Drop Beam Properties"; } }
		[Browsable(false)]
		public override string DisplayPropertyTypeName { get { return "Drop Beam Properties"; } }

		#endregion
		/// <summary>
		/// Returns the owned instance itself, not a copy, so a caller that changes it changes this
		/// wrapper's data.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
			return properties;
		}
	}

	#endregion Drop Beam

	#region Ceiling Beam
	/// <summary>
	/// Input data for a ceiling beam. Each new instance draws a fresh SchemeID, while the private
	/// copy constructor carries the source's ID over, so CreateCopy yields an object with the same
	/// scheme identity. The template name is NonSerialized, so it isn't written out with the
	/// object.
	/// </summary>
	[Serializable]
	public class InputCeilingBeamProperties : InputRoofSolidProperties, IPropertiesTemplate
	{
		[NonSerialized]
		private string _templateName = null;

		private Guid schemeID = Guid.NewGuid();
		public Guid SchemeID { get { return schemeID; } set { schemeID = value; } }

		public InputCeilingBeamProperties()
			: base()
		{
		}

		private InputCeilingBeamProperties(InputCeilingBeamProperties src)
			: base(src)
		{
			schemeID = src.schemeID;
		}

		public override InputRoofSolidProperties CreateCopy()
		{
			return new InputCeilingBeamProperties(this);
		}

        /// <summary>
        /// Wraps this instance itself, not a copy, so edits made through the display object change
        /// this input.
        /// </summary>
        public override DisplayInputRoofSolidProperties CreateDisplayProps()
		{
			return new DisplayInputCeilingBeamProperties(this);
		}

		/// <summary>
		/// Hides the base accessor with a cast that relies on the entity props being the
		/// RoofBeamProperties that CreateEntityProps builds.
		/// </summary>
		public new RoofBeamProperties EntityProps { get { return (RoofBeamProperties)base.EntityProps; } }

		protected override RoofSolidProperties CreateEntityProps()
		{
			return new RoofBeamProperties();
		}

		#region IPropertiesTemplate Members

		string IPropertiesTemplate.ContainerName
		{
			get { return Strings.Text(Strings.ID.templatePropertyDescription_SavedCeilingBeam); }
		}

		string IPropertiesTemplate.Name
		{
			get { return _templateName; }
			set { _templateName = value; }
		}

		#endregion

		#region Serialization
		/// <summary>
		/// The SchemeID field initializer runs before this body, so an ID exists even before
		/// SerializeHelper.DataIn restores stored values.
		/// </summary>
		private InputCeilingBeamProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		#endregion
	}

	/// <summary>
	/// Property-grid wrapper for ceiling-beam input. It also exposes the scheme ID and scheme name
	/// that schemed commands read.
	/// </summary>
	[Serializable]
	public class DisplayInputCeilingBeamProperties : DisplayInputBeamPropertiesBase, BribeLioSettings, IDisplaySavablePropertiesTemplate, IPropertiesUsedInSchemedCommands
	{
		public DisplayInputCeilingBeamProperties()
			: this(new InputCeilingBeamProperties())
		{
		}

		/// <summary>
		/// src must be an InputCeilingBeamProperties, because ContainedProperties casts to that
		/// type. The plane type is set after the base constructor has prepared
		/// EntityCompositeDisplayProps.
		/// </summary>
		public DisplayInputCeilingBeamProperties(InputRoofSolidProperties src)
			: base(src)
		{
			EntityCompositeDisplayProps.AttachedPlaneType = PlaneType.CeilingPlane;
		}

		[Browsable(false)]
		public new InputCeilingBeamProperties ContainedProperties { get { return (InputCeilingBeamProperties)base.ContainedProperties; } }

		#region Display Properties

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("beam.inputstandardRoofbeam.ico");
		}

		#endregion

		#region IDisplayProperties Members

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.propertyName_TemplateInputCeilingBeamProperties); }
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.templatePropertyDescription_SavedCeilingBeam); }
		}

		/// <summary>
		/// Only the Standard beam type can run; the base uses this to gate the spacing row.
		/// </summary>
		[Browsable(false)]
		public override bool CanRun { get { return ContainedProperties.EntityProps.BeamType == RoofBeamProperties.RoofBeamType.Standard; } }
		#endregion

		#region IModelInstantiatedSettings Members


		public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.Beam; }
		}

		/// <summary>
		/// After the base setter runs, entering the system-default or command state gives the
		/// contained input a new SchemeID, so that copy stops sharing the ID that CreateCopy
		/// preserved. Any other state keeps the existing ID.
		/// </summary>
		[Browsable(false)]
		public override DisplayPropertiesState PropertyState
		{
			get
			{
				return base.PropertyState;
			}
			set
			{
				base.PropertyState = value;

				if (value == DisplayPropertiesState.InSysDefault || value == DisplayPropertiesState.InCommand)
				{
					ContainedProperties.SchemeID = Guid.NewGuid();
				}
			}
		}

		/// <summary>
		/// Constant for this class and distinct from the roof-beam wrapper's ID. A new Guid is
		/// parsed on each get, but it always holds the same value.
		/// </summary>
		[Browsable(false)]
		public Guid SettingsID { get { return new Guid("861E03C3-86B1-497E-802B-07F146A914BA"); } }
		#endregion

		#region IPropertiesUsedInSchemedCommands Members

		/// <summary>
		/// Schemed commands identify these properties by SchemeID; the chosen scheme name is stored
		/// on the entity's SchemeUsed.
		/// </summary>
		Guid IPropertiesUsedInSchemedCommands.ID
		{
			get { return ContainedProperties.SchemeID; }
		}

		string IPropertiesUsedInSchemedCommands.SchemeName
		{
			get
			{
				return ContainedProperties.EntityProps.SchemeUsed;
			}
			set
			{
				ContainedProperties.EntityProps.SchemeUsed = value;
			}
		}

		#endregion
	}
	#endregion Ceiling Beam

	#region Roof Beam
	/// <summary>
	/// Mirrors InputCeilingBeamProperties member for member. It differs only in the ContainerName
	/// text and in the display type that CreateDisplayProps returns.
	/// </summary>
	[Serializable]
	public class InputRoofBeamProperties : InputRoofSolidProperties, IPropertiesTemplate
	{
		[NonSerialized]
		private string _templateName = null;

		private Guid schemeID = Guid.NewGuid();
		public Guid SchemeID { get { return schemeID; } set { schemeID = value; } }

		public InputRoofBeamProperties()
			: base()
		{
		}

		/// <summary>
		/// Keeps the source's SchemeID, overwriting the fresh one from the field initializer.
		/// </summary>
		private InputRoofBeamProperties(InputRoofBeamProperties src)
			: base(src)
		{
			schemeID = src.schemeID;
		}

		public override InputRoofSolidProperties CreateCopy()
		{
			return new InputRoofBeamProperties(this);
		}

        public override DisplayInputRoofSolidProperties CreateDisplayProps()
		{
			return new DisplayInputRoofBeamProperties(this);
		}

		public new RoofBeamProperties EntityProps { get { return (RoofBeamProperties)base.EntityProps; } }

		protected override RoofSolidProperties CreateEntityProps()
		{
			return new RoofBeamProperties();
		}

		#region IPropertiesTemplate Members

		string IPropertiesTemplate.ContainerName
		{
			get { return Strings.Text(Strings.ID.templatePropertyDescription_SavedRoofBeam); }
		}

		string IPropertiesTemplate.Name
		{
			get { return _templateName; }
			set { _templateName = value; }
		}

		#endregion

		#region Serialization
		/// <summary>
		/// Field initializers, including a new SchemeID, run before DataIn restores the saved
		/// values.
		/// </summary>
		private InputRoofBeamProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		#endregion
	}

	/// <summary>
	/// Mirrors the ceiling-beam wrapper but attaches to the roof plane and uses its own strings and
	/// settings ID.
	/// </summary>
	[Serializable]
	public class DisplayInputRoofBeamProperties : DisplayInputBeamPropertiesBase, BribeLioSettings, IDisplaySavablePropertiesTemplate, IPropertiesUsedInSchemedCommands
	{
		public DisplayInputRoofBeamProperties()
			: this(new InputRoofBeamProperties())
		{
		}

		/// <summary>
		/// src must be an InputRoofBeamProperties for the ContainedProperties cast to succeed.
		/// </summary>
		public DisplayInputRoofBeamProperties(InputRoofSolidProperties src)
			: base(src)
		{
			EntityCompositeDisplayProps.AttachedPlaneType = PlaneType.RoofPlane;
		}

		[Browsable(false)]
		public new InputRoofBeamProperties ContainedProperties { get { return (InputRoofBeamProperties)base.ContainedProperties; } }

		#region Display Properties

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("beam.inputstandardRoofbeam.ico");
		}

		#endregion

		#region IDisplayProperties Members

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.propertyName_TemplateInputRoofBeamProperties); }
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.templatePropertyDescription_SavedRoofBeam); }
		}

		/// <summary>
		/// Restricting this to Standard beams also hides DisplaySpacing for other beam types.
		/// </summary>
		[Browsable(false)]
		public override bool CanRun { get { return ContainedProperties.EntityProps.BeamType == RoofBeamProperties.RoofBeamType.Standard; } }
		#endregion

		#region IModelInstantiatedSettings Members


		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.Beam; }
		}

		/// <summary>
		/// Like the ceiling-beam wrapper, this draws a new SchemeID on entering InSysDefault or
		/// InCommand.
		/// </summary>
		[Browsable(false)]
		public override DisplayPropertiesState PropertyState
		{
			get
			{
				return base.PropertyState;
			}
			set
			{
				base.PropertyState = value;

				if (value == DisplayPropertiesState.InSysDefault || value == DisplayPropertiesState.InCommand)
				{
					ContainedProperties.SchemeID = Guid.NewGuid();
				}
			}
		}

		[Browsable(false)]
		public Guid SettingsID { get { return new Guid("061BED7E-CDB1-46fe-BF05-3E24E9FB5BC2"); } }
		#endregion

		#region IPropertiesUsedInSchemedCommands Members

		Guid IPropertiesUsedInSchemedCommands.ID
		{
			get { return ContainedProperties.SchemeID; }
		}

		/// <summary>
		/// The scheme name lives on the entity props, not on the input object.
		/// </summary>
		string IPropertiesUsedInSchemedCommands.SchemeName
		{
			get
			{
				return ContainedProperties.EntityProps.SchemeUsed;
			}
			set
			{
				ContainedProperties.EntityProps.SchemeUsed = value;
			}
		}

		#endregion
	}
	#endregion Roof Beam
}
