using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// How a truss member's ends are cut where they meet one or two walls, one or two trusses,
	/// or one or two other objects.
	/// </summary>
	[Serializable]
	public abstract class EndCutSettingsBase : PropertiesBase
	{
		private TrussEndCut oneWallEndCut;
		private TrussEndCut twoWallEndCut;
		private TrussEndCut oneTrussEndCut;
		private TrussEndCut twoTrussEndCut;
		private TrussEndCut oneObjEndCut;
		private TrussEndCut twoObjEndCut;

		protected EndCutSettingsBase()
		{
			InitializeDefaultValues();
		}

		protected EndCutSettingsBase(EndCutSettingsBase settings)
		{
			oneWallEndCut = settings.oneWallEndCut;
			twoWallEndCut = settings.twoWallEndCut;
			oneTrussEndCut = settings.oneTrussEndCut;
			twoTrussEndCut = settings.twoTrussEndCut;
			oneObjEndCut = settings.oneObjEndCut;
			twoObjEndCut = settings.twoObjEndCut;
		}

		/// <summary>
		/// Every end is cut square.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			oneWallEndCut = twoWallEndCut = oneTrussEndCut = twoTrussEndCut = oneObjEndCut = twoObjEndCut = TrussEndCut.Square;
		}

		public TrussEndCut OneWallEndCut { get { return oneWallEndCut; } set { oneWallEndCut = value; } }
		public TrussEndCut TwoWallEndCut { get { return twoWallEndCut; } set { twoWallEndCut = value; } }
		public TrussEndCut OneTrussEndCut { get { return oneTrussEndCut; } set { oneTrussEndCut = value; } }
		public TrussEndCut TwoTrussEndCut { get { return twoTrussEndCut; } set { twoTrussEndCut = value; } }
		public TrussEndCut OneObjEndCut { get { return oneObjEndCut; } set { oneObjEndCut = value; } }
		public TrussEndCut TwoObjEndCut { get { return twoObjEndCut; } set { twoObjEndCut = value; } }
	}

	/// <summary>
	/// The grid rows of one set of end cuts. The kind sets which groups of rows show
	/// (<see cref="SetDisplayFlags"/>), names the rows of other objects, and takes each edit
	/// (<see cref="UpdateLocalProperties"/>).
	/// </summary>
	[Serializable]
	public abstract class DisplayEndCutSettingsBase : DisplayPropertiesBase
	{
		private readonly EndCutSettingsBase settings;

		protected DisplayEndCutSettingsBase()
		{
			SetDisplayFlags();
		}

		/// <summary>
		/// Shows the given settings; each edit changes them and is handed to
		/// <see cref="UpdateLocalProperties"/>.
		/// </summary>
		protected DisplayEndCutSettingsBase(EndCutSettingsBase settings)
			: this()
		{
			this.settings = settings;
		}

		[Browsable(false)]
		public bool DisplayEndCutToWallProps { get; set; }
		[Browsable(false)]
		public bool DisplayEndCutToTrussProps { get; set; }
		[Browsable(false)]
		public bool DisplayEndCutToOtherObjectsProps { get; set; }
		[Browsable(false)]
		public bool DisplayEndCutToObjectsProps { get; set; }

		[Browsable(false)]
		public abstract string DisplayCategory { get; }

		[Browsable(false)]
		public abstract string DisplayHelpText { get; }

		[Browsable(false)]
		public abstract DisplayPropertiesBase ParentDisplayProps { get; }

		[Browsable(false)]
		public abstract string DisplayNameOneObjEndCut { get; }

		[Browsable(false)]
		public abstract string DisplayNameTwoObjEndCut { get; }

		public override string DisplayPropertyDescription
		{
			get { return DisplayHelpText; }
		}

		/// <summary>
		/// Sets which groups of rows show.
		/// </summary>
		public abstract void SetDisplayFlags();

		/// <summary>
		/// Takes the settings after an edit.
		/// </summary>
		public abstract void UpdateLocalProperties(EndCutSettingsBase settings);

		public override PropertiesBase GetBaseProperties()
		{
			return settings;
		}

		private void Edited()
		{
			UpdateLocalProperties(settings);
		}

		[DynamicCategorySortHint("DisplayCategory", 1), SortHint(1)]
		[LocDisplayName(LocalizedStrings.Strings.ID.TRUSS_END_CUT_NAME_ONE_WALL)]
		[DynamicBrowsable("DisplayEndCutToWallProps")]
		public EnumPicker DisplayOneWallEndCut
		{
			get { return new EnumPicker(settings.OneWallEndCut); }
			set { settings.OneWallEndCut = (TrussEndCut)value.CurrentData; Edited(); }
		}

		[DynamicCategorySortHint("DisplayCategory", 1), SortHint(2)]
		[LocDisplayName(LocalizedStrings.Strings.ID.TRUSS_END_CUT_NAME_TWO_WALLS)]
		[DynamicBrowsable("DisplayEndCutToWallProps")]
		public EnumPicker DisplayTwoWallEndCut
		{
			get { return new EnumPicker(settings.TwoWallEndCut); }
			set { settings.TwoWallEndCut = (TrussEndCut)value.CurrentData; Edited(); }
		}

		[DynamicCategorySortHint("DisplayCategory", 1), SortHint(3)]
		[LocDisplayName(LocalizedStrings.Strings.ID.TRUSS_END_CUT_NAME_ONE_TRUSS)]
		[DynamicBrowsable("DisplayEndCutToTrussProps")]
		public EnumPicker DisplayOneTrussEndCut
		{
			get { return new EnumPicker(settings.OneTrussEndCut); }
			set { settings.OneTrussEndCut = (TrussEndCut)value.CurrentData; Edited(); }
		}

		[DynamicCategorySortHint("DisplayCategory", 1), SortHint(4)]
		[LocDisplayName(LocalizedStrings.Strings.ID.TRUSS_END_CUT_NAME_TWO_TRUSSES)]
		[DynamicBrowsable("DisplayEndCutToTrussProps")]
		public EnumPicker DisplayTwoTrussEndCut
		{
			get { return new EnumPicker(settings.TwoTrussEndCut); }
			set { settings.TwoTrussEndCut = (TrussEndCut)value.CurrentData; Edited(); }
		}

		[DynamicCategorySortHint("DisplayCategory", 1), SortHint(5)]
		[DynamicDisplayName("DisplayNameOneObjEndCut")]
		[DynamicBrowsable("DisplayEndCutToObjectsProps")]
		public EnumPicker DisplayOneObjEndCut
		{
			get { return new EnumPicker(settings.OneObjEndCut); }
			set { settings.OneObjEndCut = (TrussEndCut)value.CurrentData; Edited(); }
		}

		[DynamicCategorySortHint("DisplayCategory", 1), SortHint(6)]
		[DynamicDisplayName("DisplayNameTwoObjEndCut")]
		[DynamicBrowsable("DisplayEndCutToObjectsProps")]
		public EnumPicker DisplayTwoObjEndCut
		{
			get { return new EnumPicker(settings.TwoObjEndCut); }
			set { settings.TwoObjEndCut = (TrussEndCut)value.CurrentData; Edited(); }
		}
	}

	/// <summary>
	/// The job's roof truss end cuts, one set per truss member type.
	/// </summary>
	public interface IRoofTrussEndCutSettings
	{
		DisplayTrussTypeEndCutSettings DisplayEndCutType(Guid ID);
	}
}
