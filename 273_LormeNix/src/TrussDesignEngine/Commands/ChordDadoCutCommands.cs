using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// The engine's dado cuts on the chords of modeled trusses, and the geometry the three dado cut
	/// commands share. Written from the commands' contracts (part 273's abstract Add, Edit and
	/// Delete commands) and their callers (part 324's dado cut handlers): lengths are in the
	/// suite's unit (inches), relative to the truss, as the chord's outline and the cut's centre.
	/// </summary>
	public static class ChordDadoCuts
	{
		private const float Tolerance = 0.001f;

		private static readonly ConditionalWeakTable<IModeledTrussFrame, List<KeyValuePair<ITrussMember, ChordDadoCut>>> cuts =
			new ConditionalWeakTable<IModeledTrussFrame, List<KeyValuePair<ITrussMember, ChordDadoCut>>>();

		/// <summary>
		/// The dado cuts of the modeled truss, each with the chord it is cut in.
		/// </summary>
		public static IEnumerable<KeyValuePair<ITrussMember, IDadoCut>> Of(IModeledTrussFrame modeledTruss)
		{
			if (modeledTruss == null || !cuts.TryGetValue(modeledTruss, out var list))
				return Enumerable.Empty<KeyValuePair<ITrussMember, IDadoCut>>();
			return list.Select(pair => new KeyValuePair<ITrussMember, IDadoCut>(pair.Key, pair.Value)).ToList();
		}

		internal static List<KeyValuePair<ITrussMember, ChordDadoCut>> List(IModeledTrussFrame modeledTruss)
		{
			return cuts.GetValue(modeledTruss, _ => new List<KeyValuePair<ITrussMember, ChordDadoCut>>());
		}

		/// <summary>
		/// The stored cut the given one is: the same reference, or one on the chord with the same values.
		/// </summary>
		internal static ChordDadoCut Find(IModeledTrussFrame modeledTruss, ITrussMember chord, IDadoCut cut)
		{
			if (modeledTruss == null || chord == null || cut == null || !cuts.TryGetValue(modeledTruss, out var list))
				return null;
			return list.Where(pair => pair.Key == chord).Select(pair => pair.Value)
				.FirstOrDefault(stored => ReferenceEquals(stored, cut) || stored.SameValues(cut));
		}

		internal static bool IsChord(ITrussMember member)
		{
			return member != null && (member.MemberType == MemberType.TC || member.MemberType == MemberType.BC);
		}

		/// <summary>
		/// The chord's frame: a unit vector along it (left to right, or upwards on a vertical chord)
		/// and one across it (upwards, or to the right on a vertical chord).
		/// </summary>
		internal static void Axes(ITrussMember chord, out Point2D along, out Point2D across)
		{
			float cos = (float)Math.Cos(chord.Angle), sin = (float)Math.Sin(chord.Angle);
			if (cos < -Tolerance || (Math.Abs(cos) <= Tolerance && sin < 0))
			{
				cos = -cos;
				sin = -sin;
			}
			along = new Point2D(cos, sin);
			across = Math.Abs(cos) <= Tolerance ? new Point2D(1, 0) : new Point2D(-sin, cos);
		}

		private static float Dot(Point2D p, Point2D v)
		{
			return p.X * v.X + p.Y * v.Y;
		}

		/// <summary>
		/// Whether the cut is made from the chord's top (right on a vertical chord) edge.
		/// </summary>
		internal static bool FromTopEdge(ITrussMember chord, IDadoCut cut)
		{
			return Math.Abs(Math.Cos(chord.Angle)) <= Tolerance
				? cut.CutEdgePlacement == DadoCutEdgePlacement.Right
				: cut.CutEdgePlacement == DadoCutEdgePlacement.Top;
		}

		/// <summary>
		/// The chord's depth across it, and the span along it of the edge the cut is made from (its
		/// outline's points on that edge; the whole outline where the edge has fewer than two).
		/// </summary>
		internal static void ChordExtents(ITrussMember chord, bool topEdge, out float edgeAcross, out float depth, out float start, out float end)
		{
			Axes(chord, out Point2D along, out Point2D across);
			List<Point2D> points = chord.Polygon.ToList();
			float low = points.Min(p => Dot(p, across)), high = points.Max(p => Dot(p, across));
			edgeAcross = topEdge ? high : low;
			depth = high - low;
			float edge = edgeAcross;
			List<float> onEdge = points.Where(p => Math.Abs(Dot(p, across) - edge) <= Tolerance).Select(p => Dot(p, along)).ToList();
			if (onEdge.Count < 2)
				onEdge = points.Select(p => Dot(p, along)).ToList();
			start = onEdge.Min();
			end = onEdge.Max();
		}

		/// <summary>
		/// The ends of a member's top (right on a vertical member) or bottom (left) edge, as its
		/// outline gives them (part 215's member lines).
		/// </summary>
		public static void EdgeLine(ITrussMember member, bool topEdge, out Point2D start, out Point2D end)
		{
			Axes(member, out Point2D along, out Point2D across);
			ChordExtents(member, topEdge, out float edge, out _, out float first, out float last);
			start = new Point2D(first * along.X + edge * across.X, first * along.Y + edge * across.Y);
			end = new Point2D(last * along.X + edge * across.X, last * along.Y + edge * across.Y);
		}

		/// <summary>
		/// The cut's span along the chord (its centre less and plus half its length).
		/// </summary>
		internal static void CutSpan(ITrussMember chord, IDadoCut cut, out float start, out float end)
		{
			Axes(chord, out Point2D along, out _);
			float centre = Dot(cut.CutCenter, along);
			start = centre - cut.CutLength / 2f;
			end = centre + cut.CutLength / 2f;
		}

		/// <summary>
		/// The cut's outline: four corners, the bottom edge from corner 0 to 3 and the top edge from
		/// corner 1 to 2, the depth measured in from the edge it is made from.
		/// </summary>
		internal static List<Point2D> Outline(ITrussMember chord, IDadoCut cut)
		{
			Axes(chord, out Point2D along, out Point2D across);
			bool top = FromTopEdge(chord, cut);
			ChordExtents(chord, top, out float edge, out _, out _, out _);
			CutSpan(chord, cut, out float start, out float end);
			float low = top ? edge - cut.CutDepth : edge, high = top ? edge : edge + cut.CutDepth;
			Func<float, float, Point2D> at = (s, t) => new Point2D(s * along.X + t * across.X, s * along.Y + t * across.Y);
			return new List<Point2D> { at(start, low), at(start, high), at(end, high), at(end, low) };
		}

		/// <summary>
		/// The checks of a cut on its chord: a chord (top or bottom), a length and a depth, the
		/// depth less than the chord's, the cut within the chord's ends, no overlap with the
		/// chord's other cuts from the same edge.
		/// </summary>
		internal static bool IsValidOnChord(IModeledTrussFrame modeledTruss, ITrussMember chord, IDadoCut cut, List<string> errors)
		{
			int before = errors.Count;
			if (!IsChord(chord))
			{
				errors.Add("A dado cut can only be made in a top or bottom chord.");
				return false;
			}
			if (cut.CutLength <= 0 || cut.CutDepth <= 0)
			{
				errors.Add("The dado cut length and depth must be greater than zero.");
				return false;
			}
			bool top = FromTopEdge(chord, cut);
			ChordExtents(chord, top, out _, out float depth, out float chordStart, out float chordEnd);
			CutSpan(chord, cut, out float start, out float end);
			if (cut.CutDepth >= depth)
			{
				errors.Add("The dado cut depth must be less than the chord's depth.");
			}
			if (start < chordStart - Tolerance || end > chordEnd + Tolerance)
			{
				errors.Add("The dado cut extends past the end of the chord.");
			}
			foreach (var other in List(modeledTruss).Where(pair => pair.Key == chord && !ReferenceEquals(pair.Value, cut)).Select(pair => pair.Value))
			{
				CutSpan(chord, other, out float otherStart, out float otherEnd);
				if (FromTopEdge(chord, other) == top && start < otherEnd - Tolerance && otherStart < end - Tolerance)
				{
					errors.Add("The dado cut overlaps another dado cut on the chord.");
					break;
				}
			}
			return errors.Count == before;
		}

		/// <summary>
		/// Whether the point lies inside the polygon (crossings of a ray to the right).
		/// </summary>
		internal static bool Inside(IList<Point2D> polygon, Point2D point)
		{
			bool inside = false;
			for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
			{
				Point2D a = polygon[i], b = polygon[j];
				if ((a.Y > point.Y) != (b.Y > point.Y)
					&& point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
				{
					inside = !inside;
				}
			}
			return inside;
		}
	}

	/// <summary>
	/// A dado cut the engine holds: its values as given and its outline on the chord.
	/// </summary>
	public sealed class ChordDadoCut : IDadoCut
	{
		internal ChordDadoCut(IDadoCut values)
		{
			CutCenter = values.CutCenter;
			CutLength = values.CutLength;
			CutDepth = values.CutDepth;
			CutEdgePlacement = values.CutEdgePlacement;
			CutOffsetDistance = values.CutOffsetDistance;
			CutOffsetDirection = values.CutOffsetDirection;
		}

		public IList<Point2D> Polygon { get; internal set; } = new List<Point2D>();

		public DadoCutEdgePlacement CutEdgePlacement { get; set; }

		public Point2D CutCenter { get; set; }

		public float CutLength { get; set; }

		public float CutDepth { get; set; }

		public float CutOffsetDistance { get; set; }

		public DadoCutOffsetDirection CutOffsetDirection { get; set; }

		internal bool SameValues(IDadoCut other)
		{
			return other.CutCenter.X == CutCenter.X && other.CutCenter.Y == CutCenter.Y && other.CutLength == CutLength
				&& other.CutDepth == CutDepth && other.CutEdgePlacement == CutEdgePlacement;
		}
	}

	/// <summary>
	/// Adds a dado cut to a chord of a modeled truss.
	/// </summary>
	public sealed class ChordAddDadoCutCommand : AddDadoCutCommand
	{
		public override bool CanExecute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut dadoCutProps, out List<string> errors)
		{
			errors = new List<string>();
			return modeledTruss != null && dadoCutProps != null
				&& ChordDadoCuts.IsValidOnChord(modeledTruss, selectedChord, dadoCutProps, errors);
		}

		/// <summary>
		/// The new cut (the proposed values copied, its outline made), or null where it is refused.
		/// </summary>
		public override IDadoCut Execute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut dadoCutProps)
		{
			if (!CanExecute(modeledTruss, selectedChord, dadoCutProps, out _))
				return null;
			var cut = new ChordDadoCut(dadoCutProps);
			cut.Polygon = ChordDadoCuts.Outline(selectedChord, cut);
			ChordDadoCuts.List(modeledTruss).Add(new KeyValuePair<ITrussMember, ChordDadoCut>(selectedChord, cut));
			return cut;
		}
	}

	/// <summary>
	/// Edits a dado cut of a chord: its outline is made again from its values.
	/// </summary>
	public sealed class ChordEditDadoCutCommand : EditDadoCutCommand
	{
		public override bool CanExecute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut dadoCutProps)
		{
			return ChordDadoCuts.Find(modeledTruss, selectedChord, dadoCutProps) != null;
		}

		public override bool Execute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut dadoCutProps)
		{
			ChordDadoCut cut = ChordDadoCuts.Find(modeledTruss, selectedChord, dadoCutProps);
			if (cut == null)
				return false;
			if (!ReferenceEquals(cut, dadoCutProps))
			{
				cut.CutCenter = dadoCutProps.CutCenter;
				cut.CutLength = dadoCutProps.CutLength;
				cut.CutDepth = dadoCutProps.CutDepth;
				cut.CutEdgePlacement = dadoCutProps.CutEdgePlacement;
				cut.CutOffsetDistance = dadoCutProps.CutOffsetDistance;
				cut.CutOffsetDirection = dadoCutProps.CutOffsetDirection;
			}
			cut.Polygon = ChordDadoCuts.Outline(selectedChord, cut);
			return true;
		}

		public override bool IsValidAgainstParentChord(IModeledTrussFrame modeledTruss, ITrussMember parentChord, IDadoCut targetDadoCut, ref List<string> errors)
		{
			errors = errors ?? new List<string>();
			return ChordDadoCuts.IsValidOnChord(modeledTruss, parentChord, targetDadoCut, errors);
		}

		/// <summary>
		/// Refused where the other member's outline and the cut's overlap (a corner of either inside the other).
		/// </summary>
		public override bool IsValidAgainstAuxiliaryMember(IModeledTrussFrame modeledTruss, ITrussMember dadoCutChordMember, ITrussMember auxiliaryMember, IDadoCut dadoCutProps, ref List<string> errors)
		{
			errors = errors ?? new List<string>();
			if (auxiliaryMember == null || auxiliaryMember == dadoCutChordMember || auxiliaryMember.Polygon == null)
				return true;
			IList<Point2D> outline = ChordDadoCuts.Outline(dadoCutChordMember, dadoCutProps);
			if (auxiliaryMember.Polygon.Any(p => ChordDadoCuts.Inside(outline, p)) || outline.Any(p => ChordDadoCuts.Inside(auxiliaryMember.Polygon, p)))
			{
				errors.Add("The dado cut overlaps member " + auxiliaryMember.Label + ".");
				return false;
			}
			return true;
		}

		/// <summary>
		/// A cut is regular where neither of its ends lies past the chord's.
		/// </summary>
		public override bool IsDadoCutRegular(ITrussMember selectedChord, IDadoCut dadoCutProps)
		{
			if (!ChordDadoCuts.IsChord(selectedChord) || dadoCutProps == null)
				return false;
			ChordDadoCuts.ChordExtents(selectedChord, ChordDadoCuts.FromTopEdge(selectedChord, dadoCutProps), out _, out _, out float chordStart, out float chordEnd);
			ChordDadoCuts.CutSpan(selectedChord, dadoCutProps, out float start, out float end);
			return start - chordStart >= -0.001f && chordEnd - end >= -0.001f && start < chordEnd && end > chordStart;
		}
	}

	/// <summary>
	/// Removes a dado cut from its chord.
	/// </summary>
	public sealed class ChordDeleteDadoCutCommand : DeleteDadoCutCommand
	{
		public override bool CanExecute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut targetDadoCut)
		{
			return ChordDadoCuts.Find(modeledTruss, selectedChord, targetDadoCut) != null;
		}

		public override bool Execute(IModeledTrussFrame modeledTruss, ITrussMember selectedChord, IDadoCut targetDadoCut)
		{
			ChordDadoCut cut = ChordDadoCuts.Find(modeledTruss, selectedChord, targetDadoCut);
			return cut != null && ChordDadoCuts.List(modeledTruss).RemoveAll(pair => ReferenceEquals(pair.Value, cut)) > 0;
		}
	}
}
