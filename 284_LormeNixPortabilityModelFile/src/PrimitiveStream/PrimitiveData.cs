/*
 * Defines the in-memory shapes for decoded primitive model data. A generic PrimitiveData container
 * holds a header, lists of level, object-type and bookmark records, and a graph of a type the
 * caller chooses. Small types for vectors, meshes, face collections and object grouping sit beside
 * it. Most are plain holders. PrimitiveDataMeshFaces keeps its inner lists across clears and fills
 * them again on later adds.
 */
using System;
using System.Collections.Generic;


namespace LormeNix.Portability.ModelFile.PrimitiveStream
{
	/// <summary>
	/// Represents an internal view of the decoded LormeNix primitive 3D model data.  This 
	/// class is a generic container for any <c>primitiveGraph3d</c> defined data.
	/// </summary>
	/// <typeparam name="TPrim3D">The actual primitive 3D model graph structure.</typeparam>
	public class PrimitiveData<TPrim3D>
	{
		PrimitiveDataHeader header;
		List<PrimitiveDataLevelInfo> levels;
		List<PrimitiveDataObjectTypeInfo> objectTypes;
		List<PrimitiveDataBookmark> bookmarks;
		TPrim3D primitiveGraph3d;

		public PrimitiveDataHeader Header { get { return header; } }

		public IList<PrimitiveDataLevelInfo> Levels { get { return levels; } }
		
		public IList<PrimitiveDataObjectTypeInfo> ObjectTypes { get { return objectTypes; } }
		
		public IList<PrimitiveDataBookmark> Bookmarks { get { return bookmarks; } }
		
		public TPrim3D PrimitiveGraph3D
		{
			get { return primitiveGraph3d; }
			set { primitiveGraph3d = value; }
		}

		/// <summary>
		/// A null header is replaced by a new PrimitiveDataHeader. The three lists start empty and
		/// their properties return the lists themselves, so callers add records through Levels,
		/// ObjectTypes and Bookmarks.
		/// </summary>
		public PrimitiveData(PrimitiveDataHeader primitiveHeader = null)
		{
			header = primitiveHeader != null ? primitiveHeader : new PrimitiveDataHeader();
			levels = new List<PrimitiveDataLevelInfo>();
			objectTypes = new List<PrimitiveDataObjectTypeInfo>();
			bookmarks = new List<PrimitiveDataBookmark>();
		}
	}

	public class PrimitiveDataLevelInfo
	{
		int id;
		string name;
		float height;

		public int ID { get { return id; } }
		public string Name { get { return name; } }
		public float Height { get { return height; } }

		public PrimitiveDataLevelInfo(int levelIndexID, string levelName, float levelHeight)
		{
			// Only the name is checked; the id and height are stored as given.
			if (string.IsNullOrEmpty(levelName))
				throw new ArgumentException("Must specify non-null/empty string name for level.", "levelName");

			id = levelIndexID;
			name = levelName;
			height = levelHeight;
		}

		#region Object Override
		public override string ToString()
		{
			// For id 2, name Ground and height 3.5 this yields 2] "Ground" - 3.5.
			return string.Format("{0}] \"{1}\" - {2}", id, name, height);
		}
		#endregion Object Override
	}

	public class PrimitiveDataObjectTypeInfo
	{
		int id;
		string name;

		public int ID { get { return id; } }
		public string Name { get { return name; } }

		public PrimitiveDataObjectTypeInfo(int objectTypeIndexID, string objectTypeName)
		{
			id = objectTypeIndexID;
			name = objectTypeName;
		}

		#region Object Override
		public override string ToString()
		{
			return string.Format("{0}] \"{1}\"", id, name);
		}
		#endregion Object Override
	}

	public class PrimitiveDataBookmark
	{
		/// <summary>
		/// Public fields with no checks; a new instance has a null Name and vectors of all zeros.
		/// </summary>
		public string Name;
		public BookmarkViewType ViewType;
		public bool IsBestFit;
		public float ZoomScale;
		public VectorData3 CameraUp;
		public VectorData3 CameraPos;
		public VectorData3 LookAt;
	}

