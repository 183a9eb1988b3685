/*
 * Holds one GridFilter in a plain property, without change notification, null coercion or
 * DataMember attributes.
 */
using LormeNix.TransferCenter.SharedTypes.MetaData;
using System;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	public sealed class ValidateGridFilterRequest : Observable
	{
        private GridFilter _filter;
        public GridFilter Filter { get => _filter; set => _filter = value; }
    }
}
