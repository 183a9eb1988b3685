/*
 * Stores an empty row's name and thickness and exposes them to a property grid through
 * DisplayEmptyRowProperties. The model fills defaults on construction, copies both fields in its
 * copy constructor and serializes through SerializeHelper. The wrapper trims and length-checks the
 * name and shows thickness as a Distance between 1 in and 10 ft. It writes every edit straight
 * into the model.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.SecureLicense;
using Daldaren.Serialization;

using Daldaren.Shared;
using Daldaren.Shared.PanelStacking.Objects;

using LengthUnits = Daldaren.Shared.Units.LengthUnits;

namespace Daldaren.Shared.DisplayProperties
{
    using DisplayProperties = LormeNix.DisplayProperties;

    [Serializable]
    public class EmptyRowProperties : PropertiesBase, IPersist, ISerializable
    {
        private string name;               
        /// <summary>
        /// Thickness is kept in internal units from UnitsFactory.
        /// </summary>
        private float thickness;

        public string Name
        {
            get { return name; }
            set { name = value; }
       }
        public float Thickness
        {
            get { return thickness; }
            set { thickness = value; }
        }

		public EmptyRowProperties()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// Copies both fields without calling InitializeDefaultValues, and src must not be null.
		/// </summary>
		public EmptyRowProperties( EmptyRowProperties src )
		{
			Name = src.Name;
            Thickness = src.Thickness;
		}

		/// <summary>
		/// Wraps this instance itself, so edits made through the returned wrapper change this
		/// object.
		/// </summary>
		public DisplayEmptyRowProperties CreateCompositeDisplayProperty()
		{
			DisplayEmptyRowProperties displayProperties = new DisplayEmptyRowProperties();
			displayProperties.ContainedProperties = this;
			return displayProperties;
		}

		public override void InitializeDefaultValues()
		{
			// The default thickness of 4 in lies inside the 1 in to 10 ft range that
			// DisplayThickness passes.
			Name      = Strings.Text(Strings.ID.STRING18527);
            Thickness = UnitsFactory.DefaultInstance.DistanceToInternal(4, LengthUnits.Inches);
		}
        #region ISerializable Members
		/// <summary>
		/// The serializer calls this when reading. Fields come from SerializeHelper.DataIn, not
		/// from InitializeDefaultValues.
		/// </summary>
		private EmptyRowProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn( this, info, context );
		}

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut( this, info, context );
        }

		#endregion
	}

    [Serializable]
    [LicensedReadOnlyPropertyAttribute(LicenseCategory.Feat_PanelStacking)]
    public class DisplayEmptyRowProperties : DisplayPropertiesBase
    {
        private EmptyRowProperties containedProperties;
        [Browsable(false)]
        public EmptyRowProperties ContainedProperties
		{
			get { return containedProperties; }
			set { containedProperties = value; }
		}

        [DisplayProperties.SortHint(10)]
        [DisplayProperties.DynamicBrowsable("ViewedAsProperties")]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18526, 30)]
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18529)]
        [DisplayProperties.LocDescription(Strings.ID.STRING18530)] // "A name for the empty row."
        public string DisplayName
        {
            get { return ContainedProperties.Name; }
            set
            {
                // Only the trimmed length counts toward the 20-character limit. A null value
                // throws from Trim.
                string name = value.Trim();
                if (name.Length <= 20) ContainedProperties.Name = name;
                else
                {
                    string message = string.Format(Strings.Text(Strings.ID.MAX_LENGTH_EXCEEDED_MSG), 20);
                    // Throwing here leaves the previous name in place.
                    throw new System.Exception(message);
                }
            }
        }

        [DisplayProperties.SortHint(20)]
        [DisplayProperties.CategorySortHint(Strings.ID.STRING18526, 30)]
        [DisplayProperties.LocDisplayName(Strings.ID.STRING18531)]
        [DisplayProperties.LocDescription(Strings.ID.STRING18532)] // "The thickness (parallel to the plane of truss) of the empty row."
        public Distance DisplayThickness
        {
            get { return new Distance(ContainedProperties.Thickness, UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Inches),
                                                                      UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Feet)); }
            set { ContainedProperties.Thickness = value.Value; }
        }

		//////////////////////////////////////

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.STRING18528); }
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.STRING18528); }
		}

		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			return (PropertiesBase)ContainedProperties;
		}

		//////////////////////////////////////

		public DisplayEmptyRowProperties()
		{
			ContainedProperties = new EmptyRowProperties();
		}

		public DisplayEmptyRowProperties( EmptyRowProperties p )
		{
			// Wraps a copy of p, so edits do not reach p.
			ContainedProperties = new EmptyRowProperties( p );
		}

		public override InputMode SupportedInputModes { get { return InputMode.Standard | StructureInputMode.Panel_Stacking; } }
	}
}