	public struct VectorData2
	{
		public float X;
		public float Y;

		public VectorData2(float x, float y)
		{
			X = x;
			Y = y;
		}
	}

	public struct VectorData3
	{
		public float X;
		public float Y;
		public float Z;

		public VectorData3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}

	public class PrimitiveDataMesh
	{
		List<VectorData3> rawVertices;
		List<int> rawIndices;
		// this is a specific ARGB value
		int rawColor;

		public List<VectorData3> RawVertices { get { return rawVertices; } }

		public List<int> RawIndices { get { return rawIndices; } }

		public int RawColor
		{
			get { return rawColor; }
			set { rawColor = value; }
		}

		public PrimitiveDataMesh()
		{
			rawVertices = new List<VectorData3>();
			rawIndices = new List<int>();
		}

		public void ClearData()
		{
			rawVertices.Clear();
			rawIndices.Clear();
			rawColor = 0;
		}

		/// <summary>
		/// A mesh with empty lists but a nonzero color still counts as not empty; after ClearData
		/// resets all three, this returns true.
		/// </summary>
		public bool IsEmpty()
		{
			return rawVertices.Count == 0 && rawIndices.Count == 0 && rawColor == 0;
		}

		#region Object Override
		public override string ToString()
		{
			return string.Format("Vertices: ({0}) Indices: ({1})", rawVertices.Count, rawIndices.Count);
		}
		#endregion Object Override
	}

	// state/util class for collecting face data
	public class PrimitiveDataMeshFaces
	{
		/// <summary>
		/// Inner lists stay in place after ClearData; faceCount, not faces.Count, marks how many
		/// are in use.
		/// </summary>
		List<List<int>> faces;
		int faceCount;

		public int FaceCount { get { return faceCount; } }

		public PrimitiveDataMeshFaces()
		{
			faces = new List<List<int>>();
		}

		/// <summary>
		/// Reuses the list at position faceCount when one remains from before a clear, otherwise
		/// appends a new one. For example, after three adds and a clear, the next add fills
		/// faces[0] again: FaceCount becomes 1 while faces.Count stays 3.
		/// </summary>
		public void AddFace(IList<int> newFaceIndices)
		{
			int currentIndex = faceCount;
			faceCount++;

			List<int> currentFace = null;
			if (currentIndex >= faces.Count)
			{
				currentFace = new List<int>();
				faces.Add(currentFace);
			}
			else
			{
				currentFace = faces[currentIndex];
			}
			
			for (int faceIndex = 0; faceIndex < newFaceIndices.Count; faceIndex++)
			{
				currentFace.Add(newFaceIndices[faceIndex]);
			}
		}

		/// <summary>
		/// Callers should keep faceIndex between 0 and FaceCount - 1.
		/// </summary>
		public IList<int> GetFace(int faceIndex)
		{
			return faces[faceIndex];
		}

		/// <summary>
		/// Empties only the lists in use and keeps them, so AddFace can reuse them instead of
		/// creating new ones.
		/// </summary>
		public void ClearData()
		{
			for (int faceIndex = 0; faceIndex < faceCount; faceIndex++)
			{
				faces[faceIndex].Clear();
			}
			faceCount = 0;
		}

		public bool IsEmpty()
		{
			return faceCount == 0;
		}

		#region Object Override
		public override string ToString()
		{
			return string.Format("Faces: ({0})", faceCount);
		}
		#endregion Object Override
	}

	public struct ObjectGroupInfo
	{
		/// <summary>
		/// The level index is a byte and the object type index a ushort, limiting them to 255 and
		/// 65535.
		/// </summary>
		byte levelIndex;
		ushort objectTypeIndex;
		string objectName;
		object tag;

		public byte LevelIndex { get { return levelIndex; } set { levelIndex = value; } }

		public ushort ObjectTypeIndex { get { return objectTypeIndex; } set { objectTypeIndex = value; } }

		public string ObjectName { get { return objectName; } set { objectName = value; } }

		public object Tag { get { return tag; } set { tag = value; } }
	}
}
