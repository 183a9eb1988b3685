/*
 * Holds one set of auto-schedule options in ten private fields, each exposed through a property
 * whose setter calls the inherited Set with the property's name. Instances start blank, from ten
 * positional values, or as a copy of another instance. Clone passes the current fields back
 * through the positional constructor. Equals and GetHashCode both cover all ten values, so two
 * separately built objects with the same settings are equal and hash alike.
 */
using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Administration.BusinessEntities.Scheduling
{
    /// <summary>
    /// Object used to pass the auto schedule data.
    /// </summary>
    [Serializable]
    public sealed class AutoScheduleSettings : ObservableObject, ICloneable
    {
		private Guid?							_chainedFacilityCalendarId;
		private bool							_closeGapWithChainedCalendar;
		private short							_cutOff;
		private short							_offset;
		private AutoScheduleStartingPoint		_startingPoint;
		private bool							_isEnabled;
		private bool							_useDeliveryRules;
		private bool							_areConditionsEnabled;
		private string							_conditions;
		private short							_conditionsLimit;

        /// <summary>
        /// Leaves every field at its default: flags false, numbers zero, ChainedFacilityCalendarId
        /// and Conditions null, and StartingPoint at the enum's zero value.
        /// </summary>
        public AutoScheduleSettings() { }
        /// <summary>
        /// Parameters are positional, and offset comes before cutoff with both typed short, so a
        /// caller that swaps them still compiles but stores each value in the other field.
        /// </summary>
        public AutoScheduleSettings(bool isEnabled, AutoScheduleStartingPoint startingPoint, short offset, short cutoff, bool useDeliveryRules, Guid? chainedFacilityCalendarId, bool closeGapWithChainedCalendar, bool areConditionsEnabled, string conditions, short conditionsLimit)
        {
            _isEnabled = isEnabled;
			_chainedFacilityCalendarId = chainedFacilityCalendarId;
			_closeGapWithChainedCalendar = closeGapWithChainedCalendar;
			_cutOff = cutoff;
			_offset = offset;
			_startingPoint = startingPoint;
			_useDeliveryRules = useDeliveryRules;
			_areConditionsEnabled = areConditionsEnabled;
			_conditions = conditions;
			_conditionsLimit = conditionsLimit;
        }
        /// <summary>
        /// Reads the source through its properties, so a null source throws NullReferenceException;
        /// the Conditions string is shared, which is harmless because strings are immutable.
        /// </summary>
        public AutoScheduleSettings(AutoScheduleSettings source)
        {
            _isEnabled = source.IsEnabled;
			_startingPoint = source.StartingPoint;
			_offset = source.Offset;
			_cutOff = source.CutOff;
			_useDeliveryRules = source.UseDeliveryRules;
			_chainedFacilityCalendarId = source.ChainedFacilityCalendarId;
			_closeGapWithChainedCalendar = source.CloseGapWithChainedCalendar;
			_areConditionsEnabled = source.AreConditionsEnabled;
			_conditions = source.Conditions;
			_conditionsLimit = source.ConditionsLimit;
        }

		/// <summary>
		/// Every property setter follows this pattern, passing its field by ref along with nameof
		/// so the reported name always matches the property.
		/// </summary>
		public bool CloseGapWithChainedCalendar { get => _closeGapWithChainedCalendar; set => Set(ref _closeGapWithChainedCalendar, value, nameof(CloseGapWithChainedCalendar)); }

        public short CutOff { get => _cutOff; set => Set(ref _cutOff, value, nameof(CutOff)); }

        public Guid? ChainedFacilityCalendarId { get => _chainedFacilityCalendarId; set => Set(ref _chainedFacilityCalendarId, value, nameof(ChainedFacilityCalendarId)); }

		public short Offset { get => _offset; set => Set(ref _offset, value, nameof(Offset)); }

		public AutoScheduleStartingPoint StartingPoint { get => _startingPoint; set => Set(ref _startingPoint, value, nameof(StartingPoint)); }

		public bool IsEnabled { get => _isEnabled; set => Set(ref _isEnabled, value, nameof(IsEnabled)); }
		public bool UseDeliveryRules { get => _useDeliveryRules; set => Set(ref _useDeliveryRules, value, nameof(UseDeliveryRules)); }

		public bool AreConditionsEnabled { get => _areConditionsEnabled; set => Set(ref _areConditionsEnabled, value, nameof(AreConditionsEnabled)); }

		public string Conditions { get => _conditions; set => Set(ref _conditions, value, nameof(Conditions)); }

		public short ConditionsLimit { get => _conditionsLimit; set => Set(ref _conditionsLimit, value, nameof(ConditionsLimit)); }

        /// <summary>
        /// Creates a new Settings object with a copy of the data from this object.
        /// </summary>
        public object Clone()
        {
            // Argument order must follow the constructor's parameter list exactly, because
            // neighbouring parameters share a type (offset and cutoff, and the bool flags) and a
            // mismatch would not be caught when compiling.
            return new AutoScheduleSettings(_isEnabled, _startingPoint, _offset, _cutOff, _useDeliveryRules, _chainedFacilityCalendarId, _closeGapWithChainedCalendar, _areConditionsEnabled, _conditions, _conditionsLimit);
        }
        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        public override bool Equals(object obj)
        {
            var result = false;
            // A null or other-typed argument leaves result false, and because the class is sealed
            // no subclass instance reaches the comparison.
            if (obj is AutoScheduleSettings autoSchedule)
            {
                // Nullable Guid comparison treats two nulls as equal, and string == compares
                // contents ordinally, so two null or identical Conditions values match.
                result = (autoSchedule.ChainedFacilityCalendarId == ChainedFacilityCalendarId) &&
                    (autoSchedule.CloseGapWithChainedCalendar == CloseGapWithChainedCalendar) &&
                    (autoSchedule.CutOff == CutOff) &&
                    (autoSchedule.IsEnabled == IsEnabled) &&
                    (autoSchedule.Offset == Offset) &&
                    (autoSchedule.StartingPoint == StartingPoint) &&
                    (autoSchedule.UseDeliveryRules == UseDeliveryRules) &&
                    (autoSchedule.AreConditionsEnabled == AreConditionsEnabled) &&
                    (autoSchedule.ConditionsLimit == ConditionsLimit) &&
                    (autoSchedule.Conditions == Conditions);
            }
            return result;
        }

        /// <summary>The hash function.</summary>
        public override int GetHashCode()
        {
            // The hash is derived from the same fields that take part in equality.
            unchecked
            {
                // Each step multiplies by 31 and adds the next hash, and overflow wraps silently
                // under unchecked. For example, a null ChainedFacilityCalendarId adds 0, giving
                // 527, and a true CloseGapWithChainedCalendar then gives 527 * 31 + 1 = 16338.
                // Because every property is settable, the hash changes whenever a setting does.
                var hash = 17;
                hash = hash * 31 + ChainedFacilityCalendarId.GetHashCode();
                hash = hash * 31 + CloseGapWithChainedCalendar.GetHashCode();
                hash = hash * 31 + CutOff.GetHashCode();
                hash = hash * 31 + IsEnabled.GetHashCode();
                hash = hash * 31 + Offset.GetHashCode();
                hash = hash * 31 + StartingPoint.GetHashCode();
                hash = hash * 31 + UseDeliveryRules.GetHashCode();
                hash = hash * 31 + AreConditionsEnabled.GetHashCode();
                hash = hash * 31 + ConditionsLimit.GetHashCode();
                // Conditions is the only reference-typed value, so it alone needs an explicit null
                // check here.
                hash = hash * 31 + (Conditions == null ? 0 : Conditions.GetHashCode());
                return hash;
            }
        }
    }
}
