using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Data response containing the scheme factors as its only member.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class SchemeFactorsResponse : DataResponseBase
    {
        private SchemeFactors _factors;

        /// <summary>
        /// Gets the scheme factors.
        /// </summary>
        [DataMember]
        public SchemeFactors Factors
        {
            get => _factors;
            // Null is swapped for a new empty SchemeFactors, so Factors never yields null to
            // callers after Init has run.
            set => SetObject(ref _factors, value ?? new SchemeFactors());
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            // Assigning null goes through the setter, which puts in an empty instance; it does not
            // leave the field null.
            Factors = null;
        }
    }
}
