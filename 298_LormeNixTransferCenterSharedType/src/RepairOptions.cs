using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Describes available repair options for a repair.
    /// </summary>
    [DataContract]
    [Serializable]
    [KnownType(typeof(CustomRepair))]
    [KnownType(typeof(DamageInMemberRepair))]
    [KnownType(typeof(DamagedPlateRepair))]
    [KnownType(typeof(StubRepair))]
    public sealed class RepairOptions : Observable, IEquatable<RepairOptions>
    {
        #region Class Variables

        /// <summary>
        /// These are three-state flags where null means the question has not been answered; this is
        /// kept separate from false through copy and equality.
        /// </summary>
        private bool? _hasBeenSet;
        private bool? _areBothSidesAccessible;
        private bool? _isDeckingApplied;
        private bool? _isCeilingApplied;
        private bool? _areMechanicalsPlumbingInPlace;
        private bool? _isAdditionalBearingAvailable;
        private bool? _canChaseBeCovered;
        private bool? _isScabTrussAnOption;
        private bool? _isFieldPressAvailable;
        private string _originalSealNumber;
        private RepairType _repairType;
        private IRepair _repair;
        /// <summary>
        /// Created in Init and never replaced; the setter refills this collection instead, so its
        /// reference stays stable for any observers.
        /// </summary>
        private ObservableCollection<string> _availableMaterialIds;

        #endregion

        #region Properties

        /// <summary>
        /// Indicates if the repair has been set.
        /// </summary>
        [DataMember]
        public bool? HasBeenSet
        {
            get => _hasBeenSet;
            set => Set(ref _hasBeenSet, value);
        }

        /// <summary>
        /// Are both sides of the truss accesible.
        /// </summary>
        [DataMember]
        public bool? AreBothSidesAccessible
        {
            get => _areBothSidesAccessible;
            set => Set(ref _areBothSidesAccessible, value);
        }

        /// <summary>
        /// Is decking applied to the truss.
        /// </summary>
        [DataMember]
        public bool? IsDeckingApplied
        {
            get => _isDeckingApplied;
            set => Set(ref _isDeckingApplied, value);
        }

        /// <summary>
        /// Is ceiling applied to the truss.
        /// </summary>
        [DataMember]
        public bool? IsCeilingApplied
        {
            get => _isCeilingApplied;
            set => Set(ref _isCeilingApplied, value);
        }

        /// <summary>
        /// Are mechanicals plumbing installed.
        /// </summary>
        [DataMember]
        public bool? AreMechanicalsPlumbingInPlace
        {
            get => _areMechanicalsPlumbingInPlace;
            set => Set(ref _areMechanicalsPlumbingInPlace, value);
        }

        /// <summary>
        /// Is an additional bearing available.
        /// </summary>
        [DataMember]
        public bool? IsAdditionalBearingAvailable
        {
            get => _isAdditionalBearingAvailable;
            set => Set(ref _isAdditionalBearingAvailable, value);
        }

        /// <summary>
        /// Can chase be covered.
        /// </summary>
        [DataMember]
        public bool? CanChaseBeCovered
        {
            get => _canChaseBeCovered;
            set => Set(ref _canChaseBeCovered, value);
        }

        /// <summary>
        /// Is a scab truss an option.
        /// </summary>
        [DataMember]
        public bool? IsScabTrussAnOption
        {
            get => _isScabTrussAnOption;
            set => Set(ref _isScabTrussAnOption, value);
        }

        /// <summary>
        /// Is field press available.
        /// </summary>
        [DataMember]
        public bool? IsFieldPressAvailable
        {
            get => _isFieldPressAvailable;
            set => Set(ref _isFieldPressAvailable, value);
        }

        /// <summary>
        /// Gets or sets the original seal number.
        /// </summary>
        /// <value>A zero length string is used if the value is null.</value>
        [DataMember]
        public string OriginalSealNumber
        {
            get => _originalSealNumber;
            set => Set(ref _originalSealNumber, value ?? string.Empty);
        }

        /// <summary>
        /// Gets the type of the repair.
        /// </summary>
        [DataMember(Order = 0)]
        public RepairType RepairType
        {
            get => _repairType;
            set
            {
                // A new Repair is made only when the type actually changes or none exists yet;
                // setting the same type again keeps the current repair details.
                if (Set(ref _repairType, value) || _repair == null)
                {
                    switch (_repairType)
                    {
                        // These four types share CustomRepair, so switching between them also
                        // discards the existing details.
                        case RepairType.Other:
                        case RepairType.LoadingChange:
                        case RepairType.HoleNotchInMember:
                        case RepairType.TrussModifications:
                            Repair = new CustomRepair();
                            break;
                        case RepairType.DamageInMember:
                            Repair = new DamageInMemberRepair();
                            break;
                        case RepairType.DamagedPlateAtJoint:
                            Repair = new DamagedPlateRepair();
                            break;
                        case RepairType.Stub:
                            Repair = new StubRepair();
                            break;
                        // An enum value with no case throws here, so any new RepairType member
                        // needs a case added.
                        default:
                            throw new ArgumentException(string.Format("Unsupported value '{0}' for enum '{1}'.",
                                _repairType, typeof(RepairType).Name));
                    }
                }
            }
        }

        /// <summary>
        /// The repair details.
        /// </summary>
        [DataMember(Order = 1)]
        public IRepair Repair
        {
            get => _repair;
            // Null becomes a CustomRepair, so Repair is never null.
            private set => SetObject(ref _repair, value ?? new CustomRepair());
        }

        /// <summary>
        /// IDs of materials available for the repair.
        /// </summary>
        [DataMember]
        public ObservableCollection<string> AvailableMaterialIds
        {
            get => _availableMaterialIds;
            set
            {
                // Clears and refills the existing collection in place; null leaves it empty. The
                // collection must already exist, which Init guarantees.
                _availableMaterialIds.Clear();
                if (value != null)
                {
                    foreach (var id in value)
                    {
                        _availableMaterialIds.Add(id);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Copies the members of <paramref name="copy"/> to this instance.
        /// </summary>
        /// <param name="copy">The object to copy.</param>
        public void CopyFrom(RepairOptions copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException(nameof(copy));
            }
            
            HasBeenSet = copy.HasBeenSet;
            AreBothSidesAccessible = copy.AreBothSidesAccessible;
            IsDeckingApplied = copy.IsDeckingApplied;
            IsCeilingApplied = copy.IsCeilingApplied;
            AreMechanicalsPlumbingInPlace = copy.AreMechanicalsPlumbingInPlace;
            IsAdditionalBearingAvailable = copy.IsAdditionalBearingAvailable;
            CanChaseBeCovered = copy.CanChaseBeCovered;
            IsScabTrussAnOption = copy.IsScabTrussAnOption;
            IsFieldPressAvailable = copy.IsFieldPressAvailable;
            OriginalSealNumber = copy.OriginalSealNumber;
            // Copies the IDs into this object's own collection, so the two lists are not shared.
            AvailableMaterialIds = copy.AvailableMaterialIds;
            // RepairType must be set before the repair details are copied, because changing the
            // type swaps in a fresh Repair of the matching class.
            RepairType = copy.RepairType;
            // Copies into the Repair made for the new type; when the type is unchanged, the
            // existing Repair is filled in instead.
            _repair.CopyFrom(copy._repair);
        }

        /// <summary>
        /// Indicates if <paramref name="other"/> is equal to this instance.
        /// </summary>
        /// <param name="other">Object to compare to this instance.</param>
        /// <returns>
        /// True if members of <paramref name="other"/> are the same as the members of this instance;
        /// false otherwise.
        /// </returns>
        public bool Equals(RepairOptions other)
        {
            if (other != null)
            {
                return HasBeenSet == other.HasBeenSet &&
                    AreBothSidesAccessible == other.AreBothSidesAccessible &&
                    IsDeckingApplied == other.IsDeckingApplied &&
                    IsCeilingApplied == other.IsCeilingApplied &&
                    AreMechanicalsPlumbingInPlace == other.AreMechanicalsPlumbingInPlace &&
                    IsAdditionalBearingAvailable == other.IsAdditionalBearingAvailable &&
                    CanChaseBeCovered == other.CanChaseBeCovered &&
                    IsScabTrussAnOption == other.IsScabTrussAnOption &&
                    IsFieldPressAvailable == other.IsFieldPressAvailable &&
                    OriginalSealNumber == other.OriginalSealNumber &&
                    AvailableMaterialIds.SequenceEqual(other.AvailableMaterialIds) &&
                    RepairType == other.RepairType &&
                    Repair.Equals(other.Repair);
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as RepairOptions);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            int hash = _hasBeenSet.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _areBothSidesAccessible);
            SharedUtilities.BuildHashCodePart(ref hash, _isDeckingApplied);
            SharedUtilities.BuildHashCodePart(ref hash, _isCeilingApplied);
            SharedUtilities.BuildHashCodePart(ref hash, _areMechanicalsPlumbingInPlace);
            SharedUtilities.BuildHashCodePart(ref hash, _isAdditionalBearingAvailable);
            SharedUtilities.BuildHashCodePart(ref hash, _canChaseBeCovered);
            SharedUtilities.BuildHashCodePart(ref hash, _isScabTrussAnOption);
            SharedUtilities.BuildHashCodePart(ref hash, _isFieldPressAvailable);
            SharedUtilities.BuildHashCodePart(ref hash, _originalSealNumber);
            SharedUtilities.BuildHashCodePart(ref hash, _repairType);
            SharedUtilities.BuildHashCodePart(ref hash, _repair);
            // Each material ID is folded in order, which matches the order-sensitive SequenceEqual
            // used by Equals.
            foreach (var matId in _availableMaterialIds)
            {
                SharedUtilities.BuildHashCodePart(ref hash, matId);
            }

            return hash;
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            OriginalSealNumber = null;
            // Setting RepairType forces a CustomRepair to be created, because _repair is still
            // null at this point.
            RepairType = RepairType.Other;
            // Assigns the field directly, because the property setter calls Clear on the existing
            // collection and would fail while it is null.
            _availableMaterialIds = new ObservableCollection<string>();
        }
    }
}
