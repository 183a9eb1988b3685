/*
 * Groups structure detail signatures into left, right and intermediate lists, compares two groups
 * list by list, and copies one group into another. Each list is compared without regard to order
 * using StructureDetailSignature.AreSame, but duplicates must match in number. Fields may be null
 * after GetObjectData, so members reach the lists through the accessors, which recreate missing
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Objects;

namespace LormeNix.Truss
{
	[Serializable]
	public class StructureDetailSignatures : ISerializable
	{
		private List<StructureDetailSignature> leftDetails;
		private List<StructureDetailSignature> rightDetails;
		private List<StructureDetailSignature> intermediateDetails;

		public StructureDetailSignatures()
		{
			leftDetails = new List<StructureDetailSignature>();
			rightDetails = new List<StructureDetailSignature>();
			intermediateDetails = new List<StructureDetailSignature>();
		}

		public StructureDetailSignatures(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}

		public List<StructureDetailSignature> LeftDetails
		{
			get
			{
				// Lazy creation means LeftDetails never returns null, which AreSame,
				// AreDetailsSame and Copy rely on.
				if (leftDetails == null)
					leftDetails = new List<StructureDetailSignature>();
				return leftDetails;
			}
		}

		public List<StructureDetailSignature> RightDetails
		{
			get
			{
				if (rightDetails == null)
					rightDetails = new List<StructureDetailSignature>();
				return rightDetails;
			}
		}

		public List<StructureDetailSignature> IntermediateDetails
		{
			get
			{
				if (intermediateDetails == null)
					intermediateDetails = new List<StructureDetailSignature>();
				return intermediateDetails;
			}
		}

		/// <summary>
		/// Checks to see if this StructureDetailSignatures is the same as another
		/// </summary>
		/// <param name="detailSignatures">the other StructureDetailSignatures to check</param>
		/// <returns>true if the two are considered the same</returns>
		public virtual bool AreSame(StructureDetailSignatures detailSignatures)
		{
			bool same = true;

			// A null argument counts as different, and each later list is compared only while all
			// earlier ones matched.
			if (detailSignatures == null)
				same = false;

			if (same)
				same = AreDetailsSame(LeftDetails, detailSignatures.LeftDetails);
			if (same)
				same = AreDetailsSame(RightDetails, detailSignatures.RightDetails);
			if (same)
				same = AreDetailsSame(IntermediateDetails, detailSignatures.IntermediateDetails);

			return same;
		}

		/// <summary>
		/// Compares the details to check for similarities
		/// </summary>
		/// <param name="lhs">the first list of details</param>
		/// <param name="rhs">the second list of details</param>
		/// <returns>true if they are all exactly the same</returns>
		private bool AreDetailsSame(List<StructureDetailSignature> lhs, List<StructureDetailSignature> rhs)
		{
			// Lists of different sizes cannot pair one to one, so this exits early; two empty
			// lists end with both counts 0 and compare equal.
			if (lhs.Count != rhs.Count)
				return false;

			//we have to loop in two different loops to make sure both are the same
			int outerSameCount = 0;
			int innerSameCount = 0;
			// Matching removes from a working copy, so each rhs element pairs with at most one lhs
			// element and the caller's list is untouched. Example: lhs [A, A] against rhs [A, B]
			// gives outerSameCount 1, not 2, so the result is false.
			List<StructureDetailSignature> unmatchedRhs = new List<StructureDetailSignature>(rhs);
			foreach (StructureDetailSignature lhsSignature in lhs)
			{
				for (int i = 0; i < unmatchedRhs.Count; i++)
				{
					if (lhsSignature.AreSame(unmatchedRhs[i]))
					{
						outerSameCount++;
						unmatchedRhs.RemoveAt(i);
						break;
					}
				}
			}

			// Repeats the matching from rhs's side with rhs signatures as the argument to AreSame,
			// so the result also depends on AreSame called the other way. Example: lhs [A, B], rhs
			// [B, A] gives 2 in both passes, equal to lhs.Count, so true.
			List<StructureDetailSignature> unmatchedLhs = new List<StructureDetailSignature>(lhs);
			foreach (StructureDetailSignature rhsSignature in rhs)
			{
				for (int i = 0; i < unmatchedLhs.Count; i++)
				{
					if (unmatchedLhs[i].AreSame(rhsSignature))
					{
						innerSameCount++;
						unmatchedLhs.RemoveAt(i);
						break;
					}
				}
			}

			if ((outerSameCount == innerSameCount) && (outerSameCount == lhs.Count))
				return true;
			return false;
		}

		/// <summary>
		/// Copy this StructureDetailSignatures from another
		/// </summary>
		/// <param name="from">the StructureDetailSignatures to copy information from</param>
		public void Copy(StructureDetailSignatures from)
		{
			// Self-copy is skipped because clearing the target first would also empty the source.
			if (from == null || ReferenceEquals(this, from))
				return;

			LeftDetails.Clear();
			if (from.LeftDetails != null)
				LeftDetails.AddRange(from.LeftDetails.Select(signature => CloneSignature(signature)));

			RightDetails.Clear();
			if (from.RightDetails != null)
				RightDetails.AddRange(from.RightDetails.Select(signature => CloneSignature(signature)));

			IntermediateDetails.Clear();
			if (from.IntermediateDetails != null)
				IntermediateDetails.AddRange(from.IntermediateDetails.Select(signature => CloneSignature(signature)));
		}

		private StructureDetailSignature CloneSignature(StructureDetailSignature signature)
		{
			// A new instance per entry means this group's lists hold their own signature objects,
			// not the source's.
			StructureDetailSignature newSignature = new StructureDetailSignature();
			newSignature.Copy(signature);
			return newSignature;
		}

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			//optimize serialization size
			if (leftDetails != null && leftDetails.Count == 0)
				leftDetails = null;
			if (rightDetails != null && rightDetails.Count == 0)
				rightDetails = null;
			if (intermediateDetails != null && intermediateDetails.Count == 0)
				intermediateDetails = null;

			SerializationHelper.GetFieldData(this, info, context);
		}

		#endregion
	}
}
