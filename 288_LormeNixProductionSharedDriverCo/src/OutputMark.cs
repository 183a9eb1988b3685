/*
 * Carries one mark placed on a piece: where it sits (reference face, face, X and Y location with
 * their text modifiers, end X location, edge distance), what it prints (text and its height,
 * printing modifier, category) and details of the member it is attached to. The copy constructor
 * takes every property across, and Clone returns the result as an IOutputPieceFeature, which lets
 * a member record clone its list of piece features without knowing the concrete feature type.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputMark : IOutputMark
    {
		public OutputMark()
		{
		}

		/// <summary>
		/// Every property is copied by plain assignment. Strings are immutable and numbers and
		/// flags are copied by value, so for these the copy is independent; a property added to the
		/// class must also be assigned here, or Clone will leave it at its default.
		/// </summary>
		public OutputMark(OutputMark outputMark)
		{
			ReferenceFace = outputMark.ReferenceFace;
			LocationX = outputMark.LocationX;
			LocationY = outputMark.LocationY;
			PrintingModifier = outputMark.PrintingModifier;
			LocationXModifier = outputMark.LocationXModifier;
			LocationYModifier = outputMark.LocationYModifier;
			TextHeight = outputMark.TextHeight;
			Text = outputMark.Text;
			Id = outputMark.Id;
			MatchingId = outputMark.MatchingId;
			Face = outputMark.Face;
			MarkCategory = outputMark.MarkCategory;
			AttachedMemberAlignment = outputMark.AttachedMemberAlignment;
			AttachedMemberType = outputMark.AttachedMemberType;
			AttachedMemberIsRaked = outputMark.AttachedMemberIsRaked;
			MarkAttachedMemberExtents = outputMark.MarkAttachedMemberExtents;
			AttachedMemberIsFlat = outputMark.AttachedMemberIsFlat;
			AttachedMemberIsPost = outputMark.AttachedMemberIsPost;
			AttachedMemberIsStaggered = outputMark.AttachedMemberIsStaggered;
			EndXLocation = outputMark.EndXLocation;
			Ignore = outputMark.Ignore;
			EdgeDistance = outputMark.EdgeDistance;
			Width = outputMark.Width;
			DepthRemaining = outputMark.DepthRemaining;
			MemberEnd = outputMark.MemberEnd;
		}

		public int ReferenceFace { get; set; }
	    public double LocationX { get; set; }
        public double LocationY { get; set; }
        public string PrintingModifier { get; set; }
        public string LocationXModifier { get; set; }
        public string LocationYModifier { get; set; }
        public double TextHeight { get; set; }
        public string Text { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public PieceFace Face { get; set; }
        public OutputMarkCategory MarkCategory { get; set; }
        public PieceFeatureAlignment AttachedMemberAlignment { get; set; }
        public string AttachedMemberType { get; set; }
        public bool AttachedMemberIsRaked { get; set; }
        public bool MarkAttachedMemberExtents { get; set; }
        public bool AttachedMemberIsFlat { get; set; }
        public bool AttachedMemberIsPost { get; set; }
        public bool AttachedMemberIsStaggered { get; set; }
        public double EndXLocation { get; set; }
        public bool Ignore { get; set; }
        public double EdgeDistance { get; set; }
        public double Width { get; set; }
        public double DepthRemaining { get; set; }
        public int MemberEnd { get; set; }

        /// <summary>
        /// Returns the feature interface rather than OutputMark, so callers holding mixed piece
        /// features can copy each one the same way.
        /// </summary>
        public IOutputPieceFeature Clone()
        {
	        return new OutputMark(this);
        }
    }
}
