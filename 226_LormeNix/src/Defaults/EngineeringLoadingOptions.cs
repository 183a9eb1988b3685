/*
 * Holds a set of loading options as one serializable, cloneable object of plain properties over
 * private fields, with defaults set by Initialize from the constructor. The manual-load settings
 * come in two parallel groups, one suffixed Selected and one ByCode, plus a ManualManLoadList of
 * placed loads and a DOL instance. Equals compares the settings and nested objects by value, Clone
 * gives a copy with its own nested objects, and Copy overwrites this instance in place and reuses
 * the nested objects it already holds where it can. Two non-serialized flags, set from outside,
 * make the chord setters refuse to leave both chords unselected and show a message box instead.
 */
using System;
using System.Windows.Forms;
using DisplayNameStrings = LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings;
using DOL = LormeNix.BuildingCode.NorthAmerica.Loading.DOL;

namespace LormeNix.Defaults;

/// <summary>
/// Marked serializable so the whole object, including its nested arrays and lists, can be
/// persisted; the two NonSerialized flags are skipped and read false afterwards.
/// </summary>
[Serializable]
public class EngineeringLoadingOptions : ICloneable
{
	/// <summary>
	/// Same size as the case array that Initialize allocates.
	/// </summary>
	private const int MaxMDSMLoadCases = 16;

	public const int StandardLoadCombinations = 0;

	/// <summary>
	/// Owned by this instance: Copy copies into it rather than replacing it, and Clone gives the
	/// copy its own clone.
	/// </summary>
	private DragLoadCondArray dragLoadConditionArray;

	private bool useLCombDOL;

	private bool removeDragLoads;

	private double topCollar;

	private double mvLength;

	private bool mvUniform;

	private double topMvPnt;

	private double botMvPnt;

	private bool automaticManLoadPlacement;

	private bool manOnlyDeadConcurrentLoads;

	/// <summary>
	/// Start of the Selected group of manual-load settings, which mirrors the ByCode group below
	/// field for field; the two extension flags after that group belong to neither.
	/// </summary>
	private bool manLoadsSelected;

	private bool manUniformSelected;

	private double manLengthSelected;

	private double manWidthSelected;

	/// <summary>
	/// Paired with manApplyToBotChdSelected; while input checking and UI messages are both on, the
	/// property setters keep the two from both becoming false.
	/// </summary>
	private bool manApplyToTopChdSelected;

	private bool manApplyToBotChdSelected;

	private bool manMidPnlSelected;

	private bool manNodeSelected;

	private bool manShearCheckSelected;

	private double manShearCheckDistSelected;

	private double manLoadSelected;

	private double manLoadSelectedDead;

	private bool manUseOnlyBasicDeadLdsSelected;

	private bool manLoadsByCode;

	private bool manUniformByCode;

	private double manLengthByCode;

	private double manWidthByCode;

	private bool manMidPnlByCode;

	private bool manNodeByCode;

	private bool manShearCheckByCode;

	private double manShearCheckDistByCode;

	private double manLoadByCode;

	private double manLoadByCodeDead;

	private bool manApplyToTopChdByCode;

	private bool manApplyToBotChdByCode;

	private bool manUseOnlyBasicDeadLdsByCode;

	private bool manIncludeTopExt;

	private bool manIncludeBotExt;

	/// <summary>
	/// Can become null through Copy when the source's is null; Clone and Copy both handle a null
	/// here.
	/// </summary>
	private DOL manDOL;

	private string manCTemplateFloor;

	private string manCTemplateRoof;

	/// <summary>
	/// Copy refills this list in place, so it must not be null when Copy runs; Initialize always
	/// creates one.
	/// </summary>
	private ManualManLoadList manLoadsList;

	private int selfWeight;

	private int noMDSMLoadCasesToUse;

	/// <summary>
	/// Equals reads only the first noMDSMLoadCasesToUse entries, so that count must stay within the
	/// array's length.
	/// </summary>
	private int[] mdsmLoadCases;

	private bool patternFloorLive;

	private string trussApp;

	private int altLCFact;

	private LoadDistributionDesignMethodsEnum loadDistributionDesignMethod;

	private double _rain;

	private bool _exposedToWind;

	/// <summary>
	/// Copy reuses this instance or creates one before copying into it, and Clone gives the copy
	/// its own clone.
	/// </summary>
	private GeometryOptions _manualProfileInfo;

