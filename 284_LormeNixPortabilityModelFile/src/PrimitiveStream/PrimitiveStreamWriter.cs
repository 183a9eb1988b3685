/*
 * Writes a PrimitiveData<T> as the raw header bytes, then levels, object types, a back-patched
 * object count with each object's solids and polygons, then version-2 bookmarks. Subclasses fill
 * the level and type lists in GeneratePrimitiveContainers. They emit objects from
 * ProcessPrimitives3D by calling BeginObjectWrite3D, which pulls each mesh through
 * UpdateObjectSolidMesh and UpdateObjectPolygonMesh into two reused buffers. Counts for levels,
 * vertices, faces and triangles are written as single bytes, and solid and polygon counts as
 * uint16.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LormeNix.Portability.ModelFile.PrimitiveStream
{
	public abstract class PrimitiveStreamWriter<T>
	{
		private BinaryWriter binaryWriter = null;

		/// <summary>
		/// Set only for the duration of Write.
		/// </summary>
		private PrimitiveData<T> activeData = null;
		/// <summary>
		/// Incremented by each BeginObjectWrite3D call and reset at the start of WritePrimitives3D;
		/// it becomes the patched object count.
		/// </summary>
		private int writtenObjectCount = 0;
		/// <summary>
		/// Cleared before each Update callback, so nothing from the previous mesh carries over.
		/// </summary>
		private PrimitiveDataMesh rawMeshData = new PrimitiveDataMesh();
		private PrimitiveDataMeshFaces rawSolidMeshFaces = new PrimitiveDataMeshFaces();


		public Stream BaseStream
		{
			get { return binaryWriter.BaseStream; }
		}

		protected PrimitiveData<T> ActiveData
		{
			get { return activeData; }
		}


		protected PrimitiveStreamWriter(Stream outputStream)
		{
			if (outputStream == null)
			{
				throw new ArgumentNullException("outputStream", "Must specify a valid stream instance.");
			}
			// Uses the default UTF-8 encoding. A string's prefix is its character count even when
			// a character takes more than one byte, which matches the reader's ReadChars.
			binaryWriter = new BinaryWriter(outputStream);
		}

		protected virtual void OnWriteBegin()
		{
			//Default is no action to take
		}

		/// <summary>
		/// Runs before validation, so Levels and ObjectTypes must be filled by this point.
		/// </summary>
		protected abstract void GeneratePrimitiveContainers();

		protected virtual void OnPrimitiveGraph3DWriteBegin()
		{
			//Default is no action to take.
		}

		/// <summary>
		/// Must call BeginObjectWrite3D once per object. The number of calls becomes the stored
		/// object count.
		/// </summary>
		protected abstract void ProcessPrimitives3D();

		protected virtual void TransformVeretex(ref VectorData3 vertexData)
		{
			//Default is to do nothing
		}

		protected abstract void UpdateObjectSolidMesh(PrimitiveDataMesh rawSolidMeshData, PrimitiveDataMeshFaces rawSolidMeshFaces, ObjectGroupInfo objectGroupInfo);

		protected abstract void UpdateObjectPolygonMesh(PrimitiveDataMesh rawSolidMeshData, ObjectGroupInfo objectGroupInfo);

		protected virtual void OnPrimitiveGraph3DWriteComplete()
		{
			//Default is no action to take.
		}

		protected virtual void OnWriteEnd()
		{
			//Default is no action to take.
		}


		public void Write(PrimitiveData<T> primitiveData)
		{
			if (primitiveData == null)
			{
				throw new ArgumentException("Must specify non-null data.", "primitiveData");
			}
			activeData = primitiveData;
			OnWriteBegin();
			GeneratePrimitiveContainers();
			// Throws InvalidDataException before any byte is written if there is no level, a level
			// has no name, or there is no object type.
			ValidatePrimitiveData();
			PrimitiveDataHeader writeHeader = activeData.Header;
			// All 12 header bytes are written as stored, whatever the version.
			binaryWriter.Write(writeHeader.Data);
			WriteLevels();
			WriteObjectTypes();
			OnPrimitiveGraph3DWriteBegin();
			WritePrimitives3D();
			OnPrimitiveGraph3DWriteComplete();
			WriteBookmarks();
			OnWriteEnd();
			activeData = null;
		}

		private void ValidatePrimitiveData()
		{
			if (activeData.Levels.Count == 0)
			{
				throw new InvalidDataException("PrimitiveData must contain at least one Level definition.");
			}
			for (int i = 0; i < activeData.Levels.Count; i++)
			{
				if (string.IsNullOrEmpty(activeData.Levels[i].Name))
				{
					throw new InvalidDataException("PrimitiveData Level Name cannot be null or empty string.");
				}
			}
			if (activeData.ObjectTypes.Count == 0)
			{
				throw new InvalidDataException("PrimitiveData must contain at least one ObjectType definition.");
			}
		}

		private void WriteStringCharArray(string writeText)
		{
			// Null and empty both write a zero count and no characters. The reader turns a
			// zero-length object name into null but a level name into an empty string.
			ushort writeCount = (string.IsNullOrEmpty(writeText)) ? (ushort)0 : (ushort)writeText.Length;
			binaryWriter.Write(writeCount);
			if (writeCount > 0)
			{
				char[] writeChars = writeText.ToCharArray();
				binaryWriter.Write(writeChars);
			}
		}

		private void WriteLevels()
		{
			// The level count is a single byte, matching the reader's byte count.
			byte levelCount = (byte)activeData.Levels.Count;
			binaryWriter.Write(levelCount);
			for (int i = 0; i < levelCount; i++)
			{
				string name = activeData.Levels[i].Name;
				WriteStringCharArray(name);
				float height = activeData.Levels[i].Height;
				binaryWriter.Write(height);
			}
		}

		private void WriteObjectTypes()
		{
			int objectTypeCount = (byte)activeData.ObjectTypes.Count; //Count is stored as int32, limited to u_int8 range.
			binaryWriter.Write(objectTypeCount);
			for (int i = 0; i < objectTypeCount; i++)
			{
				string name = activeData.ObjectTypes[i].Name;
				WriteStringCharArray(name);
			}
		}

		private void WriteVectorData(VectorData3 vectorData)
		{
			// Every vertex and bookmark vector goes through TransformVeretex before its three
			// floats are written.
			TransformVeretex(ref vectorData);
			binaryWriter.Write(vectorData.X);
			binaryWriter.Write(vectorData.Y);
			binaryWriter.Write(vectorData.Z);
		}

		/// <summary>
		/// Writes one object record: level and type indices, then the name. It then runs
		/// UpdateObjectSolidMesh solidCount times and UpdateObjectPolygonMesh polygonCount times,
		/// writing each mesh right after its callback fills the buffers.
		/// </summary>
		protected void BeginObjectWrite3D(ObjectGroupInfo objectGroupInfo, ushort solidCount, ushort polygonCount)
		{
			// Both counts are unsigned, so this rejects only the case where both are zero.
			if (solidCount <= 0 && polygonCount <= 0)
			{
				throw new ArgumentException("Must specify at least one solid or polygon mesh to be written for an object.");
			}
			writtenObjectCount++;
			binaryWriter.Write(objectGroupInfo.LevelIndex);
			binaryWriter.Write(objectGroupInfo.ObjectTypeIndex);
			WriteStringCharArray(objectGroupInfo.ObjectName);
			binaryWriter.Write(solidCount);
			for (int i = 0; i < solidCount; i++)
			{
				rawMeshData.ClearData();
				rawSolidMeshFaces.ClearData();
				UpdateObjectSolidMesh(rawMeshData, rawSolidMeshFaces, objectGroupInfo);
				binaryWriter.Write(rawMeshData.RawColor);
				byte vertexCount = (byte)rawMeshData.RawVertices.Count;
				binaryWriter.Write(vertexCount);
				for (int j = 0; j < vertexCount; j++)
				{
					WriteVectorData(rawMeshData.RawVertices[j]);
				}
                // When indices are given without faces, an outline is built from the triangle
                // count. 1 triangle gives face 0,1,2 and 2 give quad 0,1,2,3. More gives a
                // five-entry face of zeros, which takes the n-gon path below and writes every
                // triangle.
                if (rawSolidMeshFaces.IsEmpty() && rawMeshData.RawIndices.Count > 0)
                {
                    int triangleCount = rawMeshData.RawIndices.Count / 3;
                    if (triangleCount == 1)
                    {
                        //Create single triangle normal
                        rawSolidMeshFaces.AddFace(new int[] { 0, 1, 2 });
                    }
                    else if (triangleCount == 2)
                    {
                        //Create quadrilateral normal
                        rawSolidMeshFaces.AddFace(new int[] { 0, 1, 2, 3 });
                    }
                    else if (triangleCount > 2)
                    {
                        //Create n-gon
                        rawSolidMeshFaces.AddFace(new int[5]);
                    }
                }
                byte faceCount = (byte)rawSolidMeshFaces.FaceCount;
				binaryWriter.Write(faceCount);
				int rawTriCount = rawMeshData.RawIndices.Count / 3;
				int triIndexUsedCount = 0;
				for (int j = 0; j < faceCount; j++)
				{
					IList<int> face = rawSolidMeshFaces.GetFace(j);
					byte faceVertexCount = (byte)face.Count;
					binaryWriter.Write(faceVertexCount);
					for (int k = 0; k < faceVertexCount; k++)
					{
						binaryWriter.Write((byte)face[k]);
					}
					// A face of n vertices covers n-2 triangles, so a quad covers 2.
					byte faceTriCount = (byte)(faceVertexCount - 2);
					// Only faces of more than 4 vertices write explicit triangles. Faces of 3 or 4
					// vertices write no indices, and the reader rebuilds them with its fixed
					// triangulation.
					if (faceVertexCount > 4)
					{
						//More than 4 indices = Triangles for N-Gon, write triangle count
                        if (faceCount == 1)
                        {
                            //If single face, mesh is all triangles.
                            faceTriCount = (byte)rawTriCount;
                        }
						binaryWriter.Write(faceTriCount);
						for (int k = 0; k < faceTriCount; k++)
						{
							int triBaseIndex = triIndexUsedCount + (k * 3);
							binaryWriter.Write((byte)rawMeshData.RawIndices[triBaseIndex]);
							binaryWriter.Write((byte)rawMeshData.RawIndices[triBaseIndex + 1]);
							binaryWriter.Write((byte)rawMeshData.RawIndices[triBaseIndex + 2]);
						}
					}
					// Advances for every face so that the next n-gon reads its triangles at the
					// right offset. For example, a quad before a pentagon moves the offset to 6.
					triIndexUsedCount += faceTriCount * 3;
                }
            }
			binaryWriter.Write(polygonCount);
			for (int i = 0; i < polygonCount; i++)
			{
				rawMeshData.ClearData();
				UpdateObjectPolygonMesh(rawMeshData, objectGroupInfo);
				binaryWriter.Write(rawMeshData.RawColor);
				byte vertexCount = (byte)rawMeshData.RawVertices.Count;
				binaryWriter.Write(vertexCount);
				for (int j = 0; j < vertexCount; j++)
				{
					WriteVectorData(rawMeshData.RawVertices[j]);
				}
				// Polygons of 3 or 4 vertices write no indices. Larger ones round the index count
				// down to whole triangles, so 10 indices write 3 triangles as 9 bytes.
				if(vertexCount > 4)
				{
					IList<int> indices = rawMeshData.RawIndices;
					int count = indices.Count;
					byte triCount = (byte)(count / 3);
					count = triCount * 3;
					binaryWriter.Write(triCount);
					for(int j=0;j <count;j++)
					{
						binaryWriter.Write((byte)indices[j]);
					}
				}
			}
		}

		private void WritePrimitives3D()
		{
			writtenObjectCount = 0;
			// Writes a zero count, lets the subclass write objects, then seeks back to patch the
			// real count. This requires a seekable stream.
			long countPosition = BaseStream.Position;
			binaryWriter.Write((int)0);
			ProcessPrimitives3D();
			long afterPosition = BaseStream.Position;
			BaseStream.Seek(countPosition, SeekOrigin.Begin);
			binaryWriter.Write((int)writtenObjectCount);
			BaseStream.Seek(afterPosition, SeekOrigin.Begin);
		}

		private void WriteBookmarks()
		{
			// Bookmarks are written only for version 2 or later, the same condition the reader
			// checks.
			if (activeData.Header.Version >= 2)
			{
				byte bookmarkCount = (byte)activeData.Bookmarks.Count;
				binaryWriter.Write(bookmarkCount);
				for (int i = 0; i < bookmarkCount; i++)
				{
					PrimitiveDataBookmark bookmark = activeData.Bookmarks[i];
					WriteStringCharArray(bookmark.Name);
					binaryWriter.Write((int)bookmark.ViewType);
					// BinaryWriter writes the bool as one byte, 1 or 0.
					binaryWriter.Write(bookmark.IsBestFit);
					binaryWriter.Write(bookmark.ZoomScale);
					WriteVectorData(bookmark.CameraUp);
					WriteVectorData(bookmark.CameraPos);
					WriteVectorData(bookmark.LookAt);
				}
			}
		}
	}
}
