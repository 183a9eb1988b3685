/*
 * Holds one dimension removed from a dimension set, pairing the set's string identifier with the
 * dimension's Guid. Its composite EntityId and its row form both come from
 * RemovedDimensionObjectDac, so the object and its stored row share one key format.
 */
using System;

using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	public class RemovedDimensionObject : ChildXmlEntity
	{
		private string _dimensionSetId;
		private Guid _dimensionId;

		public string DimensionSetId
		{
			get { return _dimensionSetId; }
			set { _dimensionSetId = value; }
		}

		public Guid DimensionId
		{
			get { return _dimensionId; }
			set { _dimensionId = value; }
		}

		/// <summary>
		/// Composite key in the form "set:dimension"; for example, set "Main" and dimension Guid g
		/// give "Main:g".
		/// </summary>
		public override object EntityId
		{
			get { return RemovedDimensionObjectDac.MakeIdentifier(_dimensionSetId, _dimensionId); }
		}

		public override object ParentEntityId
		{
			get { return _dimensionSetId; }
		}

		internal override object[] AsRow
		{
			get { return RemovedDimensionObjectDac.RowFromObject(this); }
		}

		internal RemovedDimensionObject(string dimensionSetId, Guid dimensionIdToRemove)
		{
			_dimensionSetId = dimensionSetId;
			_dimensionId = dimensionIdToRemove;
		}

		public override string ToString()
		{
			return _dimensionId.ToString();
		}

		public override object Clone()
		{
			return new RemovedDimensionObject(_dimensionSetId, _dimensionId);
		}
	}
}