	private bool _applyTrussToTrussLoadsFromLayout;

	/// <summary>
	/// Not serialized, so it reads false after deserialization and the chord check stays off until
	/// it is set again.
	/// </summary>
	[NonSerialized]
	private bool _trussLevelInputChecking;

	/// <summary>
	/// Also not serialized; while it is false the chord setters store any value without showing a
	/// message.
	/// </summary>
	[NonSerialized]
	private bool _allowUIMessages;

	public bool ApplyTrussToTrussLoadsFromLayout
	{
		get
		{
			return _applyTrussToTrussLoadsFromLayout;
		}
		set
		{
			_applyTrussToTrussLoadsFromLayout = value;
		}
	}

	public DragLoadCondArray DragLoadConditionArray
	{
		get
		{
			return dragLoadConditionArray;
		}
		set
		{
			dragLoadConditionArray = value;
		}
	}

	public bool UseLCombDOL
	{
		get
		{
			return useLCombDOL;
		}
		set
		{
			useLCombDOL = value;
		}
	}

	public bool RemoveDragLoads
	{
		get
		{
			return removeDragLoads;
		}
		set
		{
			removeDragLoads = value;
		}
	}

	public double TopCollar
	{
		get
		{
			return topCollar;
		}
		set
		{
			topCollar = value;
		}
	}

	public double MvLength
	{
		get
		{
			return mvLength;
		}
		set
		{
			mvLength = value;
		}
	}

	public bool MvUniform
	{
		get
		{
			return mvUniform;
		}
		set
		{
			mvUniform = value;
		}
	}

	public double TopMvPnt
	{
		get
		{
			return topMvPnt;
		}
		set
		{
			topMvPnt = value;
		}
	}

	public double BotMvPnt
	{
		get
		{
			return botMvPnt;
		}
		set
		{
			botMvPnt = value;
		}
	}

	public bool AutomaticManLoadPlacement
	{
		get
		{
			return automaticManLoadPlacement;
		}
		set
		{
			automaticManLoadPlacement = value;
		}
	}

	public bool ManOnlyDeadConcurrentLoads
	{
		get
		{
			return manOnlyDeadConcurrentLoads;
		}
		set
		{
			manOnlyDeadConcurrentLoads = value;
		}
	}

	public bool ManLoadsSelected
	{
		get
		{
			return manLoadsSelected;
		}
		set
		{
			manLoadsSelected = value;
		}
	}

	public bool ManUniformSelected
	{
		get
		{
			return manUniformSelected;
		}
		set
		{
			manUniformSelected = value;
		}
	}

	public double ManLengthSelected
	{
		get
		{
			return manLengthSelected;
		}
		set
		{
			manLengthSelected = value;
		}
	}

	public double ManWidthSelected
	{
		get
		{
			return manWidthSelected;
		}
		set
		{
			manWidthSelected = value;
		}
	}

	public bool TrussLevelInputChecking
	{
		// The getter is private, so outside code can switch the check on or off but cannot read it
		// back.
		private get
		{
			return _trussLevelInputChecking;
		}
		set
		{
			_trussLevelInputChecking = value;
		}
	}

	/// <summary>
	/// Write-only; only the two chord setters read this flag.
	/// </summary>
	public bool AllowUIMessages
	{
		set
		{
			_allowUIMessages = value;
		}
	}

