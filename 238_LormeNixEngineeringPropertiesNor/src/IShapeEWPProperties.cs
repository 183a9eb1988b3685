/*
 * Holds the design values of an I-shaped engineered wood product and describes how each value is
 * shown and checked in a property editor. Every property is a backing field plus a setter routed
 * through the inherited Set helper, with attributes that name its display text and the unit its
 * number is stored in. A single static equality builder lists the backing fields that decide when
 * two instances are equal. GetDesignableTypes reports the product as an I_Joist only once four key
 * strength and stiffness values are filled in. GetDisplaySettings builds per-property validation,
 * sort order and wording, switching some names and one unit when the design standard is Canada.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{

	using System;
	using System.Linq;

	using LormeNix.EngineeringProperties.NorthAmerica.DisplaySettings;
	using LormeNix.Foundation.Units;
	using LormeNix.Foundation.Utilities.Serialization;
	using LormeNix.MaterialManagement.BusinessInterfaces;
	using LormeNix.EngineeringInterfaces;
	using LormeNix.Infrastructure.UI.DisplaySettings;


	/// <summary>
	/// Serializable, and marked for persistent serialization, so every backing field below is part
	/// of the stored form. The class passes itself as the type argument of DesignValuesBase, so the
	/// base works with this exact type. It implements the display-settings provider contract
	/// through the two GetDisplaySettings overloads at the end.
	/// </summary>
	[Serializable]
	[PersistentlySerializableAttribute]
	public sealed class IShapeEWPProperties : DesignValuesBase<IShapeEWPProperties>, IIShapeEWPProperties, IDesignStandardDisplaySettingsProvider
	{

		/// <summary>
		/// Passes true to the base constructor. All fields keep their language defaults: false, 0f,
		/// 0 and a null EvaluationNumber. With those defaults, GetDesignableTypes does not add the
		/// I_Joist flag until the four key values are set.
		/// </summary>
		public IShapeEWPProperties()
			: base(true)
		{
		}


		#region Standard Display Settings

		/// <summary>
		/// Plain flag with a localized display name and no unit. It still takes part in equality.
		/// </summary>
		private bool _allowHoles;

		[LocalizedDisplayName("IShapeEWPProperties_AllowHoles")]

		public bool AllowHoles
		{
			get { return _allowHoles; }
			// Every setter in this class goes through Set(ref field, value) rather than assigning
			// the field directly. A new property should follow the same pattern so it gets the
			// same base handling.
			set { Set(ref _allowHoles, value); }
		}

		/// <summary>
		/// No ExternalUnit attribute is attached here, so the stored float is shown as it stands,
		/// without unit conversion. GetDesignableTypes requires it to be nonzero for the I_Joist
		/// flag.
		/// </summary>
		private float _bendingStiffnessEI;

		[LocalizedDisplayName("IShapeEWPProperties_BendingStiffnessEI")]

		public float BendingStiffnessEI
		{
			get { return _bendingStiffnessEI; }
			set { Set(ref _bendingStiffnessEI, value); }
		}

		private float _concentratedLoadCapacityOverLongSupports;

		/// <summary>
		/// ExternalUnit declares the unit the stored float is expressed in.
		/// UnitToDisplayTypeConverter uses that attribute to present the value in the editor.
		/// Together these two attributes form the pattern repeated on most numeric properties
		/// below.
		/// </summary>
		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_ConcentratedLoadCapacityOverLongSupports")]

		public float ConcentratedLoadCapacityOverLongSupports
		{
			get { return _concentratedLoadCapacityOverLongSupports; }
			set { Set(ref _concentratedLoadCapacityOverLongSupports, value); }
		}

		/// <summary>
		/// End-reaction capacities come as three values: minimum, intermediate and maximum. Each is
		/// split into with and without web stiffeners. Each level lines up with the matching end
		/// support length consideration value below.
		/// </summary>
		private float _endReactionWithOUTWebStiffenersIntermediateValue;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndReactionWithOUTWebStiffenersIntermediateValue")]

		public float EndReactionWithOUTWebStiffenersIntermediateValue
		{
			get { return _endReactionWithOUTWebStiffenersIntermediateValue; }
			set { Set(ref _endReactionWithOUTWebStiffenersIntermediateValue, value); }
		}

		private float _endReactionWithOUTWebStiffenersMaximum;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndReactionWithOUTWebStiffenersMaximum")]

		public float EndReactionWithOUTWebStiffenersMaximum
		{
			get { return _endReactionWithOUTWebStiffenersMaximum; }
			set { Set(ref _endReactionWithOUTWebStiffenersMaximum, value); }
		}

		private float _endReactionWithOUTWebStiffenersMinimum;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndReactionWithOUTWebStiffenersMinimum")]

		public float EndReactionWithOUTWebStiffenersMinimum
		{
			get { return _endReactionWithOUTWebStiffenersMinimum; }
			set { Set(ref _endReactionWithOUTWebStiffenersMinimum, value); }
		}

		private float _endReactionWithWebStiffenersIntermediateValue;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndReactionWithWebStiffenersIntermediateValue")]

		public float EndReactionWithWebStiffenersIntermediateValue
		{
			get { return _endReactionWithWebStiffenersIntermediateValue; }
			set { Set(ref _endReactionWithWebStiffenersIntermediateValue, value); }
		}

		private float _endReactionWithWebStiffenersMaximum;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndReactionWithWebStiffenersMaximum")]

		public float EndReactionWithWebStiffenersMaximum
		{
			get { return _endReactionWithWebStiffenersMaximum; }
			set { Set(ref _endReactionWithWebStiffenersMaximum, value); }
		}

		private float _endReactionWithWebStiffenersMinimum;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndReactionWithWebStiffenersMinimum")]

		public float EndReactionWithWebStiffenersMinimum
		{
			get { return _endReactionWithWebStiffenersMinimum; }
			set { Set(ref _endReactionWithWebStiffenersMinimum, value); }
		}

		/// <summary>
		/// The support lengths are in inches and pair with the reaction groups. GetDisplaySettings
		/// interleaves them by level: support length minimum, then the two minimum reactions, then
		/// the intermediate triple, then the maximum triple.
		/// </summary>
		private float _endSupportLengthConsiderationIntermediateValue;

		[ExternalUnit(LengthMeasurementUnit.Inch, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndSupportLengthConsiderationIntermediateValue")]

		public float EndSupportLengthConsiderationIntermediateValue
		{
			get { return _endSupportLengthConsiderationIntermediateValue; }
			set { Set(ref _endSupportLengthConsiderationIntermediateValue, value); }
		}

		private float _endSupportLengthConsiderationMaximum;

		[ExternalUnit(LengthMeasurementUnit.Inch, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndSupportLengthConsiderationMaximum")]

		public float EndSupportLengthConsiderationMaximum
		{
			get { return _endSupportLengthConsiderationMaximum; }
			set { Set(ref _endSupportLengthConsiderationMaximum, value); }
		}

		private float _endSupportLengthConsiderationMinimum;

		[ExternalUnit(LengthMeasurementUnit.Inch, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_EndSupportLengthConsiderationMinimum")]

		public float EndSupportLengthConsiderationMinimum
		{
			get { return _endSupportLengthConsiderationMinimum; }
			set { Set(ref _endSupportLengthConsiderationMinimum, value); }
		}

		/// <summary>
		/// Intermediate supports have only minimum and maximum reactions, with no intermediate
		/// value. This matches the two intermediate support length values further down.
		/// </summary>
		private float _intermediateReactionWithOUTWebStiffenersMaximum;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_IntermediateReactionWithOUTWebStiffenersMaximum")]

		public float IntermediateReactionWithOUTWebStiffenersMaximum
		{
			get { return _intermediateReactionWithOUTWebStiffenersMaximum; }
			set { Set(ref _intermediateReactionWithOUTWebStiffenersMaximum, value); }
		}

		private float _intermediateReactionWithOUTWebStiffenersMinimum;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_IntermediateReactionWithOUTWebStiffenersMinimum")]

		public float IntermediateReactionWithOUTWebStiffenersMinimum
		{
			get { return _intermediateReactionWithOUTWebStiffenersMinimum; }
			set { Set(ref _intermediateReactionWithOUTWebStiffenersMinimum, value); }
		}

		private float _intermediateReactionWithWebStiffenersMaximum;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_IntermediateReactionWithWebStiffenersMaximum")]

		public float IntermediateReactionWithWebStiffenersMaximum
		{
			get { return _intermediateReactionWithWebStiffenersMaximum; }
			set { Set(ref _intermediateReactionWithWebStiffenersMaximum, value); }
		}

		private float _intermediateReactionWithWebStiffenersMinimum;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_IntermediateReactionWithWebStiffenersMinimum")]

		public float IntermediateReactionWithWebStiffenersMinimum
		{
			get { return _intermediateReactionWithWebStiffenersMinimum; }
			set { Set(ref _intermediateReactionWithWebStiffenersMinimum, value); }
		}

		/// <summary>
		/// Maximum and minimum intermediate support lengths, in inches. In the editor, each is
		/// followed by its own pair of intermediate-support reactions.
		/// </summary>
		private float _intermediateSupportLengthConsiderationMaximum;

		[ExternalUnit(LengthMeasurementUnit.Inch, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_IntermediateSupportLengthConsiderationMaximum")]

		public float IntermediateSupportLengthConsiderationMaximum
		{
			get { return _intermediateSupportLengthConsiderationMaximum; }
			set { Set(ref _intermediateSupportLengthConsiderationMaximum, value); }
		}

		private float _intermediateSupportLengthConsiderationMinimum;

		[ExternalUnit(LengthMeasurementUnit.Inch, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_IntermediateSupportLengthConsiderationMinimum")]

		public float IntermediateSupportLengthConsiderationMinimum
		{
			get { return _intermediateSupportLengthConsiderationMinimum; }
			set { Set(ref _intermediateSupportLengthConsiderationMinimum, value); }
		}

		private float _linearLoadCapacityOverLongSupports;

		/// <summary>
		/// This capacity is per unit length, so it uses a line-load unit instead of the pound used
		/// for the concentrated capacity above.
		/// </summary>
		[ExternalUnit(LineLoadMeasurementUnit.PoundForcePerFoot, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_LinearLoadCapacityOverLongSupports")]

		public float LinearLoadCapacityOverLongSupports
		{
			get { return _linearLoadCapacityOverLongSupports; }
			set { Set(ref _linearLoadCapacityOverLongSupports, value); }
		}

		/// <summary>
		/// Minimum bearing lengths for end and intermediate supports, in inches. They are listed in
		/// the editor after all the reaction groups.
		/// </summary>
		private float _minimumEndSupportLength;

		[ExternalUnit(LengthMeasurementUnit.Inch, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_MinimumEndSupportLength")]

		public float MinimumEndSupportLength
		{
			get { return _minimumEndSupportLength; }
			set { Set(ref _minimumEndSupportLength, value); }
		}

		private float _minimumIntermediateSupportLength;

		[ExternalUnit(LengthMeasurementUnit.Inch, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_MinimumIntermediateSupportLength")]

		public float MinimumIntermediateSupportLength
		{
			get { return _minimumIntermediateSupportLength; }
			set { Set(ref _minimumIntermediateSupportLength, value); }
		}

		/// <summary>
		/// No LocalizedDisplayName here. GetDisplaySettings sets the display name at run time from
		/// a US or Canada resource key, depending on the design standard.
		/// </summary>
		private float _momentCapacityResistanceM;

		[ExternalUnit(MomentMeasurementUnit.PoundForceFoot, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		public float MomentCapacityResistanceM
		{
			get { return _momentCapacityResistanceM; }
			set { Set(ref _momentCapacityResistanceM, value); }
		}

		/// <summary>
		/// Like the moment capacity, this property has no attribute-based display name. Its name
		/// comes from a US or Canada resource key chosen in GetDisplaySettings.
		/// </summary>
		private float _shearCapacityResistanceV;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		public float ShearCapacityResistanceV
		{
			get { return _shearCapacityResistanceV; }
			set { Set(ref _shearCapacityResistanceV, value); }
		}

		/// <summary>
		/// Carries no ExternalUnit attribute. GetDisplaySettings attaches one at run time, using
		/// Pound for the default standard and Kilogram for Canada.
		/// </summary>
		private float _shearStiffnessCoeffK;

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		public float ShearStiffnessCoeffK
		{
			get { return _shearStiffnessCoeffK; }
			set { Set(ref _shearStiffnessCoeffK, value); }
		}

		/// <summary>
		/// Same arrangement as the shear stiffness coefficient: the display name and the
		/// ExternalUnit attribute are both added in GetDisplaySettings instead of being declared
		/// here.
		/// </summary>
		private float _axialStiffnessOfJoist;
		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		public float AxialStiffnessOfJoist
		{
			get { return _axialStiffnessOfJoist; }
			set { Set(ref _axialStiffnessOfJoist, value); }
		}

		/// <summary>
		/// Stored in pounds per square inch. In the editor it comes third, right after EI.
		/// </summary>
		private float _shearModulusG;

		[ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_ShearModulusG")]

		public float ShearModulusG
		{
			get { return _shearModulusG; }
			set { Set(ref _shearModulusG, value); }
		}

		#endregion Standard Display Settings


		#region Custom Display Settings

		/// <summary>
		/// Start of the custom settings: a flag with a localized name. In the editor it comes just
		/// after AllowHoles.
		/// </summary>
		private bool _allowWetUse;

		[LocalizedDisplayName("IShapeEWPProperties_AllowWetUse")]

		public bool AllowWetUse
		{
			get { return _allowWetUse; }
			set { Set(ref _allowWetUse, value); }
		}

		/// <summary>
		/// Has no display attribute and is not configured in GetDisplaySettings. It still takes
		/// part in equality, so two instances that differ only in this string are not equal.
		/// </summary>
		private string _evaluationNumber;

		public string EvaluationNumber
		{
			get { return _evaluationNumber; }
			set { Set(ref _evaluationNumber, value); }
		}

		/// <summary>
		/// Checked with the range overload Validate(0, 10) in GetDisplaySettings rather than the
		/// non-negative float validator.
		/// </summary>
		private int _maxPlies;

		[LocalizedDisplayName("IShapeEWPProperties_MaxPlies")]

		public int MaxPlies
		{
			get { return _maxPlies; }
			set { Set(ref _maxPlies, value); }
		}

		/// <summary>
		/// Stored in pounds and validated as non-negative. It is the last property in the editor's
		/// sort order.
		/// </summary>
		private float _maxSideLoad;

		[ExternalUnit(MassMeasurementUnit.Pound, DisplayNameHint.StandardSymbol)]

		[System.ComponentModel.TypeConverter(typeof(UnitToDisplayTypeConverter))]
		[LocalizedDisplayName("IShapeEWPProperties_MaxSideLoad")]

		public float MaxSideLoad
		{
			get { return _maxSideLoad; }
			set { Set(ref _maxSideLoad, value); }
		}

		#endregion Custom Display Settings


		#region Equality

		/// <summary>
		/// Static, so every instance shares one builder. It lists all thirty backing fields,
		/// including the string and int ones. A newly added field must be listed here as well;
		/// otherwise instances that differ only in that field would compare equal.
		/// </summary>
		private static readonly Foundation.Utilities.EqualityBuilder<IShapeEWPProperties> _equalityBuilder =
			new Foundation.Utilities.EqualityBuilder<IShapeEWPProperties>()

			.With(c => c._allowHoles)
			.With(c => c._bendingStiffnessEI)
			.With(c => c._concentratedLoadCapacityOverLongSupports)
			.With(c => c._endReactionWithOUTWebStiffenersIntermediateValue)
			.With(c => c._endReactionWithOUTWebStiffenersMaximum)
			.With(c => c._endReactionWithOUTWebStiffenersMinimum)
			.With(c => c._endReactionWithWebStiffenersIntermediateValue)
			.With(c => c._endReactionWithWebStiffenersMaximum)
			.With(c => c._endReactionWithWebStiffenersMinimum)
			.With(c => c._endSupportLengthConsiderationIntermediateValue)
			.With(c => c._endSupportLengthConsiderationMaximum)
			.With(c => c._endSupportLengthConsiderationMinimum)
			.With(c => c._intermediateReactionWithOUTWebStiffenersMaximum)
			.With(c => c._intermediateReactionWithOUTWebStiffenersMinimum)
			.With(c => c._intermediateReactionWithWebStiffenersMaximum)
			.With(c => c._intermediateReactionWithWebStiffenersMinimum)
			.With(c => c._intermediateSupportLengthConsiderationMaximum)
			.With(c => c._intermediateSupportLengthConsiderationMinimum)
			.With(c => c._linearLoadCapacityOverLongSupports)
			.With(c => c._minimumEndSupportLength)
			.With(c => c._minimumIntermediateSupportLength)
			.With(c => c._momentCapacityResistanceM)
			.With(c => c._shearCapacityResistanceV)
			.With(c => c._shearStiffnessCoeffK)
			.With(c => c._axialStiffnessOfJoist)
			.With(c => c._shearModulusG)
			.With(c => c._allowWetUse)
			.With(c => c._evaluationNumber)
			.With(c => c._maxPlies)
			.With(c => c._maxSideLoad)
			;

		/// <summary>
		/// Ignored by both JSON and XML serialization so the shared builder is never written out.
		/// The override only hands the static builder to the base class, which uses it for
		/// equality.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		protected override Foundation.Utilities.EqualityBuilder<IShapeEWPProperties> EqualityBuilder
		{
			get { return _equalityBuilder; }
		}

		#endregion Equality


		#region Designable

		/// <summary>
		/// Computed rather than stored, so it is excluded from serialization. It always returns the
		/// default value of the precedence enum.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public Infrastructure.UI.DisplaySettings.DisplaySettingsPrecedence DisplaySettingsPrecedence
		{
			get { return default(Infrastructure.UI.DisplaySettings.DisplaySettingsPrecedence); }
		}

		/// <summary>
		/// Starts from the flags the base class reports and adds I_Joist on top, so base flags are
		/// never removed. For example, moment 2000, EI 150, shear V 1200 and K 5 set the flag. If
		/// EI is still 0, the flag is not set.
		/// </summary>
		protected override DesignableTypes GetDesignableTypes()
		{
			DesignableTypes value = base.GetDesignableTypes();

			// Only inequality with zero is tested. A negative value therefore also satisfies this
			// condition, and so does NaN, because NaN compares unequal to 0f.
			if(	this._momentCapacityResistanceM != default(float) &&
				this._bendingStiffnessEI != default(float) &&
				this._shearCapacityResistanceV != default(float) &&
				this._shearStiffnessCoeffK != default(float))
			{
				// Bitwise OR keeps whatever flags the base already set.
				value |= DesignableTypes.I_Joist;
			}
			return value;

		}

		/// <summary>
		/// Convenience overload for callers without context. It passes no material and a freshly
		/// constructed DesignStandard, so the US wording is used unless that value compares equal
		/// to DesignStandard.Canada.
		/// </summary>
		public IDisplaySettings GetDisplaySettings()
		{
			return GetDisplaySettings(null, new DesignStandard());
		}

		/// <summary>
		/// Builds a fresh settings object on every call, so callers get no shared state between
		/// calls. The settings are constructed with false. Each property is then configured in a
		/// fluent chain of validation, description, display name and sort order.
		/// </summary>
		public IDisplaySettings GetDisplaySettings(IMaterial material, DesignStandard designStandard)
		{
			var displaySettings = new MaterialDependentDisplaySettings<IShapeEWPProperties>(false);

			// US defaults. This unit is only used near the end, as the ExternalUnit attached to
			// the shear stiffness coefficient and the axial stiffness.
			MassMeasurementUnit massMeasurementUnit = MassMeasurementUnit.Pound;
			string capacityResistanceDisplayNameKey = "IShapeEWPProperties_MomentCapacityResistanceM_US";
			string shearCapacityResistancePlyDisplayNameKey = "IShapeEWPProperties_ShearCapacityResistanceV_US";
			// Canada swaps both resource keys for the moment and shear capacity names and switches
			// the attached stiffness unit to Kilogram. Every other property keeps its
			// attribute-based name and unit.
			if (designStandard == DesignStandard.Canada)
			{
				shearCapacityResistancePlyDisplayNameKey = "IShapeEWPProperties_ShearCapacityResistanceV_CA";
				capacityResistanceDisplayNameKey = "IShapeEWPProperties_MomentCapacityResistanceM_CA";
				massMeasurementUnit = MassMeasurementUnit.Kilogram;
			}

			// Post-increment gives each configured property the next number in call order. Moment
			// gets 0, EI 1, shear modulus 2 and shear V 3; the three maximum intermediate-support
			// values get 18 to 20, and MaxSideLoad gets 28. That makes 29 ordered properties,
			// because EvaluationNumber is never configured. Moving a block changes the editor
			// order.
			int sort = 0000;


			// One shared delegate validates every non-negative float property. Zero passes and
			// only values below zero are rejected, so -5 on EI throws while 0 is accepted.
			EventHandler<PropertyValidationEventArgs<float>> positiveValidator = delegate(object sender, PropertyValidationEventArgs<float> args)
			{
				if (args.Value < 0f)
				{
					// Prefers the localized display name attribute when the property has one.
					// Otherwise it falls back to the descriptor's own display name, so the message
					// names the property the user sees.
					var displayNameAttribute = args.Context.PropertyDescriptor.Attributes.OfType<LocalizedDisplayNameAttribute>().FirstOrDefault();
					var VALUE_CANNOT_BE_NEGATIVE = displayNameAttribute == null
						? args.Context.PropertyDescriptor.DisplayName : displayNameAttribute.DisplayName;

					// The failure is reported by throwing, with the property name formatted into
					// the localized message.
					throw new ArithmeticException(string.Format(EngineeringProperties.NorthAmerica.Properties.Resources.Validation_ValueMustBePositive, VALUE_CANNOT_BE_NEGATIVE));
				}
			};


			// Load resistance M
			displaySettings.Get(p => p.MomentCapacityResistanceM)
				.Validate(positiveValidator)
				.SetDisplayName(EngineeringProperties.NorthAmerica.Properties.Resources.ResourceManager.GetString(capacityResistanceDisplayNameKey))
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// EI
			displaySettings.Get(p => p.BendingStiffnessEI)
				.Validate(positiveValidator)
				.SetDescription(Properties.Resources.IShapeEWPProperties_BendingStiffnessEI_Description)
				.SetSortOrder(sort++);

			//shear modulus
			displaySettings.Get(p => p.ShearModulusG)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Allowable shear Resisitance V
			displaySettings.Get(p => p.ShearCapacityResistanceV)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetDisplayName(EngineeringProperties.NorthAmerica.Properties.Resources.ResourceManager.GetString(shearCapacityResistancePlyDisplayNameKey))
				.SetSortOrder(sort++);


			// R'w_p
			displaySettings.Get(p => p.ConcentratedLoadCapacityOverLongSupports )
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// R'x_p
			displaySettings.Get(p => p.LinearLoadCapacityOverLongSupports)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// EndSupportLenMinimum
			displaySettings.Get(p => p.EndSupportLengthConsiderationMinimum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Reaction R Minimum Without Web Stiffeners
			displaySettings.Get(p => p.EndReactionWithOUTWebStiffenersMinimum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Reaction R Minimum With Web Stiffeners
			displaySettings.Get(p => p.EndReactionWithWebStiffenersMinimum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// End Support Length Consideration Intermediate Value
			displaySettings.Get(p => p.EndSupportLengthConsiderationIntermediateValue)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// End Reaction without web stiffener inermediate value
			displaySettings.Get(p => p.EndReactionWithOUTWebStiffenersIntermediateValue)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// End Reaction with web stiffener intermediate value
			displaySettings.Get(p => p.EndReactionWithWebStiffenersIntermediateValue)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// EndSupportLenMaximum
			displaySettings.Get(p => p.EndSupportLengthConsiderationMaximum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Reaction R Maximum Without Web Stiffeners
			displaySettings.Get(p => p.EndReactionWithOUTWebStiffenersMaximum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Reaction R Maximum With Web Stiffeners
			displaySettings.Get(p => p.EndReactionWithWebStiffenersMaximum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// IntermediateSupportLenMinimum
			displaySettings.Get(p => p.IntermediateSupportLengthConsiderationMinimum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Reaction R Minimum Without Web Stiffeners
			displaySettings.Get(p => p.IntermediateReactionWithOUTWebStiffenersMinimum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Reaction R Minimum With Web Stiffeners
			displaySettings.Get(p => p.IntermediateReactionWithWebStiffenersMinimum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// IntermediateSupportLenMaximum
			displaySettings.Get(p => p.IntermediateSupportLengthConsiderationMaximum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Reaction R Maximum Without Web Stiffeners
			displaySettings.Get(p => p.IntermediateReactionWithOUTWebStiffenersMaximum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Reaction R Maximum With Web Stiffeners
			displaySettings.Get(p => p.IntermediateReactionWithWebStiffenersMaximum)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Minimum End Support Length
			displaySettings.Get(p => p.MinimumEndSupportLength)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Minimum Intermediate Support Length
			displaySettings.Get(p => p.MinimumIntermediateSupportLength)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Allow Holes
			displaySettings.Get(p => p.AllowHoles)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Allow Wet Use
			displaySettings.Get(p => p.AllowWetUse)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Ks allowable shear stiffness coeff
			displaySettings.Get(p => p.ShearStiffnessCoeffK)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++)
				.SetDisplayName(LormeNix.EngineeringProperties.NorthAmerica.Properties.Resources.ResourceManager.GetString("IShapeEWPProperties_ShearStiffnessCoeffK"))
				.SetAttribute(new ExternalUnitAttribute(massMeasurementUnit, DisplayNameHint.StandardSymbol)); ;

			// Axial stiffness of joist
			displaySettings.Get(p => p.AxialStiffnessOfJoist)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++)
				.SetDisplayName(LormeNix.EngineeringProperties.NorthAmerica.Properties.Resources.ResourceManager.GetString("IShapeEWPProperties_AxialStiffnessOfJoist"))
				.SetAttribute(new ExternalUnitAttribute(massMeasurementUnit, DisplayNameHint.StandardSymbol));


			// Max plies
			displaySettings.Get(p => p.MaxPlies)
				.Validate(0, 10)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// Max side load
			displaySettings.Get(p => p.MaxSideLoad)
				.Validate(positiveValidator)
				.SetDescription(string.Empty)
				.SetSortOrder(sort++);

			// The returned object carries every rule configured above. Booleans have no validator,
			// MaxPlies has the 0 to 10 range, and the two stiffness properties carry the unit
			// chosen for the design standard.
			return displaySettings;
		}

		#endregion Designable
	}
}
