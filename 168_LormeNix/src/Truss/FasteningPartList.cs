/*
 * Keeps ply-to-ply fastening data on top of the AlmedexFastenings base: three optional fastening
 * lists, four bolt counts, a flag-set status and a list of vertical transfer items. Initialize and
 * ResetAllData return these fields to an empty state. SetStatus adds flags that the Has and Needs
 * queries then test. The fastener getters read the first entry of each list. Copy and Clone carry
 * every field across, and both let the base class handle its own state first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.TrussBase;

namespace LormeNix.Truss
{
	[Serializable]
	public class FasteningPartList : AlmedexFastenings
	{
		#region Member Data
	
		/// <summary>
		/// Each of the three ply lists may be null; every reader below checks for null before use.
		/// </summary>
		private PlyToPlyFastenings plyToPlyTopChords = null;
		private PlyToPlyFastenings plyToPlyBottomChords = null;
		private PlyToPlyFastenings plyToPlyWebs = null;
		/// <summary>
		/// Plain counters that callers set; nothing in this class derives them from the ply lists.
		/// </summary>
		private int numberOfBolts = 0;
		private int numberOfTCBolts = 0;
		private int numberOfBCBolts = 0;
		private int numberOfWebBolts = 0;
		/// <summary>
		/// A flag set: SetStatus ORs new flags in, and only Initialize, ResetAllData, the Status
		/// setter or Copy replace the whole value.
		/// </summary>
		private PlyToPlyStatus _status;
		private List<VerticalTransferItem> _verticalTransferItems;

		#endregion

		#region Public Methods

		/// <summary>
		/// Runs the base reset first, then clears the fields added here and gives a fresh empty
		/// vertical transfer list, so the list accessors are usable afterwards.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize() ;

			plyToPlyBottomChords = null ;
			plyToPlyTopChords = null ;
			plyToPlyWebs = null ;
			numberOfBolts = 0 ;
			numberOfTCBolts = 0;
			numberOfBCBolts = 0;
			numberOfWebBolts = 0;
			_status = PlyToPlyStatus.Unknown;
			_verticalTransferItems = new List<VerticalTransferItem>();
		}
		#endregion


		#region Public Methods

		public PlyToPlyFastenings PlyToPlyTopChords
		{
			get { return plyToPlyTopChords; }
			set { plyToPlyTopChords = value; }
		}

		public PlyToPlyFastenings PlyToPlyBottomChords
		{
			get { return this.plyToPlyBottomChords; }
			set { plyToPlyBottomChords = value; }
		}

		public PlyToPlyFastenings PlyToPlyWebs
		{
			get { return this.plyToPlyWebs; }
			set { plyToPlyWebs = value; }
		}

		public int NumberOfBolts
		{
			get { return this.numberOfBolts; }
			set { numberOfBolts = value; }
		}

		public int NumberOfTCBolts
		{
			get { return this.numberOfTCBolts; }
			set { numberOfTCBolts = value; }
		}

		public int NumberOfBCBolts
		{
			get { return this.numberOfBCBolts; }
			set { numberOfBCBolts = value; }
		}

		public int NumberOfWebBolts
		{
			get { return this.numberOfWebBolts; }
			set { numberOfWebBolts = value; }
		}

		public PlyToPlyStatus Status
		{
			get { return _status; }
			set { _status = value; }
		}

		public List<VerticalTransferItem> VerticalTransferItems
		{
			get { return _verticalTransferItems; }
			set { _verticalTransferItems = value; }
		}

		public bool HasOtherFailure()
		{
			return Status.HasFlag(PlyToPlyStatus.OtherFailure);
		}

		public bool NeedsTCBoltNote()
		{
			return Status.HasFlag(PlyToPlyStatus.NeedTCBoltNote);
		}

		public bool NeedsBCBoltNote()
		{
			return Status.HasFlag(PlyToPlyStatus.NeedBCBoltNote);
		}

		/// <summary>
		/// Flags build up: setting TCFailure and then BCFailure leaves both set, so HasTCFailure
		/// and HasBCFailure both return true.
		/// </summary>
		public void SetStatus(PlyToPlyStatus status)
		{
			Status |= status;
		}
		
		public bool HasTCFailure()
		{
			return Status.HasFlag(PlyToPlyStatus.TCFailure);
		}

		public bool HasBCFailure()
		{
			return Status.HasFlag(PlyToPlyStatus.BCFailure);
		}

		public bool HasWebFailure()
		{
			return Status.HasFlag(PlyToPlyStatus.WebFailure);
		}

		public bool HasVerticalTransfer()
		{
			return Status.HasFlag(PlyToPlyStatus.VerticalTransfer);
		}
		/// <summary>
		/// Returns the fastener of the first top-chord fastening, or null when the list is missing
		/// or empty; any later entries are not consulted.
		/// </summary>
		public IFastener GetTCFastener()
		{
			IFastener tcf = null;
			if (plyToPlyTopChords != null && plyToPlyTopChords.MemberFasteningCount > 0) {
				tcf = plyToPlyTopChords.GetMemberFastening(0).Fastener;
			}

			return tcf;
		}
		
		public IFastener GetBCFastener()
		{
			IFastener braveria = null;
			if (plyToPlyBottomChords != null && plyToPlyBottomChords.MemberFasteningCount > 0) {
				braveria = plyToPlyBottomChords.GetMemberFastening(0).Fastener;
			}
	        
			return braveria;
		}
		
		public IFastener GetWebFastener()
		{
			IFastener wf = null;
			if (plyToPlyWebs != null && plyToPlyWebs.MemberFasteningCount > 0) {
				wf = plyToPlyWebs.GetMemberFastening(0).Fastener;
			}
	        
			return wf;
		}
		
		#endregion Public Methods

		#region Vertical Transfer Items

		/// <summary>
		/// Does nothing when the list is null, so an item is dropped silently if Initialize has not
		/// run.
		/// </summary>
		public void AddVerticalTransferItem(VerticalTransferItem item)
		{
			if ( _verticalTransferItems != null )
			{
				_verticalTransferItems.Add(item);
			}
		}

		/// <summary>
		/// The null check comes first, so GetNumVerticalTransferRecords is not reached on a null
		/// list; an index at or past the count returns null.
		/// </summary>
		public VerticalTransferItem GetVerticalTransferItem(int i)
		{
			if ( _verticalTransferItems != null && i < GetNumVerticalTransferRecords() )
			{
				return _verticalTransferItems[i];
			}

			return null;
		}

		/// <summary>
		/// Goes straight to the list with no checks, so an out-of-range index throws, unlike
		/// GetVerticalTransferItem.
		/// </summary>
		public VerticalTransferItem this[int i]
		{
			get { return _verticalTransferItems[i]; }
			set { _verticalTransferItems[i] = value; }
		}

		/// <summary>
		/// Empties the existing ply lists in place rather than dropping them, and leaves the
		/// vertical transfer list untouched.
		/// </summary>
		public void ResetAllData()
		{
			if (plyToPlyTopChords != null )
			{
				plyToPlyTopChords.Clear();
			}
			if (plyToPlyBottomChords != null)
			{
				plyToPlyBottomChords.Clear();
			}
			if (plyToPlyWebs!= null)
			{
				plyToPlyWebs.Clear();
			}

			numberOfBolts = 0;
			numberOfTCBolts = 0;
			numberOfBCBolts = 0;
			numberOfWebBolts = 0;
			_status = PlyToPlyStatus.Unknown;
		}

		public int GetNumVerticalTransferRecords()
		{
			// Count() is the LINQ extension and throws on a null list.
			return _verticalTransferItems.Count();
		}

		#endregion

		#region Cloning/Copying/Deep Copy

		/// <summary>
		/// A null source or a copy onto itself returns at once; a source that is not a
		/// FasteningPartList gets only the base part copied.
		/// </summary>
		public override void Copy(AlmedexFastenings from)
		{
			if ((from == null) || (this == from))
			{
				return;
			}

			// Parent part
			base.Copy(from);

			// Now the FastenerPartList

			FasteningPartList copyFrom = from as FasteningPartList;
			if (copyFrom != null)
			{
				// For each ply list, a null source nulls the target, a null target takes a clone,
				// and otherwise the existing target object is overwritten in place so references
				// to it stay valid.
				if (copyFrom.PlyToPlyTopChords == null)
				{
					PlyToPlyTopChords = null;
				}
				else if (PlyToPlyTopChords == null)
				{
					PlyToPlyTopChords = (PlyToPlyFastenings)copyFrom.PlyToPlyTopChords.Clone();
				}
				else
				{
					PlyToPlyTopChords.Copy(copyFrom.PlyToPlyTopChords);
				}

				if (copyFrom.PlyToPlyBottomChords == null)
				{
					PlyToPlyBottomChords = null;
				}
				else if (PlyToPlyBottomChords == null)
				{
					PlyToPlyBottomChords = (PlyToPlyFastenings)copyFrom.PlyToPlyBottomChords.Clone();
				}
				else
				{
					PlyToPlyBottomChords.Copy(copyFrom.PlyToPlyBottomChords);
				}

				if (copyFrom.PlyToPlyWebs == null)
				{
					PlyToPlyWebs = null;
				}
				else if (PlyToPlyWebs == null)
				{
					PlyToPlyWebs = (PlyToPlyFastenings)copyFrom.PlyToPlyWebs.Clone();
				}
				else
				{
					PlyToPlyWebs.Copy(copyFrom.PlyToPlyWebs);
				}

				NumberOfBolts = copyFrom.NumberOfBolts;
				NumberOfTCBolts = copyFrom.NumberOfTCBolts;
				NumberOfBCBolts = copyFrom.NumberOfBCBolts;
				NumberOfWebBolts = copyFrom.NumberOfWebBolts;
				Status = copyFrom.Status;
				// The net effect: a null source list gives null, otherwise the target becomes a
				// new list (ToList) holding the same item references as the source.
				VerticalTransferItems = copyFrom.VerticalTransferItems == null ? null : VerticalTransferItems == null ? new List<VerticalTransferItem>() : VerticalTransferItems;
				if (VerticalTransferItems != null)
				{
					VerticalTransferItems = copyFrom.VerticalTransferItems.ToList();
				}
			}
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override object Clone()
		{
			// The cast relies on base.Clone returning a FasteningPartList; the fields below are
			// then set again from this instance.
			var clone = (FasteningPartList)base.Clone();

			clone.plyToPlyTopChords = (PlyToPlyFastenings)(plyToPlyTopChords == null ? null : plyToPlyTopChords.Clone());
			clone.plyToPlyBottomChords = (PlyToPlyFastenings)(plyToPlyBottomChords == null ? null : plyToPlyBottomChords.Clone());
			clone.plyToPlyWebs = (PlyToPlyFastenings)(plyToPlyWebs == null ? null : plyToPlyWebs.Clone());
			clone.numberOfBolts = numberOfBolts;
			clone.numberOfTCBolts = numberOfTCBolts;
			clone.numberOfBCBolts = numberOfBCBolts;
			clone.numberOfWebBolts = numberOfWebBolts;
			clone.Status = _status;
			// The vertical transfer list goes through CloneHelper.ShallowClone, while the ply
			// lists get their own Clone.
			clone.VerticalTransferItems = _verticalTransferItems == null ? null : CloneHelper.ShallowClone(_verticalTransferItems);

			return clone;
		}

		#endregion Cloneable
	}
}
