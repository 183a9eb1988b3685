/*
 * Presents one post's settings in a property grid. It wraps a PostProperties object and exposes
 * most settings as display properties that build a fresh picker or value object from the wrapped
 * model on each read and write the chosen value back on each write. Which entries appear, and
 * which are read-only, is decided by the boolean properties named in the DynamicBrowsable and
 * DynamicReadOnly attributes. Those combine the post type (C4 junction or adjustable), the
 * generic-material flag, the edit and input modes and the top and bottom link flags. Every
 * constructor fills CompositeProperties with an additional-products child through
 * InitializeCommonCompositeDisplay, and SetForDesignProperties swaps a second child in and out.
 * Top and bottom link lists arrive through UpdateTopLinkList and UpdateBottomLinkList, and the
 * selected link node for each end is resolved lazily from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Settings;
using LormeNix.DisplayProperties;

using Lormenix.Design;
using Daldaren.Materials;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.ObjectJustification;
using Daldaren.Shared.SchemesTemplates;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using Daldaren.Utilities.PropertyFramework;
using Daldaren.Security;
using FabricatedType = Daldaren.ServiceInterfaces.FabricatedType;


namespace Daldaren.Shared.DisplayProperties
{
	[Serializable()]
	public class DisplayPostProperties : CompositeDisplayProperties,
		BribeLioSettings, IDisplaySavablePropertiesTemplate, IPropertiesRequiresUpgrade, IPropertiesUsedInSchemedCommands
	{
		/// <summary>
		/// The wrapped model that every display property reads and writes. GetBaseProperties
		/// returns this field, so ContainedProperties and the members that use the field directly
		/// (DisplaySchemes, the additional-products handler, the interface members) all see the
		/// same object.
		/// </summary>
		PostProperties containedProperties;
		/// <summary>
		/// Design results handed to DisplayDesignMaterialSelection by DisplayPostMaterial and
		/// DisplayAdjustableColumnAdvancedMaterial. It is null when the one-argument or default
		/// constructor is used.
		/// </summary>
		Lormenix.Design.IDesignStatusResults results;
		/// <summary>
		/// Rebuilt on every DisplayJustification read, so nothing assigned to it survives to the
		/// next read.
		/// </summary>
		Justification postJustification;
		/// <summary>
		/// Corner points of a 5 by 5 square passed to each new Justification as the outline it
		/// draws. It is static, so all instances share one array.
		/// </summary>
		private static Point[] post = { 
											new Point(0,0), 
											new Point(5,0),
											new Point(5,5), 
											new Point(0,5)
										  };
		//Composite List
		StringPickerNodeCollection bottomReferenceArray = new StringPickerNodeCollection();
        /// <summary>
        /// Both reference arrays are replaced only through the Update link list methods or their
        /// setters. Their Count decides TopIsLinked and BottomIsLinked, and whether the link
        /// pickers return an empty picker.
        /// </summary>
        StringPickerNodeCollection topReferenceArray = new StringPickerNodeCollection();
		/// <summary>
		/// Null means the link node has not been resolved yet. The BottomLinkNode getter fills it
		/// on first read, and assigning null through the setter makes the next read resolve it
		/// again.
		/// </summary>
		StringPickerNode bottomLinkNode = null;
        StringPickerNode topLinkNode = null;
		/// <summary>
		/// One instance is reused across DisplayTopEndCut reads. The setter replaces it with
		/// whatever object the grid hands back.
		/// </summary>
		PostEndConditionDisplay pecd = new PostEndConditionDisplay();
		/// <summary>
		/// Data for the "(None)" node that the link node getters create when their reference array
		/// is empty.
		/// </summary>
		Guid fakeID = new Guid("00000000000000000000000000000000");

		/// <summary>
		/// Set only by the four-argument constructor, with no setter afterwards. When true it hides
		/// auto-fit and the linking method, and it makes the rotation entry always visible for
		/// standard posts.
		/// </summary>
		bool inEditMode = false;
		/// <summary>
		/// Only ShowAutoFitProperty reads this flag. There, input mode hides auto-fit while the
		/// single-input props are shown.
		/// </summary>
		bool inInputMode = false;
		/// <summary>
		/// Besides choosing between the two sets of props, this flag also decides whether auto-fit
		/// can hide width and depth and whether plies and justification become read-only.
		/// </summary>
		bool showSingleInputProps = true;		// either show the single input props, or the complicated linkage props...

		/// <summary>
		/// Kept in step with CompositeProperties by SetCompositeProperties, so the entry in that
		/// list is swapped whenever this is reassigned.
		/// </summary>
		DisplaySetForDesignProperties setForDesignProperties = null;

        /// <summary>
        /// Scheme names offered by DisplaySchemes. The getter copies this list before inserting
        /// into it, so the stored list is never changed by a read.
        /// </summary>
        List<string> possibleSchemes = new List<string>();

		/// <summary>
		/// Shown read-only through DisplayCurrentLevelName. Callers set it through that property's
		/// setter.
		/// </summary>
		string levelName = string.Empty;

		// label stuff
		private string label;
        /// <summary>
        /// Set true by every Label assignment, even when the text is unchanged. It goes back to
        /// false only through the LabelModified setter.
        /// </summary>
        private bool labelModified;

        [Browsable(false)]
        public PostProperties ContainedProperties
		{
			// The as cast only yields null when the base properties are null, because
			// GetBaseProperties returns the PostProperties field. The setter swaps that field, but
			// it does not rebuild CompositeProperties, so the additional-products entry keeps the
			// collection it was created with.
			get{ return GetBaseProperties() as PostProperties; }
			set{ containedProperties = value; }
		}
        [Browsable(false)]
        public StringPickerNodeCollection BottomReferenceArray
		{
			get{ return bottomReferenceArray; }
			set{ bottomReferenceArray = value; }
		}
        [Browsable(false)]
        public StringPickerNodeCollection TopReferenceArray
		{
			get{ return topReferenceArray; }
			set{ topReferenceArray = value; }
		}
        [Browsable(false)]
        public StringPickerNode BottomLinkNode
		{
			get
			{ 
				// On first read the node becomes the first list entry, or a new "(None)" node when
				// the list is empty. Once cached, it stays even if the list later grows. For
				// example, an empty list at first read caches "(None)", and a later two-node list
				// leaves it in place until UpdateBottomLinkList finds a node with matching data or
				// the setter assigns one.
				if (bottomLinkNode == null)
				{
					if (BottomReferenceArray.Count > 0)
						bottomLinkNode = BottomReferenceArray[0];
					else
						bottomLinkNode = new StringPickerNode("(None)", fakeID);
				}
				return bottomLinkNode;
			}
			set{ bottomLinkNode = value; }
		}
        [Browsable(false)]
        public StringPickerNode TopLinkNode
		{
			get
			{ 
				// Same lazy resolution as BottomLinkNode. Reading this getter from elsewhere, such
				// as IsTopEndCutDisplayed, can cache the node as a side effect.
				if (topLinkNode == null)
				{
					if (TopReferenceArray.Count > 0)
						topLinkNode = TopReferenceArray[0];
					else
						topLinkNode = new StringPickerNode("(None)", fakeID);
				}
				return topLinkNode;
			}
			set{ topLinkNode = value; }
		}

		#region Display_Control_Properties

        /// <summary>
        /// Designates if the TopLinkNode is a valid linkage container, and the linkage is enabled
        /// </summary>
        [Browsable(false)]
        public bool TopIsLinked
		{
			get
			{ 
				// All three conditions must hold. For example, LinkTop set with an empty
				// TopReferenceArray leaves the top height editable and hides the top link picker.
				if (ViewedAsProperties 
					&& ContainedProperties.LinkTop
					&& TopReferenceArray.Count > 0)
						return true;
				return false;
			}
		}

        /// <summary>
        /// We're showing the top end cut if the post is linked and the top is sloped
        /// or if we're not viewing it as properties and it is not a C4 junction
        /// </summary>
        [Browsable(false)]
        public bool IsTopEndCutDisplayed
        {
            get
            {
                // if we're not in input mode, then show the property by default.
                //  we'll hide it if we're in input mode and the link is not sloped, that is shown at the end of this function.
                if(!ViewedAsProperties && !IsC4Junction)
                    return true;
                // In property view the end cut is shown only for a top link whose resolved node's
                // data is an APINode reporting a slope. Any other data, including the "(None)"
                // node's, keeps it hidden. A C4 junction outside property view also reaches this
                // check.
                if ( ContainedProperties.LinkTop )
                {
                    APINode topNode = TopLinkNode.data as APINode;
                    if (topNode != null && topNode.IsObjectSloped)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Designates if the BottomLinkNode is a valid linkage container, and the linkage is enabled
        /// </summary>
        [Browsable(false)]
        public bool BottomIsLinked
		{
			get
			{ 
				// Mirrors TopIsLinked for the bottom end. It controls whether the bottom height is
				// read-only and whether the bottom link picker is shown.
				if (ViewedAsProperties 
					&& ContainedProperties.LinkBottom
					&& BottomReferenceArray.Count > 0)
						return true;
				return false;
			}
		}

        /// <summary>
        /// We're linked when we either have our top or bottom link turned on.
        /// </summary>
        [Browsable(false)]
        public bool TopOrBottomIsLinked
        {
            get
            {
                // Edit mode always gives false. Otherwise the linking method is shown only when at
                // least one link flag is on and the single-input props are showing. Neither the
                // reference arrays nor ViewedAsProperties are consulted here.
                if (ContainedProperties.LinkTop ||
                    ContainedProperties.LinkBottom)
                {
                    if (!InEditMode)
                    {
                        return ShowSingleInputProps;
                    }
                }
                return false;
            }
        }

		[Browsable(false)]
        public bool BrowsableLabel => ContainedProperties.IsGenericMaterial && !ContainedProperties.HideGenericLabel && ViewedAsProperties;

		[Browsable(false)]
		public bool IsGenericMaterial
		{
			get { return ContainedProperties.IsGenericMaterial; }
		}

		/// <summary>
		/// Private, yet still looked up by name from the DynamicBrowsable attribute on
		/// DisplayPostMaterial. The attribute strings throughout this class must match member names
		/// exactly. The full material-design entry is limited to non-generic, non-adjustable,
		/// non-C4 posts.
		/// </summary>
		private bool DisplayPostDesign => !IsGenericMaterial && !IsAdjustable && !IsC4Junction;

		[Browsable(false)]
		public bool IsBoiseMaterial
		{
			get
			{
				// The chain of member accesses requires a selected instance material that has a
				// manufacturer. The result then compares that manufacturer's ID with one fixed ID
				// from MaterialManufacturers.
				return ( ContainedProperties.PostMaterialList.SelectedInstanceMaterial.Manufacturer.ID == MaterialManufacturers.BoiseID );
			}
		}

		[Browsable(false)]
		public bool InEditMode
		{
			get{ return inEditMode; }
		}

		[Browsable(false)]
		public bool InInputMode
		{
			get{ return inInputMode; }
			set{ inInputMode = value; }
		}

		[Browsable(false)]
		public bool IsPlyBrowsable => !IsC4Junction && !IsHollowPost && !IsAdjustable && (IsGenericMaterial || ProgramSettings.ViewProperties.DisplayIndividualMaterialProperties);

		[Browsable(false)]
        public bool IsSimpleMaterialBrowsable => !IsAdjustable && !IsGenericMaterial && ProgramSettings.ViewProperties.DisplayIndividualMaterialProperties;

		[Browsable(false)]
		public DisplaySetForDesignProperties SetForDesignProperties
		{
			get{ return setForDesignProperties; }
			set
			{
				// Assignments are ignored for C4 junctions, so neither the field nor
				// CompositeProperties changes. Otherwise the previous entry is removed from
				// CompositeProperties and the new one added.
				if (!IsC4Junction)
				{
					setForDesignProperties = SetCompositeProperties(setForDesignProperties, value);
				}
			}
		}

		[Browsable(false)]
		public bool ShowPostAngleProp
		{
			get
			{
				// For example, a standard post that is not being edited and has Parallel
				// orientation hides the rotation entry, while CustomAngle shows it. Because
				// DisplayRotation's setter forces CustomAngle, the entry stays visible once a
				// rotation has been entered.
				if (ShowSingleInputProps && !IsAdjustable && !IsC4Junction)
				{
					if (InEditMode) 
						return true;

					return ContainedProperties.ReferenceOrientation == PostRefernceOrientation.CustomAngle;
				}
				return false;
			}
		}

		[Browsable(false)]
		public bool ShowSingleInputProps{ get{ return showSingleInputProps; } set{ showSingleInputProps = value; } }

		bool ShowAutoFitProperty
		{
			get
			{
				// Edit mode is checked first and wins over input mode. In input mode, auto-fit is
				// offered for generic material only while the linkage props are shown.
				if (inEditMode)
					return false;
				
				if (inInputMode)
					return IsGenericMaterial && !ShowSingleInputProps;

				// !inInputMode in this case
				return IsGenericMaterial;
			}
		}

		bool IsAutoFit { get { return ContainedProperties.AutoFit; } }

		bool ShowWidthDepth
		{
			get
			{
				// With linkage props shown, turning on auto-fit hides width and depth for generic
				// material. With single-input props shown, they depend on the generic flag alone.
				if (!ShowSingleInputProps)
					return IsGenericMaterial && !IsAutoFit;

				// else
				return IsGenericMaterial;
			}
		}

		bool IsPliesJustificationReadOnly
		{
			// This is true in the same case where ShowWidthDepth hides width and depth. It locks
			// plies and justification that DisplayAutoFit's setter forced to 1 ply and
			// middle/middle.
			get { return !ShowSingleInputProps && IsGenericMaterial && IsAutoFit; }
		}

		bool IsAdjustable
		{
			get{ return ContainedProperties.IsAdjustable; }
		}

		bool IsSelectionMethodAutoSelect
		{
			// The auto-select series list is shown only for adjustable posts that use AutoSelect.
			get{ return IsAdjustable && ContainedProperties.SelectionMethod == SelectionMethod.AutoSelect; }
		}

        [Browsable(false)]
        public List<string> PossibleSchemes { get { return possibleSchemes; } set { possibleSchemes = value; } }

		#region Commands


		[Browsable(false)]
		public bool IsHollowPost
		{
			get
			{
				// Only steel inventory materials are checked for a hollow shape. Any other
				// material kind yields false.
				IInventorySteelMaterial m = ContainedProperties.PostMaterialList.SelectedInstanceMaterial.InventoryMaterial as IInventorySteelMaterial;
				return m != null && m.Shape.IsHollow();
			}
		}

		[Browsable(false)]
		public bool IsC4Junction
		{
			get
			{
				return ContainedProperties.PostType == PostType.C4Junction;
			}
		}

		[Browsable(false)]
        public bool IsSchemesBrowsable => ViewedAsProperties;

		/// <summary>
		/// The C4 junction check hides these entries one by one, because each attribute needs its
		/// own named property.
		/// </summary>
		[Browsable(false)]
        public bool IsPostTypeBrowsable => !IsC4Junction;

		[Browsable(false)]
        public bool IsPostMaterialTypeBrowsable => !IsAdjustable && !IsC4Junction;

		[Browsable(false)]
        public bool IsPostReferenceOrientationBrowsable => !IsC4Junction;

		[Browsable(false)]
        public bool IsPliesJustificationBrowsable => !IsC4Junction;

		[Browsable(false)]
        public bool IsAxialLoadBrowsable => !IsC4Junction;

		[Browsable(false)]
        public bool IsSupportBearingBelowBrowsable => !IsC4Junction;

		/// <summary>
		/// Evaluated on every read, so a change of program configuration shows up at the next grid
		/// refresh.
		/// </summary>
		private bool IsAsiaPacific => ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);

		/// <summary>
		/// Service level is hidden in the Asia Pacific configuration and for C4 junctions.
		/// </summary>
		private bool IsServiceLevelBrowsable => !IsAsiaPacific && !IsC4Junction;

		[Browsable(false)]
		public bool IsLinkTopBottomBrowsable
		{
			get
			{
				// Link toggles appear only for non-C4 posts while the single-input props are
				// shown.
				return !IsC4Junction && ShowSingleInputProps;
			}
		}

		#endregion
		#endregion
		#region Utility Functions

		/// <summary>
		/// Matching is by DisplayPropertyTypeName, not by reference, so every entry sharing the
		/// current one's type name is removed. A null current removes nothing, and a null new value
		/// only removes. The return value is meant to be stored back into the backing field, as
		/// SetForDesignProperties does.
		/// </summary>
		private T SetCompositeProperties<T>(T currentDisplayProperties, T newDisplayProperties) where T : IDisplayProperties
		{
			// remove the old composite property
			if (currentDisplayProperties != null)
			{
				// The matches are collected into a list first, so that removal does not happen
				// while the Where query is still enumerating CompositeProperties.
				List<IDisplayProperties> toRemove = new List<IDisplayProperties>(CompositeProperties.Where(properties => (properties.DisplayPropertyTypeName == currentDisplayProperties.DisplayPropertyTypeName)));
                foreach(IDisplayProperties p in toRemove)
                {
                    CompositeProperties.Remove(p);
                }
			}

			if (newDisplayProperties != null)
			{
				this.CompositeProperties.Add(newDisplayProperties);
			}

			return newDisplayProperties;
		}
        //These update functions are the only way that the bottom and top lists are updated
        //for the display link dropdowns.  They are called from the PostEditor which is
        //in charge of checking the current generated APINode links to pass it updated lists
        public void UpdateTopLinkList(StringPickerNodeCollection newTopNodes)
        {
            // The array is replaced before the loop on purpose: if TopLinkNode was still
            // unresolved, the getter now resolves it against the new list. A node whose data
            // matches becomes the link node; with several matches the last one wins. With no match
            // the previous node stays selected even though it is no longer in the list. For
            // example, a node renamed from "Beam 1" to "Beam 2" with the same data is picked up
            // under its new name.
            TopReferenceArray = new StringPickerNodeCollection(newTopNodes);
            //In case the linked object was removed, try to update the TopLinkNode
            //So that it identifies the new current linked object with the same data,
            //but a potentially different name.
            foreach (StringPickerNode node in TopReferenceArray)
                if (TopLinkNode.data == node.data)
                    TopLinkNode = node;
        }
        public void UpdateBottomLinkList(StringPickerNodeCollection newBtmNodes)
        {
            // Same replacement and rematching as UpdateTopLinkList, applied to the bottom list and
            // BottomLinkNode.
            BottomReferenceArray = new StringPickerNodeCollection(newBtmNodes);
            //In case the linked object was removed, try to update the BottomLinkNode
            //So that it identifies the new current linked object with the same data,
            //but a potentially different name.
            foreach (StringPickerNode node in BottomReferenceArray)
                if (BottomLinkNode.data == node.data)
                    BottomLinkNode = node;
        }
        /// <summary>
		/// This function performs the initialization of the composite display list,
		/// Which is the site of the additional product selection.
		/// </summary>
		public void InitializeCommonCompositeDisplay()
		{
			// Clearing drops every child, including any set-for-design entry. The
			// setForDesignProperties field keeps its value, so a later SetForDesignProperties
			// assignment finds nothing to remove and just adds.
			CompositeProperties.Clear();

			//Add DisplayAdditionalProducts to CompositeProperties
            DisplayAdditionalProducts.ProductSpecificationsModifiedHandler handler =
                delegate(ProductSpecificationCollection updatedProductSelection)
                {
                    containedProperties.AdditionalProducts = updatedProductSelection;
                };
            DisplayAdditionalProducts dap = new DisplayAdditionalProducts(
                containedProperties.AdditionalProducts,
                handler,
                Strings.Text(Strings.ID.AdditionalProducts),
                200,
                100);
			this.CompositeProperties.Add(dap);
		}

		#endregion
		#region Constructors

		public DisplayPostProperties()
		{
			// The default constructor starts from a fresh PostProperties before building the
			// composite list, so the field is set when the additional-products child reads it.
			containedProperties = new PostProperties();
			InitializeCommonCompositeDisplay();
		}

		public DisplayPostProperties(PostProperties props)
			: this(props, null)
		{
		}

		public DisplayPostProperties(PostProperties props, Lormenix.Design.IDesignStatusResults results)
		{
			// When props is given, the display edits a separate PostProperties instance built from
			// it rather than props itself.
			if (props == null)
				containedProperties = null;
			else
				containedProperties = new PostProperties(props);

			this.results = results;

			InitializeCommonCompositeDisplay();
		}

		public DisplayPostProperties(PostProperties props, Lormenix.Design.IDesignStatusResults results, bool editMode)
			: this(props, results)
		{
			// Edit mode is set after the chained constructors finish, so the composite list is
			// built the same way in either mode.
			this.inEditMode = editMode;
		}

		#endregion
		#region Property List

        [RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TypeCategory, 0)]
		[SortHint(0)]
		[LocDisplayName(Strings.ID.DisplaySchemeDisplayName)]
		[LocDescription(Strings.ID.DisplaySchemeDescription)]
		[DynamicBrowsable("IsSchemesBrowsable")]
		public StringPicker DisplaySchemes
		{
			get 
			{ 
				// make sure we have our saved off items
				List<string> toBePossible = new List<string>(possibleSchemes);

				// this handles the case where the containing properties scheme is not in the possibilities
				if (!toBePossible.Contains(containedProperties.SchemeUsed))
					toBePossible.Insert(0, containedProperties.SchemeUsed);

				// For example, with possible schemes ["A","B"] and SchemeUsed "C", the picker
				// offers ["C","A","B"] with C selected. The setter's as cast stores null when
				// CurrentData is not a string.
				return new StringPicker(toBePossible, containedProperties.SchemeUsed); 
			}
			set { containedProperties.SchemeUsed = value.CurrentData as string; }
		}

        [ReadOnly(true)]
        [DynamicBrowsable("ViewedAsProperties")]
		[CategorySortHint(Strings.ID.LocationCategory, 1)]
		[SortHint(1)]
		[LocDisplayName(Strings.ID.LocationSchemeName)]
		[LocDescription(Strings.ID.DisplayCurrentLevelName)]
		public string DisplayCurrentLevelName
		{
			get { return levelName; }
			set { levelName = value; }
		}

        [RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.MaterialCategory, 2)]
		[SortHint(2)]
		[LocDisplayName(Strings.ID.DisplayPostMaterialTypeDisplayName)]
		[LocDescription(Strings.ID.DisplayPostMaterialTypeDescription)]
		[DynamicBrowsable("IsPostMaterialTypeBrowsable")]
		public EnumPicker DisplayPostMaterialType
		{
			get
			{
				// The two-value material type picker is just a view of IsGenericMaterial. Choosing
				// Generic sets the flag, and any other value clears it.
				if ( IsGenericMaterial ) return new EnumPicker( EntityMaterialType.Generic );
				else return new EnumPicker( EntityMaterialType.Material );
			}
			set
			{
				ContainedProperties.IsGenericMaterial = ((EntityMaterialType)value.CurrentData == EntityMaterialType.Generic);
			}
		}

        [RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.MaterialCategory, 2)]
		[SortHint(1)]
		[LocDisplayName(Strings.ID.DisplayPostTypeDisplayName)]
		[LocDescription(Strings.ID.DisplayPostTypeDescription)]
		[DynamicBrowsable("IsPostTypeBrowsable")]
		public EnumPicker DisplayPostType
		{
			get 
			{ 
				Enum[] hiddenValues = new Enum[] { PostType.Adjustable, PostType.Standard };
				// Adjustable and Standard are passed to the picker in hiddenValues alongside the
				// current post type.
				EnumPicker piscina = new EnumPicker(ContainedProperties.PostType, hiddenValues );
				return piscina;
			}
			set 
			{ 
				ContainedProperties.PostType = (PostType)value.CurrentData;
				if (ContainedProperties.PostType == PostType.Adjustable)
				{
					// Adjustable POSTS have to be parallel - so set the parallel to mimic Adjustable rules
					ContainedProperties.ReferenceOrientation = PostRefernceOrientation.Parallel;
				}
			}
		}

        [DynamicBrowsable("IsAdjustable")]
     	[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(8)]
		[LocDisplayName(Strings.ID.DisplayAdjustableColumnSelectionMethodDisplayName)]
		[LocDescription(Strings.ID.DisplayAdjustableColumnSelectionMethodDescription)]
		public EnumPicker DisplayAdjustableColumnSelectionMethod
		{
			get 
			{ 
				EnumPicker epicker = new EnumPicker(ContainedProperties.SelectionMethod);
				return epicker; 
			}
			set 
			{ 
				ContainedProperties.SelectionMethod = (SelectionMethod)value.CurrentData;
			}
		}

        [DynamicBrowsable("IsSelectionMethodAutoSelect")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(9)]
		[LocDisplayName(Strings.ID.DisplayAdjustableColumnSelectedSeriesDisplayName)]
		[LocDescription(Strings.ID.DisplayAdjustableColumnSelectedSeriesDescription)]
		public StringCheckedListBoxControl DisplayAdjustableColumnSelectedSeries
		{
			get 
			{ 
				StringCheckedListBoxControl control = new StringCheckedListBoxControl( ContainedProperties.SelectedSeries, ContainedProperties.GetColumnSeriesNames() ); 
				return control;
			}
			set
			{
				// The series are stored first, so AutoSelectColumn works with the new selection.
				// It runs only in AutoSelect mode, and manual selection keeps the chosen column.
				ContainedProperties.SelectedSeries = value.SelectedValues;
				//AutoSelect the column based on updated selection
				if (ContainedProperties.SelectionMethod == SelectionMethod.AutoSelect)
					ContainedProperties.AutoSelectColumn();
			}
		}

        [DynamicBrowsable("IsAdjustable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(10)]
		[LocDisplayName(Strings.ID.DisplayAdjustableColumnMaterialDisplayName)]
		[LocDescription(Strings.ID.DisplayAdjustableColumnMaterialDescription)]
		public MaterialPicker DisplayAdjustableColumnMaterial
		{
			get
			{
				// The availability filter applies only in AutoSelect mode. In any other mode a
				// null filter is passed and no availability check is made.
				MaterialSelectionCustomFilter filter = 
					( ContainedProperties.SelectionMethod == SelectionMethod.AutoSelect
					? new MaterialSelectionCustomFilter(mat => ContainedProperties.IsColumnMaterialAvailable(mat)) 
					: null );
				return new MaterialPicker( ContainedProperties.AdjustableColumnMaterialList, FacilityAccessor, filter );
			}
			set 
			{
				ContainedProperties.AdjustableColumnMaterialList = value.DesignMaterialSelection;
			}
		}

        [DynamicBrowsable("IsAdjustable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(15)]
		[LocDisplayName(Strings.ID.PostMaterialDisplayName)]
		[LocDescription(Strings.ID.PostMaterialDisplayName)]
		public DisplayDesignMaterialSelection DisplayAdjustableColumnAdvancedMaterial
		{
			get
			{
				// Same AutoSelect-only filter as DisplayAdjustableColumnMaterial. This view also
				// carries the design results and uses the advanced-setting display type.
				MaterialSelectionCustomFilter filter =
					(ContainedProperties.SelectionMethod == SelectionMethod.AutoSelect
					? new MaterialSelectionCustomFilter(mat => ContainedProperties.IsColumnMaterialAvailable(mat))
					: null);
				return new DisplayDesignMaterialSelection(
					ContainedProperties.AdjustableColumnMaterialList,
					results,
					DisplayDesignMaterialSelection.MaterialSelectionDisplayType.AdvancedSetting,
					FacilityAccessor,
					filter);
			}
			set
			{
				ContainedProperties.AdjustableColumnMaterialList = value.ContainedSelection;
			}
		}

        [DynamicBrowsable("IsAdjustable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(30)]
		[LocDisplayName(Strings.ID.DisplayTopPlateCapMaterialDisplayName)]
		[LocDescription(Strings.ID.DisplayTopPlateCapMaterialDescription)]
		public MaterialPicker DisplayTopPlateCapMaterial
		{ 
			get
			{
				// This filter uses IsColumnCapMaterialAvailable as a method group rather than a
				// lambda, for the cap material list.
				MaterialSelectionCustomFilter filter = 
					( ContainedProperties.SelectionMethod == SelectionMethod.AutoSelect
					? new MaterialSelectionCustomFilter(ContainedProperties.IsColumnCapMaterialAvailable) 
					: null );

				return new MaterialPicker( ContainedProperties.AdjustableColumnTopPlateCapMaterialList, FacilityAccessor, filter );
			}
			set
			{
				ContainedProperties.AdjustableColumnTopPlateCapMaterialList = value.DesignMaterialSelection;
			}
		}

        [DynamicBrowsable("IsAdjustable")]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(40)]
		[LocDisplayName(Strings.ID.DisplaySelectedColumnAssemblyDisplayName)]
		[LocDescription(Strings.ID.DisplaySelectedColumnAssemblyDescription)]
		public string DisplaySelectedColumnAssembly
		{
			get{ return ContainedProperties.SelectedColumnAssembly; }
		}

        [DynamicBrowsable("IsAdjustable")]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(50)]
		[LocDisplayName(Strings.ID.DisplayRequiredHeightDisplayName)]
		[LocDescription(Strings.ID.DisplayRequiredHeightDescription)]
		public Distance DisplayRequiredHeight
		{
			get{ return new Distance(ContainedProperties.RequiredHeight); }
		}

        [DynamicBrowsable("IsAdjustable")]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(60)]
		[LocDisplayName(Strings.ID.DisplayColumnAssemblyHeightDisplayName)]
		[LocDescription(Strings.ID.DisplayColumnAssemblyHeightDescription)]
		public string DisplayColumnAssemblyHeight
		{
			get{ return ContainedProperties.ColumnAssemblyHeight; }
		}

        [DynamicBrowsable("IsAdjustable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(120)]
		[LocDisplayName(Strings.ID.DisplayAdjustableColumnMaterialCostDisplayName)]
		[LocDescription(Strings.ID.DisplayAdjustableColumnMaterialCostDescription)]
		public DisplayCost DisplayAdjustableColumnMaterialCost
		{
			get{ return new DisplayCost(GetAdjustableColumnMaterialCost()); }
		}

		private float GetAdjustableColumnMaterialCost()
		{
			float cost = 0.0f;

			// Cost is 0 when no inventory material or suite material is selected. A null
			// AdjustableColumnMaterialList would still throw.
			if (ContainedProperties.AdjustableColumnMaterialList.SelectedInventoryMaterial != null && ContainedProperties.AdjustableColumnMaterialList.SelectedInventoryMaterial.SuiteMaterial != null)
			{ 
				// The costing settings take their category from the selected suite material and
				// use the Equipment product type.
				SuiteMaterialSettings materialSettings = new SuiteMaterialSettings
				{
					MaterialCategoryID = ContainedProperties.AdjustableColumnMaterialList.SelectedInventoryMaterial.SuiteMaterial.MaterialCategoryID,
					CostingWastageSchemeID = Guid.Empty,
					ProductType = Costing.MaterialProductType.Equipment
				};
				// Costed against the default material cost category of the facility's
				// organization, with assigned stock length usage. Only the Cost of the result is
				// kept.
				cost = Costing.GetCosting(
					ContainedProperties.AdjustableColumnMaterialList.SelectedInventoryMaterial.SuiteMaterial, 
					LormeNix.Materials.API.MaterialApi.Costs.GetDefaultMaterialCostCategory( FacilityAccessor.Organization ), 
					materialSettings, 
					StockLengthUsageTypes.Assigned, 
					null ).Cost;
			}

			return cost;
		}

        [DynamicBrowsable("IsAdjustable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(140)]
		[LocDisplayName(Strings.ID.DisplayTopPlateCapCostDisplayName)]
		[LocDescription(Strings.ID.DisplayTopPlateCapCostDescription)]
		public DisplayCost DisplayTopPlateCapCost
		{
			get{ return new DisplayCost(TopPlateCapCost()); }
		}

		private float TopPlateCapCost()
		{
			float cost = 0.0f;

			// Same costing as GetAdjustableColumnMaterialCost, applied to the top plate cap
			// selection. The cost stays 0 when no inventory or suite material is selected.
			if (ContainedProperties.AdjustableColumnTopPlateCapMaterialList.SelectedInventoryMaterial != null && ContainedProperties.AdjustableColumnTopPlateCapMaterialList.SelectedInventoryMaterial.SuiteMaterial != null)
			{ 
				SuiteMaterialSettings materialSettings = new SuiteMaterialSettings
				{
					MaterialCategoryID = ContainedProperties.AdjustableColumnTopPlateCapMaterialList.SelectedInventoryMaterial.SuiteMaterial.MaterialCategoryID,
					CostingWastageSchemeID = Guid.Empty,
					ProductType = Costing.MaterialProductType.Equipment
				};
				cost = Costing.GetCosting(
					ContainedProperties.AdjustableColumnTopPlateCapMaterialList.SelectedInventoryMaterial.SuiteMaterial,
					LormeNix.Materials.API.MaterialApi.Costs.GetDefaultMaterialCostCategory( FacilityAccessor.Organization ),
					materialSettings,
					StockLengthUsageTypes.Assigned,
					null ).Cost;
			}

			return cost;
		}

        [DynamicBrowsable("IsAdjustable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.AdjustableColumnCategory, 3)]
		[SortHint(150)]
		[LocDisplayName(Strings.ID.DisplayTotalAssemblyCostDisplayName)]
		[LocDescription(Strings.ID.DisplayTotalAssemblyCostDescription)]
		public DisplayCost DisplayTotalAssemblyCost
		{
			// Both costings are recomputed on every read, so this sums the same values the two
			// separate cost entries show.
			get { return new DisplayCost(TopPlateCapCost() + GetAdjustableColumnMaterialCost()); }
		}

		[Browsable(false)]
		public string MaterialDescription
		{
			// Drives the Material entry's description through DynamicDescription, with separate
			// text for C4 junctions.
			get { return !IsC4Junction ? Strings.Text(Strings.ID.PostMaterialDesc) : Strings.Text(Strings.ID.C4JunctionMaterialDesc); }
		}

        [DynamicBrowsable("IsSimpleMaterialBrowsable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.DescriptionCategory, 3)]
		[SortHint(10)]
		[LocDisplayName(Strings.ID.MaterialDisplayName)]
		[DynamicDescription("MaterialDescription")]
		public MaterialPicker Material
		{
			get 
			{ 
				// C4 junctions pick from their own material list, filtered by
				// IsCorrectC4JunctionMaterial. Other posts get the unfiltered post material list.
				if (IsC4Junction)
				{
					MaterialSelectionCustomFilter filter = new MaterialSelectionCustomFilter(mat => ContainedProperties.IsCorrectC4JunctionMaterial(mat));
					return new MaterialPicker( ContainedProperties.C4JunctionMaterialList, FacilityAccessor, filter ); 
				}
				return new MaterialPicker(ContainedProperties.PostMaterialList, FacilityAccessor); 
			}
			set { ContainedProperties.PostMaterialList = value.DesignMaterialSelection; }
		}

        [DynamicBrowsable("BrowsableLabel")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint( Strings.ID.DescriptionCategory, 3)]
		[SortHint(3)]
		[LocDisplayName(Strings.ID.LabelName)]
		[LocDescription(Strings.ID.LabelDescription)]
		public string Label
		{
			get { return label; }
			set 
			{
				// Text longer than MaxLabelTextLength is cut to exactly that length. For example,
				// a value one character too long loses only its last character.
				if(value.Length > DisplayLabelProperties.MaxLabelTextLength)
				{
					label = value.Substring(0, DisplayLabelProperties.MaxLabelTextLength);
				}
				else
				{
					label = value;
				}
				this.labelModified = true;
			}
		}

		[Browsable(false)]
		public bool LabelModified
		{
			get { return labelModified; }
			set { labelModified = value; } 
		}

        [DynamicBrowsable("ShowAutoFitProperty")]
        [RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.DescriptionCategory, 3)]
		[SortHint(3)]
		[LocDisplayName(Strings.ID.AutoFitDisplayName)]
		[LocDescription(Strings.ID.AutoFitDescription)]
		public YesNo DisplayAutoFit
		{
            get { return new YesNo(ContainedProperties.AutoFit); }
			set 
			{ 
				// Turning auto-fit on resets plies to 1 and both justifications to Middle. Turning
				// it off leaves plies and justification as they were.
				ContainedProperties.AutoFit = value.Value;
				if (ContainedProperties.AutoFit)
				{
					ContainedProperties.Plies = 1;
					ContainedProperties.justification.VerticalJust = PostProperties.VerticalJustification.Middle;
					ContainedProperties.justification.HorizontalJust = PostProperties.HorizontalJustification.Middle;
				}
			}
		}

        [DynamicBrowsable("ShowWidthDepth")]
        [RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint(Strings.ID.DescriptionCategory, 3)]
		[SortHint(3)]
		[LocDisplayName(Strings.ID.WidthDisplayName)]
		[LocDescription(Strings.ID.WidthDescription)]
		public Distance Width
		{
			// The two Units tolerances are passed as the range arguments, with the upper one
			// scaled by 10.
			get { return new Distance(ContainedProperties.PostMaterialList.SelectedInstanceMaterial.ActualWidth, Units.TolSixteenthInchToInternal, Units.TolOneHundredAndTwentyInchToInternal * 10f); }
			set
			{
				// Edits are ignored for non-generic material. Otherwise the selection is rebuilt
				// as a new generic instance with the new width, keeping the current depth, weight
				// and ply. The cast requires the selected material to implement
				// IUserDefinedMaterial.
				if (!IsGenericMaterial) return;

				MaterialSelectionBase m = ContainedProperties.PostMaterialList;
				this.ContainedProperties.PostMaterialList =
					DesignMaterialSelection.NewGenericInstance(
					MaterialApplicationCategory.Post, value.Value,
					m.SelectedInstanceMaterial.ActualDepth,
					((IUserDefinedMaterial)m.SelectedInstanceMaterial).ProductWeight, m.SelectedMaterialPly);
			}
		}

        [DynamicBrowsable("ShowWidthDepth")]
        [RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint(Strings.ID.DescriptionCategory, 3)]
		[SortHint(4)]
		[LocDisplayName(Strings.ID.DepthDisplayName)]
		[LocDescription(Strings.ID.DepthDescription)]
		public Distance Depth
		{
			get { return new Distance(ContainedProperties.PostMaterialList.SelectedInstanceMaterial.ActualDepth, Units.TolSixteenthInchToInternal, Units.TolOneHundredAndTwentyInchToInternal * 10f); }
			set
			{
				// Mirror of the Width setter: the new depth is combined with the current width,
				// weight and ply in a new generic instance.
				if (!IsGenericMaterial) return;

				MaterialSelectionBase m = ContainedProperties.PostMaterialList;
				this.ContainedProperties.PostMaterialList =
					DesignMaterialSelection.NewGenericInstance(
					MaterialApplicationCategory.Post,
					m.SelectedInstanceMaterial.ActualWidth, value.Value,
					((IUserDefinedMaterial)m.SelectedInstanceMaterial).ProductWeight, m.SelectedMaterialPly);
			}
		}

        [DynamicBrowsable("IsPlyBrowsable")]
		[DynamicReadOnly("IsPliesJustificationReadOnly")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint(Strings.ID.DescriptionCategory, 3)]
		[SortHint(20)]
		[LocDisplayName(Strings.ID.PlyCountDisplayName)]
		[LocDescription(Strings.ID.PlyCountDescription)]
		public PlyPicker Ply
		{
			// Ply count is edited through the post material selection itself. The picker's
			// selection replaces PostMaterialList.
			get{ return new PlyPicker(ContainedProperties.PostMaterialList); }
			set{ ContainedProperties.PostMaterialList = value.DesignMaterialSelection; }
		}

		[DynamicBrowsable("DisplayPostDesign")]
    	[CategorySortHint(Strings.ID.DescriptionCategory, 3)]
		[SortHint(1)]
	    [RefreshProperties(RefreshProperties.Repaint)]
		[LocDisplayName(Strings.ID.PostMaterialDisplayName)]
		[LocDescription(Strings.ID.PostMaterialDescription)]
		public DisplayDesignMaterialSelection DisplayPostMaterial
		{
			get
			{
				// The design-setting view shows the post material with the design results, which
				// may be null.
				DisplayDesignMaterialSelection d = new DisplayDesignMaterialSelection(
					ContainedProperties.PostMaterialList,
					this.results,
					DisplayDesignMaterialSelection.MaterialSelectionDisplayType.DesignSetting,
					FacilityAccessor );
                return d;
			}
			set 
			{
				ContainedProperties.PostMaterialList = value.ContainedSelection;
			}
		}

        [DynamicBrowsable("IsGenericMaterial")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint(Strings.ID.DescriptionCategory, 3)]
		[SortHint(8)]
		[LocDisplayName(Strings.ID.WeightDisplayName)]
		[LocDescription(Strings.ID.WeightDescription)]
		public ForcePerUnitLength Weight
		{
			get
			{
				// Weight is reported only for generic user-defined material. The last two
				// arguments pass 0 and 3000 lb/ft converted to internal units. Anything else reads
				// as zero.
				if (IsGenericMaterial && ContainedProperties.PostMaterialList.SelectedInstanceMaterial is IUserDefinedMaterial)
				{
					IUserDefinedMaterial m = ContainedProperties.PostMaterialList.SelectedInstanceMaterial as IUserDefinedMaterial;
					return new ForcePerUnitLength
						(
						m.ProductWeight,
						0,
						UnitsFactory.DefaultInstance.ForcePerUnitLengthToInternal(3000, Units.ForcePerUnitLengthUnits.lb_ft)
						);
				}
				else
				{
					return new ForcePerUnitLength(0);
				}
			}
			set
			{
				// For generic material, the selection is rebuilt with the new weight and the
				// current width, depth and ply. Non-generic material ignores the edit.
				if (IsGenericMaterial)
				{
					ContainedProperties.PostMaterialList =
						DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.Post,
							ContainedProperties.PostMaterialList.SelectedInstanceMaterial.ActualWidth,
							ContainedProperties.PostMaterialList.SelectedInstanceMaterial.ActualDepth,
							value.Value, ContainedProperties.PostMaterialList.SelectedMaterialPly);
				}
			}
		}

		[DynamicBrowsable("IsBoiseMaterial")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint(Strings.ID.DescriptionCategory, 3)]
		[SortHint(8)]
		[LocDisplayName(Strings.ID.ColumnCapDisplayName)]
		[LocDescription(Strings.ID.ColumnCapDescription)]
		public YesNo DisplayColumnCap
		{
			get { return new YesNo( ContainedProperties.ColumnCap ); }
			set { ContainedProperties.ColumnCap = value.Value; }
		}

        [DynamicBrowsable("IsPliesJustificationBrowsable")]
		[DynamicReadOnly("IsPliesJustificationReadOnly")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint(Strings.ID.CalculationCategory, 4)]
		[SortHint(1)]
		[LocDisplayName(Strings.ID.JustificationDisplayName)]
		[LocDescription(Strings.ID.JustificationDescription)]
		public Justification DisplayJustification
		{
			get
			{
				// A new Justification is built on every read, allowing all four locations and
				// using the shared post outline and an image from the embedded justification
				// images.
				postJustification = new Justification(
					( Justification.Locations.Left | Justification.Locations.Right | Justification.Locations.Top | Justification.Locations.Bottom ),
					post, "woodLam.jpg", 
					"Daldaren.Shared.Properties.Justification.Images" );
                
                // The current positions are copied from the model so the grid opens on the stored
                // justification.
                postJustification.horizontalJustification.Position = ContainedProperties.justification.HorizontalJust;
				postJustification.verticalJustification.Position = ContainedProperties.justification.VerticalJust;
				return postJustification;
			}
			set
			{
                // The positions are cast straight into the PostProperties enums, which depends on
                // both sides using the same numeric values.
                ContainedProperties.justification.VerticalJust = (PostProperties.VerticalJustification)value.verticalJustification.Position;
                ContainedProperties.justification.HorizontalJust = (PostProperties.HorizontalJustification)value.horizontalJustification.Position;
			}
		}

        #region C4>=1

        [DynamicBrowsable("IsPostReferenceOrientationBrowsable")]
        [CategorySortHint(Strings.ID.CalculationCategory, 4)]
        [SortHint(2)]
        [LocDisplayName(Strings.ID.ReferenceOrientationDisplayName)]
        [LocDescription(Strings.ID.ReferenceOrientationDescription)]
        public EnumPicker DisplayPostReferenceOrientation
        {
            get
            {
                // adjustable posts cannot have the custom angle option
                // or the cap material roller doesn't show when it should
                if (ContainedProperties.PostType == PostType.Adjustable)
                {
                    // Only Parallel and Perpendicular are passed to the picker for adjustable
                    // posts. Other post types get the full enum.
                    return new EnumPicker(
                        ContainedProperties.ReferenceOrientation,
                        PostRefernceOrientation.Parallel, PostRefernceOrientation.Perpendicular);
                }
                else
                {
                    return new EnumPicker(ContainedProperties.ReferenceOrientation);
                }
            }
            set
            {
                ContainedProperties.ReferenceOrientation = (PostRefernceOrientation)value.CurrentData;
            }
        }
        #endregion

        [DynamicBrowsable("ShowPostAngleProp")]
		[CategorySortHint(Strings.ID.CalculationCategory, 4)]
		[SortHint(3)]
		[LocDisplayName(Strings.ID.RotationDisplayName)]
		[LocDescription(Strings.ID.RotationDescription)]
		public Angle DisplayRotation
		{
			// The angle is bounded to minus 360 through 360 degrees, converted to internal units.
			get { return new Angle(ContainedProperties.Angle, UnitsFactory.DefaultInstance.AngleToInternal(-360, Units.AngleUnits.Degrees), UnitsFactory.DefaultInstance.AngleToInternal(360, Units.AngleUnits.Degrees)); }
			set 
			{ 
				ContainedProperties.Angle = value.Value;
				// Entering a rotation also switches orientation to CustomAngle, which keeps
				// ShowPostAngleProp true.
				ContainedProperties.ReferenceOrientation = PostRefernceOrientation.CustomAngle;
			}
		}

		#region Y < 7

		[ReadOnly(true)]
		[DynamicBrowsable("IsAxialLoadBrowsable")]
		[CategorySortHint(Strings.ID.LoadsCategory, 5)]
		[SortHint(2)]
		[LocDisplayName(Strings.ID.AxialLoadDisplayName)]
		[LocDescription(Strings.ID.AxialLoadDisplayName)]
		public int DisplayAxialLoad
		{
			// ReadOnly(true) keeps the grid from editing the axial load. The setter remains for
			// code that assigns it directly.
			get { return ContainedProperties.AxialLoad; }
			set { ContainedProperties.AxialLoad = value; }
		}

		[DynamicBrowsable("IsSupportBearingBelowBrowsable")]
		[CategorySortHint(Strings.ID.LoadsCategory, 5)]
		[SortHint(3)]
		[LocDisplayName(Strings.ID.SupportBearingBelowDisplayName)]
		[LocDescription(Strings.ID.SupportBearingBelowDescription)]
		public YesNo DisplaySupportBearingBelow
		{
			get { return new YesNo(ContainedProperties.SupportBrgBelow_Opt); }
			set
			{
				ContainedProperties.SupportBrgBelow_Opt = value.Value;
			}
		}

		[Browsable(false)]
		public string DisplayTopHeightDescription
		{
			get
			{
				if (!IsC4Junction)
				{
					return Strings.Text((Strings.ID.TopHeightDescription));
				}
				return Strings.Text((Strings.ID.C4JunctionTopHeightDescription));
			}
		}

        [DynamicReadOnly("TopIsLinked")]
		[DynamicBrowsable("ShowSingleInputProps")]
		[CategorySortHint(Strings.ID.LoadsCategory, 5)]
		[SortHint(4)]
		[LocDisplayName(Strings.ID.TopHeightDisplayName)]
		[DynamicDescription("DisplayTopHeightDescription")]
		public Distance DisplayTopHeight
		{
			get
			{
				// The lower bound is the bottom height plus MIN_POST_HEIGHT. For example, with the
				// bottom at 0, the top cannot go below MIN_POST_HEIGHT. The bound comes from the
				// stored bottom at read time, and the setter stores the value without further
				// checks here.
				float newMin = ContainedProperties.BottomHeight + ContainedProperties.MIN_POST_HEIGHT;
				return new Distance( 
						ContainedProperties.TopHeight,
						newMin,
						UnitsFactory.DefaultInstance.StandardDistance ); // don't restrict to a min of zero above the bottom
			}
			set { ContainedProperties.TopHeight = value.Value; }
		}

		[Browsable(false)]
		public string DisplayBottomHeightDescription
		{
			get
			{
				if (!IsC4Junction)
				{
					return Strings.Text((Strings.ID.BottomHeightDescription));
				}
				return Strings.Text((Strings.ID.C4JunctionBottomHeightDescription));
			}
		}

        [DynamicReadOnly("BottomIsLinked")]
		[DynamicBrowsable("ShowSingleInputProps")]
		[CategorySortHint(Strings.ID.LoadsCategory, 5)]
		[SortHint(5)]
		[LocDisplayName(Strings.ID.BottomHeightDisplayName)]
		[DynamicDescription("DisplayBottomHeightDescription")]
		public Distance DisplayBottomHeight 
		{
			get 
			{ 
				// we now restring the bottom so that tops are not allowed below it
				float newMax = ContainedProperties.TopHeight - ContainedProperties.MIN_POST_HEIGHT;
				return new Distance( ContainedProperties.BottomHeight, -UnitsFactory.DefaultInstance.StandardDistance, newMax );
			}
			set { ContainedProperties.BottomHeight = value.Value; }
		}
    
		#endregion
		#region Manufacturer


		[Browsable(false)]
		public bool FastenerIsScrews
		{
			get
			{
				// The fastener manufacturer entry is shown only when screws are the preferred
				// fastener.
				return ( ContainedProperties.PreferredFastener == Lormenix.Design.PreferredFastener.Screws );
			}
		}

        #region HSI

        [Browsable(false)]
		public bool IsBoiseDesignable
		{
			// The license check runs on every read, and C4 junctions never offer the preferred
			// fastener choice.
			get { return !IsC4Junction && SecurityChecker.IsManufacturerLicensedForDesign( MaterialManufacturers.BoiseID ); }
		}

		#endregion

        [Browsable(false)]
		public string ServiceLevelDisplayName => Strings.Text( Strings.ID.ServiceLevelDisplayName );

		[Browsable(false)]
		public string ServiceLevelDescription => Strings.Text( Strings.ID.ServiceLevelDescription );

		
        [DynamicBrowsable("IsServiceLevelBrowsable")]
		[CategorySortHint(Strings.ID.ManufacturerCategory, 6)]
        [SortHint(2)]
		[DynamicDisplayName("ServiceLevelDisplayName")]
		[DynamicDescription("ServiceLevelDescription")]
		public EnumPicker ServiceLevel
        {
            // The picker shows the stored service level. The setter casts the chosen value back to
            // ServiceLevel.
            get { return new EnumPicker( ContainedProperties.ServiceLevel ); } 
            set { ContainedProperties.ServiceLevel = (Lormenix.Design.ServiceLevel)value.CurrentData; }
        }

        #region HSI

        [DynamicBrowsable("IsBoiseDesignable")]
        [RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.ManufacturerCategory, 6)]
		[SortHint(3)]
		[LocDisplayName(Strings.ID.PreferredFastenerDisplayName)]
		[LocDescription(Strings.ID.PreferredFastenerDescription)]
		public EnumPicker PreferredFastener
		{
			// RefreshProperties.All matters here because switching to screws changes
			// FastenerIsScrews and reveals the Manufacturer entry.
			get { return new EnumPicker( ContainedProperties.PreferredFastener ); }
			set { ContainedProperties.PreferredFastener = (Lormenix.Design.PreferredFastener)value.CurrentData; }
		}

		[DynamicBrowsable("FastenerIsScrews")]
		[CategorySortHint(Strings.ID.ManufacturerCategory, 6)]
		[SortHint(4)]
		[LocDisplayName(Strings.ID.FastenerManufacturerDisplayName)]
		[LocDescription(Strings.ID.FastenerManufacturerDescription)]
		public EnumPicker Manufacturer
		{
			get { return new EnumPicker( ContainedProperties.PreferredFastenerManufacturer ); }
			set { ContainedProperties.PreferredFastenerManufacturer = (FastenerManufacturer)value.CurrentData; }
		}
		#endregion

		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.ManufacturerCategory, 6 )]
		[SortHint( 5 )]
		[LocDisplayName( Strings.ID.FabricationTypeDisplayName )]
		[LocDescription( Strings.ID.FabricationTypeDescription )]
		public EnumPicker DisplayFabricationType
		{
			get { return new EnumPicker( ContainedProperties.FabricationType ); }
			// Fabrication type has no DynamicBrowsable attribute, so it shows for every post type,
			// C4 junctions included.
			set { ContainedProperties.FabricationType = (FabricatedType)value.CurrentData; }
		}

		[DynamicBrowsable("IsStructuralBrowsable")]
		[RefreshProperties( RefreshProperties.All )]
		[CategorySortHint( Strings.ID.ManufacturerCategory, 6 )]
		[SortHint( 6 )]
		[LocDisplayName( Strings.ID.StructuralDisplayName )]
		[LocDescription( Strings.ID.StructuralDescription )]
		public YesNo DisplayStructural
		{
			get { return new YesNo( ContainedProperties.IsStructural ); }
			// Unlike the other YesNo setters, this one reads CurrentData and casts it to bool
			// instead of reading Value.
			set { ContainedProperties.IsStructural = (bool)value.CurrentData; }
		}

		[Browsable(false)]
		public bool IsStructuralBrowsable => !IsC4Junction && (SecurityChecker.IsSystemTrace || !SecurityChecker.IsMiveLor);

		#region Link_Ups
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("IsLinkTopBottomBrowsable")]
		[CategorySortHint(Strings.ID.ConstraintsCategory, 10)]
		[SortHint(2)]
		[LocDisplayName(Strings.ID.LinkTopDisplayName)]
		[LocDescription(Strings.ID.LinkTopDescription)]
		public YesNo DisplayLinkTop
		{
			// Toggling the link refreshes the whole grid, so TopIsLinked, the top link picker and
			// the top height read-only state are evaluated again.
			get{ return new YesNo(ContainedProperties.LinkTop); }
			set{ ContainedProperties.LinkTop = value.Value; }
		}

		[RefreshProperties(RefreshProperties.All)]
		[SortHint(4)]
		[DynamicBrowsable("TopIsLinked")]
		[CategorySortHint(Strings.ID.ConstraintsCategory, 10)]
		[LocDisplayName(Strings.ID.TopLinkObjectDisplayName)]
		[LocDescription(Strings.ID.TopLinkObjectDescription)]
		public StringPicker DisplayTopLinkObject
		{
			get
			{
				// With an empty list, an empty picker is returned before TopLinkNode is read, so
				// no "(None)" node is cached. The setter's as cast stores null for non-node data,
				// which makes the next read resolve again from the list.
				if (TopReferenceArray.Count == 0) return new StringPicker();
				return new StringPicker(TopReferenceArray, TopLinkNode);
			}
			set { TopLinkNode = value.CurrentData as StringPickerNode; }
		}

		[SortHint(6)]
		[DynamicBrowsable("IsTopEndCutDisplayed")]
		[CategorySortHint(Strings.ID.ConstraintsCategory, 10)]
        [LocDisplayName(Strings.ID.CutEndCondition)]
        [LocDescription(Strings.ID.CutEndConditionDescription)]
		public PostEndConditionDisplay DisplayTopEndCut
		{
			get
			{ 
				// The shared instance is synced from the model on each read. The setter adopts the
				// grid's instance and writes its Selected index back as a PostEndCondition.
				pecd.Selected = (int)ContainedProperties.TopEndCut;
				return pecd; 
			}
			set
			{
				pecd = value;
				ContainedProperties.TopEndCut = (PostEndCondition)pecd.Selected;
			}
		}
	
		[RefreshProperties(RefreshProperties.All)]
		[SortHint(10)]
		[DynamicBrowsable("IsLinkTopBottomBrowsable")]
		[CategorySortHint(Strings.ID.ConstraintsCategory, 10)]
		[LocDisplayName(Strings.ID.LinkBottomDisplayName)]
		[LocDescription(Strings.ID.LinkBottomDescription)]
		public YesNo DisplayLinkBottom
		{
			// The bottom counterpart of DisplayLinkTop. Toggling it refreshes the grid so
			// BottomIsLinked, the bottom picker and the bottom height state are reevaluated.
			get{ return new YesNo(ContainedProperties.LinkBottom); }
			set{ ContainedProperties.LinkBottom = value.Value; }
		}

		[SortHint(20)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("BottomIsLinked")]
		[CategorySortHint(Strings.ID.ConstraintsCategory, 10)]
		[LocDisplayName(Strings.ID.BottomLinkObjectDisplayName)]
		[LocDescription(Strings.ID.BottomLinkObjectDescription)]
		public StringPicker DisplayBottomLinkObject
		{
			get
			{
				// Like the top picker, an empty list returns early without resolving
				// BottomLinkNode, and a non-node selection resets the cached node to null.
				if (BottomReferenceArray.Count == 0) return new StringPicker();
				return new StringPicker( BottomReferenceArray, BottomLinkNode );
			}
			set { BottomLinkNode = value.CurrentData as StringPickerNode; }
		}

		[SortHint(30)]
		[DynamicBrowsable("TopOrBottomIsLinked")]
		[CategorySortHint(Strings.ID.ConstraintsCategory, 10)]
		[LocDisplayName(Strings.ID.InputLinkingMethodDisplayName)]
		[LocDescription(Strings.ID.InputLinkingMethodDescription)]
		public EnumPicker DisplayInputLinkingMethod 
		{
			// The linking method is shown only under TopOrBottomIsLinked, so it disappears in edit
			// mode even when links are on.
			get{ return new EnumPicker( ContainedProperties.InputLinkingMethod ); }
			set { ContainedProperties.InputLinkingMethod = (InputLinkingMethod)value.CurrentData; }
		}
		#endregion

		#endregion

		#endregion

		public override Image GetDisplayImage()
		{
            // The image comes from the shared archive under the name of the post entry tool icon.
            return ImageArchiveCustom.GetCommonImage("toolsnavigator.enterPost.ico");
		}



		#region IDisplayProperties

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get{ return Strings.Text(Strings.ID.PostModelerDisplayPropertyName); }
		}

		[Browsable( false )]
		public override string DisplayPropertyTypeName 
		{
			// This returns the same text as DisplayPropertyName. SetCompositeProperties matches
			// composite children by this value.
			get { return Strings.Text(Strings.ID.PostModelerDisplayPropertyName); }
		}

		public override PropertiesBase GetBaseProperties()
		{
			// This returns the field itself, so anything changed through the result changes this
			// display's model.
			return containedProperties;
		}

        [Browsable(false)]
		public override DisplayPropertiesState PropertyState 
		{
			get { return base.PropertyState; }
			set 
			{ 
				base.PropertyState = value;
				
				// Each time the state is set to New or New_Edited a fresh scheme ID is generated.
				// Setting one of these states twice therefore produces two different IDs.
				if (value == DisplayPropertiesState.New || value == DisplayPropertiesState.New_Edited)
					this.ContainedProperties.SchemeID = Guid.NewGuid();
			}
		}
		#endregion

		#region BribeLioSetting

        [Browsable(false)]
		public Guid SettingsID
		{
			// A new Guid object is parsed on every read, but its value is always the same.
			get { return new Guid("4585E505-CBD9-4068-88FE-09EC133D3266"); }
		}

		#endregion

        #region IPropertiesUsedInSchemedCommands

        Guid IPropertiesUsedInSchemedCommands.ID
        {
            // The scheme ID is read from the field, so it reflects the last PropertyState change
            // that generated one.
            get { return containedProperties.SchemeID; }
        }

        string IPropertiesUsedInSchemedCommands.SchemeName
        {
            // The scheme name goes straight to the model's SchemeUsed, the same value
            // DisplaySchemes shows and edits.
            get { return containedProperties.SchemeUsed; }
            set { containedProperties.SchemeUsed = value; }
        }

        #endregion
	}
}
