using LormeNix.Defaults;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.ModeledTruss.Details;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;

namespace LormeNix.Truss
{
	/// <summary>A collection of all the details on a structure.</summary>
	[Serializable]
	public class StructureDetailCollection:
		ITrussDetailCollection,
		ISerializable
	{

		/// <summary>
		/// Each side list owns StructureDetail copies made on add or update, never the caller's
		/// instance, so edits to a passed-in detail do not reach this collection.
		/// </summary>
		private List<ITrussDetail> _leftDetails;
		private List<ITrussDetail> _rightDetails;
		private List<ITrussDetail> _intermediateDetails;

		public StructureDetailCollection()
		{
			_leftDetails = new List<ITrussDetail>();
			_rightDetails = new List<ITrussDetail>();
			_intermediateDetails = new List<ITrussDetail>();
		}

		/// <summary>
		/// End details take the given design-method end choice; intermediate details always get
		/// NotApplicable because they belong to neither end.
		/// </summary>
		public StructureDetailCollection(ITrussDetailCollection details, AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd = AnalyticalDesignMethodEndChoice.NotApplicable)
		{
			_leftDetails = new List<ITrussDetail>();
			_rightDetails = new List<ITrussDetail>();
			_intermediateDetails = new List<ITrussDetail>();
			foreach (ITrussDetail detail in details.LeftDetails)
			{
				_leftDetails.Add(new StructureDetail(detail, analyticalDesignMethodEnd));
			}
			foreach (ITrussDetail detail in details.RightDetails)
			{
				_rightDetails.Add(new StructureDetail(detail, analyticalDesignMethodEnd));
			}
			foreach (ITrussDetail detail in details.IntermediateDetails)
			{
				_intermediateDetails.Add(new StructureDetail(detail, AnalyticalDesignMethodEndChoice.NotApplicable));
			}
		}

		/// <summary>
		/// Fields are filled by the helper, so a list absent from the stream stays null; the public
		/// getters and Copy guard for that, while most other members assume the lists exist.
		/// </summary>
		public StructureDetailCollection(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>The structure detail for the heel on the left side of the structure.</summary>
		public StructureDetail LeftHeelDetail
		{
			get
			{
				// Only the first heel-type detail on the left list is returned, and the cast
				// yields null when it is not a StructureDetail.
				return _leftDetails.FirstOrDefault(d => d.DetailType == TrussDetailType.HeelFirst || d.DetailType == TrussDetailType.HeelSecond) as StructureDetail;
			}
		}

		/// <summary>The structure detail for the heel on the right side of the structure.</summary>
		public StructureDetail RightHeelDetail
		{
			get
			{
				return _rightDetails.FirstOrDefault(d => d.DetailType == TrussDetailType.HeelFirst || d.DetailType == TrussDetailType.HeelSecond) as StructureDetail;
			}
		}

		/// <summary>The details for the left side of a structure.</summary>
		public IEnumerable<ITrussDetail> LeftDetails
		{
			get
			{
				// Recreates the list when deserialization left it null, so callers always get an
				// enumerable.
				if (_leftDetails == null)
				{
					_leftDetails = new List<ITrussDetail>();
				}
				return _leftDetails;
			}
		}

		/// <summary>A collection of the details on the right side of the structure.</summary>
		public IEnumerable<ITrussDetail> RightDetails
		{
			get
			{
				if (_rightDetails == null)
				{
					_rightDetails = new List<ITrussDetail>();
				}
				return _rightDetails;
			}
		}

		/// <summary>A collection of the details that are between the left and right sides of the structure.</summary>
		public IEnumerable<ITrussDetail> IntermediateDetails
		{
			get
			{
				if (_intermediateDetails == null)
				{
					_intermediateDetails = new List<ITrussDetail>();
				}
				return _intermediateDetails;
			}
		}

		/// <summary>
		/// Returns a fresh list, so adding or removing items in it does not change this collection.
		/// </summary>
		public List<StructureDetail> StructureDetailsList
		{
			get
			{
				return StructureDetails.ToList();
			}
		}

		/// <summary>An enumeration of all the details on the structure.</summary>
		private IEnumerable<StructureDetail> StructureDetails
		{
			// Order is left, intermediate, then right; MatchingDetail and RemoveMatchingDetail
			// return the first hit in this order. Items that are not StructureDetail come out as
			// null.
			get
			{
				foreach (ITrussDetail truss_detail in _leftDetails)
				{
					yield return truss_detail as StructureDetail;
				}
				foreach (ITrussDetail truss_detail in _intermediateDetails)
				{
					yield return truss_detail as StructureDetail;
				}
				foreach (ITrussDetail detail in _rightDetails)
				{
					yield return detail as StructureDetail;
				}
			}
		}

		/// <summary>
		/// The replacement is appended at the end of the list, not at the original's position, so
		/// list order changes after an update.
		/// </summary>
		private bool UpdateDetailInList(ITrussDetail originalDetail, ITrussDetail newDetail, List<ITrussDetail> details, AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd = AnalyticalDesignMethodEndChoice.NotApplicable)
		{
			if (newDetail is null)
			{
				return false;
			}
			// Contains uses the detail's equality, so the caller must pass the instance held here
			// or an equal one.
			if (!details.Contains(originalDetail))
			{
				return false;
			}

			details.Remove(originalDetail);
			details.Add(new StructureDetail(newDetail, analyticalDesignMethodEnd));
			return true;
		}

		/// <summary>Updates an existing detail.</summary>
		/// <param name="originalDetail">Original detail to update with the new information</param>
		/// <param name="newDetail">New detail information to store.</param>
		/// <returns>True if we are able to update the detail, false otherwise.</returns>
		public bool UpdateDetail(ITrussDetail originalDetail, ITrussDetail newDetail, AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd = AnalyticalDesignMethodEndChoice.NotApplicable)
		{
			// Lists are tried left, intermediate, right and the first success stops the search, so
			// a detail found in two lists is replaced in one only.
			if (UpdateDetailInList(originalDetail, newDetail, _leftDetails, analyticalDesignMethodEnd) ||
				UpdateDetailInList(originalDetail, newDetail, _intermediateDetails, AnalyticalDesignMethodEndChoice.NotApplicable) ||
				UpdateDetailInList(originalDetail, newDetail, _rightDetails, analyticalDesignMethodEnd))
			{
				return true;
			}
			return false;
		}

		/// <summary>Adds a new detail to the intermediate system.</summary>
		/// <param name="newDetail">New detail to store.</param>
		/// <returns>True if we are able to add the new detail in the Intermediate list, false otherwise.</returns>
		public bool AddIntermediateDetail(ITrussDetail newDetail)
		{
			if (newDetail is null)
			{
				return false;
			}

			_intermediateDetails.Add(new StructureDetail(newDetail, AnalyticalDesignMethodEndChoice.NotApplicable));
			return true;
		}

		/// <summary>
		/// Closed ranges: touching ends count as overlapping, e.g. 0..2 and 2..4 overlap.
		/// </summary>
		private bool RangesOverlap(float low1, float high1, float low2, float high2)
		{
			if (low2 > high1 || low1 > high2)
			{
				return false;
			}
			return true;
		}

		/// <summary>Compares two details to determine if they match.</summary>
		/// <param name="detail1">First detail to compare.</param>
		/// <param name="detail2">Second detail to compare.</param>
		/// <returns>True if they match, false otherwise.</returns>
		private bool DetailsMatch(ITrussDetail detail1, ITrussDetail detail2)
		{
			// see if detail types match
			if (detail1.DetailType != detail2.DetailType)
			{
				return false;
			}

			float detailWidth1 = detail1.DetailWidth;
			float detailWidth2 = detail2.DetailWidth;

			// give points a valid narrow width, because the details do not really have a width
			if (detailWidth1 < 1.5)
			{
				detailWidth1 = 1.5f;
			}
			if (detailWidth2 < 1.5)
			{
				detailWidth2 = 1.5f;
			}
			// Only type and horizontal position are compared; Y is ignored.
			return RangesOverlap(detail1.Location.X - detailWidth1 / 2, detail1.Location.X + detailWidth1 / 2, detail2.Location.X - detailWidth2 / 2, detail2.Location.X + detailWidth2 / 2);
		}

		/// <summary>Returns the first detail that matches the provided imaging detail.</summary>
		/// <param name="detail">Measured imaging detail to compare.</param>
		/// <returns>The first detail that matches, null if none are found.</returns>
		public ITrussDetail MatchingDetail(ITrussDetail detail)
		{
			return StructureDetails.FirstOrDefault(d => DetailsMatch(d, detail));
		}

		/// <summary>Moves a detail in our collection.</summary>
		/// <param name="detail">Detail to move.</param>
		/// <param name="newLocation">The new location of the detail.</param>
		/// <param name="offset">The location of the mouse within the detail to retain during the move.  For example,
		/// only storing the new location will cause the left hand corner of the detail to be aligned at that point. 
		/// Storing the offset will allow the detail to be relocated were it needs to be.</param>
		public void MoveDetail(ITrussDetail detail, Point2D newLocation, Point2D offset)
		{
			StructureDetail originalDetail = StructureDetails.FirstOrDefault(d => ReferenceEquals(d, detail));
			// didn't work, see if we have something that matches by this point
			if (originalDetail == null)
			{
				// A foreign or copied detail is resolved by type and X overlap, so a different
				// nearby detail of the same type may be the one moved.
				originalDetail = MatchingDetail(detail) as StructureDetail;
			}

			// we found something that matches, move it.
			if (originalDetail != null)
			{
				// Example: mouse at (100, 20) with offset (4, 1) places the detail at (96, 19).
				originalDetail.Location = new Point2D(newLocation.X - offset.X, newLocation.Y - offset.Y);
			}
		}

		/// <summary>Removes a matching detail from our collection.</summary>
		/// <param name="detailToDelete">Detail to remove from the collection.</param>
		public void RemoveMatchingDetail(ITrussDetail detailToDelete)
		{
			StructureDetail foundDetail = StructureDetails.FirstOrDefault(d => DetailsMatch(d, detailToDelete));
			if (foundDetail != null)
			{
				// Intermediate is checked first so a detail held in several lists is removed from
				// one only.
				if (_intermediateDetails.Contains(foundDetail))
				{
					_intermediateDetails.Remove(foundDetail);
				}
				else if (_leftDetails.Contains(foundDetail))
				{
					_leftDetails.Remove(foundDetail);
				}
				else if (_rightDetails.Contains(foundDetail))
				{
					_rightDetails.Remove(foundDetail);
				}
			}
		}

		/// <summary>Compares two StructureDetailCollection to see if they are identical.</summary> 
		/// <param name="details">StructureDetailCollection to compare with the reference.</param> 
		/// <returns>True if the details are same, false otherwise.</returns>
		public virtual bool AreSame(StructureDetailCollection details)
		{
			bool areSame = true;
			// With a null argument the later checks are skipped, so the null is never
			// dereferenced.
			if (details == null)
			{
				areSame = false;
			}

			if (areSame == true)
			{
				areSame = AreDetailsSame(_leftDetails, details._leftDetails);
			}
			if (areSame == true)
			{
				areSame = AreDetailsSame(_rightDetails, details._rightDetails);
			}
			if (areSame == true)
			{
				areSame = AreDetailsSame(_intermediateDetails, details._intermediateDetails);
			}
			return areSame;
		}

		/// <summary>
		/// Same as AreSame, but each detail comparison uses AreSameIgnoringVariableValues.
		/// </summary>
		public virtual bool AreSameIgnoringVariableValues(StructureDetailCollection details)
		{
			bool areSame = true;
			if (details == null)
			{
				areSame = false;
			}

			if (areSame == true)
			{
				areSame = AreDetailsSame(_leftDetails, details._leftDetails, ignoreVariableValues: true);
			}
			if (areSame == true)
			{
				areSame = AreDetailsSame(_rightDetails, details._rightDetails, ignoreVariableValues: true);
			}
			if (areSame == true)
			{
				areSame = AreDetailsSame(_intermediateDetails, details._intermediateDetails, ignoreVariableValues: true);
			}
			return areSame;
		}

		/// <summary>Compares two detail collections to see if they are identical for MDSM</summary> 
		/// <param name="TrussOneDetail">first detail collection to compare.</param>
		/// <param name="TrussTwoDetail">second detail collection to compare.</param>
		/// <returns>True if the details are same, false otherwise.</returns>
		public static bool CanDetailsConsolidateMDSM(IList<ITrussDetail> TrussOneDetail, IList<ITrussDetail> TrussTwoDetail)
		{
			//in MDSM we allow you to consolidate (e.g. combined Attached Frame with Block Fill) if two trusses details are the same
			//but not identical (e.g Sta1)

			int trussOneDetailsConsolidateCount = 0;
			// Both directions are counted so that every detail on either side has a partner, not
			// only the first side.
			int TrussTwoDetailsConsolidateCount = 0;

			if (TrussOneDetail.Count == TrussTwoDetail.Count)
			{
				for (int i = 0; i < TrussOneDetail.Count; i++)
				{
					StructureDetail DetailTrussOne = TrussOneDetail[i] as StructureDetail;
					if (DetailTrussOne != null)
					{
						for (int j = 0; j < TrussTwoDetail.Count; j++)
						{
							StructureDetail DetailTrussTwo = TrussTwoDetail[j] as StructureDetail;
							if (DetailTrussOne.CanConsolidateMDSM(DetailTrussTwo) == true)
							{
								trussOneDetailsConsolidateCount++;
								break;
							}
						}
					}
				}
				for (int j = 0; j < TrussTwoDetail.Count; j++)
				{
					StructureDetail DetailTrussTwo = TrussTwoDetail[j] as StructureDetail;
					if (DetailTrussTwo != null)
					{
						for (int i = 0; i < TrussOneDetail.Count; i++)
						{
							StructureDetail DetailTrussOne = TrussOneDetail[i] as StructureDetail;
							if (DetailTrussTwo.CanConsolidateMDSM(DetailTrussOne) == true)
							{
								TrussTwoDetailsConsolidateCount++;
								break;
							}
						}
					}
				}
			}

			// All three conditions must hold: equal sizes and every item on both sides has a
			// consolidatable partner.
			return (TrussOneDetail.Count == TrussTwoDetail.Count && trussOneDetailsConsolidateCount == TrussTwoDetailsConsolidateCount && trussOneDetailsConsolidateCount == TrussOneDetail.Count);
		}

		/// <summary>Compares two detail collections to see if they are identical.</summary> 
		/// <param name="TrussOneDetail">first detail collection to compare.</param>
		/// <param name="TrussTwoDetail">second detail collection to compare.</param>
		/// <returns>True if the details are same, false otherwise.</returns>
		public static bool AreDetailsSame(IList<ITrussDetail> TrussOneDetail, IList<ITrussDetail> TrussTwoDetail, bool ignoreVariableValues = false)
		{
			// Matching is order-independent and each item is checked for any partner, so
			// duplicates are not paired one to one; lists of equal length with the same duplicates
			// in different counts can still compare as same.
			if (TrussOneDetail.Count != TrussTwoDetail.Count)
			{
				return false;
			}

			int TrussOneDetailsMatchCount = 0;
			int TrussTwoDetailsMatchCount = 0;

			for (int i = 0; i < TrussOneDetail.Count; i++)
			{
				StructureDetail DetailTrussOne = TrussOneDetail[i] as StructureDetail;
				if (DetailTrussOne != null)
				{
					for (int j = 0; j < TrussTwoDetail.Count; j++)
					{
						StructureDetail DetailTrussTwo = TrussTwoDetail[j] as StructureDetail;
						if ((!ignoreVariableValues && DetailTrussOne.AreSame(DetailTrussTwo)) || (ignoreVariableValues && DetailTrussOne.AreSameIgnoringVariableValues(DetailTrussTwo)))
						{
							TrussOneDetailsMatchCount++;
							break;
						}
					}
				}
			}
			for (int j = 0; j < TrussTwoDetail.Count; j++)
			{
				StructureDetail DetailTrussTwo = TrussTwoDetail[j] as StructureDetail;
				if (DetailTrussTwo != null)
				{
					for (int i = 0; i < TrussOneDetail.Count; i++)
					{
						StructureDetail DetailTrussOne = TrussOneDetail[i] as StructureDetail;
						if ((!ignoreVariableValues && DetailTrussTwo.AreSame(DetailTrussOne)) || (ignoreVariableValues && DetailTrussTwo.AreSameIgnoringVariableValues(DetailTrussOne)))
						{
							TrussTwoDetailsMatchCount++;
							break;
						}
					}
				}
			}

			// Any item that is not a StructureDetail is never counted, so its presence makes the
			// lists differ.
			return (TrussOneDetailsMatchCount == TrussTwoDetailsMatchCount && TrussOneDetailsMatchCount == TrussOneDetail.Count);
		}

		/// <summary>Reverses the left and right sides of the structure.</summary>
		/// <param name="span">The span of the structure.</param>
		public void ReverseLeftRight(float span)
		{
			// do the lists first
			List<ITrussDetail> detailList = _leftDetails;
			// Swapping lists only moves the side ownership; the X values are mirrored below.
			_leftDetails = _rightDetails;
			_rightDetails = detailList;

			// now update each of the details.
			foreach (StructureDetail detail in _leftDetails)
			{
				// Mirrors about the span, e.g. with span 300 a detail at X 40 moves to X 260; Y is
				// unchanged.
				detail.Location = new Point2D(span - detail.Location.X, detail.Location.Y);
			}
			foreach (StructureDetail detail in _intermediateDetails)
			{
				detail.Location = new Point2D(span - detail.Location.X, detail.Location.Y);
			}
			foreach (StructureDetail detail in _rightDetails)
			{
				detail.Location = new Point2D(span - detail.Location.X, detail.Location.Y);
			}
		}

		/// <summary>Copies the contents of the provided detail collection to this object</summary>
		/// <param name="from">Details to copy.</param>
		public void Copy(StructureDetailCollection from)
		{
			if ((from == null) || ReferenceEquals(this, from))
			{
				return;
			}

			// left detail list
			_leftDetails.Clear();
			// Getter recreates a null source list here, while the next two checks read the fields
			// directly.
			if (from.LeftDetails != null)
			{
				_leftDetails.AddRange(from._leftDetails.Select(CloneDetail));
			}

			// right detail list
			_rightDetails.Clear();
			if (from._rightDetails != null)
			{
				_rightDetails.AddRange(from._rightDetails.Select(CloneDetail));
			}

			// intermediate
			_intermediateDetails.Clear();
			if (from._intermediateDetails != null)
			{
				_intermediateDetails.AddRange(from._intermediateDetails.Select(CloneDetail));
			}
		}

		private ITrussDetail CloneDetail(ITrussDetail detail)
		{
			// Clones always get NotApplicable, so the source's end choice is not carried into the
			// copies.
			return new StructureDetail(detail, AnalyticalDesignMethodEndChoice.NotApplicable);
		}

		/// <summary>
		/// Loads our serialization information into the serialize object.
		/// </summary>
		/// <param name="info">Serialization information read in from the stream.</param>
		/// <param name="context">Contextual values set during the serialization. To be used but not modified.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}
	}
}
