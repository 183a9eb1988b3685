/*
 * Carries one GridFilter in a plain property; it has neither DataContract attributes nor an Init
 * override.
 */
using LormeNix.TransferCenter.SharedTypes.MetaData;
using System;

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// Validation of GridFilter response
	/// </summary>
	[Serializable]
    public sealed class ValidateGridFilterResponse : Observable
    {
        private GridFilter _filter;
        public GridFilter Filter { get => _filter; set => _filter = value; }
    }
}
