using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// A data structure for holding information about the placement plan factors.
    /// </summary>
    [Serializable]
    [DataContract]
    [ExcludeFromCodeCoverage]
    public sealed class PlacementPlanFactors
    {
        private List<IdStringValuePair> _serviceTypes;
        private List<IdStringValuePair> _hangerMaterials;
        private List<IdStringValuePair> _jobStatuses;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlacementPlanFactors()
        {
            // Shares its defaults with the deserialization hook, so all three lists are non-null
            // either way.
            Initialize(new StreamingContext());
        }

        /// <summary>
        /// The service types that are valid.
        /// </summary>
        /// <value>An empty list is used when the value is null.</value>
        [DataMember]
        public List<IdStringValuePair> ServiceTypes
        {
            get => _serviceTypes;
            // Null becomes an empty list, so the lists are never null; the setters are private and
            // are also used during deserialization.
            private set => _serviceTypes = value ?? new List<IdStringValuePair>();
        }

        /// <summary>
        /// The hanger materials that are valid.
        /// </summary>
        /// <value>An empty list is used when the value is null.</value>
        [DataMember]
        public List<IdStringValuePair> HangerMaterials
        {
            get => _hangerMaterials;
            private set => _hangerMaterials = value ?? new List<IdStringValuePair>();
        }

        /// <summary>
        /// The job statuses that are valid.
        /// </summary>
        /// <value>An empty list is used when the value is null.</value>
        [DataMember]
        public List<IdStringValuePair> JobStatuses
        {
            get => _jobStatuses;
            private set => _jobStatuses = value ?? new List<IdStringValuePair>();
        }

        /// <summary>
        /// Data contract deserialization skips constructors; resetting to null here runs each
        /// setter, which puts in an empty list before data is read.
        /// </summary>
        [OnDeserializing]
        void Initialize(StreamingContext ctx) => (ServiceTypes, HangerMaterials, JobStatuses) = (null, null, null);
    }
}
