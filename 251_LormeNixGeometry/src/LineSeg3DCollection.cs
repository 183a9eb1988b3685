using System;
using System.Collections.Generic;

namespace LormeNix.Geometry
{
	/// <summary>
	/// A collection of LineSeg3D objects
	/// </summary>
	[Serializable]
	public sealed class LineSeg3DCollection : List<LineSeg3D>
	{
		#region Constructors (4)

		public LineSeg3DCollection() : base()
		{
		}

		public LineSeg3DCollection(IEnumerable<LineSeg3D> enumerable) : base(enumerable)
		{
		}

		public LineSeg3DCollection(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// A null profile leaves the collection empty; each 2D segment is added with Z = 0.
		/// </summary>
		public LineSeg3DCollection(Polygon2D profile)
		{
			if(profile != null)
			{
				foreach(LineSeg2D segment in profile.Segments)
				{
					this.AddSegments(new LineSeg3D[1]{(LineSeg3D)segment});
				}
			}
		}

		#endregion Constructors

		/// <summary>
		/// Add Segments to the sequence.
		/// </summary>
		/// <param name="segments">The Segments that are added at the end of the list.</param>
		public void AddSegments(params LineSeg3D[] segments)
		{
			foreach(LineSeg3D seg in segments)
			{
				this.Add(seg);
			}
		}

		/// <summary>
		/// Transform each segment by the matrix.
		/// </summary>
		public void TransformBy(TransformationMatrix transform)
		{
			if(transform == null)
			{
				throw new ArgumentNullException("transform");
			}
			for(int i=0;i<Count;i++)
			{
				// LineSeg3D is a class, so lineSeg refers to the stored object, which is changed
				// in place; writing it back stores the same reference.
				LineSeg3D lineSeg = this[i];
				lineSeg.TransformBy(transform);
				this[i] = lineSeg;
			}
		}

		/// <summary>
		/// Translate each segment.
		/// </summary>
		/// <param name="translate">The amount to translate each segment.</param>
		public void TranslateBy(Vector3D translate)
		{
			for(int i=0;i<Count;i++)
			{
				// Start and End are structs, so += assigns a new point through the setter.
				LineSeg3D lineSeg = this[i];
				lineSeg.Start += translate;
				lineSeg.End += translate;
				this[i] = lineSeg;
			}
		}
	}
}
