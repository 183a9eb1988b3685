using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Data response containing the schemes as its only member.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class SchemesResponse : DataResponseBase
    {
        private IEnumerable<Scheme> _schemes;

        /// <summary>
        /// Gets the schemes.
        /// </summary>
        [DataMember]
        public IEnumerable<Scheme> Schemes
        {
            get => _schemes;
            // Null becomes an empty sequence, so callers can enumerate Schemes without a null
            // check once Init has run.
            set => SetObject(ref _schemes, value ?? Enumerable.Empty<Scheme>());
        }

        /// <summary>
        /// Initializes all public properties to their default value.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            // Runs through the setter, so Schemes starts as an empty sequence and not null.
            Schemes = null;
        }
    }
}
