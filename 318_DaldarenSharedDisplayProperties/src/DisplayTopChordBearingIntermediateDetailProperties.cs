/*
 * Wraps a private copy of TopChordBearingIntermediateDetailProperties for a property grid and also
 * supplies it to truss detailing through explicit interface members. The grid rows edit the end
 * vertical plies, bearing gap, continuous bottom chord and include block fields directly. When the
 * JobManager configuration is current, SetupCompositeProperties adds a nested display object for
 * IntermediateDetailProps and copies its ContainedProperties back whenever it raises
 * PropertyValueChanged. Under JobManager the interface getters read IncludeBlock,
 * ContinuousBottomChord and BearingGap from those intermediate properties, and from the top-level
 * fields otherwise. The remaining block, chord and vertical-count values always come from
 * IntermediateDetailProps.
 */
using System;


using System.Resources;
using System.Drawing.Design;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.Settings.Interfaces;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.Utilities;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.Interfaces;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Summary description for DisplayTopChordBearingIntermediateDetailProperties.
	/// </summary>
	[Serializable()]
	public class DisplayTopChordBearingIntermediateDetailProperties : CompositeDisplayProperties, IDisplayRoofTrussDetailProperty, IRoofPosiStrutTopChordBearingIntermediateData
	{
		#region Class Implemenation

		#region Variables
        /// <summary>
        /// Each constructor builds its own copy through the
        /// TopChordBearingIntermediateDetailProperties copy constructor. The ContainedProperties
        /// setter can still replace it with an outside reference.
        /// </summary>
        private TopChordBearingIntermediateDetailProperties containedProperties;
        /// <summary>
        /// Only stored and returned through InEditMode; nothing in this class reads it.
        /// </summary>
        private bool inEditMode = false;
		#endregion

		#region Properties
     	[Browsable(false)]
        public TopChordBearingIntermediateDetailProperties ContainedProperties
        {
		    get { return this.containedProperties; }
		    set { this.containedProperties = value; }
        }
	    [Browsable(false)]
        public bool InEditMode
        {
		    get { return this.inEditMode; }
		    set { this.inEditMode = value; }
        }
		#endregion
		#endregion

		#region Constructor/Destructor
		public DisplayTopChordBearingIntermediateDetailProperties()
		{
			this.containedProperties = new TopChordBearingIntermediateDetailProperties();

            SetupCompositeProperties();
		}
		/// <summary>
		/// Copies from the other display object's ContainedProperties, so the two wrappers do not
		/// share the contained instance.
		/// </summary>
		public DisplayTopChordBearingIntermediateDetailProperties(DisplayTopChordBearingIntermediateDetailProperties dispProps)
		{
			this.containedProperties = new TopChordBearingIntermediateDetailProperties(dispProps.ContainedProperties);

            SetupCompositeProperties();
		}
		public DisplayTopChordBearingIntermediateDetailProperties(TopChordBearingIntermediateDetailProperties props)
		{
			this.containedProperties = new TopChordBearingIntermediateDetailProperties(props);

            SetupCompositeProperties();
		}


        /// <summary>
        /// Must run after containedProperties is set, because the nested display object is built
        /// from its IntermediateDetailProps. Each constructor calls it last.
        /// </summary>
        private void SetupCompositeProperties()
        {
            // Clearing first means a repeated call does not add a second nested object.
            CompositeProperties.Clear();

            // Outside JobManager the list stays empty, and the top-level fields are the only
            // editable values.
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.JobManager))
            {
                DisplayTopChordIntermediateDetailProperties dispProps = new DisplayTopChordIntermediateDetailProperties(this.containedProperties.IntermediateDetailProps);

                // After each change this handler makes IntermediateDetailProps point at the nested
                // object's ContainedProperties.
                dispProps.PropertyValueChanged += new PropertyValueChangedDelegate(this.IntermediateDetailPropertiesChanged);

                this.CompositeProperties.Add(dispProps);
            }

        }

        private void IntermediateDetailPropertiesChanged(IDisplayProperties container)
        {
            // The as cast turns an event from any other container type into a no-op.
            DisplayTopChordIntermediateDetailProperties dispProps = container as DisplayTopChordIntermediateDetailProperties;

            if (dispProps != null)
            {
                this.containedProperties.IntermediateDetailProps = dispProps.ContainedProperties;
            }
        }
		#endregion

        #region Display Properties

        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.CommonConfigurations)]
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint(10), LocDisplayName(Strings.ID.EndVerticalPlies), LocDescription(Strings.ID.EndVerticalPliesDescription)]
		public EnumPicker DisplayLeftEndVerticalPlies
		{
			// Offers only One through Five as choices. The setter casts CurrentData back to
			// EndVerticalPlyCount.
			get { return new EnumPicker((Enum)this.ContainedProperties.LeftEndVerticalPlies, EndVerticalPlyCount.One, EndVerticalPlyCount.Two, EndVerticalPlyCount.Three, EndVerticalPlyCount.Four, EndVerticalPlyCount.Five); }
			set { this.ContainedProperties.LeftEndVerticalPlies = (EndVerticalPlyCount)value.CurrentData; }
		}
		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.CommonConfigurations)]
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint(20), LocDisplayName(Strings.ID.EndVerticalPlies2), LocDescription(Strings.ID.EndVerticalPlies2Description)]
		public EnumPicker DisplayRightEndVerticalPlies
		{
			get { return new EnumPicker((Enum)this.ContainedProperties.RightEndVerticalPlies, EndVerticalPlyCount.One, EndVerticalPlyCount.Two, EndVerticalPlyCount.Three, EndVerticalPlyCount.Four, EndVerticalPlyCount.Five); }
			set { this.ContainedProperties.RightEndVerticalPlies = (EndVerticalPlyCount)value.CurrentData; }
		}
        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.CommonConfigurations)]
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint(30), LocDisplayName(Strings.ID.BearingGap2), LocDescription(Strings.ID.BearingGap2Description)]
		public Distance DisplayBearingGapDistance
		{
            // The range is 0 to 12 mm, and the value is stored in internal units. The interface
            // BearingGap getter converts it to suite units.
            get { return new Distance(this.ContainedProperties.BearingGapDistance, 0.0f, UnitsFactory.DefaultInstance.DistanceToInternal(12f, LengthUnits.MM)); }
		    set { this.ContainedProperties.BearingGapDistance = value.Value; }
		}

        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.CommonConfigurations)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(40), LocDisplayName(Strings.ID.ContinuousBottomChord), LocDescription(Strings.ID.ContinuousBottomChordDescription)]
        public YesNo DisplayContinuousBottomChord
    	{
            // Wraps the bool in a YesNo. Under JobManager the interface getter reads the
            // intermediate properties' flag instead of this one.
            get { return new YesNo(this.ContainedProperties.ContinuousBottomChord); }
		    set { this.ContainedProperties.ContinuousBottomChord = value.Value; }
	    }

        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.CommonConfigurations)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(50), LocDisplayName(Strings.ID.IncludeBlock), LocDescription(Strings.ID.IncludeBlockDescription)]
        public YesNo DisplayIncludeBlock
        {
            get { return new YesNo(this.ContainedProperties.IncludeBlock); }
            set { this.ContainedProperties.IncludeBlock = value.Value; }
        }
        #endregion

        #region IDisplayProperties Members
		#region IRoofTrussDetailProperty Members
		/// <summary>
		/// Exposes the contained properties as IRoofTrussDetailProperty; this is the same instance
		/// GetBaseProperties returns.
		/// </summary>
		[Browsable(false)]
		public IRoofTrussDetailProperty ContainedDetailProperties
		{
			get { return this.ContainedProperties; }
		}
        [Browsable(false)]
        public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.PosiStrutRoofTopChordBearingDetailName); }
		}
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				// The type name depends on context: it is the bearing detail name when
				// ViewedAsProperties is set, and the plain top chord detail name otherwise.
				if( this.ViewedAsProperties )
				{
					return Strings.Text(Strings.ID.PosiStrutRoofTopChordBearingDetailName);
				}
				return Strings.Text(Strings.ID.PosiStrutRoofTopChordDetailName);
			}
		}
        
        #endregion

        public override PropertiesBase GetBaseProperties()
		{
            return this.containedProperties;
		}
		#endregion


        #region Sorting Category
        /// <summary>
        /// Returns a string ID. The category attributes look it up by name, together with
        /// CategorySortHint.
        /// </summary>
        [Browsable(false)]
        public Strings.ID CategoryName
        {
            get { return Strings.ID.PosiStrutRoofTopChordBearingDetailName; }
        }
        [Browsable(false)]
        public int CategorySortHint
        {
            get { return 1; }
        }
        #endregion


        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.PosiStrutIntermediateDetail; }
        }

		#region IRoofPosiStrutTopChordBearingIntermediateData Members
		/// <summary>
		/// Goes through the explicit BearingGap member, so it inherits both the JobManager branch
		/// and the conversion to suite units.
		/// </summary>
		float IRoofPosiStrutTopChordBearingIntermediateData.BearingGapDistance
		{
			get { return ((IDetailTrussTopChordIntermediateData)this).BearingGap; }
		}
		int IRoofPosiStrutTopChordBearingIntermediateData.LeftEndVerticalPlies
		{
			// Casts the enum to int, so callers get its underlying numeric value.
			get { return (int)this.ContainedProperties.LeftEndVerticalPlies; }
		}
		int IRoofPosiStrutTopChordBearingIntermediateData.RightEndVerticalPlies
		{
			get { return (int)this.ContainedProperties.RightEndVerticalPlies; }
		}
		#endregion

		#region IDetailTrussTopChordIntermediateData Members
		bool IDetailTrussTopChordIntermediateData.IncludeBlock
		{
			get 
            {
                // Uses the same JobManager check as SetupCompositeProperties. Under JobManager the
                // nested intermediate properties answer; elsewhere the top-level IncludeBlock
                // field does.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.JobManager))
                {
                    return this.containedProperties.IntermediateDetailProps.IncludeBlock;
                }
                else
                {
                    return this.ContainedProperties.IncludeBlock;
                }

            }
		}

        bool IDetailTrussTopChordIntermediateData.ContinuousBottomChord
		{
            get 
            {
                // Splits by configuration the same way as IncludeBlock.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.JobManager))
                {
                    return this.containedProperties.IntermediateDetailProps.ContinuousBottomChord;
                }
                else
                {
                    return this.ContainedProperties.ContinuousBottomChord;
                }
            }
		}
        
        bool IDetailTrussTopChordIntermediateData.AddAdditionalTopChord
		{
			// Unlike IncludeBlock, this member and the ones below always read
			// IntermediateDetailProps, whatever the configuration.
			get { return this.containedProperties.IntermediateDetailProps.AddAdditionalTopChord; }
		}

        int IDetailTrussTopChordIntermediateData.AdditionalTopChordPly
		{
			get { return this.containedProperties.IntermediateDetailProps.AdditionalTopChordPly; }
		}

        int IDetailTrussTopChordIntermediateData.VerticalsLeftOfSupport
		{
			get { return this.containedProperties.IntermediateDetailProps.VerticalsLeftOfSupport; }
		}

        int IDetailTrussTopChordIntermediateData.VerticalsRightOfSupport
		{
			get { return this.containedProperties.IntermediateDetailProps.VerticalsRightOfSupport; }
		}

        float IDetailTrussTopChordIntermediateData.BearingGap
		{
			get 
            {
                // Both branches convert from internal to suite units. Under JobManager the gap
                // comes from the intermediate properties, and otherwise from BearingGapDistance.
                // For example, outside JobManager this returns the gap set through
                // DisplayBearingGapDistance, converted.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.JobManager))
                {
                    return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.IntermediateDetailProps.BearingGap);
                }
                else
                {
                    return UnitsFactory.DefaultInstance.DistanceToSuite(this.ContainedProperties.BearingGapDistance);
                }
            }
		}

        bool IDetailTrussTopChordIntermediateData.CutInField
		{
			get { return this.containedProperties.IntermediateDetailProps.CutInField; }
		}

        IMaterial IDetailTrussTopChordIntermediateData.BlockMaterial
		{
			get { return this.containedProperties.IntermediateDetailProps.BlockMaterial; }
		}

        bool IDetailTrussTopChordIntermediateData.SpecifyBlockMaterial
		{
			get { return this.containedProperties.IntermediateDetailProps.SpecifyBlockMaterial; }
		}
		#endregion

        [Browsable(false)]
        public System.Guid SettingsID
        {
            // Builds a new Guid from a fixed string on each call, so the ID is the same for every
            // instance.
            get { return new System.Guid("6B483662-E821-42f2-B45B-C7AFE07D5A46"); }
        }

    }
}
