/*
 * Wraps a single list of WallProductListRow entries as the floor's material list. The list is
 * get-only and never null, and it is filled in place when read.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="FloorMaterialList")]
	public class FloorMaterialList : IExtensible
	{
		/// <summary>
		/// The rows are kept in the order they are added or read.
		/// </summary>
		private readonly List<WallProductListRow> _productList = new List<WallProductListRow>();

		private IExtension extensionObject;

		[ProtoMember(1, Name="productList", DataFormat=DataFormat.Default)]
		public List<WallProductListRow> productList
		{
			get
			{
				return _productList;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
