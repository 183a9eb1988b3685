/*
 * Holds engineering settings and data for a job: a placeholder floor, typed plating variables with
 * validation rules, a grid of those variables that can round-trip through XML, a small output
 * record, system-effects and turbo-web settings, and several option enums. XML serialization of
 * PlatingRules works in three steps. OnBeforeXmlSerialize flattens the two-dimensional grid into
 * VariablesProxy, stamping each variable with its flat Index, and records the two dimensions.
 * OnAfterXmlDeserialize rebuilds the grid from the proxy. OnDoneXmlSerialization drops the proxy
 * and zeroes the dimensions and indexes. Each hook passes down from the grid to every variable and
 * from each variable to its ValidationRule.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.JobBase;

namespace LormeNix.EngineeringApp
{
	/// <summary>
	/// Has no fields, so Clone returns an empty shallow copy and Copy changes nothing.
	/// </summary>
	[Serializable]
	public class Floor : ICloneable
	{
		#region Constructor / Initialize Method
		
		/// <summary>
		/// Calls the virtual Initialize, so an override in a derived class runs before that derived
		/// class's constructor body.
		/// </summary>
		public Floor()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
		}
		#endregion

		#region Methods

		#region ICloneable Members

		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		#endregion

		public virtual void Copy( Floor from )
		{
			if( from != null )
			{
			}
		}
		#endregion
	}

	/// <summary>
	/// Common view of a plating variable that hides its value type T; callers get the rule only as
	/// the untyped IRule.
	/// </summary>
	public interface IPlatingVariable
	{
		int UnitType { get; set; }
		string Description { get; set; }
		IRule ValidationRule { get; }
		int Sequence { get; set; }
		int UserLevel { get; set; }
		string PropertyName { get; set; }
	}

	/// <summary>
	/// Base for the typed variables, so PlatingRules can keep them all in one list and
	/// XmlSerializer can pick the concrete type per element.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public abstract class PlatingVariable : XmlSerializableBase, IPlatingVariable
	{
		/// <summary>
		/// Only means something during an XML pass, where it holds the variable's flat position in
		/// the PlatingRules grid; binary serialization skips it.
		/// </summary>
		[NonSerialized]
		private int _index = 0;

		public abstract int UnitType { get; set; }
		public abstract string Description { get; set; }

		/// <summary>
		/// Used only when a subclass does not implement IPlatingVariable itself;
		/// PlatingVariable&lt;T&gt; names the interface again, so its own explicit property
		/// replaces this one for calls through the interface.
		/// </summary>
		[XmlIgnore]
		IRule IPlatingVariable.ValidationRule
		{ 
			get
			{
				return null;
			}
		}
		public abstract int Sequence { get; set; }
		public abstract int UserLevel { get; set; }
		public abstract string PropertyName { get; set; }

		/// <summary>
		/// Written by PlatingRules.OnBeforeXmlSerialize as row * Dimension1 + column, and read back
		/// by OnAfterXmlDeserialize to place the variable.
		/// </summary>
		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		/// <summary>
		/// Clears the position stamp once the XML pass is over, so a stale index is not carried
		/// into later use.
		/// </summary>
		public override void OnDoneXmlSerialization()
		{
			_index = 0;

			base.OnDoneXmlSerialization();
		}
	}

	/// <summary>
	/// The constraint limits T to comparable value types; in PlatingRules the XML list declares
	/// only int, bool and float, so only those three round-trip as grid entries.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public sealed class PlatingVariable<T> : PlatingVariable, IPlatingVariable
		where T : struct, IComparable, IComparable<T>
	{
		public override string Description { get; set; } = string.Empty;
		/// <summary>
		/// Starts as a fresh Rule&lt;T&gt;, so the rule is not null unless a caller sets it to
		/// null.
		/// </summary>
		public Rule<T> ValidationRule { get; set; } = new Rule<T>();

		[XmlIgnore]
		IRule IPlatingVariable.ValidationRule
		{
			get { return ValidationRule; }
		}
		public override int UnitType { get; set; }
		public override int Sequence { get; set; }
		public override int UserLevel { get; set; }
		public override string PropertyName { get; set; } = string.Empty;

		/// <summary>
		/// Runs the base hook first and then the rule's hook; the casts skip a rule that is null or
		/// does not derive from XmlSerializableBase.
		/// </summary>
		public override void OnBeforeXmlSerialize()
		{
			base.OnBeforeXmlSerialize();

			(ValidationRule as XmlSerializableBase)?.OnBeforeXmlSerialize();
		}

		/// <summary>
		/// In this hook and the done hook, the rule runs before the base, the reverse of the order
		/// used before serializing.
		/// </summary>
		public override void OnAfterXmlDeserialize()
		{
			(ValidationRule as XmlSerializableBase)?.OnAfterXmlDeserialize();

			base.OnAfterXmlDeserialize();
		}

		public override void OnDoneXmlSerialization()
		{
			(ValidationRule as XmlSerializableBase)?.OnDoneXmlSerialization();

			base.OnDoneXmlSerialization();
		}
	}

	/// <summary>
	/// Keeps a rectangular grid of plating variables with per-axis step sizes and names; the grid
	/// is written to XML through a flat proxy list.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public sealed class PlatingRules : XmlSerializableBase
	{
		/// <summary>
		/// Both dimensions start at zero, and the setter turns null back into this empty grid, so
		/// other code can call GetUpperBound on it without a null check.
		/// </summary>
		private IPlatingVariable[,] _variables = new IPlatingVariable[0, 0];

		[NonSerialized]
		private List<PlatingVariable> _variablesProxy = null;

		[NonSerialized]
		private int _dimension0 = 0;

		[NonSerialized]
		private int _dimension1 = 0;

		private float[] _stepSizeX = new float[0];

		private float[] _stepSizeY = new float[0];

		private string[] _names = new string[0];

		/// <summary>
		/// Hidden from XmlSerializer because it cannot write multidimensional arrays;
		/// VariablesProxy carries the data instead.
		/// </summary>
		[XmlIgnore]
		public IPlatingVariable[,] Variables
		{
			get { return _variables; }
			set { _variables = value ?? new IPlatingVariable[0, 0]; }
		}

		/// <summary>
		/// Non-null only between the before and done hooks on the write side, or after XML has been
		/// read; null at all other times.
		/// </summary>
		[XmlArray("Variables")]
		[XmlArrayItem(typeof(PlatingVariable<int>))]
		[XmlArrayItem(typeof(PlatingVariable<bool>))]
		[XmlArrayItem(typeof(PlatingVariable<float>))]
		public List<PlatingVariable> VariablesProxy
		{
			get { return _variablesProxy; }
			set { _variablesProxy = value; }
		}

		/// <summary>
		/// Filled in only during an XML pass; outside it, these values do not report the grid size,
		/// so read the bounds of Variables instead.
		/// </summary>
		public int Dimension0
		{
			get { return _dimension0; }
			set { _dimension0 = value; }
		}

		public int Dimension1
		{
			get { return _dimension1; }
			set { _dimension1 = value; }
		}

		public float[] StepSizeX
		{
			get { return _stepSizeX; }
			set { _stepSizeX = value ?? new float[0]; }
		}

		public float[] StepSizeY
		{
			get { return _stepSizeY; }
			set { _stepSizeY = value ?? new float[0]; }
		}

		public string[] Names
		{
			get { return _names; }
			set { _names = value ?? new string[0]; }
		}

		/// <summary>
		/// Called after binary deserialization; an older stream may leave these fields null, so
		/// each null is sent through its setter to become an empty array.
		/// </summary>
		[System.Runtime.Serialization.OnDeserialized]
		private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			if (_variables == null)
			{
				Variables = null;
			}

			if (_stepSizeX == null)
			{
				StepSizeX = null;
			}

			if (_stepSizeY == null)
			{
				StepSizeY = null;
			}

			if (_names == null)
			{
				Names = null;
			}
		}

		/// <summary>
		/// Entries must derive from PlatingVariable or the cast throws; null cells are skipped, so
		/// the proxy can hold fewer items than rows times columns.
		/// </summary>
		public override void OnBeforeXmlSerialize()
		{
			base.OnBeforeXmlSerialize();

			_variablesProxy = new List<PlatingVariable>();
			// GetUpperBound returns -1 for an empty dimension, so an empty grid gives 0 by 0 and
			// the loops do nothing.
			_dimension0 = _variables.GetUpperBound(0) + 1;
			_dimension1 = _variables.GetUpperBound(1) + 1;

			// For a 3 by 4 grid, cell [2,1] gets index 2 * 4 + 1 = 9; the index advances for null
			// cells too, so positions stay correct.
			for (int i = 0, index = 0; i < _dimension0; ++i)
			{
				for (int j = 0; j < _dimension1; ++j, ++index)
				{
					// We may not have a value
					var variable = (PlatingVariable)_variables[i, j];

					if (variable != null)
					{
						variable.OnBeforeXmlSerialize();
						variable.Index = index;

						_variablesProxy.Add(variable);
					}
				}
			}
		}

		/// <summary>
		/// Run after the properties have been read from XML; it rebuilds Variables from
		/// VariablesProxy and the two dimensions.
		/// </summary>
		public override void OnAfterXmlDeserialize()
		{
			// Attempt to protect for possible corrupt data
			if (_dimension0 < 1 || _dimension1 < 1)
			{
				// If either dimension is below 1, both become 0, so the grid ends up empty and
				// every proxy item is ignored.
				_dimension0 = 0;
				_dimension1 = 0;
			}

			_variables = new IPlatingVariable[_dimension0, _dimension1];

			if (_variablesProxy != null && _dimension0 > 0 && _dimension1 > 0)
			{ 
				foreach (var variable in _variablesProxy)
				{
					if (variable == null)
					{
						continue;
					}

					// Reverses the flat index: with Dimension1 = 4, index 9 gives row 9 / 4 = 2
					// and column 9 % 4 = 1.
					var i = variable.Index / _dimension1;
					var j = variable.Index % _dimension1;

					// Runs even for an item that lands outside the grid and is then dropped; a
					// negative Index gives a negative row or column and is dropped the same way.
					variable.OnAfterXmlDeserialize();

					// Don't let bad data cause crash
					if (i >= 0 && i < _dimension0 && j >= 0 && j < _dimension1)
					{
						// If two items carry the same index, the later one in the list takes the
						// cell.
						_variables[i, j] = variable;
					}
				}
			}

			base.OnAfterXmlDeserialize();
		}

		/// <summary>
		/// Ends a write or read pass: each proxied variable clears its index, and the proxy and
		/// dimensions are reset, so the grid itself is the only state left.
		/// </summary>
		public override void OnDoneXmlSerialization()
		{
			if (_variablesProxy != null)
			{ 
				foreach (var variable in _variablesProxy)
				{
					variable?.OnDoneXmlSerialization();
				}

				_variablesProxy = null;
			}

			_dimension0 = 0;
			_dimension1 = 0;

			base.OnDoneXmlSerialization();
		}
	}

	/// <summary>
	/// All fields are floats, so the shallow MemberwiseClone already gives a fully independent
	/// copy.
	/// </summary>
	[Serializable]
    public class SimplifiedEngrOutput : ICloneable
	{
		private float _reactionsUp;

		public float ReactionsUp
		{
			get
			{
				return _reactionsUp;
			}
			set
			{
				_reactionsUp = value;
			}
		}

		private float _reactionsDown;

		public float ReactionsDown
		{
			get
			{
				return _reactionsDown;
			}
			set
			{
				_reactionsDown = value;
			}
		}

		private float _forcesCompTen;

		public float ForcesCompTen
		{
			get
			{
				return _forcesCompTen;
			}
			set
			{
				_forcesCompTen = value;
			}
		}

		#region Constructor / Initialize Method

		public SimplifiedEngrOutput()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			ReactionsUp = 0.0F;
			ReactionsDown = 0.0F;
			ForcesCompTen = 0.0F;
		}

		#endregion

		#region Methods

		#region ICloneable Members

		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		#endregion

		/// <summary>
		/// Returns early on null input or on copying to itself; otherwise it copies the three
		/// values one by one.
		/// </summary>
		public virtual void Copy( SimplifiedEngrOutput from )
		{
			if( from == null || this == from )
				return;

			ReactionsUp = from.ReactionsUp;
			ReactionsDown = from.ReactionsDown;
			ForcesCompTen = from.ForcesCompTen;
		}
		#endregion
	}

	/// <summary>
	/// Configuration for system effects and advanced stiffness; Initialize holds the defaults, and
	/// Copy transfers every property.
	/// </summary>
	public class SystemEffectsSettings : ICloneable
	{
		private bool _showSystemEffectsOption;

		public bool ShowSystemEffectsOption
		{
			get
			{
				return _showSystemEffectsOption;
			}
			set
			{
				_showSystemEffectsOption = value;
			}
		}

		private bool _showAdvancedStiffnessOption;

		public bool ShowAdvancedStiffnessOption
		{
			get
			{
				return _showAdvancedStiffnessOption;
			}
			set
			{
				_showAdvancedStiffnessOption = value;
			}
		}

		private float _spanMax;

		public float SpanMax
		{
			get
			{
				return _spanMax;
			}
			set
			{
				_spanMax = value;
			}
		}

		private float _spanMin;

		public float SpanMin
		{
			get
			{
				return _spanMin;
			}
			set
			{
				_spanMin = value;
			}
		}

		private float _spacingMax;

		public float SpacingMax
		{
			get
			{
				return _spacingMax;
			}
			set
			{
				_spacingMax = value;
			}
		}

		private float _pitchMax;

		public float PitchMax
		{
			get
			{
				return _pitchMax;
			}
			set
			{
				_pitchMax = value;
			}
		}

		private float _pitchMin;

		public float PitchMin
		{
			get
			{
				return _pitchMin;
			}
			set
			{
				_pitchMin = value;
			}
		}

		private float _advStiffModMinTCDeadLoad;

		public float AdvStiffModMinTCDeadLoad
		{
			get
			{
				return _advStiffModMinTCDeadLoad;
			}
			set
			{
				_advStiffModMinTCDeadLoad = value;
			}
		}

		private float _advStiffModMinBCDeadLoad;

		public float AdvStiffModMinBCDeadLoad
		{
			get
			{
				return _advStiffModMinBCDeadLoad;
			}
			set
			{
				_advStiffModMinBCDeadLoad = value;
			}
		}

		private bool _useSystemEffects;

		public bool UseSystemEffects
		{
			get
			{
				return _useSystemEffects;
			}
			set
			{
				_useSystemEffects = value;
			}
		}

		private bool _useForUnsheathBottomChord;

		public bool UseForUnsheathBottomChord
		{
			get
			{
				return _useForUnsheathBottomChord;
			}
			set
			{
				_useForUnsheathBottomChord = value;
			}
		}

		private bool _useOnGirders;

		public bool UseOnGirders
		{
			get
			{
				return _useOnGirders;
			}
			set
			{
				_useOnGirders = value;
			}
		}

		private bool _useOnlyWithRepetitiveStressIncrease;

		public bool UseOnlyWithRepetitiveStressIncrease
		{
			get
			{
				return _useOnlyWithRepetitiveStressIncrease;
			}
			set
			{
				_useOnlyWithRepetitiveStressIncrease = value;
			}
		}

		private bool _applyAtPitchBreakPanelEnds;

		public bool ApplyAtPitchBreakPanelEnds
		{
			get
			{
				return _applyAtPitchBreakPanelEnds;
			}
			set
			{
				_applyAtPitchBreakPanelEnds = value;
			}
		}

		private bool _restrictTo2x4andSmaller;

		public bool RestrictTo2x4andSmaller
		{
			get
			{
				return _restrictTo2x4andSmaller;
			}
			set
			{
				_restrictTo2x4andSmaller = value;
			}
		}

		private bool _useSemiRigidWebConnections;

		public bool UseSemiRigidWebConnections
		{
			get
			{
				return _useSemiRigidWebConnections;
			}
			set
			{
				_useSemiRigidWebConnections = value;
			}
		}

		private bool _useMinAdvancedStiffnessIncreaseFactor;

		public bool UseMinAdvancedStiffnessIncreaseFactor
		{
			get
			{
				return _useMinAdvancedStiffnessIncreaseFactor;
			}
			set
			{
				_useMinAdvancedStiffnessIncreaseFactor = value;
			}
		}

		private float _topChordPercentAxialForceReduction;

		public float TopChordPercentAxialForceReduction
		{
			get
			{
				return _topChordPercentAxialForceReduction;
			}
			set
			{
				_topChordPercentAxialForceReduction = value;
			}
		}

		private float _topChordMaxForceReduction;

		public float TopChordMaxForceReduction
		{
			get
			{
				return _topChordMaxForceReduction;
			}
			set
			{
				_topChordMaxForceReduction = value;
			}
		}

		private float _bottomChordPercentAxialForceReduction;

		public float BottomChordPercentAxialForceReduction
		{
			get
			{
				return _bottomChordPercentAxialForceReduction;
			}
			set
			{
				_bottomChordPercentAxialForceReduction = value;
			}
		}

		private float _bottomChordMaxForceReduction;

		public float BottomChordMaxForceReduction
		{
			get
			{
				return _bottomChordMaxForceReduction;
			}
			set
			{
				_bottomChordMaxForceReduction = value;
			}
		}

		private bool _useFlexuralRigidityIncreaseForDesign;

		public bool UseFlexuralRigidityIncreaseForDesign
		{
			get
			{
				return _useFlexuralRigidityIncreaseForDesign;
			}
			set
			{
				_useFlexuralRigidityIncreaseForDesign = value;
			}
		}

		#region Constructor / Initialize Method

		public SystemEffectsSettings()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			ShowSystemEffectsOption = false;
			ShowAdvancedStiffnessOption = false;

			// Span, spacing, pitch and minimum dead-load values are stored as written here,
			// without any unit conversion.
			SpanMax = 480f;
			SpanMin = 120f;
			SpacingMax = 24f;
			PitchMax = 10f;
			PitchMin = 3f;
			AdvStiffModMinTCDeadLoad = 10f;
			AdvStiffModMinBCDeadLoad = 6f;

			UseSystemEffects = false;
			UseForUnsheathBottomChord = false;
			UseOnGirders = false;
			UseOnlyWithRepetitiveStressIncrease = true;
			ApplyAtPitchBreakPanelEnds = false;
			ApplyAtPitchBreakPanelEnds = false;
			RestrictTo2x4andSmaller = true;
			UseSemiRigidWebConnections = false;
			UseMinAdvancedStiffnessIncreaseFactor = true;

			// The percent reductions are plain fractions, but the maximum reductions are converted
			// from pounds-force per foot into internal line-load units, so 60 and 350 are not the
			// stored numbers.
			TopChordPercentAxialForceReduction = 0.05f;
			TopChordMaxForceReduction = UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, float>( 60f, LineLoadMeasurementUnit.PoundForcePerFoot );
			BottomChordPercentAxialForceReduction = 0.1f;
			BottomChordMaxForceReduction = UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, float>( 350f, LineLoadMeasurementUnit.PoundForcePerFoot );
			UseFlexuralRigidityIncreaseForDesign = true;
		}
		#endregion

		#region Methods

		#region ICloneable Members

		/// <summary>
		/// A shallow copy is complete here because every field is a bool or float.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		#endregion

		/// <summary>
		/// Same early return as the other Copy methods: nothing happens for null input or when the
		/// source is this instance.
		/// </summary>
		public virtual void Copy( SystemEffectsSettings from )
		{
			if( from == null || this == from )
				return;

			ShowSystemEffectsOption = from.ShowSystemEffectsOption;
			ShowAdvancedStiffnessOption = from.ShowAdvancedStiffnessOption;

			SpanMax = from.SpanMax;
			SpanMin = from.SpanMin;
			SpacingMax = from.SpacingMax;
			PitchMax = from.PitchMax;
			PitchMin = from.PitchMin;
			AdvStiffModMinTCDeadLoad = from.AdvStiffModMinTCDeadLoad;
			AdvStiffModMinBCDeadLoad = from.AdvStiffModMinBCDeadLoad;

			UseSystemEffects = from.UseSystemEffects;
			UseForUnsheathBottomChord = from.UseForUnsheathBottomChord;
			UseOnGirders = from.UseOnGirders;
			UseOnlyWithRepetitiveStressIncrease = from.UseOnlyWithRepetitiveStressIncrease;
			ApplyAtPitchBreakPanelEnds = from.ApplyAtPitchBreakPanelEnds;
			RestrictTo2x4andSmaller = from.RestrictTo2x4andSmaller;
			UseSemiRigidWebConnections = from.UseSemiRigidWebConnections;
			UseMinAdvancedStiffnessIncreaseFactor = from.UseMinAdvancedStiffnessIncreaseFactor;

			TopChordPercentAxialForceReduction = from.TopChordPercentAxialForceReduction;
			TopChordMaxForceReduction = from.TopChordMaxForceReduction;
			BottomChordPercentAxialForceReduction = from.BottomChordPercentAxialForceReduction;
			BottomChordMaxForceReduction = from.BottomChordMaxForceReduction;
			UseFlexuralRigidityIncreaseForDesign = from.UseFlexuralRigidityIncreaseForDesign;
		}
		#endregion
	}

	/// <summary>
	/// Starts unauthorized with gable use off and an empty authorization code.
	/// </summary>
	[Serializable]
	public class TurboWebSettings
	{
		private bool _authorized;

		public bool Authorized
		{
			get
			{
				return _authorized;
			}
			set
			{
				_authorized = value;
			}
		}

		private bool _useTurboForGable;

		public bool UseTurboForGable
		{
			get
			{
				return _useTurboForGable;
			}
			set
			{
				_useTurboForGable = value;
			}
		}

		private string _turboWebAuthorizationCode;

		public string TurboWebAuthorizationCode
		{
			get
			{
				return _turboWebAuthorizationCode;
			}
			set
			{
				_turboWebAuthorizationCode = value;
			}
		}

		public TurboWebSettings()
		{
			Initialize();
		}

		public virtual void Initialize()
		{
			Authorized = false;
			UseTurboForGable = false;
			TurboWebAuthorizationCode = "";
		}
	}

	/// <summary>
	/// BM_MAX_METHOD comes last and equals 4, the count of the methods before it, so it can serve
	/// as a loop bound.
	/// </summary>
	[Serializable]
	public enum BuckleMethod
	{
		BM_TRICHE,              // LeTRICHE
		BM_FACTORS,             // FACxxxx
		BM_PTS_OF_CONTRAFLEXURE,// Points of Contraflexure
		BM_DESIGN_CODE_1,
		BM_MAX_METHOD           // Highest Buckling Method Number
	}

	[Serializable]
	public enum CONTEXT_MENU_METHOD
	{
		REGULAR,
		WITH_CTRL_KEY
	}

	[Serializable]
	public enum EXTEND_ORIENTATION_DEFAULT
	{
		MEMBER_ORIENTATION,
		HORIZONTAL_ORIENTATION,
		REMEMBER_LAST_ORIENTATION
	}

	/// <summary>
	/// Two choices for where a girder's flat load is applied: on the flat or on the extended
	/// position.
	/// </summary>
	[Serializable]
	public enum GirderFlatLoadTo
	{
		Flat,
		Extended
	}

	/// <summary>
	/// Three options for updates: never, ask the user first, or always.
	/// </summary>
	[Serializable]
	public enum MV_UPDATE_OPTION
	{
		UPDATE_NO,
		UPDATE_PROMPT,
		UPDATE_YES
	}

}
namespace LormeNix.Trusses.Analysis
{
	/// <summary>
	/// Lumber kinds used in analysis; LG_NOT_LMBR marks a member that is not lumber.
	/// </summary>
	public enum LumberGrade
	{
		LG_VISUAL_GRADE,
		LG_MSR_LMBR,
		LG_MEL_LMBR,
		LG_LSL_LMBR,
		LG_NOT_LMBR,
	};

}
