/*
 * Typed CollectionBase wrappers for member output: a 2D face outline of FPoints, a list of such
 * outlines, a 3D face with its face type, and a list of those 3D faces.
 */
using System;
using System.Collections;
using Lormenix.Design;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Input;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;

namespace Daldaren.Member
{
	public class CFaceView: CollectionBase
	{
		public int Add(FPoint p)
		{
			return List.Add(p);
		}

		public FPoint this[int index]
		{
			get
			{
				// An index outside 0 to Count - 1 returns null instead of throwing.
				if (index < 0 ||
					index >= List.Count)
				{
					return null;
				}
				return (FPoint)List[index];
			}
		}
	}

	public class CMemberViewCollection: CollectionBase
	{
		public int Add(CFaceView f)
		{
			return List.Add(f);
		}
	}

	public class CFaceVertices: CollectionBase
	{
		FaceType facetype;  
		
		public FaceType FType
		{
			get
			{
				return facetype;
			}
			set
			{
				facetype = value;
			}
		}

		public int Add(Point3D f)
		{
			return List.Add(f);
		}
	}

	public class CMemberFaceCollection: CollectionBase
	{
		public int Add(CFaceVertices f)
		{
			return List.Add(f);
		}
	}
}
