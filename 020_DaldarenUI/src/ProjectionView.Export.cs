/*
 * Exports the scene in two ways: six renders around the camera position that together form a cube
 * map, and an XML mesh file. The cube-map export re-aims the camera for each face, then restores
 * the original view and field of view even when rendering or saving throws. The mesh export walks
 * the drawing buffer recursively. Visible groups become Model elements, and polygons or solids
 * become Mesh elements. Layer names are collected into an index table along the way, and that
 * table is written into the LayerTable element after the walk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

using Daldaren.Shared;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.UI
{
	using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
	partial class ProjectionView
	{
		/// <summary>
		/// Requires rendererEx to be non-null. Each face keeps the camera position and the original
		/// position-to-target distance, but aims along a fixed world axis with a 90-degree field of
		/// view. The top and bottom faces use a Y-axis up vector because Z would be parallel to
		/// their view direction. Files are named
		/// "&lt;entity&gt;_&lt;timestamp&gt;_&lt;index&gt;_&lt;face&gt;&lt;ext&gt;".
		/// </summary>
		internal void SaveCubeMapImages(Size imageSize, bool compression, float dpi = 96)
		{
			string desktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
			DateTime timeNow = DateTime.Now;

			string outputFilename = string.Format("{0:D4}{1:D2}{2:D2}-{3:D2}{4:D2}{5:D2}",
				timeNow.Year, timeNow.Month, timeNow.Day, timeNow.Hour, timeNow.Minute, timeNow.Second);
			outputFilename = string.Format("{0}_{1}", ViewRouter.EntityName, outputFilename);
			
			string fileExt = compression ? ".png" : ".bmp";
			ImageFormat imageFmt = compression ? ImageFormat.Png : ImageFormat.Bmp;

			RenderImageTileParams tileParams = new RenderImageTileParams(1, 1, 0, 0);
			Vector3DStruct cameraPosition, cameraTarget, cameraUpVector;
			cameraPosition = cameraTarget = Vector3DStruct.Empty;
			cameraUpVector = Vector3DStruct.Empty;
			camera.GetViewParameters(ref cameraPosition, ref cameraTarget, ref cameraUpVector);

			float cameraDistance = Vector3DStruct.Distance(cameraPosition, cameraTarget);
			float fieldOfView = camera.FieldOfView;

			int cubeMapFaces = 6;
			Vector3DStruct mapDirection = Vector3DStruct.Empty;
			Vector3DStruct mapCameraUp = Vector3DStruct.Empty;
			string faceName = string.Empty;
			try
			{
			for (int i = 0; i < cubeMapFaces; i++)
			{
				switch (i)
				{
					case 0: faceName = "Front"; mapDirection = -Vector3DStruct.UnitY; mapCameraUp = Vector3DStruct.UnitZ; break;
					case 1: faceName = "Left"; mapDirection = -Vector3DStruct.UnitX; mapCameraUp = Vector3DStruct.UnitZ; break;
					case 2: faceName = "Top"; mapDirection = Vector3DStruct.UnitZ; mapCameraUp = -Vector3DStruct.UnitY; break;
					case 3: faceName = "Back"; mapDirection = Vector3DStruct.UnitY; mapCameraUp = Vector3DStruct.UnitZ; break;
					case 4: faceName = "Right"; mapDirection = Vector3DStruct.UnitX; mapCameraUp = Vector3DStruct.UnitZ; break;
					case 5: faceName = "Bottom"; mapDirection = -Vector3DStruct.UnitZ; mapCameraUp = Vector3DStruct.UnitY; break;
				}

				string fullPath = Path.Combine(desktopPath, outputFilename);
				fullPath += string.Format("_{0}_{1}", i, faceName);
				fullPath += fileExt;
				
				camera.Target = cameraPosition + Vector3DStruct.Scale(mapDirection, cameraDistance);
				camera.Up = mapCameraUp;

				// The aspect ratio is width over height, so square images give 1.0. The renderer's
				// perspective is set here on each face.
				rendererEx.SetPerspective((float)Math.PI * 0.5f, (float)imageSize.Width / imageSize.Height, camera.Near, camera.Far);
				rendererEx.SetCamera(camera.Position, camera.Target, camera.Up);
				Image image = rendererEx.RenderImageTile(imageSize, tileParams);
				try
				{
					((Bitmap)image).SetResolution(dpi, dpi);
					image.Save(fullPath, imageFmt);
				}
				finally
				{
					// Each face's bitmap is disposed even when saving it fails.
					image.Dispose();
				}
			}
			}
			finally
			{
			// Restores the camera's original view and field of view however the loop ended.
			camera.SetViewParameters(cameraPosition, cameraTarget, cameraUpVector);
			camera.FieldOfView = fieldOfView;
			}
		}
			
		/// <summary>
		/// Returns true only after the XML file has been written. If the user refuses to overwrite
		/// an existing file, nothing is written and the method returns false. XML and other
		/// exceptions are reported in a message box rather than rethrown.
		/// </summary>
		public bool SaveMeshData(string filename)
		{
			bool saveSuccessful = false;

			if (File.Exists(filename))
			{
				if (MessageBox.Show("File already exists, overwrite?", "Output Mesh File", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
				{
					File.Delete(filename);
				}
			}

			// Checked again because the user may have declined the overwrite, leaving the file in
			// place.
			if (!File.Exists(filename))
			{
				XmlDocument xmlDoc = new XmlDocument();
				try
				{
					xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));
					RegData.SystemInfo systemInfo = new RegData.SystemInfo();
					RegData.BuildInfo buildInfo = new RegData.BuildInfo();
					xmlDoc.AppendChild(xmlDoc.CreateComment("Generated by " + systemInfo.CompanyName + " - v" + buildInfo.MISHD + " - " + DateTime.Now.ToString()));
					xmlDoc.AppendChild(xmlDoc.CreateWhitespace("\r\n"));

					XmlNode rootNode = xmlDoc.CreateElement("Scene");
					xmlDoc.AppendChild(rootNode);

					// LayerTable is attached before the models so it comes first in the document.
					// It is filled only after AddModelNodes has collected every layer name into
					// outputParams.
					XmlNode layerTableNode = xmlDoc.CreateElement("LayerTable");
					rootNode.AppendChild(layerTableNode);
					
					MeshFileOutputParams outputParams = new MeshFileOutputParams();
					AddModelNodes(rootNode, DrawingBuffer, outputParams);
					AddLayerTableNodes(layerTableNode, outputParams);
					
					xmlDoc.Save(filename);
					saveSuccessful = true;
				}
				catch (XmlException xmlEx)
				{
					MessageBox.Show(String.Format("Error creating mesh xml file: {0}\n * Mesh data cannot be saved.\n\n{1}", filename, xmlEx.Message), "Error Writing Mesh File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch (Exception ex)
				{
					MessageBox.Show(String.Format("Error generating mesh file geometry: {0}\n * Internal xml generation encountered an unhandled exception.\n\n{1}", filename, ex.Message), "Error Writing Mesh File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}

			return saveSuccessful;
		}

		private void AddLayerTableNodes(XmlNode layerTableNode, MeshFileOutputParams outputParams)
		{
			// Debug-only check: a scene with no visible layered primitives still produces an empty
			// LayerTable in release builds.
			System.Diagnostics.Debug.Assert(outputParams.LayerTable.Count != 0, "Expected at least one layer designator");

			// Writes one Layer element per collected name, with the index that the mesh and model
			// LayerIndex attributes refer to.
			foreach (KeyValuePair<string, int> pair in outputParams.LayerTable)
			{
				XmlNode layerDesignatorNode = layerTableNode.OwnerDocument.CreateElement("Layer");
				layerTableNode.AppendChild(layerDesignatorNode);
				
				AddAttributeNode(layerDesignatorNode, "Name", pair.Key);
				AddAttributeNode(layerDesignatorNode, "Index", pair.Value.ToString());
			}
		}

		/// <summary>
		/// Primitives that fail the visibility check are skipped together with all their children.
		/// Groups with no children are dropped entirely. Primitive kinds other than groups,
		/// Polygon3D and Solid3D produce no output.
		/// </summary>
		private void AddModelNodes(XmlNode parentNode, PrimitiveBuffer primitives, MeshFileOutputParams outputParams)
		{
			foreach (Primitive prim in primitives)
			{
				if (ViewVisibilityChecker.IsVisible(prim))
				{
					if (prim is GroupPrimitive)
					{
						// Map specified to recurse, groups defined to be models
						var groupPrim = (GroupPrimitive)prim;
						if (groupPrim.Primitives.Count > 0)
						{
							XmlNode modelNode = parentNode.OwnerDocument.CreateElement("Model");
							parentNode.AppendChild(modelNode);

							AddAttributeNode(modelNode, "Name", groupPrim.Text);
							AddLayerAttribute(modelNode, groupPrim, outputParams);
							
							AddModelNodes(modelNode, groupPrim.Primitives, outputParams);
						}
					}
					else if (prim is Primitive3D)
					{
						var primitive3D = (Primitive3D)prim;
						if (primitive3D is Polygon3D)
						{
							XmlNode meshNode = parentNode.OwnerDocument.CreateElement("Mesh");
							parentNode.AppendChild(meshNode);
							AddLayerAttribute(meshNode, primitive3D, outputParams);
							
							var polygon3D = (Daldaren.Shared.DrawingPrimitives.Polygon3D)primitive3D;
							AddMeshNodeData(meshNode, polygon3D);
						}
						else if (primitive3D is Solid3D)
						{
							var solid3D = (Solid3D)primitive3D;
							// A solid is written as one Mesh per extracted polygon, and each of
							// those meshes carries the solid's layer.
							var polygons = solid3D.ExtractPolygons();
							foreach(var poly in polygons)
							{
								XmlNode meshNode = parentNode.OwnerDocument.CreateElement("Mesh");
								parentNode.AppendChild(meshNode);
								AddLayerAttribute(meshNode, primitive3D, outputParams);
								
								AddMeshNodeData(meshNode, poly);
							}
						}
					}
				}
			}
		}

		private void AddAttributeNode(XmlNode parentNode, string name, string value)
		{
			XmlAttribute attribute = parentNode.OwnerDocument.CreateAttribute(name);
			attribute.Value = value;
			parentNode.Attributes.Append(attribute);
		}

		/// <summary>
		/// A level group uses its own text as the layer name. Any other group uses its Mask in
		/// place of its ColorMask. Non-group primitives look the name up by ColorMask. Without
		/// output params the name is written directly as "Layer"; otherwise it becomes a
		/// "LayerIndex" attribute.
		/// </summary>
		private void AddLayerAttribute(XmlNode parentNode, Primitive primitive, MeshFileOutputParams outputParams)
		{
			string desigString = null;
			Mask colorMask = primitive.ColorMask;

			if (primitive is GroupPrimitive)
			{
				if (((GroupPrimitive)primitive).IsLevelPrimitive)
				{
					desigString = ((GroupPrimitive)primitive).Text;
				}
				else 
				{
					colorMask = ((GroupPrimitive)primitive).Mask;
				}
			}
			
			if (desigString == null)
				desigString = RuntimeDrawingDataManager.GetRuntimeDrawingData(colorMask).Name;
			
			if (desigString != null)
			{
				if (outputParams == null)
				{
					AddAttributeNode(parentNode, "Layer", desigString);
				}
				else 
				{ 
					int designatorIndex;
					// Indices follow first appearance: the first new name gets 0, the next 1, and
					// a name seen again reuses its index.
					if (!outputParams.LayerTable.TryGetValue(desigString, out designatorIndex))
					{
						designatorIndex = outputParams.LayerTable.Count;
						outputParams.LayerTable.Add(desigString, designatorIndex);
					}
					AddAttributeNode(parentNode, "LayerIndex", designatorIndex.ToString());
				}
			}	
		}

		private void AddMeshNodeData(XmlNode meshNode, Polygon3D poly3d)
		{
			// The color is written as uppercase hex with no prefix.
			AddAttributeNode(meshNode, "Color", string.Format("{0:X}", poly3d.GetCurrentColor()));
			AddAttributeNode(meshNode, "Normal", GetVectorString(poly3d.Normal));

			for (int v = 0; v < poly3d.Count; v++)
			{
				Vector3DStruct vertex = new Vector3DStruct(poly3d.X[v], poly3d.Y[v], poly3d.Z[v]);
				AddVertexNode(meshNode, vertex);
			}
			
			XmlNode indicesNode = meshNode.OwnerDocument.CreateElement("Indices");
			meshNode.AppendChild(indicesNode);

			// Uses whatever triangulation the polygon last produced. When it is null, the Indices
			// element stays empty.
			int[] tessTris = poly3d.LastTriangles;
			if (tessTris != null)
			{
				// Produces text such as " 0 1 2 0 2 3 ", with a leading and a trailing space
				// around the space-separated indices.
				string indexSumStr = " ";
				for(int s = 0; s < tessTris.Length; s++) 
				{
					indexSumStr += string.Format("{0} ", tessTris[s]);
				}
				indicesNode.InnerText = indexSumStr;
			}
		}

		/// <summary>
		/// Unlike the polygon overload, this writes no Normal attribute and leaves Indices empty.
		/// </summary>
		private void AddMeshNodeData(XmlNode meshNode, Solid3D solid3d)
		{
			AddAttributeNode(meshNode, "Color", string.Format("{0:X}", solid3d.GetCurrentColor()));
			Mesh mesh3D = solid3d.GetMeshData();

			for (int v = 0; v < mesh3D.Vertices.Count; v++)
			{
				Vector3DStruct vertex = new Vector3DStruct(mesh3D.Vertices[v].X, mesh3D.Vertices[v].Y, mesh3D.Vertices[v].Z);
				AddVertexNode(meshNode, vertex);
			}

			XmlNode indicesNode = meshNode.OwnerDocument.CreateElement("Indices");
			meshNode.AppendChild(indicesNode);
		}

		private static string GetVectorString(Vector3DStruct vector)
		{
			// Uses invariant culture so the decimal point does not depend on the locale. Y is
			// negated after rounding: (1.23456, 2, -0.5) becomes "1.235, -2, -0.5".
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", RoundFloat(vector.X), -RoundFloat(vector.Y), RoundFloat(vector.Z));
		}

		private static float RoundFloat(float value)
		{
			// Math.Round on the double uses its default midpoint rule, which rounds halves to the
			// even digit.
			return (float)Math.Round(value, 3);
		}

		private void AddVertexNode(XmlNode parentNode, Vector3DStruct vertex)
		{
			XmlNode vertexNode = parentNode.OwnerDocument.CreateElement("Vertex");
			parentNode.AppendChild(vertexNode);

			AddAttributeNode(vertexNode, "Pos", GetVectorString(vertex));
		}
	}
}
