/*
 * Reads a primitive stream in a fixed order into a PrimitiveData<T>: header, levels, object types,
 * 3D objects, then bookmarks. Levels, object types and bookmarks are stored in the result. Each
 * solid and polygon mesh is handed to the subclass through abstract callbacks, and every vertex
 * can be adjusted in TransformVeretex. One BinaryReader over the caller's stream holds the read
 * position, so the private steps must run in exactly the order Read calls them. The mesh buffers
 * passed to callbacks are reused for the next mesh, so a subclass must copy anything it keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace LormeNix.Portability.ModelFile.PrimitiveStream
{
	/// <summary>
	/// T is only passed through to PrimitiveData&lt;T&gt;; the reader's own code never inspects it.
	/// </summary>
	public abstract class PrimitiveStreamReader<T>
	{
		private BinaryReader binaryReader = null;


		

		public System.IO.Stream BaseStream
		{
			get { return binaryReader.BaseStream; }
		}

		/// <summary>
		/// Set only while Read runs, so hooks and callbacks can see the result being built;
		/// otherwise null.
		/// </summary>
		protected PrimitiveData<T> ActiveData
		{
			get { return activeData; }
		}

		private PrimitiveData<T> activeData = null;


		protected PrimitiveStreamReader(Stream inputStream)
		{
			if (inputStream == null)
			{
				throw new ArgumentNullException("inputStream", "Must specify a valid stream instance.");
			}
			// The default BinaryReader decodes UTF-8. Length prefixes therefore count characters
			// for ReadChars, as the writer's prefixes are string lengths.
			binaryReader = new BinaryReader(inputStream);
		}

		protected virtual void OnReadBegin()
		{
			//Default is no action to take
		}

		protected virtual void OnPrimitiveGraph3DReadBegin()
		{
			//Default is no action to take.
		}

		/// <summary>
		/// Called on every mesh vertex and every bookmark vector (up, position, look-at) right
		/// after its floats are read, before the value is stored.
		/// </summary>
		protected virtual void TransformVeretex(ref VectorData3 vertexData)
		{
			//Default is to do nothing
		}

		/// <summary>
		/// Raised once per solid that produced at least one triangle index. objectID is the
		/// object's ordinal in the stream, and objectName is null when the stored name is empty.
		/// </summary>
		protected abstract void OnSolidMeshAcquired(PrimitiveDataMesh rawSolidMeshData, PrimitiveDataMeshFaces rawSolidMeshFaces, int levelIndex, int objectTypeIndex, int objectID, string objectName);

		protected abstract void OnPolygonMeshAcquired(PrimitiveDataMesh rawPolygonMeshData, int levelIndex, int objectTypeIndex, int objectID, string objectName);

		protected virtual void OnPrimitiveGraph3DReadComplete()
		{
			//Default is no action to take.
		}

		protected virtual void OnReadEnd()
		{
			//Default is no action to take
		}

		/// <summary>
		/// If any step throws, activeData stays set and the stream is left partway through a
		/// record.
		/// </summary>
		public PrimitiveData<T> Read()
		{
			OnReadBegin();
			PrimitiveDataHeader headerData = ReadHeader();
			PrimitiveData<T> result = new PrimitiveData<T>(headerData);
			// Must be set before the section reads, which add their entries to activeData.
			activeData = result;
			ReadLevels();
			ReadObjectTypes();
			OnPrimitiveGraph3DReadBegin();
			ReadPrimitives3D();
			OnPrimitiveGraph3DReadComplete();
			ReadBookmarks();
			OnReadEnd();
			activeData = null;
			return result;
		}


		private PrimitiveDataHeader ReadHeader()
		{
			byte[] readData = new byte[PrimitiveDataHeader.HeaderByteLength];
			readData[0] = binaryReader.ReadByte();
			// Version 0 streams carry no product id, so bytes 1-4 stay zero (Unknown). Such a
			// header takes 8 bytes in the stream instead of 12.
			if (readData[0] >= 1)
			{
				readData[1] = binaryReader.ReadByte();
				readData[2] = binaryReader.ReadByte();
				readData[3] = binaryReader.ReadByte();
				readData[4] = binaryReader.ReadByte();
			}
			readData[5] = binaryReader.ReadByte();
			readData[6] = binaryReader.ReadByte();
			readData[7] = binaryReader.ReadByte();
			readData[8] = binaryReader.ReadByte();
			readData[9] = binaryReader.ReadByte();
			readData[10] = binaryReader.ReadByte();
			readData[11] = binaryReader.ReadByte();
			PrimitiveDataHeader result = new PrimitiveDataHeader(readData);
			return result;
		}

		private void ReadLevels()
		{
			// The level count is a single byte, so a stream holds at most 255 levels. Each level
			// is a uint16 character count, the characters and a float height, and i becomes its
			// index.
			byte levelCount = binaryReader.ReadByte();
			for (int i = 0; i < levelCount; i++)
			{
				ushort keylength = binaryReader.ReadUInt16();
				string key = new string(binaryReader.ReadChars(keylength));
				float height = binaryReader.ReadSingle();
				activeData.Levels.Add(new PrimitiveDataLevelInfo(i, key, height));
			}
		}

		private void ReadObjectTypes()
		{
			// The object type count is an int32, unlike the byte level count.
			int objectTypeCount = binaryReader.ReadInt32();
			for (int i = 0; i < objectTypeCount; i++)
			{
				ushort keylength = binaryReader.ReadUInt16();
				string key = new string(binaryReader.ReadChars(keylength));
				activeData.ObjectTypes.Add(new PrimitiveDataObjectTypeInfo(i, key));
			}
		}

		private void ReadPrimitives3D()
		{
			// The object count precedes the objects. The loop index i is passed to the callbacks
			// as objectID.
			int nextBaseObject = binaryReader.ReadInt32();

			// Allocated once and cleared per mesh, so every callback receives the same instances.
			PrimitiveDataMesh rawMeshData = new PrimitiveDataMesh();
			PrimitiveDataMeshFaces rawSolidFaces = new PrimitiveDataMeshFaces();
			List<int> faceIndexList = new List<int>();

			for (int i = 0; i < nextBaseObject; i++)
			{
				byte levelIndex = binaryReader.ReadByte();
				ushort objectTypeIndex = binaryReader.ReadUInt16();
				ushort startLength = binaryReader.ReadUInt16();
				string objectText = null;
				// A zero length leaves the name null rather than an empty string.
				if (startLength > 0)
				{
					objectText = new string(binaryReader.ReadChars(startLength));
				}
				ushort solidCount = binaryReader.ReadUInt16();
				for (int j = 0; j < solidCount; j++)
				{
					rawMeshData.ClearData();
					rawSolidFaces.ClearData();
					rawMeshData.RawColor = binaryReader.ReadInt32();
					// The vertex count and every face index are single bytes, so one mesh
					// addresses at most 255 vertices.
					byte vertexCount = binaryReader.ReadByte();
					for (int k = 0; k < vertexCount; k++)
					{
						float x = binaryReader.ReadSingle();
						float y = binaryReader.ReadSingle();
						float z = binaryReader.ReadSingle();
						VectorData3 vertexData = new VectorData3(x, y, z);
						TransformVeretex(ref vertexData);
						rawMeshData.RawVertices.Add(vertexData);
					}

					{
						byte faceCount = binaryReader.ReadByte();
						for (int k = 0; k < faceCount; k++)
						{
							faceIndexList.Clear();
							int faceVertexCount = binaryReader.ReadByte();
							for (int vc = 0; vc < faceVertexCount; vc++)
							{
								faceIndexList.Add(binaryReader.ReadByte());
							}
							// A face of more than 4 vertices is followed by its own triangle list:
							// a count, then 3 index bytes per triangle. For example, a pentagon
							// with 3 triangles reads 9 bytes. faceVertexCount is reused only as
							// the loop bound; faceIndexList still holds the outline.
							if (faceVertexCount > 4)
							{
								//N-Gon
								int faceTriangleCount = binaryReader.ReadByte();
								faceVertexCount = faceTriangleCount * 3;
								for (int ft = 0; ft < faceVertexCount; ft++)
								{
									byte triIndex = binaryReader.ReadByte();
									rawMeshData.RawIndices.Add(triIndex);
								}
							}
							else if (faceVertexCount == 3)
							{
								rawMeshData.RawIndices.Add(faceIndexList[0]);
								rawMeshData.RawIndices.Add(faceIndexList[1]);
								rawMeshData.RawIndices.Add(faceIndexList[2]);
							}
							else if (faceVertexCount == 4)
							{
								// A quad 0,1,2,3 is split along the 0-2 diagonal into triangles
								// (0,1,2) and (0,2,3).
								rawMeshData.RawIndices.Add(faceIndexList[0]);
								rawMeshData.RawIndices.Add(faceIndexList[1]);
								rawMeshData.RawIndices.Add(faceIndexList[2]);
								rawMeshData.RawIndices.Add(faceIndexList[0]);
								rawMeshData.RawIndices.Add(faceIndexList[2]);
								rawMeshData.RawIndices.Add(faceIndexList[3]);
							}
							// Every face outline is recorded, including faces of 1 or 2 vertices
							// that added no triangle indices.
							rawSolidFaces.AddFace(faceIndexList);
						}
					}
					{
						// A solid with no triangle indices is consumed from the stream but never
						// reported.
						int normalCount = rawMeshData.RawIndices.Count;
                        if (normalCount != 0)
                        {
                            OnSolidMeshAcquired(rawMeshData, rawSolidFaces, levelIndex, objectTypeIndex, i, objectText);
                        }

					}
				}

                // Polygons follow all of the object's solids and carry no face list. Their
                // triangulation is implied by the vertex count.
                ushort polygonCount = binaryReader.ReadUInt16();
				for (int j = 0; j < polygonCount; j++)
				{
					rawMeshData.ClearData();
					rawMeshData.RawColor = binaryReader.ReadInt32();
					byte vertexCount = binaryReader.ReadByte();
					for (int k = 0; k < vertexCount; k++)
					{
						float x = binaryReader.ReadSingle();
						float y = binaryReader.ReadSingle();
						float z = binaryReader.ReadSingle();
						VectorData3 vertexData = new VectorData3(x, y, z);
						TransformVeretex(ref vertexData);
						rawMeshData.RawVertices.Add(vertexData);
					}
					int normalCount = 0;
					// More than 4 vertices means an explicit triangle list follows. 3 or 4
					// vertices get the fixed fan below, and fewer than 3 give no indices, so that
					// polygon is skipped.
					if (vertexCount > 4)
					{

						byte triCount = binaryReader.ReadByte();
						normalCount = triCount * 3;
						for (int k = 0; k < normalCount; k++)
						{
							rawMeshData.RawIndices.Add(binaryReader.ReadByte());
						}
                    }
                    else if (vertexCount == 3) //Triangle
                    {
                        rawMeshData.RawIndices.Add(0);
						rawMeshData.RawIndices.Add(1);
						rawMeshData.RawIndices.Add(2);
						normalCount = 3;
					}
					else if (vertexCount == 4) //Quad
					{
						rawMeshData.RawIndices.Add(0);
						rawMeshData.RawIndices.Add(1);
						rawMeshData.RawIndices.Add(2);
						rawMeshData.RawIndices.Add(0);
						rawMeshData.RawIndices.Add(2);
						rawMeshData.RawIndices.Add(3);
						normalCount = 6;
					}
					if (normalCount > 0)
					{
						OnPolygonMeshAcquired(rawMeshData, levelIndex, objectTypeIndex, i, objectText);
					}
				}
			}
		}

		private void ReadBookmarks()
		{
			// Bookmarks exist only from version 2 on; older streams end after the 3D objects.
			if (activeData.Header.Version >= 2)
			{
				byte bookmarkCount = binaryReader.ReadByte();
				for (int i = 0; i < bookmarkCount; i++)
				{
					ushort strLen = binaryReader.ReadUInt16();
					string title = new string(binaryReader.ReadChars(strLen));
					PrimitiveDataBookmark bookmark = new PrimitiveDataBookmark();
					bookmark.Name = title;
					bookmark.ViewType = (BookmarkViewType)binaryReader.ReadInt32();
					// Stored as one byte; any nonzero value counts as true.
					bookmark.IsBestFit = (binaryReader.ReadByte() != 0);
					bookmark.ZoomScale = binaryReader.ReadSingle();
					// The up, position and look-at triples are read in that order, each through
					// TransformVeretex.
					VectorData3 camUp = new VectorData3(binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle());
					TransformVeretex(ref camUp);
					VectorData3 camPos = new VectorData3(binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle());
					TransformVeretex(ref camPos);
					VectorData3 eyePos = new VectorData3(binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle());
					TransformVeretex(ref eyePos);
					bookmark.CameraUp = camUp;
					bookmark.CameraPos = camPos;
					bookmark.LookAt = eyePos;
					activeData.Bookmarks.Add(bookmark);
				}
			}
		}
	}
}
