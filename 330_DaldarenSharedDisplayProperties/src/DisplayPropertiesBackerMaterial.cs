/*
 * Exposes one backer member's material from a header style container as a material picker in a
 * property grid. An instance holds the container and an index into it. The Browsable(false)
 * properties are read by name through the Dynamic* attributes on DisplayBackerMaterial, and they
 * decide its label, category, visibility and read-only state. The index equal to
 * DefaultHeaderStyleProperty.HeaderBackerMemberIndex is the default entry: it gets the generic
 * label and no picker, and writes to it are ignored. Writing a material goes straight into the
 * container's entries, and into all of them when the member's material method is Shared.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared;

using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	
	internal class DisplayPropertiesBackerMaterial : DisplayPropertiesBase
	{
		#region Fields.	
		/// <summary>
		/// The container is held by reference. The picker reads and writes member entries in it
		/// directly, and GetBaseProperties hands back this same reference.
		/// </summary>
		private HeaderStylePropertiesBase containedProps;
		/// <summary>
		/// This is the position of this member in containedProps, or the default backer index.
		/// Every getter compares against the default index before indexing the container.
		/// </summary>
		private int index;
		/// <summary>
		/// The category and the sort hint below it are fixed values, reachable only through
		/// CategoryName and CategorySortHint, which DynamicCategorySortHint names as strings.
		/// </summary>
		private Strings.ID categoryName = Strings.ID.roomConstraintLabel; 
		private int categorySortHint = 10;
		#endregion Fields.
		/// <summary>
		/// Name of Backer
		/// </summary>
		[Browsable( false )]
		public string BackerDisplayName
		{
			get
            {
                if ( Index == DefaultHeaderStyleProperty.HeaderBackerMemberIndex )
                {
                    return Strings.Text( Strings.ID.truss_DefaultBackerMembers );
                }
                else
                {
                    HeaderStyleMemberProperties member 
                        = ContainedProperties[ Index ] as HeaderStyleMemberProperties;
                    // Backing members are counted from position 0 through Index inclusive, so the
                    // label numbers backers by their order among backing entries. With backing at
                    // 0, another type at 1 and backing at 2, Index 2 gives backerCount 2 and a
                    // label ending in " #2".
                    int backerCount = 0;
                    for ( int i = 0; i < Index + 1; i++ )
                    {
                        if ( (ContainedProperties[i] as HeaderStyleMemberProperties).HeaderMemberType == MemberType.backing )
                        {
                            backerCount++;
                        }
                    }
                    // A member with Count 1 or a Shared material gets the generic label, and the
                    // count from the loop is then not used.
                    if ( member.Count == 1 || member.MaterialMethod == HeaderStyleMemberMaterialMethod.Shared )
                    {
                        return Strings.Text( Strings.ID.truss_DefaultBackerMembers );
                    }
                    else
                    {
                        return Strings.Text( Strings.ID.truss_SpecificBackerMember ) + " #" + backerCount.ToString();
                    }
                }
			}
		}

		/// <summary>
		/// True when the property is one of the relevant member property pickers and not the defaultMemberHeaderStyle.
		/// </summary>
		[Browsable( false )]
        public bool IsBrowsableBackerMaterial 
        {
			get
            {					
                if ( Index != DefaultHeaderStyleProperty.HeaderBackerMemberIndex )
                {
                    return true;
                }

                return false;
			}                  
		}

		/// <summary>
		/// Is Editable Property from containedProps field.
		/// </summary>
		[Browsable( false )]
        public bool IsEditableProperty 
        {
            get
            {
                // The picker is read-only for the default entry and for members whose material
                // method is Fixed; DynamicReadOnly negates this value.
                if ( Index == DefaultHeaderStyleProperty.HeaderBackerMemberIndex )
                {
					return false;
                }
                else
                {
                    return !( ( this.ContainedProperties[ Index ] as HeaderStyleMemberProperties ).MaterialMethod == HeaderStyleMemberMaterialMethod.Fixed );
                }
            }                  
        }

		/// <summary>
		/// Get or Set the HeaderStyleProperties property used as container for the
		/// DesignHeaderProperties.
		/// </summary>
		[Browsable( false )]
		public HeaderStylePropertiesBase ContainedProperties
		{
			get 
			{
				return this.containedProps;
			}
			set
			{
				this.containedProps = value;
			}
		}

        /// <summary>
		/// Get or Set the index of the member within the contained properties.
		/// </summary>
		[Browsable( false )]
		public int Index
		{
			get 
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

        /// <summary>
        /// The categoryName the head type properties should be placed in.
        /// </summary>
        [Browsable( false )]
        public Strings.ID CategoryName
        {
			get
            {
				return this.categoryName;
			}
		}

        /// <summary>
        /// The hint indicating where the backer material should be placed in the 
        /// property display.
        /// </summary>
        [Browsable( false )]
        public int CategorySortHint
        {
			get
            {
				return this.categorySortHint;
			}
		}

		public DisplayPropertiesBackerMaterial( HeaderStylePropertiesBase prop, int index )
		{
            this.ContainedProperties = prop;
            this.Index = index;            
        }

        public DisplayPropertiesBackerMaterial()
        {
            // Without a given container, this starts from a fresh default header style and entry
            // 0.
            this.ContainedProperties = HeaderStylePropertiesFactory.CreateDefaultHeaderStyleProperty();
            this.Index = 0;
        }

		#region Display Properties
		/// <summary>
		/// Gets the name that should be displayed.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName 
		{ 
			get { return Strings.Text( Strings.ID.truss_SpecificBackerMember ); } 
		}

		/// <summary>
		/// Gets the name that should be displayed in the list and drop down list of the
		/// material picker.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{ 
			get { return Strings.Text( Strings.ID.truss_SpecificBackerMember ); }
		}
					
		/// <summary>
		/// Gets the properties that should be displayed.
		/// </summary>
		/// <returns></returns>
		public override PropertiesBase GetBaseProperties()
		{
			// This returns the held container reference, not a copy.
			return this.ContainedProperties;
		}
		#endregion Display Properties

        #region Display the LormeNix.PpropertyDisplayService.Window.PictureStringsBase inside the 

        #region Backer Picker
        /// <summary>
        /// The string arguments name the Browsable(false) properties above, so they must stay in
        /// step with those member names.
        /// </summary>
        [
		DynamicReadOnly( "!IsEditableProperty" ),
		DynamicBrowsable( "IsBrowsableBackerMaterial" ),
		RefreshProperties( RefreshProperties.Repaint ),
        DynamicCategorySortHint( "CategoryName", "CategorySortHint" ), 
		DynamicDisplayName( "BackerDisplayName" ),
		LocDescription( Strings.ID.backerMaterialPickerDescription ),
		SortHint( ( (UInt16)13 ) )
		]
		public MaterialPicker DisplayBackerMaterial
		{
			get
			{
                // The default entry gets no picker; null here pairs with IsBrowsableBackerMaterial
                // hiding it.
                if ( this.Index == DefaultHeaderStyleProperty.HeaderBackerMemberIndex )
				{
					return null;
				}

                NonDesignMaterialSelection material = ( this.ContainedProperties[ this.Index ] as HeaderStyleMemberProperties ).Material;
                // A new picker is built on every read, wrapping the member's current selection,
                // with lumber species listed sorted.
                return new MaterialPicker( material as NonDesignMaterialSelection, MaterialPickerOptions.IncludeLumberSpeciesSorted, this.FacilityAccessor ); 
			}
			set
			{
				if ( this.Index == DefaultHeaderStyleProperty.HeaderBackerMemberIndex )
				{
					return;
				}

                HeaderStyleMemberProperties property = this.ContainedProperties[ this.Index ] as HeaderStyleMemberProperties;
                // For Shared, the chosen selection is written to every entry in the container,
                // each cast to HeaderStyleMemberProperties, and not only to backing members;
                // otherwise only the indexed member changes.
                if ( property.MaterialMethod == HeaderStyleMemberMaterialMethod.Shared )
				{
					for ( int i = 0; i < this.ContainedProperties.Count; i++ )
					{
						property = (HeaderStyleMemberProperties)this.ContainedProperties[i];
						property.Material = value.NonDesignMaterialSelection;
					}
				}
				else
				{
					property.Material = value.NonDesignMaterialSelection;
				}
			}
		}	
		#endregion Backer Picker
		#endregion Display the LormeNix.PpropertyDisplayService.Window.PictureStringsBase inside the 
	}
}
