/*
 * Holds the option lists and the placement settings a scheme is built from, exchanged as a data
 * contract. Each list property has a private setter that turns null into an empty collection.
 * Initialize runs both from the constructor and before deserialization, so every list and
 * PlacementPlanFactors is non-null whether the object is created directly or filled by
 * DataContractSerializer. Id lookups map a submittal type or a paper option to its ContextType.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    [DataContract]
    public sealed partial class SchemeFactors : IExtensibleDataObject
    {
        /// <summary>
        /// Keeps members this contract does not know, so they survive a DataContractSerializer
        /// round trip; NonSerialized keeps it out of binary serialization.
        /// </summary>
        [NonSerialized] private ExtensionDataObject _extensionData;
        /// <summary>
        /// These backing fields are assigned only through the private setters, so no null is stored
        /// that way; the lists themselves can still be changed through the getters.
        /// </summary>
        private List<IdStringValuePair> _countries;
        private List<IdStringValuePair> _submittalTypes;
        private List<IdStringValuePair> _sendingCompanies;
        private List<IdStringValuePair> _engineeringOffices;
        private List<IdStringValuePair> _billingGroups;
        private List<IdStringValuePair> _domains;
        private List<IdStringValuePair> _paperOptions;
        private List<IdStringValuePair> _emailLists;
        private List<IdStateValuePair> _states;
        private List<string> _statesRequiringSealInfo;
        private List<IdValuePair<CoverLetter>> _coverLetters;
        private List<IdStringValuePair> _packageGenerationOptions;
        private List<DeliveryAddress> _deliveryAddresses;
        private List<IdStringValuePair> _extractableFileTypes;
        private List<IdStringValuePair> _repairMaterialOptions;
        private List<IdStringValuePair> _privileges;
        private PlacementPlanFactors _placementPlanFactors;

        /// <summary>
        /// Reuses the deserialization hook, so a directly constructed instance starts with the same
        /// empty lists as a deserialized one; the StreamingContext argument is not read.
        /// </summary>
        public SchemeFactors()
        {
            Initialize(new StreamingContext());
        }

        [DataMember]
        public List<IdStringValuePair> Countries
        {
            get { return _countries; }
            // The serializer can assign the list through the private setter, while callers can
            // only change its contents; an explicit nil value becomes an empty list.
            private set { _countries = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> SubmittalTypes
        {
            get { return _submittalTypes; }
            private set { _submittalTypes = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> SendingCompanies
        {
            get { return _sendingCompanies; }
            private set { _sendingCompanies = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> EngineeringOffices
        {
            get { return _engineeringOffices; }
            private set { _engineeringOffices = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> BillingGroups
        {
            get { return _billingGroups; }
            private set { _billingGroups = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> Domains
        {
            get { return _domains; }
            private set { _domains = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> PaperOptions
        {
            get { return _paperOptions; }
            private set { _paperOptions = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> EmailLists
        {
            get { return _emailLists; }
            private set { _emailLists = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStateValuePair> States
        {
            get { return _states; }
            private set { _states = value ?? new List<IdStateValuePair>(); }
        }

        [DataMember]
        public List<string> StatesRequiringSealInfo
        {
            get { return _statesRequiringSealInfo; }
            private set { _statesRequiringSealInfo = value ?? new List<string>(); }
        }

        /// <summary>
        /// Each entry pairs an id with a CoverLetter value and a context ordinal.
        /// </summary>
        [DataMember]
        public List<IdValuePair<CoverLetter>> CoverLetters
        {
            get { return _coverLetters; }
            private set { _coverLetters = value ?? new List<IdValuePair<CoverLetter>>(); }
        }

        [DataMember]
        public List<IdStringValuePair> PackageGenerationOptions
        {
            get { return _packageGenerationOptions; }
            private set { _packageGenerationOptions = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<DeliveryAddress> DeliveryAddresses
        {
            get { return _deliveryAddresses; }
            private set { _deliveryAddresses = value ?? new List<DeliveryAddress>(); }
        }

        [DataMember]
        public List<IdStringValuePair> ExtractableFileTypes
        {
            get { return _extractableFileTypes; }
            private set { _extractableFileTypes = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> RepairMaterialOptions
        {
            get { return _repairMaterialOptions; }
            private set { _repairMaterialOptions = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public List<IdStringValuePair> Privileges
        {
            get { return _privileges; }
            private set { _privileges = value ?? new List<IdStringValuePair>(); }
        }

        [DataMember]
        public PlacementPlanFactors PlacementPlanFactors
        {
            get { return _placementPlanFactors; }
            // Null becomes a new PlacementPlanFactors, so this single object is never null after
            // Initialize.
            private set { _placementPlanFactors = value ?? new PlacementPlanFactors(); }
        }

        ExtensionDataObject IExtensibleDataObject.ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        /// <summary>
        /// Example: if SubmittalTypes holds an entry with this id, that entry's Context is
        /// returned; an unknown id gives ContextType.Unspecified.
        /// </summary>
        public ContextType GetSubmittalType(string submittalId)
        {
            return GetContextType(_submittalTypes, submittalId);
        }

        /// <summary>
        /// The same lookup as GetSubmittalType, run over PaperOptions instead.
        /// </summary>
        public ContextType GetPaperOptionType(string paperOptionId)
        {
            return GetContextType(_paperOptions, paperOptionId);
        }

        /// <summary>
        /// Takes the first entry whose Id matches under ordinal ==, so when ids are duplicated the
        /// later entries are ignored; no match yields Unspecified. It relies on the list being
        /// non-null, which Initialize ensures.
        /// </summary>
        private ContextType GetContextType(IEnumerable<IdStringValuePair> options, string optionId)
        {
            var found = options.FirstOrDefault(item => item.Id == optionId);
            return found == null ? ContextType.Unspecified : found.Context;
        }

        /// <summary>
        /// OnDeserializing runs before any member is read, and DataContractSerializer does not call
        /// the constructor, so defaults for members missing from the data have to be set here.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext ctx)
        {
            // Ensure all of the lists are initialized, even if they are missing from the data.
            Countries = null;
            SubmittalTypes = null;
            SendingCompanies = null;
            EngineeringOffices = null;
            BillingGroups = null;
            Domains = null;
            PaperOptions = null;
            EmailLists = null;
            States = null;
            StatesRequiringSealInfo = null;
            CoverLetters = null;
            PackageGenerationOptions = null;
            DeliveryAddresses = null;
            ExtractableFileTypes = null;
            RepairMaterialOptions = null;
            PlacementPlanFactors = null;
            Privileges = null;
        }
    }
}
