/*
 * Turns a job's projection-view drawing primitives into Wavefront OBJ and MTL text, then writes
 * the pair to disk or packs them, with any texture bitmaps, into an in-memory zip. ObjWriter
 * drives the work: each write makes a new ObjDataBuilder, which reads the drawing buffer, filters
 * it through the view's visibility rules and walks group primitives recursively. Polygons and
 * solids are split into triangles, and each corner is rotated a quarter turn about X and then
 * scaled. Shared corners are deduplicated into one 1-based vertex list for the whole file. Each
 * distinct color mask becomes a material, written to the MTL text the first time it is seen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Core.Logging;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.Shared.Mesh;

namespace LormeNix.Structure.FileExporters.ObjExporter
{
    /// <summary>
    /// Dictionary key for vertex deduplication. Equality and hashing both defer to Vector3DStruct,
    /// so two corners share an index only when that struct's Equals treats them as equal.
    /// </summary>
    internal sealed class VertexKey : IEquatable<VertexKey>
    {
        private readonly Vector3DStruct _vertext;
        
        public VertexKey(Vector3DStruct vertex)
        {
            _vertext = vertex;
        }

        public bool Equals(VertexKey other)
        {
            if (other == null)
                return false;
            
            if (!_vertext.Equals(other._vertext))
                return false;

            return true;
        }
        
        public override bool Equals(object obj) => Equals(obj as VertexKey);
        
        public override int GetHashCode() => _vertext.GetHashCode();
    }
    
    /// <summary>
    /// Public entry point for OBJ output. The options supply the scale passed to every build, and
    /// each call builds its data anew, so calls share no text or numbering.
    /// </summary>
    public sealed class ObjWriter
    {
        private readonly ObjOptionsProvider _options;
        
        public ObjWriter(ObjOptionsProvider options)
        {
            _options = options;
        }

        /// <summary>
        /// Writes name.obj and name.mtl into the same folder, both named from the given path, so
        /// out/deck.obj also produces out/deck.mtl. Any failure is logged and reported as false
        /// rather than thrown.
        /// </summary>
        internal bool WriteFiles(IJobPortal jobPortal, string objFilePath)
        {
            try
            {
                var objNameWithoutExt = Path.GetFileNameWithoutExtension(objFilePath);
                // The base name also feeds the mtllib line inside the OBJ text, so it has to match
                // the MTL file name written below.
                var builder = BuildFileData(jobPortal, objNameWithoutExt);

                File.WriteAllText(objFilePath, builder.ObjText);
                
                var directoryPath = Path.GetDirectoryName(objFilePath);
                var mtlFilePath = Path.Combine(directoryPath, objNameWithoutExt + ".mtl");
                // If this write throws, the OBJ file is already on disk, yet the method still
                // returns false.
                File.WriteAllText(mtlFilePath, builder.MtlText);
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError($"Exception when Writing OBJ file {objFilePath}{Environment.NewLine}{ex}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a zip holding name.obj, name.mtl and any texture JPEGs, positioned at its start.
        /// On any exception it logs the error and returns null, so callers must check for null.
        /// </summary>
        public MemoryStream ZipToMemoryStream(IJobPortal jobPortal, string name)
        {
            try
            {
                var objData = BuildFileData(jobPortal, name);
                var files = CompressFiles(objData, name);
                return files;
            }
            catch (Exception ex)
            {
                SuiteLogger.Instance.WriteError($"Exception when writing OBJ file {name}{Environment.NewLine}{ex}");
                return null;
            }
        }

        /// <summary>
        /// A new builder per call means the text and the vertex numbering start afresh.
        /// </summary>
        private ObjDataBuilder BuildFileData(IJobPortal jobPortal, string fileNameWithoutExt)
        {
            var builder = new ObjDataBuilder();
            builder.BuildData(jobPortal, fileNameWithoutExt, _options.Scale);
            return builder;
        }
        
        private static MemoryStream CompressFiles(ObjDataBuilder builder, string name)
        {
            // leaveOpen is true, so disposing the archive, which finishes writing the zip
            // directory, leaves the memory stream usable by the caller.
            var archiveFileStream = new MemoryStream();
            using (var archive = new ZipArchive(archiveFileStream, ZipArchiveMode.Create, true))
            {
                var objEntry = archive.CreateEntry(name + ".obj");
                using (var s = objEntry.Open())
                using (var writer = new StreamWriter(s))
                {
                    writer.Write(builder.ObjText);
                }

                var mtlEntry = archive.CreateEntry(name + ".mtl");
                using (var s = mtlEntry.Open())
                using (var writer = new StreamWriter(s))
                {
                    writer.Write(builder.MtlText);
                }

                if (builder.TextureBitmaps.Any())
                {
                    var encoder = GetEncoder(ImageFormat.Jpeg);
                    foreach (var texture in builder.TextureBitmaps)
                    {
                        Image image = texture.Value;
                        // Null bitmaps are skipped, and every other texture is saved as key.jpg at
                        // quality 100.
                        if (image == null)
                            continue;
                        
                        var p = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                        var jgpEncoderParameters = new EncoderParameters(1);
                        jgpEncoderParameters.Param[0] = p;
                        var fileName = texture.Key + ".jpg";
                        var textureEntry = archive.CreateEntry(fileName);
                        using (var s = textureEntry.Open())
                        {
                            image.Save(s, encoder, jgpEncoderParameters);
                        }
                    }
                }
            }
            
            // Rewind after the archive is closed, so the caller reads the complete zip from its
            // first byte.
            archiveFileStream.Seek(0, SeekOrigin.Begin);
            return archiveFileStream;
        }
        
        /// <summary>
        /// Copies the zip stream into name.zip beside the OBJ path and returns that path. Any
        /// existing file of that name is deleted first.
        /// </summary>
        private static string CreateZipArchive(string objFilePath, MemoryStream files)
        {
            var filenameNoExt = Path.GetFileNameWithoutExtension(objFilePath);
            var objDirectory = Path.GetDirectoryName(objFilePath);
            var zipPath = PrepareFilePath(objDirectory, filenameNoExt, ".zip");
            
            using (var fileStream = File.Create(zipPath))
                files.CopyTo(fileStream);

            return zipPath;
        }
        
        private static string PrepareFilePath(string directoryPath, string fileNameWithoutExt, string ext)
        {
            var zipPath = Path.Combine(directoryPath, fileNameWithoutExt + ext);
            //cleanup
            File.Delete(zipPath);
            return zipPath;
        }
        
        /// <summary>
        /// Picks the codec whose FormatID matches the format's Guid, or null when none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            var codecs = ImageCodecInfo.GetImageDecoders();
            return codecs.FirstOrDefault(codec => codec.FormatID == format.Guid);
        }
    }

    /// <summary>
    /// Accumulates the OBJ and MTL text for one export. Its state fields are reset at the start of
    /// each private BuildData run.
    /// </summary>
    internal sealed class ObjDataBuilder
    {
        private VisibilityChecker _visibilityChecker;
        
        internal string Name { get; private set; }
        
        internal string ObjText => _objBuilder.ToString();

        internal string MtlText => _mtlBuilder.ToString();
        
        internal Dictionary<string, Bitmap> TextureBitmaps { get; private set; }

        private StringBuilder _objBuilder = new StringBuilder();
        private StringBuilder _mtlBuilder = new StringBuilder();
        private Dictionary<Daldaren.Shared.Mask, string> _mtlNameLookup = new Dictionary<Daldaren.Shared.Mask, string>();
        /// <summary>
        /// Maps each written, transformed vertex to its 1-based index. Indices are global across
        /// the file because OBJ faces refer to the whole vertex list.
        /// </summary>
        private Dictionary<VertexKey, int> _vertexIndices;

        /// <summary>
        /// Next index to hand out. It equals the count of distinct vertices written so far plus
        /// one.
        /// </summary>
        private int _nextVertexIndexToAdd;
        private Transform3D _transform;
        
        /// <summary>
        /// Sets up the visibility checker first, because the private build consults it for each
        /// primitive. A portal that isn't an IJobPortalEx makes the cast throw, and WriteFiles or
        /// ZipToMemoryStream then catches the exception.
        /// </summary>
        internal void BuildData(IJobPortal jobPortal, string objName, float scale)
        {
            InitViewExport(jobPortal);
            var buffer = ((IJobPortalEx)jobPortal).Job.GetDrawingBuffer(ViewType.ProjectionView, DrawingBufferArgs.Default);
            BuildData(buffer, objName, scale, true);
        }

        /// <summary>
        /// Resets every builder field so repeated calls don't carry over vertices or materials. It
        /// then writes the header, sets up the transform and walks the primitives.
        /// </summary>
        private void BuildData(PrimitiveBuffer primitives, string name, float scale, bool checkVisibility = false)
        {
            Name = name;
            
            _objBuilder = new StringBuilder();
            _mtlBuilder = new StringBuilder();
            _mtlNameLookup = new Dictionary<Daldaren.Shared.Mask, string>();
            TextureBitmaps = new Dictionary<string, Bitmap>();
            _vertexIndices = new Dictionary<VertexKey, int>();
            // OBJ vertex references start at 1, so the first written vertex gets index 1.
            _nextVertexIndexToAdd = 1;

            _objBuilder.AppendLine("# OBJ file generated by LormeNix Structure");
            _objBuilder.AppendLine($"mtllib ./{Name}.mtl");
            _objBuilder.AppendLine(string.Empty);

            _transform = new Transform3D();
            // Every vertex is rotated a quarter turn (π/2) about X and then scaled uniformly by
            // the configured factor.
            _transform.RotateX((float)Math.PI / 2f);
            
            _transform.Scale(scale);

            WritePrimitives(primitives, null, checkVisibility);
            
            // Unresolved masks map to the name Undefined without writing any MTL text. A single
            // black Undefined material is therefore appended at the end for the usemtl lines that
            // use it.
            if (_mtlNameLookup.ContainsValue("Undefined"))
            {
                _mtlBuilder.AppendLine("newmtl Undefined");
                _mtlBuilder.AppendLine("Ka 0.000 0.000 0.000");
                _mtlBuilder.AppendLine("Kd 0.000 0.000 0.000");
            }
        }
        
        /// <summary>
        /// The view type is set on the switch collection before the checker is built from it, so
        /// visibility follows the projection view's display switches.
        /// </summary>
        private void InitViewExport(IJobPortal jobPortal)
        {
            var displayProperties = ((IJobPortalEx)jobPortal).Job.CreatePropertiesType<DisplaySwitchProjectionViewProperties>();
            var switchInfoCollection = displayProperties.Properties.SwitchInfoCollection;
            switchInfoCollection.ViewType = displayProperties.View;
            _visibilityChecker = new VisibilityChecker(displayProperties.Properties.SwitchInfoCollection, new EntityVisibilitySwitches());
        }

        /// <summary>
        /// Flattens a view's active primitives into a new buffer. A null view yields an empty
        /// buffer.
        /// </summary>
        private PrimitiveBuffer GetVisibleViewPrimitives(IGraphicalView graphicalView)
        {
            var visibleBuffer = new PrimitiveBuffer();

            if (graphicalView != null)
                AddVisiblePrimitives(graphicalView.ViewVisibilityChecker, graphicalView.GetActiveDrawingPrimitives(), visibleBuffer);

            return visibleBuffer;
        }

        /// <summary>
        /// Recurses into a group only when the group itself is visible, so a hidden group hides all
        /// its children. Visible leaves are copied in order.
        /// </summary>
        private void AddVisiblePrimitives(VisibilityChecker visibilityChecker, IEnumerable<Primitive> sourceBuffer, PrimitiveBuffer outputBuffer)
        {
            foreach (var primitive in sourceBuffer)
            {
                if (visibilityChecker.IsVisible(primitive, DrawingInfo.VisibilityModifiers.None))
                {
                    if (primitive is GroupPrimitive groupPrimitive)
                        AddVisiblePrimitives(visibilityChecker, groupPrimitive.Primitives, outputBuffer);
                    else
                        outputBuffer.Add(primitive);
                }
            }
        }
        
        /// <summary>
        /// A primitive passes only if it is printable and, when a checker exists, its mask is
        /// visible. Without a checker, only printability counts.
        /// </summary>
        private bool IsVisible(Primitive primitive)
        {
            var visible = true;
            
            if (_visibilityChecker != null)
                visible = _visibilityChecker.IsVisible(primitive.Mask);
                            
            visible &= primitive.IsPrintable;

            return visible;
        }

        /// <summary>
        /// Recursive walk: invalid or invisible primitives are dropped, groups recurse with
        /// themselves as the parent, and only Polygon3D and Solid3D produce geometry.
        /// </summary>
        private void WritePrimitives(PrimitiveBuffer buffer, GroupPrimitive parentGroupPrimitive, bool checkVisibility)
        {
            foreach (var primitive in buffer)
            {
                if (primitive.IsFlaggedInvalid)
                    continue;

                // An invisible group is skipped whole, so none of its children are written.
                if (checkVisibility && !IsVisible(primitive))
                    continue;

                if (primitive is GroupPrimitive group)
                {
                    WritePrimitives(group.Primitives, group, checkVisibility);
                    continue;
                }

                if (!(primitive is Polygon3D) && !(primitive is Solid3D))
                    continue;
                
                // Vertices and faces collect in separate builders, so a primitive's new v lines
                // come before the f lines that refer to them.
                var verticesText = new StringBuilder();
                var facesText = new StringBuilder();

                // The material is resolved, and on first use written to the MTL text, before any
                // geometry. This happens even when the primitive then yields no faces.
                var materialName = AddOrGetMaterialName(primitive.ColorMask);
                facesText.AppendLine($"usemtl {materialName}");
                var headerLength = facesText.Length;

                switch (primitive)
                {
                    case Polygon3D poly3D:
                        WritePolygon3D(poly3D, verticesText, facesText);
                        break;
                    case Solid3D solid3D:
                        WriteSolid3D(solid3D, verticesText, facesText);
                        break;
                }

                // facesText always holds the usemtl line, so only text past it tells if any face
                // was written; a shape whose corners were all written earlier emits "v"-less faces.
                if (facesText.Length <= headerLength) 
                    continue;
                
                // Top-level primitives get no g line. A primitive inside a group is preceded by
                // its innermost group's name and entity ID.
                WriteObjectName(parentGroupPrimitive);
                _objBuilder.AppendLine(string.Empty);
                _objBuilder.AppendLine(verticesText.ToString()); 
                _objBuilder.AppendLine(string.Empty); 
                _objBuilder.AppendLine(facesText.ToString());
            }
        }
        
        private void WriteObjectName(GroupPrimitive groupPrimitive)
        {
            if (groupPrimitive == null)
                return;
            
            _objBuilder.AppendLine(string.Empty);
            var name = groupPrimitive.Text;
            _objBuilder.AppendLine($"g {name} (OBJ_ID:{groupPrimitive.EntityID}) ");
        }
        
        private void WritePolygon3D(Polygon3D poly3D, StringBuilder verticesText, StringBuilder facesText)
        {
            // The polygon's triangle indices point into its own vertex array.
            WriteTriangles(poly3D.GetTriangles(), poly3D.GetVertices(), poly3D.Normal, verticesText, facesText);
        }

        private void WriteSolid3D(Solid3D solid3D, StringBuilder verticesText, StringBuilder facesText)
        {
            // Triangles are computed on demand when the solid has none yet.
            if (!solid3D.HasTriangles) 
                solid3D.CalculateFaceTriangles();

            // The solid's vertices are converted once. Each face's VertexIndices pick its corners,
            // and face.Triangles then index into that per-face list.
            var vertices = solid3D.Vertices.Select(p => (Vector3DStruct)p).ToArray();

            foreach (var face in solid3D.Faces)
            {
                if (!face.IsValid)
                    continue;

                var list = new List<Vector3DStruct>();
                foreach (var index in face.VertexIndices)
                    list.Add(vertices[index]);

                WriteTriangles(face.Triangles, list.ToArray(), face.Normal, verticesText, facesText);
            }
        }
        
        private void WriteTriangles(int[] triangles, Vector3DStruct[] vertices, Vector3DStruct normal,
                                    StringBuilder verticesText, StringBuilder facesText)
        {
            // Missing triangle or vertex data writes nothing, which the caller detects through the
            // unchanged face text.
            if (triangles == null || vertices == null)
                return;

            for (var i = 0; i < triangles.Length; i += 3)
            {
                var ptA = (Vector3DStruct)_transform.Transform(vertices[triangles[i]]);
                var ptB =(Vector3DStruct)_transform.Transform(vertices[triangles[i + 1]]);
                var ptC =(Vector3DStruct)_transform.Transform(vertices[triangles[i + 2]]);
                        
                var vertexAIndex = WriteVertex(ptA, verticesText);
                var vertexBIndex = WriteVertex(ptB, verticesText);
                var vertexCIndex = WriteVertex(ptC, verticesText);
                facesText.AppendLine($"f {vertexAIndex} {vertexBIndex} {vertexCIndex} ");
            }
        }

        /// <summary>
        /// Writes one face over all the given points in order, transforming and deduplicating each
        /// point the same way WriteTriangles does.
        /// </summary>
        private void WriteFace(IEnumerable<Vector3DStruct> vertices, Vector3DStruct normal, StringBuilder verticesText, StringBuilder facesText)
        {
            var vertexIndexes = new List<int>();
            foreach (var pt in vertices)
            {
                var ptTransform = (Vector3DStruct)_transform.Transform(pt);
                var vertexIndex = WriteVertex(ptTransform, verticesText);
                vertexIndexes.Add(vertexIndex);
            }

            facesText.Append("f ");
            foreach(var vertexInd in vertexIndexes)
                facesText.Append($"{vertexInd}  ");
            
            facesText.AppendLine(string.Empty);
        }
        
        /// <summary>
        /// Each color mask is resolved once and its name cached, so a mask's material block is
        /// added to the MTL text only on first use.
        /// </summary>
        private string AddOrGetMaterialName(Daldaren.Shared.Mask colorMask)
        {
            string materialName = null;
            if (_mtlNameLookup.ContainsKey(colorMask))
            {
                materialName = _mtlNameLookup[colorMask];
            }
            else
            {
                var runtimeData = RuntimeDrawingDataManager.GetRuntimeDrawingData(colorMask);
                if (runtimeData != null)
                {
                    materialName = runtimeData.InvariantName;
                    _mtlBuilder.AppendLine($"newmtl " + materialName);

                    var color = runtimeData.FillColor;
                    // Channels map from 0–255 to 0–1, so R = 128 gives about 0.50196.
                    var ka = color.R / 255f;
                    var kb = color.G / 255f;
                    var kc = color.B / 255f;

                    var useDiffusePBR = false;
                    if (!useDiffusePBR)
                    {
                        // Invariant formatting keeps a period as the decimal separator whatever
                        // the machine's culture. Here Ka and Kd both take the fill color.
                        _mtlBuilder.AppendLine(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "Ka {0} {1} {2}", ka, kb, kc));         //ambient
                        _mtlBuilder.AppendLine(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "Kd {0} {1} {2}", ka, kb, kc));         //diffuse
                    }
                    else
                    {
                        _mtlBuilder.AppendLine(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "Ka {0} {1} {2}", ka, kb, kc));         //ambient
                        _mtlBuilder.AppendLine(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "Kd {0} {1} {2}", 1.0, 1.0, 1.0));         //diffuse
                    }
                    _mtlBuilder.AppendLine(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "Ks {0} {1} {2}", 1.0, 1.0, 1.0));         //specular
                    // Colors with alpha of 250 or more are treated as opaque. Below that, d is the
                    // opacity and Tr its complement, so A = 128 gives d ≈ 0.502 and Tr ≈ 0.498.
                    if (color.A < 250)
                    {
                        var alpha = color.A / 255f;
                        _mtlBuilder.AppendLine(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "d {0}", alpha));                       //d
                        _mtlBuilder.AppendLine(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "Tr {0}", 1f - alpha));
                    }
                }
                else
                {
                    // A mask with no runtime data maps to Undefined, whose block is added once at
                    // the end of BuildData.
                    materialName = "Undefined";
                }
                _mtlNameLookup.Add(colorMask, materialName);
            }
            return materialName;
        }

        /// <summary>
        /// Returns the existing index for a vertex already written anywhere in the file. Otherwise
        /// it appends a v line to this primitive's vertex text and assigns the next index.
        /// </summary>
        private int WriteVertex(Vector3DStruct vertex, StringBuilder verticesText)
        {
            // The key is the transformed point, so corners that coincide after rotation and
            // scaling share one index.
            var key = new VertexKey(vertex);
            if (!_vertexIndices.TryGetValue(key, out var index))
            {
                verticesText.AppendLine(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                                                      "v {0} {1} {2}", vertex.X, vertex.Y, vertex.Z));
                
                index = _nextVertexIndexToAdd;
                _vertexIndices[key] = index;
                _nextVertexIndexToAdd++;
            }

            return index;
        }
    }
}
