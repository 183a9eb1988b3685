using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

using System.Drawing;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared.Graphics3D.Formats
{
	/// <summary>
	/// Reads text or binary STL into a primitive buffer, choosing the format by sniffing the first
	/// 80 bytes.
	/// </summary>
	public class STLPrimitiveReader : DrawingPrimitiveReader, IDisposable
	{
		public STLPrimitiveReader(Stream stream)
			: base(stream)
		{

		}
		public STLPrimitiveReader(string path)
			: base(path)
		{

		}

		public override PrimitiveBuffer ReadPrimitives()
		{
			// Extract the header to check the first few lines are "solid " "facet" "normal"
			long initialPosition = BaseStream.Position;
			// Detection needs a seekable stream, since the position is restored after peeking; a
			// short file simply leaves the rest of the buffer zero.
			byte[] headerBuffer = new byte[80];
			BaseStream.Read(headerBuffer, 0, headerBuffer.Length);
			BaseStream.Position = initialPosition;

			// If the header reads like text then use the ascii routine otherwise use the binary routine.
			string header = Encoding.ASCII.GetString(headerBuffer);

			int solidIndex = header.IndexOf("solid", StringComparison.OrdinalIgnoreCase);
			int facetIndex = header.IndexOf("facet", StringComparison.OrdinalIgnoreCase);
			int normalIndex = header.IndexOf("normal", StringComparison.OrdinalIgnoreCase);

			// "solid" alone is not enough, because binary headers may begin with it too; the words
			// must also appear in the order solid, facet, normal within the 80 bytes.
			bool hasAsciiHeader = (solidIndex >= 0 && facetIndex > solidIndex && normalIndex > facetIndex);

			PrimitiveBuffer buffer = null;
			if (hasAsciiHeader)
			{
				buffer = ReadSTLPrimitives_Ascii(BaseStream);
			}
			else
			{
				buffer = ReadSTLPrimitives_Binary(BaseStream);
			}

			return buffer;
		}

		/// <summary>
		/// Reads the STL primitives (from the specified stream), returning the primitive buffer
		/// with the primitives from the stream.
		/// </summary>
		private PrimitiveBuffer ReadSTLPrimitives_Ascii(Stream stream)
		{
			PrimitiveBuffer primitivesFromStream = new PrimitiveBuffer();
			// Not disposed here, so the base stream stays open for the reader's own Close.
			StreamReader sr = new StreamReader(stream);

			// Build a mesh using the Mesh objects internal representations
			Mesh buildMesh = new Mesh();

			string descriptionLabel = null;

			Vector3DStruct normal = Vector3DStruct.Empty;
			Vector3DStruct[] vertices = new Vector3DStruct[3];
			int vertexCount = 0;

			char[] delimiter = new char[] { ' ' };

			while (sr.EndOfStream == false)
			{
				string str = sr.ReadLine();
				string[] words = str.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}

				// Keywords are matched case-insensitively; anything not listed is ignored.
				string word = words[0].ToLower();
				switch (word)
				{
					case "solid":
						// This may or may not have a name given
						descriptionLabel = (words.Length > 1) ? words[1] : string.Empty;
						break;

					case "facet":
						// Format is "facet normal x y z"
						Vector3DStruct normalN;
						if (words.Length > 1 &&
							words[1].Equals("normal", StringComparison.OrdinalIgnoreCase) &&
							TryParseVertex(words, 2, out normalN))
						{
							normal = normalN;
						}
						break;

					case "outer":
						// Format is "outer loop"
						if (words.Length > 1 &&
							words[1].Equals("loop", StringComparison.OrdinalIgnoreCase))
						{
							// Starting a loop resets the vertex count so stray vertices from a
							// previous loop are not carried into this face.
							vertexCount = 0;
						}
						break;

					case "vertex":
						// Format is "vertex x y z"
						Vector3DStruct vertexN;
						if (TryParseVertex(words, 1, out vertexN))
						{
							// Extra vertices beyond three are counted but not stored, which makes
							// the loop fail the count check and be dropped.
							if (vertexCount < vertices.Length)
							{
								vertices[vertexCount] = vertexN;
							}
							vertexCount++;
						}
						break;

					case "endloop":
						// Format is "endloop"
						// Grab the face out and add it to the mesh
						if (vertexCount == 3)
						{
							int vertexIndex = buildMesh.AddVertices(vertices);
							Mesh.Face face = buildMesh.AddFaceRange(vertexIndex, 3);
							if (!normal.IsEmpty())
							{
								face.Normal = normal;
							}
						}
						break;

					case "endfacet":
						// Format is "endfacet"
						// Reset any local data we collected for this facet.
						normal = Vector3DStruct.Empty;
						// Clearing the normal stops one facet's normal being applied to the next
						// facet lacking one.
						break;

					default:
						// These are the other options anyway we don't care.
						break;
				}
			}

			// The group carries only the solid name from the file; an unnamed solid gives an empty
			// label, and no solid line gives null.
			GroupPrimitive groupPrimitive = new GroupPrimitive(descriptionLabel, Guid.Empty, Primitive.VisibilityCheckType.ComponentVisibility);
			primitivesFromStream.Add(groupPrimitive);

			// All facets of the text file go into one solid, even if the file holds several named
			// solids.
			Solid3D solidPrimitive = Solid3D.CreateFromMesh(Mask.Zero, buildMesh);
			primitivesFromStream.Add(solidPrimitive);

			return primitivesFromStream;
		}
		/// <summary>
		/// Tries the parse a vertex from the given words array.
		/// </summary>
		/// <param name="words">The words.</param>
		/// <param name="startIndex">The index of the first value of the vertex (not a label!).</param>
		/// <param name="vertex">out param for the vertex (or vector) formed from vertices in the string array of words.</param>
		/// <returns>True if the vertex was parsed from the array of words.</returns>
		private bool TryParseVertex(string[] words, int startIndex, out Vector3DStruct vertex)
		{
			vertex = Vector3DStruct.Empty;

			int vertexPiecesFound = 0;
			if (words.Length >= startIndex + 3)
			{
				for (int i = startIndex; i < startIndex + 3; i++)
				{
					float parsed;
					// Parsing uses the invariant culture, so text like "1.5" reads the same
					// whatever the system's decimal separator.
					if (float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
					{
						vertexPiecesFound++;
						switch (vertexPiecesFound)
						{
							case 1:
								vertex.X = parsed;
								break;

							case 2:
								vertex.Y = parsed;
								break;

							case 3:
								vertex.Z = parsed;
								break;

							default:
								break;
						}
					}
				}
			}

			return vertexPiecesFound == 3;
		}

		private PrimitiveBuffer ReadSTLPrimitives_Binary(Stream stream)
		{
			PrimitiveBuffer primitivesFromStream = new PrimitiveBuffer();

			BinaryReader br = new BinaryReader(stream);

			byte[] headerBuffer = new byte[80];
			// The header is read again here because the sniffing step reset the stream to its
			// start.
			br.Read(headerBuffer, 0, headerBuffer.Length);
			string header = Encoding.ASCII.GetString(headerBuffer);

			// Create this color now, but only use it it's set to something different than "transparent"
			Color parsedColor = Color.Transparent;

			// set the base color
			int iColor = header.IndexOf("COLOR=", StringComparison.OrdinalIgnoreCase);
			// Needs four bytes after the marker, e.g. a marker at index 70 ends at 80 and is
			// accepted, at 71 it is not.
			if (iColor >= 0 && iColor + "COLOR=".Length + 4 <= headerBuffer.Length)
			{
				// Each channel should be 8 bits, 1 byte:
				// Red, green, blue, alpha:
				byte r = headerBuffer[iColor + "COLOR=".Length];
				byte g = headerBuffer[iColor + "COLOR=".Length + 1];
				byte b = headerBuffer[iColor + "COLOR=".Length + 2];
				byte a = headerBuffer[iColor + "COLOR=".Length + 3];
				parsedColor = Color.FromArgb(a, r, g, b);
			}

			// Triangle count follows the 80-byte header; each triangle is then 50 bytes: normal,
			// three vertices and a 2-byte attribute.
			UInt32 triCount = br.ReadUInt32();

			// Triangles are grouped by their raw attribute word, giving one solid per distinct
			// attribute value.
			Dictionary<UInt16, Mesh> meshByColorKey = new Dictionary<UInt16, Mesh>();
			Mesh meshByColor = null;

			for (UInt32 i = 0; i < triCount; i++)
			{
				// We don't use "normal" at all
				Vector3DStruct normal = ReadVector(br);

				Vector3DStruct vertex0 = ReadVector(br);
				Vector3DStruct vertex1 = ReadVector(br);
				Vector3DStruct vertex2 = ReadVector(br);

				UInt16 colorAttribute = br.ReadUInt16();

				// If we don't have this color, add it now.
				if (meshByColorKey.TryGetValue(colorAttribute, out meshByColor) == false)
				{
					meshByColor = new Mesh();
					meshByColorKey.Add(colorAttribute, meshByColor);
				}

				// Create a Mesh Representation which seems to work better with the renderings
				int start = meshByColor.AddVertices(new[] { vertex0, vertex1, vertex2 });
				meshByColor.AddFaceRange(start, 3);
			}

			Mask sharedMask = Mask.Zero;

			ColorLineStyleInfo globalColorLineStyle = null;
			if (parsedColor != Color.Transparent)
			{
				globalColorLineStyle = new ColorLineStyleInfo(parsedColor, parsedColor, 1f, 0f, null);
			}

			foreach (var keyValue in meshByColorKey)
			{
				Solid3D solidPrimitive = Solid3D.CreateFromMesh(sharedMask, keyValue.Value);

				Color getColor;
				if (GetTriangleAttributeColor(keyValue.Key, out getColor))
				{
					solidPrimitive.ColorLineStyle = new ColorLineStyleInfo(getColor, getColor, 1f, 0f, null);
				}
				else
				{
					// Without a per-triangle color the header color is used, or no style at all
					// when the header has none.
					solidPrimitive.ColorLineStyle = globalColorLineStyle;
				}
				primitivesFromStream.Add(solidPrimitive);
			}

			return primitivesFromStream;
		}

		/// <summary>
		/// Gets the color stored in the attribute word of a triangle.
		/// 
		/// When bit 15 is set, the remaining 15 bits hold the color:
		/// 5 bits for red (bits 10-14), 5 bits for green (bits 5-9), and 5 bits for blue (bits 0-4).
		/// Otherwise no color is taken from the triangle.
		/// </summary>
		/// <param name="colorAttribute">The color attribute.</param>
		/// <param name="color">The parsed color.</param>
		/// <returns>True if a color was parsed from the attribute.</returns>
		private bool GetTriangleAttributeColor(UInt16 colorAttribute, out Color color)
		{
			color = Color.White;
			// Only parse the color when the most significant bit is set.
			bool materialiseColoured = ((colorAttribute & 0x8000) != 0);

			if (materialiseColoured == false)
			{
				return false;
			}

			byte red = (byte)((colorAttribute >> 10) & 0x1F);
			byte green = (byte)((colorAttribute >> 5) & 0x1F);
			byte blue = (byte)(colorAttribute & 0x1F);
			// Scales 5-bit channels to 0-255, e.g. 31 becomes 255 and 16 becomes 131 after
			// truncation.
			red = (byte)((float)red / (float)0x1F * 255);
			green = (byte)((float)green / (float)0x1F * 255);
			blue = (byte)((float)blue / (float)0x1F * 255);
			color = Color.FromArgb(red, green, blue);

			return true;
		}

		/// <summary>
		/// Reads the vector object from the binary reader provided
		/// </summary>
		/// <returns>Vector3DStruct.</returns>
		private Vector3DStruct ReadVector(BinaryReader reader)
		{
			float x = reader.ReadSingle();
			float y = reader.ReadSingle();
			float z = reader.ReadSingle();
			return new Vector3DStruct(x, y, z);
		}
	}
}
