/*
 * Configuration entity describing how numbers are generated: numeric and alphabetic lengths,
 * starting values, threshold, cycling rules, uniqueness level and scheme, plus the parent
 * configuration block and a list of selected reference items. Setters use the base Set helpers,
 * and SequenceLength and AlphaLength also announce MaxNumber, which is computed from them on each
 * read. The full constructor restores a stored row without notifications. Code inside the assembly
 * gets the mutable reference-item collection, while outside callers see only read-only views.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    [Serializable]
    public class NumberingSystem : CacheableEntity, IConfigurationBlockItem, INumberingSystemCollection
    {
        public NumberingSystem()
        {
        }

        private decimal _threshold;
        private byte _sequenceLength;
        /// <summary>
        /// Nullable: null means no alphabetic prefix in MaxNumber; the parameterless constructor
        /// leaves it null, but the full constructor always supplies a value.
        /// </summary>
        private byte? _alphaLength;
        private decimal _startFromNumeric;
        private string _startFromAlpha;
        private bool _isCalendarYear;
        private string _iDCharacterValue;
        private NumberingMethod _numberingMethod;
        private NumberingSystemUniquenessLevel _uniquenessLevel;
        private NumberingScheme _schemeType;
        private CyclingFrequency _cyclingFrequency;
        private CyclingFrequencyOwner _cyclingFrequencyOwner;
        private CategoryType _categoryType;
        private NumberingSystemSequenceType _numberingSystemSequenceType;

        private Guid _blockId;
        /// <summary>
        /// Linked by the Associate attribute to _blockId; ConfigurationBlock's setter does not copy
        /// the block's id into _blockId, so the two are set separately.
        /// </summary>
        [Associate("_blockId", true)]
        private IConfigurationBlock _block;

        private bool _suppressLeftSequencePadding;

        /// <summary>
        /// Created empty for every instance, including through the full constructor, which never
        /// fills it.
        /// </summary>
        private EntityCollection<SelectedReferenceItem> _selectedReferenceItems = new EntityCollection<SelectedReferenceItem>();

        /// <summary>
        /// Fields are assigned directly, so no change notifications fire; IdCharacterValue is not
        /// among the parameters and stays null, and isNumericSequence lands in
        /// _numberingSystemSequenceType.
        /// </summary>
        public NumberingSystem(Guid numberingSystemsId, decimal threshold, byte sequenceLength, byte alphaLength,
            decimal startFromNumeric, string startFromAlpha, bool isCalendarYear,
            NumberingScheme schemeType, CyclingFrequencyOwner cyclingFrequencyOwner, CyclingFrequency cyclingFrequency,
            CategoryType categoryType, Guid blockId, NumberingMethod numberingMethod, NumberingSystemUniquenessLevel uniquenessLevel, NumberingSystemSequenceType isNumericSequence, SqlBinary timeStamp, bool suppressLeftSequencePadding)
            : base(numberingSystemsId)
        {
            TimeStamp = timeStamp;
            _threshold = threshold;
            _sequenceLength = sequenceLength;
            _alphaLength = alphaLength;
            _startFromNumeric = startFromNumeric;
            _startFromAlpha = startFromAlpha;
            _isCalendarYear = isCalendarYear;
            _schemeType = schemeType;
            _cyclingFrequencyOwner = cyclingFrequencyOwner;
            _cyclingFrequency = cyclingFrequency;
            _categoryType = categoryType;
            _blockId = blockId;
            _numberingMethod = numberingMethod;
            _uniquenessLevel = uniquenessLevel;
            _numberingSystemSequenceType = isNumericSequence;
            _suppressLeftSequencePadding = suppressLeftSequencePadding;
        }

        public NumberingMethod NumberingMethod
        {
            get { return _numberingMethod; }
            set { Set(ref _numberingMethod, value, "NumberingMethod"); }
        }

        public NumberingSystemUniquenessLevel UniquenessLevel
        {
            get { return _uniquenessLevel; }
            set { Set(ref _uniquenessLevel, value, "UniquenessLevel"); }
        }

        public NumberingSystemSequenceType NumeringSystemSequenceType
        {
            get { return _numberingSystemSequenceType; }
            set { Set(ref _numberingSystemSequenceType, value, "NumeringSystemSequenceType"); }
        }

        public NumberingScheme SchemeType
        {
            get { return _schemeType; }
            set { Set(ref _schemeType, value, "SchemeType"); }
        }

        public decimal Threshold
        {
            get { return _threshold; }
            set { Set(ref _threshold, value, "Threshold"); }
        }

        public byte SequenceLength
        {
            get { return _sequenceLength; }
            set
            {
                if (Set(ref _sequenceLength, value, "SequenceLength"))
                {
                    // MaxNumber has no setter of its own, so listeners learn of its new value only
                    // through this notification; AlphaLength does the same.
                    OnPropertyChanged(() => MaxNumber);
                }
            }
        }

        public byte? AlphaLength
        {
            get { return _alphaLength; }
            set
            {
                if (Set(ref _alphaLength, value, "AlphaLength"))
                {
                    OnPropertyChanged(() => MaxNumber);
                }
            }
        }

        public decimal StartFromNumeric
        {
            get { return _startFromNumeric; }
            set { Set(ref _startFromNumeric, value, "StartFromNumeric"); }
        }

        public string StartFromAlpha
        {
            get { return _startFromAlpha; }
            set { Set(ref _startFromAlpha, value, "StartFromAlpha"); }
        }

        public string MaxNumber
        {
            get
            {
                // The letters part is AlphaLength copies of 'Z' and the digits part is
                // 10^SequenceLength - 1. Example: AlphaLength 2 and SequenceLength 4 give "ZZ" +
                // 9999 = "ZZ9999"; a null AlphaLength with SequenceLength 3 gives "999"; null and
                // 0 give an empty string.
                return (AlphaLength.HasValue ? String.Empty.PadRight(AlphaLength.Value, 'Z') : String.Empty)
                    + (SequenceLength > 0 ? (Math.Pow(10, SequenceLength) - 1).ToString() : string.Empty);
            }
        }

        public bool IsCalendarYear
        {
            get { return _isCalendarYear; }
            set { Set(ref _isCalendarYear, value, "IsCalendarYear"); }
        }

        public string IdCharacterValue
        {
            get { return _iDCharacterValue; }
            set { SetString(ref _iDCharacterValue, value, true, "IdCharacterValue"); }
        }

        public CyclingFrequency CyclingFrequency
        {
            get { return _cyclingFrequency; }
            set { Set(ref _cyclingFrequency, value, "CyclingFrequency"); }
        }

        public CyclingFrequencyOwner CyclingFrequencyOwner
        {
            get { return _cyclingFrequencyOwner; }
            set { Set(ref _cyclingFrequencyOwner, value, "CyclingFrequencyOwner"); }
        }

        public CategoryType CategoryType
        {
            get { return _categoryType; }
            set { Set(ref _categoryType, value, "CategoryType"); }
        }

        public Guid ConfigurationBlockId
        {
            get { return _blockId; }
            // Uses the expression-based Set overload instead of a string property name.
            set { Set(ref _blockId, value, () => ConfigurationBlockId); }
        }

        [Parent]
        public IConfigurationBlock ConfigurationBlock
        {
            get { return _block; }
            // Internal setter: only code in this assembly can attach the parent block.
            internal set { Set(ref _block, value, "ConfigurationBlock"); }
        }

        public ReadOnlyObservableCollection<SelectedReferenceItem> SelectedReferenceItems
        {
            // Each read wraps the live collection in a new read-only view, so later additions show
            // through it, but callers cannot add or remove items.
            get { return new ReadOnlyObservableCollection<SelectedReferenceItem>(_selectedReferenceItems); }
        }

        public bool SuppressLeftSequencePadding 
        {
            get { return _suppressLeftSequencePadding; }
            set { Set(ref _suppressLeftSequencePadding, value, "SuppressLeftSequencePadding"); }
        }

        /// <summary>
        /// Returns the mutable collection itself, for assembly-internal code that edits the
        /// selection.
        /// </summary>
        internal EntityCollection<SelectedReferenceItem> GetSelectedReferenceItems()
        {
            return _selectedReferenceItems;
        }

        /// <summary>
        /// Explicit interface form hands out the same collection typed as IEnumerable, reachable
        /// only through an INumberingSystemCollection reference.
        /// </summary>
        IEnumerable<SelectedReferenceItem> INumberingSystemCollection.GetSelectedReferenceItems()
        {
            return _selectedReferenceItems;
        }
    }
}
