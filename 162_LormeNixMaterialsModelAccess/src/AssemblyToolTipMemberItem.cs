/*
 * Holds a manufacturer-style id, a quantity and an attachment string, all set once in the
 * constructor and exposed read-only, so an instance never changes after creation.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
	public class AssemblyToolTipMemberItem
	{
		private readonly Guid _id;
		public Guid Id { get { return _id; } }

		private readonly int _quantity;
		public int Quantity { get { return _quantity; } }

		private readonly string _attachment;
		public string Attachment { get { return _attachment; } }


		public AssemblyToolTipMemberItem(Guid id, int quantity, string attachment)
		{
			_id = id;
			_quantity = quantity;
			_attachment = attachment;
		}
	}
}