	public bool ManApplyToTopChdSelected
	{
		get
		{
			return manApplyToTopChdSelected;
		}
		set
		{
			// The change is refused only when checking and messages are both on, the new value is
			// false and the bottom chord is already off. Example: top true, bottom false, both
			// flags on: setting top to false shows the message and top stays true, while setting
			// it to true is stored.
			if (_trussLevelInputChecking && !value && !manApplyToBotChdSelected && _allowUIMessages)
			{
				string caption = DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.Loading);
				MessageBox.Show(DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.YouMustChooseAtleastOneChord), caption, MessageBoxButtons.OK);
			}
			else
			{
				// Reached in every other case, including clearing the flag while messages are off,
				// which can leave both chords false.
				manApplyToTopChdSelected = value;
			}
		}
	}

	public bool ManApplyToBotChdSelected
	{
		get
		{
			return manApplyToBotChdSelected;
		}
		set
		{
			// Mirror of the top-chord setter with the two chords swapped.
			if (_trussLevelInputChecking && !value && !manApplyToTopChdSelected && _allowUIMessages)
			{
				string caption = DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.Loading);
				MessageBox.Show(DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.YouMustChooseAtleastOneChord), caption, MessageBoxButtons.OK);
			}
			else
			{
				manApplyToBotChdSelected = value;
			}
		}
	}

	public bool ManMidPnlSelected
	{
		get
		{
			return manMidPnlSelected;
		}
		set
		{
			manMidPnlSelected = value;
		}
	}

	public bool ManNodeSelected
	{
		get
		{
			return manNodeSelected;
		}
		set
		{
			manNodeSelected = value;
		}
	}

	public bool ManShearCheckSelected
	{
		get
		{
			return manShearCheckSelected;
		}
		set
		{
			manShearCheckSelected = value;
		}
	}

	public double ManShearCheckDistSelected
	{
		get
		{
			return manShearCheckDistSelected;
		}
		set
		{
			manShearCheckDistSelected = value;
		}
	}

	public double ManLoadSelected
	{
		get
		{
			return manLoadSelected;
		}
		set
		{
			manLoadSelected = value;
		}
	}

	public double ManLoadSelectedDead
	{
		get
		{
			return manLoadSelectedDead;
		}
		set
		{
			manLoadSelectedDead = value;
		}
	}

	public bool ManUseOnlyBasicDeadLdsSelected
	{
		get
		{
			return manUseOnlyBasicDeadLdsSelected;
		}
		set
		{
			manUseOnlyBasicDeadLdsSelected = value;
		}
	}

	public bool ManLoadsByCode
	{
		get
		{
			return manLoadsByCode;
		}
		set
		{
			manLoadsByCode = value;
		}
	}

	public bool ManUniformByCode
	{
		get
		{
			return manUniformByCode;
		}
		set
		{
			manUniformByCode = value;
		}
	}

	public double ManLengthByCode
	{
		get
		{
			return manLengthByCode;
		}
		set
		{
			manLengthByCode = value;
		}
	}

	public double ManWidthByCode
	{
		get
		{
			return manWidthByCode;
		}
		set
		{
			manWidthByCode = value;
		}
	}

	public bool ManMidPnlByCode
	{
		get
		{
			return manMidPnlByCode;
		}
		set
		{
			manMidPnlByCode = value;
		}
	}

	public bool ManNodeByCode
	{
		get
		{
			return manNodeByCode;
		}
		set
		{
			manNodeByCode = value;
		}
	}

	public bool ManShearCheckByCode
	{
		get
		{
			return manShearCheckByCode;
		}
		set
		{
			manShearCheckByCode = value;
		}
	}

	public double ManShearCheckDistByCode
	{
		get
		{
			return manShearCheckDistByCode;
		}
		set
		{
			manShearCheckDistByCode = value;
		}
	}

	public double ManLoadByCode
	{
		get
		{
			return manLoadByCode;
		}
		set
		{
			manLoadByCode = value;
		}
	}

	public double ManLoadByCodeDead
	{
		get
		{
			return manLoadByCodeDead;
		}
		set
		{
			manLoadByCodeDead = value;
		}
	}

	public bool ManApplyToTopChdByCode
	{
		get
		{
			return manApplyToTopChdByCode;
		}
		set
		{
			manApplyToTopChdByCode = value;
		}
	}

	public bool ManApplyToBotChdByCode
	{
		get
		{
			return manApplyToBotChdByCode;
		}
		set
		{
			manApplyToBotChdByCode = value;
		}
	}

	public bool ManUseOnlyBasicDeadLdsByCode
	{
		get
		{
			return manUseOnlyBasicDeadLdsByCode;
		}
		set
		{
			manUseOnlyBasicDeadLdsByCode = value;
		}
	}

	public bool ManIncludeTopExt
	{
		get
		{
			return manIncludeTopExt;
		}
		set
		{
			manIncludeTopExt = value;
		}
	}

	public bool ManIncludeBotExt
	{
		get
		{
			return manIncludeBotExt;
		}
		set
		{
			manIncludeBotExt = value;
		}
	}

	public DOL ManDOL
	{
		get
		{
			return manDOL;
		}
		set
		{
			manDOL = value;
		}
	}

	public string ManCTemplateFloor
	{
		get
		{
			return manCTemplateFloor;
		}
		set
		{
			manCTemplateFloor = value;
		}
	}

	public string ManCTemplateRoof
	{
		get
		{
			return manCTemplateRoof;
		}
		set
		{
			manCTemplateRoof = value;
		}
	}

	public ManualManLoadList ManLoadsList
	{
		get
		{
			return manLoadsList;
		}
		set
		{
			manLoadsList = value;
		}
	}

	public int SelfWeight
	{
		get
		{
			return selfWeight;
		}
		set
		{
			selfWeight = value;
		}
	}

	public int NoMDSMLoadCasesToUse
	{
		get
		{
			return noMDSMLoadCasesToUse;
		}
		set
		{
			noMDSMLoadCasesToUse = value;
		}
	}

	public int[] MDSMLoadCases
	{
		get
		{
			return mdsmLoadCases;
		}
		set
		{
			mdsmLoadCases = value;
		}
	}

	public bool PatternFloorLive
	{
		get
		{
			return patternFloorLive;
		}
		set
		{
			patternFloorLive = value;
		}
	}

	public string TrussApp
	{
		get
		{
			return trussApp;
		}
		set
		{
			trussApp = value;
		}
	}

	public int AltLCFact
	{
		get
		{
			return altLCFact;
		}
		set
		{
			altLCFact = value;
		}
	}

	public LoadDistributionDesignMethodsEnum LoadDistributionDesignMethod
	{
		get
		{
			return loadDistributionDesignMethod;
		}
		set
		{
			loadDistributionDesignMethod = value;
		}
	}

	public double Rain
	{
		get
		{
			return _rain;
		}
		set
		{
			_rain = value;
		}
	}

	public bool ExposedToWind
	{
		get
		{
			return _exposedToWind;
		}
		set
		{
			_exposedToWind = value;
		}
	}

	public GeometryOptions ManualProfileInfo
	{
		get
		{
			return _manualProfileInfo;
		}
		set
		{
			_manualProfileInfo = value;
		}
	}

	public EngineeringLoadingOptions()
	{
		// Initialize is virtual, so an override in a derived class runs here, before that class's
		// constructor body.
		Initialize();
	}

	/// <summary>
	/// Resets every setting to its default and allocates fresh nested objects. Because it goes
	/// through the setters, calling it while input checking and UI messages are on can show the
	/// chord message and leave a chord flag true.
	/// </summary>
	public virtual void Initialize()
	{
		DragLoadConditionArray = new DragLoadCondArray();
		UseLCombDOL = false;
		RemoveDragLoads = true;
		TopCollar = 0.0;
		MvLength = 0.0;
		MvUniform = false;
		TopMvPnt = 0.0;
		BotMvPnt = 0.0;
		AutomaticManLoadPlacement = true;
		ManOnlyDeadConcurrentLoads = true;
		ManLoadsSelected = false;
		ManUniformSelected = false;
		ManLengthSelected = 0.0;
		ManWidthSelected = 0.0;
		// From the constructor these two assignments always go through, because both
		// non-serialized flags are still false.
		ManApplyToTopChdSelected = false;
		ManApplyToBotChdSelected = false;
		ManMidPnlSelected = true;
		ManNodeSelected = true;
		ManShearCheckSelected = false;
		ManShearCheckDistSelected = 0.0;
		// The Selected manual load defaults to 250, while the ByCode load defaults to 0; the
		// Selected chord flags start off and the ByCode ones start on.
		ManLoadSelected = 250.0;
		ManLoadSelectedDead = 0.0;
		ManUseOnlyBasicDeadLdsSelected = false;
		ManLoadsByCode = false;
		ManUniformByCode = false;
		ManLengthByCode = 0.0;
		ManWidthByCode = 0.0;
		ManMidPnlByCode = false;
		ManNodeByCode = false;
		ManShearCheckByCode = false;
		ManShearCheckDistByCode = 0.0;
		ManLoadByCode = 0.0;
		ManLoadByCodeDead = 0.0;
		ManApplyToTopChdByCode = true;
		ManApplyToBotChdByCode = true;
		ManUseOnlyBasicDeadLdsByCode = false;
		ManIncludeTopExt = false;
		ManIncludeBotExt = false;
		ManDOL = new DOL();
		ManCTemplateFloor = "";
		ManCTemplateRoof = "";
		ManLoadsList = new ManualManLoadList();
		SelfWeight = 0;
		NoMDSMLoadCasesToUse = 0;
		// Its length matches MaxMDSMLoadCases; with NoMDSMLoadCasesToUse at 0, Equals compares
		// none of these entries yet.
		MDSMLoadCases = new int[16];
		PatternFloorLive = false;
		TrussApp = "";
		AltLCFact = 0;
		LoadDistributionDesignMethod = LoadDistributionDesignMethodsEnum.None;
		Rain = 0.0;
		ExposedToWind = false;
		ManualProfileInfo = new GeometryOptions();
		ApplyTrussToTrussLoadsFromLayout = true;
	}

	/// <summary>
	/// Returns false for null or for an object of a different runtime type, so a derived instance
	/// never equals a base one. It then compares every other field and the used part of the case
	/// array, and ignores the two non-serialized flags.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null || GetType() != obj.GetType())
		{
			return false;
		}
		EngineeringLoadingOptions engineeringLoadingOptions = (EngineeringLoadingOptions)obj;
		// Reference-type members are compared by value: the drag-load array through its Equals,
		// the others through their own ==. The case array is compared entry by entry below.
		if (!(Equals(dragLoadConditionArray, engineeringLoadingOptions.dragLoadConditionArray) && useLCombDOL == engineeringLoadingOptions.useLCombDOL && removeDragLoads == engineeringLoadingOptions.removeDragLoads && _rain == engineeringLoadingOptions._rain && _exposedToWind == engineeringLoadingOptions._exposedToWind && topCollar == engineeringLoadingOptions.topCollar && mvLength == engineeringLoadingOptions.mvLength && mvUniform == engineeringLoadingOptions.mvUniform && topMvPnt == engineeringLoadingOptions.topMvPnt && botMvPnt == engineeringLoadingOptions.botMvPnt && automaticManLoadPlacement == engineeringLoadingOptions.automaticManLoadPlacement && manOnlyDeadConcurrentLoads == engineeringLoadingOptions.manOnlyDeadConcurrentLoads && manLoadsSelected == engineeringLoadingOptions.manLoadsSelected && manUniformSelected == engineeringLoadingOptions.manUniformSelected && manLengthSelected == engineeringLoadingOptions.manLengthSelected && manWidthSelected == engineeringLoadingOptions.manWidthSelected && manApplyToTopChdSelected == engineeringLoadingOptions.manApplyToTopChdSelected && manApplyToBotChdSelected == engineeringLoadingOptions.manApplyToBotChdSelected && manMidPnlSelected == engineeringLoadingOptions.manMidPnlSelected && manNodeSelected == engineeringLoadingOptions.manNodeSelected && manShearCheckSelected == engineeringLoadingOptions.manShearCheckSelected && manShearCheckDistSelected == engineeringLoadingOptions.manShearCheckDistSelected && manLoadSelected == engineeringLoadingOptions.manLoadSelected && manLoadSelectedDead == engineeringLoadingOptions.manLoadSelectedDead && manUseOnlyBasicDeadLdsSelected == engineeringLoadingOptions.manUseOnlyBasicDeadLdsSelected && manLoadsByCode == engineeringLoadingOptions.manLoadsByCode && manUniformByCode == engineeringLoadingOptions.manUniformByCode && manLengthByCode == engineeringLoadingOptions.manLengthByCode && manWidthByCode == engineeringLoadingOptions.manWidthByCode && manMidPnlByCode == engineeringLoadingOptions.manMidPnlByCode && manNodeByCode == engineeringLoadingOptions.manNodeByCode && manShearCheckByCode == engineeringLoadingOptions.manShearCheckByCode && manShearCheckDistByCode == engineeringLoadingOptions.manShearCheckDistByCode && manLoadByCode == engineeringLoadingOptions.manLoadByCode && manLoadByCodeDead == engineeringLoadingOptions.manLoadByCodeDead && manApplyToTopChdByCode == engineeringLoadingOptions.manApplyToTopChdByCode && manApplyToBotChdByCode == engineeringLoadingOptions.manApplyToBotChdByCode && manUseOnlyBasicDeadLdsByCode == engineeringLoadingOptions.manUseOnlyBasicDeadLdsByCode && manIncludeTopExt == engineeringLoadingOptions.manIncludeTopExt && manIncludeBotExt == engineeringLoadingOptions.manIncludeBotExt && manDOL == engineeringLoadingOptions.manDOL && manCTemplateFloor == engineeringLoadingOptions.manCTemplateFloor && manCTemplateRoof == engineeringLoadingOptions.manCTemplateRoof && manLoadsList == engineeringLoadingOptions.manLoadsList && selfWeight == engineeringLoadingOptions.selfWeight && noMDSMLoadCasesToUse == engineeringLoadingOptions.noMDSMLoadCasesToUse && patternFloorLive == engineeringLoadingOptions.patternFloorLive && trussApp == engineeringLoadingOptions.trussApp && altLCFact == engineeringLoadingOptions.altLCFact && loadDistributionDesignMethod == engineeringLoadingOptions.loadDistributionDesignMethod && ManualProfileInfo == engineeringLoadingOptions.ManualProfileInfo && ApplyTrussToTrussLoadsFromLayout == engineeringLoadingOptions.ApplyTrussToTrussLoadsFromLayout))
		{
			return false;
		}
		// Reached only when both counts are equal, so the other array is read up to the same
		// bound. Entries past the count are ignored: with a count of 2, arrays starting {3, 5, 9}
		// and {3, 5, 1} compare equal.
		if (NoMDSMLoadCasesToUse > 0)
		{
			for (int i = 0; i < NoMDSMLoadCasesToUse; i++)
			{
				if (MDSMLoadCases[i] != engineeringLoadingOptions.MDSMLoadCases[i])
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// A null l1 against a non-null l2 is unequal, for != as well.
	/// </summary>
	public static bool operator ==(EngineeringLoadingOptions l1, EngineeringLoadingOptions l2)
	{
		// The cast to object makes this a reference test that does not call the operator again; it
		// also makes two nulls equal.
		if ((object)l1 == l2)
		{
			return true;
		}
		// If l1 is null here then l2 is not, so the result is false; for a null l2, Equals returns
		// false.
		return (object)l1 != null && l1.Equals(l2);
	}

	public static bool operator !=(EngineeringLoadingOptions l1, EngineeringLoadingOptions l2)
	{
		// Uses the same reference test as ==, so this is the exact negation of that operator for
		// every pair of inputs.
		if ((object)l1 == l2)
		{
			return false;
		}
		return (object)l1 == null || !l1.Equals(l2);
	}

	public override int GetHashCode()
	{
		// Defers to the base object hash and reads none of the settings.
		return base.GetHashCode();
	}

	/// <summary>
	/// MemberwiseClone copies the value fields, the immutable strings and the two non-serialized
	/// flags. Each mutable nested member is then replaced by its own clone, and a null member stays
	/// null. The load list's Clone adds the same item objects, so those items are still shared
	/// between the two instances.
	/// </summary>
	public virtual object Clone()
	{
		EngineeringLoadingOptions obj = (EngineeringLoadingOptions)MemberwiseClone();
		obj.dragLoadConditionArray = ((dragLoadConditionArray == null) ? null : ((DragLoadCondArray)dragLoadConditionArray.Clone()));
		obj.manLoadsList = ((manLoadsList == null) ? null : ((ManualManLoadList)manLoadsList.Clone()));
		obj.mdsmLoadCases = ((mdsmLoadCases == null) ? null : ((int[])mdsmLoadCases.Clone()));
		obj.manDOL = ((manDOL == null) ? null : ((DOL)manDOL.Clone()));
		obj.ManualProfileInfo = ((ManualProfileInfo == null) ? null : ((GeometryOptions)ManualProfileInfo.Clone()));
		return obj;
	}

	/// <summary>
	/// Overwrites this instance from another. Plain values go through the property setters, and the
	/// drag-load array and load list are copied into the objects this instance already holds.
	/// ManDOL and ManualProfileInfo are kept, created or set to null to match the source, then
	/// filled. A null source, or copying onto itself, changes nothing.
	/// </summary>
	public virtual void Copy(EngineeringLoadingOptions from)
	{
		if (from != null && (object)this != from)
		{
			if (from != null)
			{
				UseLCombDOL = from.UseLCombDOL;
				RemoveDragLoads = from.RemoveDragLoads;
				TopCollar = from.TopCollar;
				MvLength = from.MvLength;
				MvUniform = from.MvUniform;
				TopMvPnt = from.TopMvPnt;
				BotMvPnt = from.BotMvPnt;
				AutomaticManLoadPlacement = from.AutomaticManLoadPlacement;
				ManOnlyDeadConcurrentLoads = from.ManOnlyDeadConcurrentLoads;
				ManLoadsSelected = from.ManLoadsSelected;
				ManUniformSelected = from.ManUniformSelected;
				ManLengthSelected = from.ManLengthSelected;
				ManWidthSelected = from.ManWidthSelected;
				// These go through the guarded setters, top before bottom, so with checking and
				// messages on a false top value is refused while this instance's bottom flag is
				// still false.
				ManApplyToTopChdSelected = from.ManApplyToTopChdSelected;
				ManApplyToBotChdSelected = from.ManApplyToBotChdSelected;
				ManMidPnlSelected = from.ManMidPnlSelected;
				ManNodeSelected = from.ManNodeSelected;
				ManShearCheckSelected = from.ManShearCheckSelected;
				ManShearCheckDistSelected = from.ManShearCheckDistSelected;
				ManLoadSelected = from.ManLoadSelected;
				ManLoadSelectedDead = from.ManLoadSelectedDead;
				ManUseOnlyBasicDeadLdsSelected = from.ManUseOnlyBasicDeadLdsSelected;
				ManLoadsByCode = from.ManLoadsByCode;
				ManUniformByCode = from.ManUniformByCode;
				ManLengthByCode = from.ManLengthByCode;
				ManWidthByCode = from.ManWidthByCode;
				ManMidPnlByCode = from.ManMidPnlByCode;
				ManNodeByCode = from.ManNodeByCode;
				ManShearCheckByCode = from.ManShearCheckByCode;
				ManShearCheckDistByCode = from.ManShearCheckDistByCode;
				ManLoadByCode = from.ManLoadByCode;
				ManLoadByCodeDead = from.ManLoadByCodeDead;
				ManApplyToTopChdByCode = from.ManApplyToTopChdByCode;
				ManApplyToBotChdByCode = from.ManApplyToBotChdByCode;
				ManUseOnlyBasicDeadLdsByCode = from.ManUseOnlyBasicDeadLdsByCode;
				ManIncludeTopExt = from.ManIncludeTopExt;
				ManIncludeBotExt = from.ManIncludeBotExt;
				ManCTemplateFloor = from.ManCTemplateFloor;
				ManCTemplateRoof = from.ManCTemplateRoof;
				SelfWeight = from.SelfWeight;
				NoMDSMLoadCasesToUse = from.NoMDSMLoadCasesToUse;
				PatternFloorLive = from.PatternFloorLive;
				TrussApp = from.TrussApp;
				AltLCFact = from.AltLCFact;
				LoadDistributionDesignMethod = from.LoadDistributionDesignMethod;
				ApplyTrussToTrussLoadsFromLayout = from.ApplyTrussToTrussLoadsFromLayout;
				Rain = from.Rain;
				ExposedToWind = from.ExposedToWind;
				// Both targets must already exist; Initialize creates them.
				DragLoadConditionArray.Copy(from.DragLoadConditionArray);
				ManLoadsList.Copy(from.ManLoadsList);
				// Becomes null if the source has none; otherwise the existing instance is kept, or
				// a new one is made, and the next step copies into it.
				ManDOL = ((from.ManDOL == null) ? null : ((ManDOL == null) ? new DOL() : ManDOL));
				if (ManDOL != null)
				{
					ManDOL.Copy(from.ManDOL);
				}
				// The source array must not be null; cloning it keeps later edits to either
				// instance's cases separate.
				MDSMLoadCases = (int[])from.MDSMLoadCases.Clone();
				// Same keep-or-create rule as ManDOL, followed by a copy into the resulting
				// instance.
				ManualProfileInfo = ((from.ManualProfileInfo == null) ? null : ((ManualProfileInfo == null) ? new GeometryOptions() : ManualProfileInfo));
				if (ManualProfileInfo != null)
				{
					ManualProfileInfo.Copy(from.ManualProfileInfo);
				}
			}
		}
	}
}
