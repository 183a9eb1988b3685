/*
 * Holds one Transfer Center communication scheme as an observable data contract. Its property
 * setters go through Observable.Set or SetObject, so a value is stored, and PropertyChanged
 * raised, only when the new value differs. Init runs from the base constructor and again before
 * deserialization. It gives the instance a fresh Guid, empty strings, empty collections and new
 * nested option objects, and the setters keep these from reading null afterwards. The four
 * collections can't be replaced from outside; their Set methods refill them in place. CopyFrom
 * uses those Set methods and the nested CopyFrom calls, and Equals and GetHashCode walk the same
 * fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Represents the communications scheme for a single scheme in TC.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class Scheme : Observable, IEquatable<Scheme>
    {
        #region Private Fileds

        /// <summary>
        /// Backing fields are written only through the property setters or the Set methods so
        /// change notification fires; once Init has run each string field holds empty rather than
        /// null.
        /// </summary>
        private Guid _id;
        private string _name;
        private string _description;
        private ObservableCollection<string> _countryIds;
        private string _submittalTypeId;
        private string _sendingCompanyId;
        private string _engineeringOfficeId;
        private string _billingGroupId;
        private string _domainId;
        private string _paperOptionId;
        private bool _emailOnReceived;
        private bool _emailOnComplete;
        private string _emailListId;
        private ObservableCollection<StateOptions> _stateOptions;
        private int _defaultSealCopies;
        private int _defaultCoverLetterCopies;
        private bool _pageNumbersOnDrawings;
        private string _generatePackageId;
        private bool _pdfInZip;
        private bool _trackingNumbersInPDFName;
        private string _comment;
        private ObservableCollection<DeliveryAddressInfo> _deliveryAddresses;
        private string _extractLocation;
        private ObservableCollection<string> _extractableFileTypeIds;
        private SealInfo _sealInfo;
        private string _defaultJobPath;
        private RepairOptions _repairOptions;
        private PlacementPlanOptions _placementPlanOptions;

        #endregion

        #region Public Properties

        [DataMember]
        public Guid Id
        {
            get => _id;
            // Guid is a value type, so Set compares it by value through object.Equals; assigning
            // the same Guid again raises no PropertyChanged and Set returns false.
            set => Set(ref _id, value);
        }

        [DataMember]
        public string Name
        {
            get => _name;
            // Null is stored as an empty string. For example, setting null on a name that is
            // already "" finds the two strings equal, leaves the field alone and raises nothing.
            // The other string setters below follow the same rule.
            set => Set(ref _name, value == null ? string.Empty : value);
        }

        [DataMember]
        public string Description
        {
            get => _description;
            set => Set(ref _description, value == null ? string.Empty : value);
        }

        [DataMember]
        public ObservableCollection<string> CountryIds
        {
            get => _countryIds;
            // Private, so outside code can only change the contents through SetCountryIds. Null
            // becomes a new empty collection, and SetObject compares references, so any different
            // instance raises PropertyChanged.
            private set => SetObject(ref _countryIds, value ?? new ObservableCollection<string>());
        }

        public void SetCountryIds(IEnumerable<string> countryIds)
        {
            // Clears and refills the existing collection instead of swapping it. Handlers on its
            // CollectionChanged stay attached and see a Reset followed by one Add per item, and no
            // PropertyChanged is raised for CountryIds. A null argument leaves the list empty.
            _countryIds.Clear();
            if (countryIds != null)
            {
                foreach (var countryId in countryIds)
                {
                    _countryIds.Add(countryId);
                }
            }
        }

        [DataMember]
        public string SubmittalTypeId
        {
            get => _submittalTypeId;
            set => Set(ref _submittalTypeId, value == null ? string.Empty : value);
        }

        [DataMember]
        public string SendingCompanyId
        {
            get => _sendingCompanyId;
            set => Set(ref _sendingCompanyId, value == null ? string.Empty : value);
        }

        [DataMember]
        public string EngineeringOfficeId
        {
            get => _engineeringOfficeId;
            set => Set(ref _engineeringOfficeId, value == null ? string.Empty : value);
        }

        [DataMember]
        public string BillingGroupId
        {
            get => _billingGroupId;
            set => Set(ref _billingGroupId, value == null ? string.Empty : value);
        }

        [DataMember]
        public string DomainId
        {
            get => _domainId;
            set => Set(ref _domainId, value == null ? string.Empty : value);
        }

        [DataMember]
        public string PaperOptionId
        {
            get => _paperOptionId;
            set => Set(ref _paperOptionId, value == null ? string.Empty : value);
        }

        /// <summary>
        /// The bool and int values are not assigned by Init, so a new or freshly deserializing
        /// instance starts at false or 0 until set.
        /// </summary>
        [DataMember]
        public bool EmailOnReceived
        {
            get => _emailOnReceived;
            set => Set(ref _emailOnReceived, value);
        }

        [DataMember]
        public bool EmailOnComplete
        {
            get => _emailOnComplete;
            set => Set(ref _emailOnComplete, value);
        }

        [DataMember]
        public string EmailListId
        {
            get => _emailListId;
            set => Set(ref _emailListId, value == null ? string.Empty : value);
        }

        [DataMember]
        public ObservableCollection<StateOptions> StateOptions
        {
            get => _stateOptions;
            // Same rule as CountryIds: null becomes a new empty collection, and outside code
            // changes the contents only through SetStateOptions.
            private set => SetObject(ref _stateOptions, value ?? new ObservableCollection<StateOptions>());
        }

        public void SetStateOptions(IEnumerable<StateOptions> stateOptions)
        {
            _stateOptions.Clear();
            if (stateOptions != null)
            {
                foreach (StateOptions option in stateOptions)
                {
                    // A null entry is kept as a null slot so the count and order match the source.
                    // Other entries are copied into new StateOptions objects, so later edits to
                    // the source options do not reach this scheme.
                    StateOptions copy = null;
                    if (option != null)
                    {
                        copy = new StateOptions();
                        copy.CopyFrom(option);
                    }
                    _stateOptions.Add(copy);
                }
            }
        }

        [DataMember]
        public int DefaultSealCopies
        {
            get => _defaultSealCopies;
            set => Set(ref _defaultSealCopies, value);
        }

        [DataMember]
        public int DefaultCoverLetterCopies
        {
            get => _defaultCoverLetterCopies;
            set => Set(ref _defaultCoverLetterCopies, value);
        }
        
        [DataMember]
        public bool PageNumbersOnDrawings
        {
            get => _pageNumbersOnDrawings;
            set => Set(ref _pageNumbersOnDrawings, value);
        }

        [DataMember]
        public string GeneratePackageId
        {
            get => _generatePackageId;
            set => Set(ref _generatePackageId, value == null ? string.Empty : value);
        }

        [DataMember]
        public bool PDFInZip
        {
            get => _pdfInZip;
            set => Set(ref _pdfInZip, value);
        }

        [DataMember]
        public bool TrackingNumbersInPDFName
        {
            get => _trackingNumbersInPDFName;
            set => Set(ref _trackingNumbersInPDFName, value);
        }

        [DataMember]
        public string Comment
        {
            get => _comment;
            set => Set(ref _comment, value == null ? string.Empty : value);
        }

        [DataMember]
        public ObservableCollection<DeliveryAddressInfo> DeliveryAddresses
        {
            get => _deliveryAddresses;
            private set => SetObject(ref _deliveryAddresses, value ?? new ObservableCollection<DeliveryAddressInfo>());
        }

        public void SetDeliveryAddresses(IEnumerable<DeliveryAddressInfo> deliveryAddresses)
        {
            _deliveryAddresses.Clear();
            if (deliveryAddresses != null)
            {
                foreach (DeliveryAddressInfo address in deliveryAddresses)
                {
                    // Same copy rule as state options: null entries stay null, and every other
                    // address becomes an independent DeliveryAddressInfo filled by CopyFrom.
                    DeliveryAddressInfo copy = null;
                    if (address != null)
                    {
                        copy = new DeliveryAddressInfo();
                        copy.CopyFrom(address);
                    }
                    _deliveryAddresses.Add(copy);
                }
            }
        }

        [DataMember]
        public string ExtractLocation
        {
            get => _extractLocation;
            set => Set(ref _extractLocation, value == null ? string.Empty : value);
        }

        [DataMember]
        public ObservableCollection<string> ExtractableFileTypeIds
        {
            get => _extractableFileTypeIds;
            private set => SetObject(ref _extractableFileTypeIds, value ?? new ObservableCollection<string>());
        }

        public void SetExtractableFileTypeIds(IEnumerable<string> fileTypeIds)
        {
            // File type ids are strings and are added as given, null entries included; a null
            // sequence leaves the list empty.
            _extractableFileTypeIds.Clear();
            if (fileTypeIds != null)
            {
                foreach (var fileTypeId in fileTypeIds)
                {
                    _extractableFileTypeIds.Add(fileTypeId);
                }
            }
        }

        [DataMember]
        public SealInfo SealInfo
        {
            get => _sealInfo;
            // Null becomes a new SealInfo, so CopyFrom, Equals and GetHashCode can call into
            // SealInfo without a null check.
            set => SetObject(ref _sealInfo, value ?? new SealInfo());
        }

        [DataMember]
        public string DefaultJobPath
        {
            get => _defaultJobPath;
            set => Set(ref _defaultJobPath, value == null ? string.Empty : value);
        }

        [DataMember]
        public RepairOptions RepairOptions
        {
            get => _repairOptions;
            // Same null-to-new-instance rule as SealInfo, which CopyFrom and Equals rely on.
            set => SetObject(ref _repairOptions, value ?? new RepairOptions());
        }

        [DataMember]
        public PlacementPlanOptions PlacementPlanOptions
        {
            get => _placementPlanOptions;
            set => SetObject(ref _placementPlanOptions, value ?? new PlacementPlanOptions());
        }
        #endregion

        #region Overrides of Observable

        protected override void Init()
        {
            base.Init();

            // Each construction gets a new Guid. During deserialization this runs before members
            // are read, so an Id present in the data then replaces it, while an Id absent from the
            // data keeps the new Guid.
            Id = Guid.NewGuid();
            Name = null;
            Description = null;
            // Passing null through the setters swaps in new empty collections and option objects.
            // That is what lets the Set methods call Clear, and CopyFrom call the nested CopyFrom,
            // without null checks.
            CountryIds = null;
            SubmittalTypeId = null;
            SendingCompanyId = null;
            EngineeringOfficeId = null;
            BillingGroupId = null;
            DomainId = null;
            PaperOptionId = null;
            EmailListId = null;
            StateOptions = null;
            GeneratePackageId = null;
            Comment = null;
            DeliveryAddresses = null;
            ExtractLocation = null;
            ExtractableFileTypeIds = null;
            SealInfo = null;
            DefaultJobPath = null;
            RepairOptions = null;
            PlacementPlanOptions = null;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Collections compare element by element in order through SequenceEqual with the default
        /// comparer, so ["a","b"] and ["b","a"] differ. Nested SealInfo, RepairOptions and
        /// PlacementPlanOptions compare through their own Equals. Strings use ordinal ==, and since
        /// the setters store empty for null, a scheme given a null name equals one given "".
        /// </summary>
        public bool Equals(Scheme other)
            => other != null
               && Id == other.Id
               && Name == other.Name
               && Description == other.Description
               && CountryIds.SequenceEqual(other.CountryIds)
               && SubmittalTypeId == other.SubmittalTypeId
               && SendingCompanyId == other.SendingCompanyId
               && EngineeringOfficeId == other.EngineeringOfficeId
               && BillingGroupId == other.BillingGroupId
               && DomainId == other.DomainId
               && PaperOptionId == other.PaperOptionId
               && EmailOnReceived == other.EmailOnReceived
               && EmailOnComplete == other.EmailOnComplete
               && EmailListId == other.EmailListId
               && StateOptions.SequenceEqual(other.StateOptions)
               && DefaultSealCopies == other.DefaultSealCopies
               && DefaultCoverLetterCopies == other.DefaultCoverLetterCopies
               && PageNumbersOnDrawings == other.PageNumbersOnDrawings
               && GeneratePackageId == other.GeneratePackageId
               && PDFInZip == other.PDFInZip
               && TrackingNumbersInPDFName == other.TrackingNumbersInPDFName
               && Comment == other.Comment
               && DeliveryAddresses.SequenceEqual(other.DeliveryAddresses)
               && ExtractLocation == other.ExtractLocation
               && ExtractableFileTypeIds.SequenceEqual(other.ExtractableFileTypeIds)
               && SealInfo.Equals(other.SealInfo)
               && DefaultJobPath == other.DefaultJobPath
               && RepairOptions.Equals(other.RepairOptions)
               && PlacementPlanOptions.Equals(other.PlacementPlanOptions);
        
        /// <summary>
        /// Starts from the Id hash and folds in each compared field, and each element of every
        /// collection, through SharedUtilities.BuildHashCodePart in the order Equals checks them.
        /// Every field used is settable, so a scheme held as a dictionary key or set member should
        /// not be changed while stored.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = Id.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, Name);
            SharedUtilities.BuildHashCodePart(ref hash, Description);
            foreach (string countryId in CountryIds)
            {
                SharedUtilities.BuildHashCodePart(ref hash, countryId);
            }
            SharedUtilities.BuildHashCodePart(ref hash, SubmittalTypeId);
            SharedUtilities.BuildHashCodePart(ref hash, SendingCompanyId);
            SharedUtilities.BuildHashCodePart(ref hash, EngineeringOfficeId);
            SharedUtilities.BuildHashCodePart(ref hash, BillingGroupId);
            SharedUtilities.BuildHashCodePart(ref hash, DomainId);
            SharedUtilities.BuildHashCodePart(ref hash, PaperOptionId);
            SharedUtilities.BuildHashCodePart(ref hash, EmailOnReceived);
            SharedUtilities.BuildHashCodePart(ref hash, EmailOnComplete);
            SharedUtilities.BuildHashCodePart(ref hash, EmailListId);
            foreach (StateOptions stateOption in StateOptions)
            {
                SharedUtilities.BuildHashCodePart(ref hash, stateOption);
            }
            SharedUtilities.BuildHashCodePart(ref hash, DefaultSealCopies);
            SharedUtilities.BuildHashCodePart(ref hash, DefaultCoverLetterCopies);
            SharedUtilities.BuildHashCodePart(ref hash, PageNumbersOnDrawings);
            SharedUtilities.BuildHashCodePart(ref hash, GeneratePackageId);
            SharedUtilities.BuildHashCodePart(ref hash, PDFInZip);
            SharedUtilities.BuildHashCodePart(ref hash, TrackingNumbersInPDFName);
            SharedUtilities.BuildHashCodePart(ref hash, Comment);
            foreach (DeliveryAddressInfo dvaddr in DeliveryAddresses)
            {
                SharedUtilities.BuildHashCodePart(ref hash, dvaddr);
            }
            SharedUtilities.BuildHashCodePart(ref hash, ExtractLocation);
            foreach (string fileTypeId in ExtractableFileTypeIds)
            {
                SharedUtilities.BuildHashCodePart(ref hash, fileTypeId);
            }
            SharedUtilities.BuildHashCodePart(ref hash, SealInfo);
            SharedUtilities.BuildHashCodePart(ref hash, DefaultJobPath);
            SharedUtilities.BuildHashCodePart(ref hash, RepairOptions);
            SharedUtilities.BuildHashCodePart(ref hash, PlacementPlanOptions);
            return hash;
        }

        /// <summary>
        /// Copies Id as well, so the target takes on the source's identity rather than keeping its
        /// own Guid. Each scalar goes through its setter, so PropertyChanged fires only for fields
        /// whose value actually differs.
        /// </summary>
        public void CopyFrom(Scheme copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException("copy");
            }

            Id = copy.Id;
            Name = copy.Name;
            Description = copy.Description;
            // Collections are refilled in place, and state options and delivery addresses are
            // copied item by item, so the two schemes share none of these lists or their non-null
            // entries.
            SetCountryIds(copy.CountryIds);
            SubmittalTypeId = copy.SubmittalTypeId;
            SendingCompanyId = copy.SendingCompanyId;
            EngineeringOfficeId = copy.EngineeringOfficeId;
            BillingGroupId = copy.BillingGroupId;
            DomainId = copy.DomainId;
            PaperOptionId = copy.PaperOptionId;
            EmailOnReceived = copy.EmailOnReceived;
            EmailOnComplete = copy.EmailOnComplete;
            EmailListId = copy.EmailListId;
            SetStateOptions(copy.StateOptions);
            DefaultSealCopies = copy.DefaultSealCopies;
            DefaultCoverLetterCopies = copy.DefaultCoverLetterCopies;
            PageNumbersOnDrawings = copy.PageNumbersOnDrawings;
            GeneratePackageId = copy.GeneratePackageId;
            PDFInZip = copy.PDFInZip;
            TrackingNumbersInPDFName = copy.TrackingNumbersInPDFName;
            Comment = copy.Comment;
            SetDeliveryAddresses(copy.DeliveryAddresses);
            ExtractLocation = copy.ExtractLocation;
            SetExtractableFileTypeIds(copy.ExtractableFileTypeIds);
            // Nested objects are copied into this scheme's existing instances rather than
            // assigned, so references already held to them stay valid; Init guarantees they are
            // non-null.
            SealInfo.CopyFrom(copy.SealInfo);
            DefaultJobPath = copy.DefaultJobPath;
            RepairOptions.CopyFrom(copy.RepairOptions);
            PlacementPlanOptions.CopyFrom(copy.PlacementPlanOptions);
        }
        
        /// <summary>
        /// A null argument or a non-Scheme object becomes null through the as cast, and the typed
        /// Equals then returns false.
        /// </summary>
        public override bool Equals(object obj)
            => Equals(obj as Scheme);
        #endregion
    }
}
