/*
 * Hosts one AutoCAD drawing database for reading and writing DWG and DXF files. The constructors
 * initialize the runtime once per process and make the database the working database. The reading
 * constructor also checks the file header for an old version code and then loads the file.
 * ReadLayers and ReadEntities walk the layer table and model space inside transactions and turn
 * each supported entity into a DXF record through the lazy CreateDxfRecords dispatcher. That
 * dispatcher recurses into block definitions and opens external references with a second host.
 * SaveEntities turns an ordered stream of entity records into layers, blocks and entities and
 * saves the file, while FindFile and SearchPath resolve support files that the runtime asks for.
 */
using System;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;
using Colors = Autodesk.AutoCAD.Colors;
using AcadLine = Autodesk.AutoCAD.DatabaseServices.Line;
using System.IO;
using Daldaren.Geometry;
using Point3DArray = Daldaren.Geometry.Point3DArray;
using Daldaren.Interfaces;
using Daldaren.DXFObject;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using static Daldaren.Shared.CommandStep;
using static Daldaren.Shared.CommandStep.BuildingModeler;

namespace Daldaren.RealDWG
{
	using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;

	/// <summary>
	/// Host application services used to read and write DWG and DXF files.
	/// </summary>
	internal class RealDWGHost : HostApplicationServices
	{
		#region Fields

		/// <summary>
		/// The drawing database that every read and write works on. It is set by the constructors
		/// and cleared by Close.
		/// </summary>
		private Database db;
		/// <summary>
		/// Six-character version codes. A file whose header version matches one of them is opened
		/// with the first Database constructor argument set to true.
		/// </summary>
		private readonly List<string> dwgOldVersions;
		/// <summary>
		/// Static, so RuntimeSystem.Initialize runs only once across all instances, including the
		/// extra hosts created for external references.
		/// </summary>
		private static bool autoCADInitialized;
		/// <summary>
		/// ReadEntities resets this to false, and the entity walk sets it to true when it meets an
		/// entity that passes Is3DObject. Such entities are only reported, never converted.
		/// </summary>
		private bool contains3DObjects;
		/// <summary>
		/// Makes the missing external reference warning appear at most once per host, however many
		/// unresolved references are met.
		/// </summary>
		private bool showedXRefError;
		/// <summary>
		/// True between a BlockBegin and a BlockEnd record. While it is set, AppendEntity and block
		/// references go into newBlock instead of model space.
		/// </summary>
		private bool blockComponent;
		/// <summary>
		/// The block definition created by the most recent BlockBegin record during SaveEntities.
		/// </summary>
		private BlockTableRecord newBlock;
		/// <summary>
		/// Cached converter that the UnitsConverter property rebuilds when the database's insertion
		/// units change.
		/// </summary>
		private RealDwgUnitsConverter unitsConverter;
		private string fileName = string.Empty;
		/// <summary>
		/// Prefix added before every layer name in the produced records. It is empty for this
		/// host's own drawing and becomes the external reference's file name plus "|" while that
		/// reference is read.
		/// </summary>
		private string xRefLayerName = string.Empty;
		/// <summary>
		/// Maps each block name to the id of the block made during SaveEntities, so that later
		/// BlockRef records can find their definition.
		/// </summary>
		private Dictionary<string, ObjectId> BlockIDMap = new Dictionary<string, ObjectId>();
		/// <summary>
		/// Cache filled by CreateLayer, so each layer name is looked up or created only once. The
		/// color passed on the first request for a name is the one used.
		/// </summary>
		private Dictionary<string, ObjectId> layerIDMap = new Dictionary<string, ObjectId>();
		/// <summary>
		/// Keys are the requested file name, "|" and the hint. FindFile answers a repeated key with
		/// an empty string instead of searching again.
		/// </summary>
		private List<string> unresolvedFiles = new List<string>();

		#endregion

		#region constructors

		/// <summary>
		/// Shared by both public constructors. It only fills the version list used to sniff file
		/// headers.
		/// </summary>
		private RealDWGHost()
		{
			dwgOldVersions = new List<string>();

			dwgOldVersions.Add("AC1009");
			dwgOldVersions.Add("AC1006");
			dwgOldVersions.Add("AC1004");
			dwgOldVersions.Add("AC1003");
			dwgOldVersions.Add("AC1002");
			dwgOldVersions.Add("AC1001");
			dwgOldVersions.Add("AC2.22");
			dwgOldVersions.Add("AC2.21");
			dwgOldVersions.Add("AC2.10");
			dwgOldVersions.Add("AC1.50");
			dwgOldVersions.Add("AC1.40");
			// These two entries end in a space so that they are six characters long, the same
			// length as the header slice they are compared with.
			dwgOldVersions.Add("AC1.2 ");
			dwgOldVersions.Add("MC0.0 ");
		}

		/// <summary>
		/// Opens an existing DWG or DXF file for reading into db. If any step throws, a report is
		/// appended to a log file and the exception is rethrown.
		/// </summary>
		public RealDWGHost(string fileName): this()
		{
			// Progress markers written into the failure report, so the log shows how far
			// construction got before the exception.
			bool workingReason = false;
			bool databaseReason = false;
			bool settingReason = false;
			bool findingReason = false;
			bool readingReason = false;
			this.fileName = fileName;
			// The extension is everything after the last dot, so "plan.v2.DWG" gives "DWG". A name
			// with no dot yields the whole name, because LastIndexOf returns -1 and Substring(0)
			// follows.
			string fileExt = fileName.Substring(fileName.LastIndexOf('.') + 1);
			// Matching uses Contains on the lowered extension, so any extension that contains
			// "dwg" or "dxf" counts. A file that matches neither is never read into the new
			// database.
			bool isDwgFile = fileExt.ToLower().Contains("dwg");
			bool isDxfFile = fileExt.ToLower().Contains("dxf");
			try
			{
				if (!autoCADInitialized)
				{
					// The runtime must be initialized with this host before any Database is
					// created. The flag is set only after initialization succeeds, so a failed
					// call is retried by the next constructor.
					Autodesk.AutoCAD.Runtime.RuntimeSystem.Initialize(this, 1033);
					autoCADInitialized = true;
				}
				workingReason = true;
				bool oldVersionFile = false;
				//open first 6 chrs of the file to check version of database
				FileStream fStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				using (StreamReader fileReader = new StreamReader(fStream))
				{
					string readLine = string.Empty;
					if (isDwgFile)
					{
						// The first text line of a binary DWG starts with its version code, and
						// only its first six characters are compared. A header shorter than six
						// characters makes Substring throw, which leads to the catch block below.
						readLine = fileReader.ReadLine();
						string subString1 = readLine.Substring(0, 6);
						if (dwgOldVersions.Contains(subString1))
						{
							oldVersionFile = true;
						}
					}
					else if (isDxfFile)
					{
						// A DXF header stores the version as the value after the $ACADVER
						// variable. The loop first looks for that name, case-insensitively, and
						// then for the first later line that starts with "AC" or "MC".
						bool sectionFound = false;
						while ((readLine = fileReader.ReadLine()) != null)
						{
							if (sectionFound)
							{
								// Lines between the variable name and its value, such as the group
								// code line, do not start with these letters, so they are passed
								// over. The loop stops at the first candidate whether or not it is
								// an old version.
								if (readLine.StartsWith("AC") || readLine.StartsWith("MC"))
								{
									string subString = readLine.Substring(0, 6);
									if (dwgOldVersions.Contains(subString))
									{
										oldVersionFile = true;
									}
									break;
								}
							}
							else
							{
								if (readLine.ToLower().Contains("$acadver"))
								{
									sectionFound = true;
								}
							}
						}
					}
				}
				findingReason = true;
				//create a new database 1-true not to enable undo, which would use a lot of memory
				db = new Database(oldVersionFile, true);
				databaseReason = true;
				// Set before the file is read, because CreateLayer, unsafeCreateTextStyle and
				// AddImage later fetch HostApplicationServices.WorkingDatabase rather than db.
				HostApplicationServices.WorkingDatabase = db;
				settingReason = true;
				if (isDwgFile)
				{
					// The file is opened for read with read sharing allowed, with code page
					// conversion enabled and an empty password.
					db.ReadDwgFile(fileName, FileOpenMode.OpenForReadAndReadShare, true, "");
				}
				else if (isDxfFile)
				{
					// DxfIn writes its messages to the named log file.
					db.DxfIn(fileName, "dxfLogFile.txt");
				}
				readingReason = true;
			}
			catch (System.Exception ex)
			{
				// The report is appended to a text file in the application's startup folder. The
				// original exception is then rethrown, so callers still see the failure.
				FileStream strm = new FileStream(System.Windows.Forms.Application.StartupPath + @"\RealDWG Problem.txt", FileMode.Append, FileAccess.Write);
				using (StreamWriter wrtr = new StreamWriter(strm))
				{
					wrtr.WriteLine("An error occured when creating the Host Application Service for reading dwg files.\n\n" + ex.Message + Environment.NewLine + Environment.NewLine +
						"Finished AutoCad Initialization   = " + workingReason.ToString() + Environment.NewLine +
						"Finished Finding File Version     = " + findingReason.ToString() + Environment.NewLine +
						"Finished Creating New Database    = " + databaseReason.ToString() + Environment.NewLine +
						"Finished Setting Working Database = " + settingReason.ToString() + Environment.NewLine +
						"Finished Reading DWG File         = " + readingReason.ToString());
				}
				throw ex;
			}
		}
		/// <summary>
		/// Prepares a host for SaveEntities. No file is opened: an empty database is made the
		/// working database, and name is kept as the later save target.
		/// </summary>
		public RealDWGHost(string name, bool forWrite): this()
		{
			this.fileName = name;
			bool workingReason = false;
			bool databaseReason = false;
			bool settingReason = false;
			string fileExt = fileName.Substring(name.LastIndexOf('.') + 1);
			bool isDwgFile = fileExt.ToLower().Contains("dwg");
			bool isDxfFile = fileExt.ToLower().Contains("dxf");
			try
			{
				if (!autoCADInitialized)
				{
					Autodesk.AutoCAD.Runtime.RuntimeSystem.Initialize(this, 1033);
					autoCADInitialized = true;
				}
				workingReason = true;

				// Always true here, so a database for writing is always built with the first
				// argument set. The reading constructor sets it only from the file header.
				bool oldVersionFile = true;
				//create a new database 1-true not to enable undo, which would use a lot of memory
				db = new Database(oldVersionFile, true);
				databaseReason = true;
				HostApplicationServices.WorkingDatabase = db;
				settingReason = true;

			}
			catch (System.Exception ex)
			{
				FileStream strm = new FileStream(System.Windows.Forms.Application.StartupPath + @"\RealDWG Problem.txt", FileMode.Append, FileAccess.Write);
				using (StreamWriter wrtr = new StreamWriter(strm))
				{
					wrtr.WriteLine("An error occured when creating the Host Application Service for reading dwg files.\n\n" + ex.Message + Environment.NewLine + Environment.NewLine +
						"Finished AutoCad Initialization   = " + workingReason.ToString() + Environment.NewLine +
						"Finished Creating New Database    = " + databaseReason.ToString() + Environment.NewLine +
						"Finished Setting Working Database = " + settingReason.ToString() + Environment.NewLine);
				}
				throw ex;
			}
		}
		#endregion
		#region Read methods
		/// <summary>
		/// Reads the layers stored in Database db
		/// </summary>
		/// <returns></returns>
		public List<IDXFLayerRecord> ReadLayers()
		{
			// Produces one record per layer table entry, in table order. The transaction is only
			// read from and is never committed, because nothing is changed.
			List<IDXFLayerRecord> layerRecords = new List<IDXFLayerRecord>();
			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
				LayerTable layerTable = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
				// Enumerating the symbol table yields ObjectIds, so each record is opened through
				// the transaction in the first branch.
				foreach (ObjectId layerId in (SymbolTable)layerTable)
				{
					object dbObject = (object)layerId;
					LayerTableRecord layerTableRecord = null;
					if(dbObject is ObjectId)
					{
						layerTableRecord = (LayerTableRecord)tr.GetObject((ObjectId)dbObject, OpenMode.ForRead);
					}
					else if(dbObject is LayerTableRecord)
					{
						layerTableRecord = (LayerTableRecord)dbObject;
					}
					// The layer's linetype is turned into a dash pattern, the solid marker or the
					// by-layer marker by GetEntityLineType, within the same transaction.
					ACLinetype layerLineType = GetEntityLineType(tr, layerTableRecord.LinetypeObjectId);
					// Visibility is stored as the inverse of IsOff, the color as its index, and
					// the line weight as converted by GetLineWeight.
					layerRecords.Add(new DXFLayerRecord(layerTableRecord.Name, !layerTableRecord.IsOff, layerTableRecord.IsFrozen, layerTableRecord.Color.ColorIndex, layerLineType, GetLineWeight(layerTableRecord.LineWeight)));
				}
			}
			return layerRecords;
		}
		/// <summary>
		/// Reads the DWG file stored in Database db
		/// </summary>
		/// <param name="explodePolyLineToLines">If true, every polyline will be exploded into lines</param>
		/// <returns></returns>
		public DXFRecordCollection ReadEntities(bool explodePolyLineToLines)
		{
			// Reset here because the entity walk only ever sets this flag to true, so a value left
			// from an earlier call would otherwise carry over.
			contains3DObjects = false;
			List<IDXFBaseRecord> dxfRecords = new List<IDXFBaseRecord>();
			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
				BlockTable blockTable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
				// Only model space is read. Entities in other layouts produce no records.
				BlockTableRecord msBtr = (BlockTableRecord)tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForRead);
				foreach (ObjectId id in msBtr)
				{
					object dbObject = (object)id;
					Entity entity = null;
					if(dbObject is ObjectId)
					{
						entity = (Entity)tr.GetObject((ObjectId)dbObject, OpenMode.ForRead);
					}
					else if(dbObject is AttributeReference)
					{
						entity = (AttributeReference)dbObject;
					}

					// CreateDxfRecords is lazy, so records are produced as this loop enumerates,
					// while tr is still open, and its reads depend on that. Top-level entities get
					// no attribute values, so attribute definitions outside blocks keep their own
					// text.
					foreach (IDXFBaseRecord record in CreateDxfRecords(tr, entity, explodePolyLineToLines, null))
						dxfRecords.Add(record);
				}
			}
			// The 3D flag is read only after every record, including those from nested block
			// walks, has been produced.
			return new DXFRecordCollection(dxfRecords, contains3DObjects);
		}
		/// <summary>
		/// Saves the entities into AutoCAD
		/// </summary>
		/// <param name="saveRecords"></param>
		/// <param name="layerRecords"></param>
		public int SaveEntities(List<IAutoCADEntityRecord> saveRecords, List<IAutoCADEntityRecord> layerRecords, ProgressBarIncrementor progressBar)
		{
			// Holds the points of the polyline being built from a PolylineStart record, any
			// PolylineZPoint records and a PolylineEnd record, which must arrive in that order.
			Daldaren.Geometry.FPointArray polyPoints = new Daldaren.Geometry.FPointArray();
			Daldaren.Geometry.Point3DArray myPoly = new Daldaren.Geometry.Point3DArray();
			string progressString = Strings.Text(Strings.ID.Processing_) + ": ";
			int progress = 0;

			// Layers are created first, each through CreateLayer in its own transaction, so that
			// entity records later find them in layerIDMap. Records in this list of any type other
			// than Layer are ignored.
			foreach (IAutoCADEntityRecord record in layerRecords)
			{
				if (progressBar != null)
				{
					// progress++ passes the old value but the label reads the new one. For
					// example, the first call passes 0 and shows the label followed by "1". The
					// counter keeps running through both loops and the final save message.
					progressBar.Increment(progress++, string.Format(progressString + progress.ToString()));
				}

				AutoCADEntityType type = record.Type;

				if (type == AutoCADEntityType.Layer)
				{
					CreateLayer(record.FirstValue, record.Color);
				}
			}

			// Every entity record is added in this one transaction and committed at the end.
			// Layers and text styles are created in separate transactions on the working database
			// while it is open.
			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
				BlockTable blockTable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
				BlockTableRecord ms = (BlockTableRecord)tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
				Autodesk.AutoCAD.DatabaseServices.Polyline polyline2d = new Autodesk.AutoCAD.DatabaseServices.Polyline();
				foreach (IAutoCADEntityRecord record in saveRecords)
				{
					if (progressBar != null)
					{
						progressBar.Increment(progress++, string.Format(progressString + progress.ToString()));
					}
					
					AutoCADEntityType type = record.Type;

					switch (type)
					{
						case AutoCADEntityType.Line:
							// Only the X and Y values of the record points are used, so every
							// saved line lies at Z = 0.
							AcadLine line = new AcadLine(new Point3d(record.FirstSeg[0].X, record.FirstSeg[0].Y, 0), new Point3d(record.FirstSeg[1].X, record.FirstSeg[1].Y, 0));
							AppendEntity(line, record, tr, ms);
							break;
						case AutoCADEntityType.Text:
							ObjectId textStyleId = CreateTextStyle(record.SecondValue);
							DBText text = new DBText();
							text.TextString = record.FirstValue;
							// With a justification other than left, the text is placed at
							// AlignmentPoint, so the record's first point becomes the top-left
							// corner of the text.
							text.Justify = AttachmentPoint.TopLeft;
							text.AlignmentPoint = new Point3d(record.FirstSeg[0].X, record.FirstSeg[0].Y, 0);
							text.Rotation = record.Angle;
							text.Height = record.Height;
							text.TextStyleId = textStyleId;
							AppendEntity(text, record, tr, ms);
							break;
						case AutoCADEntityType.MText:
							ObjectId mtextStyleId = CreateTextStyle(record.SecondValue);
							MText mtext = new MText();
							mtext.Contents = record.FirstValue;
							mtext.Location = new Point3d(record.FirstSeg[0].X, record.FirstSeg[0].Y, 0);
							mtext.Rotation = record.Angle;
							mtext.TextHeight = record.Height;
							mtext.TextStyleId = mtextStyleId;
							mtext.Attachment = AttachmentPoint.TopLeft;
							// A positive width sets one static column of that width. A width of
							// zero or less leaves the MText without a column setting.
							if (record.Width > 0)
							{
								mtext.SetStaticColumns(record.Width, 0.1, 1);
							}
							AppendEntity(mtext, record, tr, ms);
							break;
						case AutoCADEntityType.PolylineStart:
							// Starting a new polyline discards any points left over from a
							// polyline that never received its end record.
							polyPoints.Clear();
							polyPoints.Add(record.FirstSeg[0]);
							break;
						case AutoCADEntityType.PolylineZPoint:
							polyPoints.Add(record.FirstSeg[0]);
							break;
						case AutoCADEntityType.PolylineEnd:
							polyPoints.Add(record.FirstSeg[0]);
							// A SecondFlag of 1 sends the points to AddSolid, and any other value
							// sends them to AddPoly.
							if (record.SecondFlag == 1)
							{
								// This indicates it was a solid polyline in original file.
								// There is an AutoCAD SDK problem where large solids sometimes
								// will not be drawn correctly, so this is a work-around with use
								// of a polyline drawn ok.
								AddSolid(polyPoints, record, tr, ms);
							}
							else
								AddPoly(polyPoints, record, tr, ms);

							break;
						case AutoCADEntityType.PolylineMesh:
							Point3dCollection pc3D = new Autodesk.AutoCAD.Geometry.Point3dCollection();
							// Only the mesh vertices are copied. AddMesh builds a single face from
							// all of them in order, so face data in record.Mesh is not used for
							// this type.
							foreach (Point3D vertex in record.Mesh.Vertices)
							{
								pc3D.Add(new Point3d(vertex.X, vertex.Y, vertex.Z));
							}
							AddMesh(pc3D, record, tr, ms);
							break;
						case AutoCADEntityType.SolidMesh:
							AddSolid3D(record.Mesh, record, tr, ms);
							break;
						case AutoCADEntityType.BlockBegin:
							// The block is added to the block table and registered in BlockIDMap
							// before any of its entities arrive. From here until BlockEnd,
							// appended entities go into it.
							newBlock = new BlockTableRecord();
							newBlock.Name = record.FirstValue;
							newBlock.Origin = new Point3d(record.FirstSeg[0].X, record.FirstSeg[0].Y, 0);
							ObjectId id = blockTable.Add(newBlock);
							BlockIDMap.Add(newBlock.Name, id);
							tr.AddNewlyCreatedDBObject(newBlock, true);
							blockComponent = true;
							break;
						case AutoCADEntityType.BlockEnd:
							// BlockEnd always sends later entities back to model space, and
							// newBlock keeps pointing at the finished block.
							blockComponent = false;
							break;
						case AutoCADEntityType.BlockRef:
							// A BlockRef record that does not implement
							// IBlockReferenceEntityRecord is skipped without notice.
							IBlockReferenceEntityRecord bref = record as IBlockReferenceEntityRecord;
							if (bref != null)
							{
								string blockName = record.FirstValue;
								Point3d point = new Point3d(bref.InsertionPoint.X, bref.InsertionPoint.Y, bref.InsertionPoint.Z);
								// The named block must have come from an earlier BlockBegin in
								// this same save. Otherwise the dictionary lookup throws and the
								// whole save stops before the commit.
								BlockReference reference = new BlockReference(point, BlockIDMap[blockName]);
								reference.Rotation = record.Angle;
								// The reference gets the same layer and color rules as
								// AppendEntity, but keeps the record's full 3D insertion point and
								// does not receive a linetype scale.
								reference.LayerId = CreateLayer(record.Layer, record.Color);
								if (record.ColorByLayer)
								{
									// ByLayer with index 256 makes the entity take its layer's
									// color. Otherwise the record's color index is set directly.
									reference.Color = Colors.Color.FromColorIndex(Colors.ColorMethod.ByLayer, 256);
								}
								else
								{
									reference.ColorIndex = record.Color;
								}
								if (blockComponent)
								{
									newBlock.AppendEntity(reference);
								}
								else
								{
									ms.AppendEntity(reference);
								}
								tr.AddNewlyCreatedDBObject(reference, true);
							}
							break;
						case  AutoCADEntityType.ArcCenter:
							Autodesk.AutoCAD.DatabaseServices.Circle circle = new Autodesk.AutoCAD.DatabaseServices.Circle();
							circle.Center = new Point3d(record.FirstSeg[0].X, record.FirstSeg[0].Y, 0);
							circle.Normal = new Autodesk.AutoCAD.Geometry.Vector3d(0, 0, 1);
							// For this record type, Height carries the radius. The circle always
							// lies in the XY plane with a +Z normal.
							circle.Radius = record.Height;
							AppendEntity(circle, record, tr, ms);
							break;
						case AutoCADEntityType.Picture:
							// AddImage works in its own transaction and swallows its errors, so a
							// bad image never stops the remaining records.
							AddImage(record, tr, ms);
							break;
						default:
							break;
					}
				}
				// Nothing from the loop is kept unless this commit is reached. An exception
				// earlier in the loop leaves the transaction to be aborted when it is disposed.
				tr.Commit();
			}
			// The output format is chosen from the extension in the same way as in the
			// constructors. A name that matches neither format is not written.
			string fileExt = fileName.Substring(fileName.LastIndexOf('.') + 1);
			bool isDwgFile = fileExt.ToLower().Contains("dwg");
			bool isDxfFile = fileExt.ToLower().Contains("dxf");
			if (progressBar != null)
			{
				progressString = String.Format(Strings.Text(Strings.ID.Saving_Drawing_To__), fileName);
				progressBar.Increment(progress++, progressString);
			}
			DwgVersion saveVersion = this.GetDWGFileVersion;

			try
			{
				if (isDwgFile)
				{
					db.SaveAs(fileName, saveVersion);
				}
				else if (isDxfFile)
				{
					db.DxfOut(fileName, 1, saveVersion);
				}
			}
			catch (System.Exception e)
			{
				string errorMsg = Strings.Text(Strings.ID.Unable_Drawing_Save___);
				// Some runtime error status codes add a hint that the drawing may be open in
				// another program. Every save failure ends in a message box rather than an
				// exception.
				if (e is Autodesk.AutoCAD.Runtime.Exception autodeskException)
				{
					if ((int)autodeskException.ErrorStatus == 71 ||
								(int)autodeskException.ErrorStatus == 433 ||
								(int)autodeskException.ErrorStatus == 72)
					{
						errorMsg += Strings.Text(Strings.ID.Is_drawing_open_in_any_other_program__);
					}
				}

				System.Windows.Forms.MessageBox.Show(errorMsg, Strings.Text(Strings.ID.Unable_Drawing_Save___));
			}

			// The result is 0 whether or not the save succeeded.
			return 0;
		}
		/// <summary>
		/// The drawing version to save in, taken from the program settings
		/// </summary>
		private DwgVersion GetDWGFileVersion
		{
			get
			{
				// Each supported format setting maps to one DwgVersion. Any value not listed falls
				// back to the same version as the AutoCAD2000 setting.
				switch (ProgramSettings.SaveProperties.DXFDWGFileFormat)
				{
					case DXFDWGFileFormatEnum.AutoCAD2000:
						return DwgVersion.AC1015;
					case DXFDWGFileFormatEnum.AutoCAD2007:
						return DwgVersion.AC1021;
					case DXFDWGFileFormatEnum.AutoCAD2010:
						return DwgVersion.AC1024;
					case DXFDWGFileFormatEnum.AutoCAD2013:
						return DwgVersion.AC1027;
					case DXFDWGFileFormatEnum.AutoCAD2018:
						return DwgVersion.AC1032;
					default:
						return DwgVersion.AC1015;
				}
			}
		}
		/// <summary>
		/// Adds a raster image to model space
		/// </summary>
		/// <param name="rec"></param>
		/// <param name="trp"></param>
		/// <param name="ms"></param>
		private void AddImage(IAutoCADEntityRecord rec, Transaction trp, BlockTableRecord ms)
		{
			try
			{
				// Works on the working database, which the constructors set to db and which the
				// external reference walk restores afterwards.
				Database acCurDb = HostApplicationServices.WorkingDatabase;
				// The image is added in its own transaction, which is committed once the image
				// is added. Errors are swallowed, so a bad image never stops the save.
				using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
				{
					String imgPath = rec.FirstValue;

					// When the image file is missing, a message is shown and nothing is added, and
					// the outer save carries on.
					if (!System.IO.File.Exists(imgPath))
					{
						System.Windows.Forms.MessageBox.Show("Image could not be added");
						return;
					}

					// The image dictionary is created the first time an image is added to the
					// database.
					ObjectId imgDictId = RasterImageDef.GetImageDictionary(acCurDb);

					if (imgDictId.IsNull)
					{
						imgDictId = RasterImageDef.CreateImageDictionary(acCurDb);
					}

					DBDictionary imgDict = (DBDictionary)acTrans.GetObject(imgDictId, OpenMode.ForRead);

					string imgDefName = RasterImageDef.SuggestName(imgDict, imgPath);
					ObjectId imgDefId;

					// If an entry with the suggested name already exists, that definition is
					// reused rather than loading the file again.
					if (imgDict.Contains(imgDefName))
					{
						imgDefId = imgDict.GetAt(imgDefName);
					}
					else
					{
						RasterImageDef imgDef = new RasterImageDef();
						imgDef.SourceFileName = imgPath;
						// Load reads the image from SourceFileName before the definition is
						// stored.
						imgDef.Load();

						//Add image definition to the image dictionary.
						imgDict.UpgradeOpen();
						imgDefId = imgDict.SetAt(imgDefName, imgDef);

						acTrans.AddNewlyCreatedDBObject(imgDef, true);
					}

					RasterImage rImage = new RasterImage();
					rImage.ImageDefId = imgDefId;

					//The image origin is the first point, its x and y extents come from the second point.
					rImage.Orientation = new CoordinateSystem3d(new Point3d(rec.FirstSeg[0].X, rec.FirstSeg[0].Y, 0),
																											new Vector3d(rec.FirstSeg[1].X, 0, 0),
																											new Vector3d(0, rec.FirstSeg[1].Y, 0));
					rImage.Rotation = rec.Angle;

					// The image always goes into model space, even between BlockBegin and
					// BlockEnd, and it gets no layer or color from the record.
					ms.AppendEntity(rImage);
					acTrans.AddNewlyCreatedDBObject(rImage, true);
					acTrans.Commit();
				}
			}
			catch (Exception)
			{

			}
		}
		/// <summary>
		/// Add a polyline to model space
		/// </summary>
		/// <param name="points"></param>
		/// <param name="rec"></param>
		/// <param name="tr"></param>
		/// <param name="ms"></param>
		private void AddPoly(FPointArray points, IAutoCADEntityRecord rec, Transaction tr, BlockTableRecord ms)
		{
			// Every vertex gets zero bulge and zero width, so each segment is straight. The result
			// is closed only when FirstFlag is 1.
			Autodesk.AutoCAD.DatabaseServices.Polyline pline = new Autodesk.AutoCAD.DatabaseServices.Polyline();
			foreach(FPoint fpoint in points)
			{
				// Inserting at the current vertex count appends each point at the end, which keeps
				// the input order.
				int i = pline.NumberOfVertices;
				pline.AddVertexAt(i, new Point2d(fpoint.X, fpoint.Y), 0, 0, 0);
			}
			pline.Closed = (rec.FirstFlag == 1);
			AppendEntity(pline, rec, tr, ms);
		}
		private void AddSolid(FPointArray points, IAutoCADEntityRecord rec, Transaction tr, BlockTableRecord ms)
		{
			// Three to six points become filled Solid entities, and more than six fall back to a
			// polyline. Fewer than three points add nothing.
			int numPoints = points.Count;
			if (numPoints == 3)
			{
				Solid newSolid = new Solid(new Point3d(points[0].X, points[0].Y, 0), new Point3d(points[1].X, points[1].Y, 0), new Point3d(points[2].X, points[2].Y, 0));
				if (newSolid != null)
				{
					AppendEntity(newSolid, rec, tr, ms);
				}
			}
			else if (numPoints > 3 && numPoints < 7)
			{
				// A Solid joins its corners in the order 1, 2, 4, 3, so the perimeter points 0, 1,
				// 2 and 3 are passed as 0, 1, 3, 2 to draw a plain quadrilateral instead of a bow
				// tie.
				Solid newSolid = new Solid(new Point3d(points[0].X, points[0].Y, 0), new Point3d(points[1].X, points[1].Y, 0), new Point3d(points[3].X, points[3].Y, 0), new Point3d(points[2].X, points[2].Y, 0));
				if (newSolid != null)
				{
					AppendEntity(newSolid, rec, tr, ms);
				}

				// Points after the fourth are filled as triangles fanned from the first point.
				// Five points add triangle 0-3-4, and six points also add 0-4-5.
				for (int i = 4; i < numPoints; ++i)
				{
					// A final point equal to the one before it, such as a repeated closing point,
					// is dropped instead of forming a flat triangle.
					if (i == numPoints - 1 && points[i - 1].X == points[i].X && points[i - 1].Y == points[i].Y)
					{
						// Skip it.  A colinear point to last one in the points array.
						break;
					}

					newSolid = new Solid(new Point3d(points[0].X, points[0].Y, 0), new Point3d(points[i - 1].X, points[i - 1].Y, 0), new Point3d(points[i].X, points[i].Y, 0));
					if (newSolid != null)
					{
						AppendEntity(newSolid, rec, tr, ms);
					}
				}
			}
			else if (numPoints > 6)
			{
				// This wireframe isn't convertible to AutoCAD easily yet...  hack to just draw a polyline
				AddPoly(points, rec, tr, ms);
			}
		}
		private void AddMesh(Point3dCollection points, IAutoCADEntityRecord rec, Transaction tr, BlockTableRecord ms)
		{
			using (SubDMesh pm = new SubDMesh())
			{
				// The face list holds the vertex count followed by the indices, so four points
				// give [4, 0, 1, 2, 3]: one face using every vertex in order.
				Int32Collection faceList = new Int32Collection(points.Count + 1);
				faceList.Add(points.Count);	// Face starts with number of vertices in it.

				for (int i = 0; i < points.Count; i++)
				{
					faceList.Add(i);
				}
				// Subdivision level 0 keeps the mesh unsmoothed.
				pm.SetSubDMesh(points, faceList, 0);
				AppendEntity(pm, rec, tr, ms);
			}
		}
		private void AddPolyline3D(Point3dCollection points, IAutoCADEntityRecord rec, Transaction tr, BlockTableRecord ms)
		{
			// Builds a simple 3D polyline through the points, closed when FirstFlag is 1, and adds
			// it with the record's layer and color.
			bool closed = (rec.FirstFlag == 1);
			Autodesk.AutoCAD.DatabaseServices.Polyline3d pline3d = new Autodesk.AutoCAD.DatabaseServices.Polyline3d(Autodesk.AutoCAD.DatabaseServices.Poly3dType.SimplePoly, points, closed);
			AppendEntity(pline3d, rec, tr, ms);
		}
		private void AddSolid3D(Mesh meshData, IAutoCADEntityRecord rec, Transaction tr, BlockTableRecord ms)
		{
			using (SubDMesh pm = new SubDMesh())
			{
				// Vertices are copied as given. Each face is written as its vertex count followed
				// by its indices, which is the same face list format used by AddMesh.
				Point3dCollection vertices = new Point3dCollection();
				foreach (Point3D p in meshData.Vertices)
					vertices.Add(new Point3d(p.X, p.Y, p.Z));
				Int32Collection faces = new Int32Collection();
				foreach (Mesh.Face face in meshData.Faces)
				{
					faces.Add(face.VertexIndices.Count);
					foreach (int index in face.VertexIndices)
						faces.Add(index);
				}

				pm.SetSubDMesh(vertices, faces, 0);

				Entity entToSave = pm;
				try
				{
					// Tries to save a real solid instead of the mesh. If the conversion throws,
					// the mesh itself is saved instead.
					Solid3d solid3D = pm.ConvertToSolid(false, true);
					entToSave = solid3D;
				}
				catch
				{
				}

				AppendEntity(entToSave, rec, tr, ms);
			}
		}
		/// <summary>
		/// Adds the entity
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="rec"></param>
		/// <param name="tr"></param>
		/// <param name="ms"></param>
		private bool AppendEntity(Entity entity, IAutoCADEntityRecord rec, Transaction tr, BlockTableRecord ms)
		{
			// A null entity adds nothing and returns false. Otherwise the layer is created or
			// found by name, and the color is set either to follow the layer or to the record's
			// index.
			bool didAdd = false;

			if (entity != null)
			{
				ObjectId layerId = CreateLayer(rec.Layer, rec.Color);
				entity.LayerId = layerId;
				if (rec.ColorByLayer)
				{
					entity.Color = Colors.Color.FromColorIndex(Colors.ColorMethod.ByLayer, 256);
				}
				else
				{
					entity.ColorIndex = rec.Color;
				}
				entity.LinetypeScale = rec.LineScale;
				// Between BlockBegin and BlockEnd, the entity goes into the open block definition
				// rather than model space.
				if (blockComponent)
				{
					newBlock.AppendEntity(entity);
				}
				else
				{
					ms.AppendEntity(entity);
				}
				// The entity must be registered with the same transaction that owns the open block
				// record, or it would not be committed with it.
				tr.AddNewlyCreatedDBObject(entity, true);
				didAdd = true;
			}

			return didAdd;
		}
		/// <summary>
		/// Creates a text style
		/// </summary>
		/// <param name="styleName">The style name</param>
		/// <returns></returns>
		private ObjectId CreateTextStyle(string styleName)
		{
			// If creating the named style throws, the style is created for a fixed fallback font
			// instead. A failure there propagates to SaveEntities.
			try
			{
				return unsafeCreateTextStyle(styleName);
			}
			catch
			{
				return unsafeCreateTextStyle("Verdana");
			}
		}
		
		private ObjectId unsafeCreateTextStyle(string styleName)
		{
			ObjectId id;
			Database db = HostApplicationServices.WorkingDatabase;
			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
				TextStyleTable textStyleTable = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead);
				// An existing style is returned unchanged. Its transaction ends without a commit,
				// because nothing was modified.
				if (textStyleTable.Has(styleName))
				{
					id = textStyleTable[styleName];
				}
				else
				{
					TextStyleTableRecord textTableRecord = new TextStyleTableRecord();
					try
					{
						textTableRecord.Name = styleName;
						// The style name is also used as the font file name and as the typeface of
						// the font descriptor.
						textTableRecord.FileName = styleName;
						Autodesk.AutoCAD.GraphicsInterface.FontDescriptor font = new Autodesk.AutoCAD.GraphicsInterface.FontDescriptor(styleName, false, false, 0, 0);
						textTableRecord.Font = font;
						textTableRecord.BigFontFileName = "";
						textTableRecord.ObliquingAngle = 0;
						textTableRecord.XScale = 1;

						textStyleTable.UpgradeOpen();
						id = textStyleTable.Add(textTableRecord);
						tr.AddNewlyCreatedDBObject(textTableRecord, true);

						tr.Commit();
					}
					finally
					{
						// The record is disposed whether or not the add and commit succeeded.
						textTableRecord.Dispose();
					}
				}
			}
			return id;
		}

		private ObjectId CreateLayer(string layerName, int definedColor)
		{
			ObjectId id;
			// The cache is checked before any transaction starts. A name already in the table is
			// cached without changing that layer's color.
			if (layerIDMap.TryGetValue(layerName, out id))
			{
				return id;
			}

			Database db = HostApplicationServices.WorkingDatabase;
			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
				LayerTable layerTable = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
				if (layerTable.Has(layerName))
				{
					id = layerTable[layerName];
				}
				else
				{
					LayerTableRecord layerTableRecord = new LayerTableRecord();
					layerTableRecord.Name = layerName;
					// A new layer gets definedColor as an index color, narrowed to short.
					layerTableRecord.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, (short)definedColor);
					layerTable.UpgradeOpen();
					id = layerTable.Add(layerTableRecord);
					tr.AddNewlyCreatedDBObject(layerTableRecord, true);
					tr.Commit();
				}
			}
			layerIDMap.Add(layerName, id);
			return id;
		}

		private string PathSearch(string fileName)
		{
			// Each PATH entry, with quote characters removed, is tried in order, and the first
			// existing file wins. Entries that make Combine throw are skipped, and an empty string
			// means the file was not found.
			string path = System.Environment.GetEnvironmentVariable("PATH");
			string[] parsedPath = path.Split(System.IO.Path.PathSeparator);
			foreach (string dir in parsedPath)
			{
				try
				{
					string dirTrimmed = dir.Replace("\"", "");
					string testPath = System.IO.Path.Combine(dirTrimmed, fileName);
					if (System.IO.File.Exists(testPath))
					{
						return testPath;
					}
				}
				catch { }
			}

			return string.Empty;
		}

		/// <summary>
		/// Lookup order: the name as given (absolute, or relative to the current directory), then
		/// PATH, the application base folder, the folder in the ACAD variable and the Windows Fonts
		/// folder. An empty string means no match.
		/// </summary>
		private string SearchPath(string fileName)
		{
			// Case 0:  Is fileName a full path to the file within the path
			if (System.IO.File.Exists(fileName))
			{
				return fileName;
			}

			// Case 0.05:  Search the system path variable for the file
			string path = PathSearch(fileName);
			if (path != string.Empty)
			{
				return path;
			}

			// Case 0.1:  The app directory is where we look for most things
			string appDirPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(new char[] { '\\' });
			string appDirFilePath = appDirPath + "\\" + fileName;
			if (System.IO.File.Exists(appDirFilePath))
			{
				return appDirFilePath;
			}

			// Case 1: is it in the Autocad installation dir?
			string autocadDir = System.Environment.GetEnvironmentVariable("ACAD");
			// When ACAD is not set, the null variable concatenates as empty, so the check becomes
			// a root-relative path such as "\txt.shx".
			string autocadFilePath = autocadDir + "\\" + fileName;

			if (System.IO.File.Exists(autocadFilePath))
			{
				return autocadFilePath;
			}

			// Case 2: is it in windows fonts directory?
			string winFontDir = System.Environment.GetEnvironmentVariable("SystemRoot") + "\\Fonts\\";
			if (System.IO.File.Exists(winFontDir + fileName))
			{
				return winFontDir + fileName;
			}

			return string.Empty;
		}
		/// <summary>
		/// Called by the runtime when it needs a support file. An extension is added from the hint
		/// only when the name has no dot, so "romans" with the compiled shape hint becomes
		/// "romans.shx".
		/// </summary>
		public override string FindFile(string fileName, Autodesk.AutoCAD.DatabaseServices.Database database, Autodesk.AutoCAD.DatabaseServices.FindFileHint hint)
		{
			// The key uses the name before any extension is added, so it matches the next
			// identical request from the runtime.
			string fileNameHint = fileName + "|" + hint.ToString();
			if (unresolvedFiles.Contains(fileNameHint))
			{
				// We've had this file get requested more than once with no luck.
				// Just return saying all is well so it stops endless loop problem
				// and the problem file doesn't halt the reading process.
				return string.Empty;
			}

			string fileExt = string.Empty;
			if (!fileName.Contains("."))
			{
				switch (hint)
				{
					case FindFileHint.TrueTypeFontFile:	// truetype font - ttf usually
						fileExt = ".ttf";
						break;
					case FindFileHint.PatternFile:	// pat file
						fileExt = ".pat";
						break;
					case FindFileHint.CompiledShapeFile:	// compiled shape file - shx
						fileExt = ".shx";
						break;
					case FindFileHint.ArxApplication:	// object enabler application
						fileExt = ".dbx";
						break;
					case FindFileHint.FontMapFile:	// AutoCAD comes with txt.fmp and acad.fmp
						fileExt = ".fmp";
						break;
					case FindFileHint.XRefDrawing:
						fileExt = ".dwg";
						break;
					default:	// FindFileHint.Default, and any unknowns should have no extension
						fileExt = string.Empty;
						break;
				}

				fileName += fileExt;
			}

			// Check search paths for the file
			string resolvedFile = SearchPath(fileName);

			// On the first miss, the name is returned unchanged and the key is recorded. A repeat
			// request then gets an empty string without a new search.
			if (resolvedFile == string.Empty)
			{
				unresolvedFiles.Add(fileNameHint);	// don't search for it again.
				resolvedFile = fileName;	// return the shortest filename, and spare us the exceptions thrown.  If not found, nothing exciting will get drawn anyway.  (We can run without a font)
			}

			return resolvedFile;
		}

		public override string AlternateFontName
		{
			get
			{
				// A txt.shx beside the application is preferred as the substitute font, and
				// otherwise the base class default is used.
				string fileSearch = System.Windows.Forms.Application.StartupPath + @"\txt.shx";
				if (File.Exists(fileSearch))
				{
					return fileSearch;
				}
				return base.AlternateFontName;
			}
		}

		public override string MachineRegistryProductRootKey
		{
			get
			{
				// Without a path like this following, a demand load won't work later with DockableWindows and this callback.
				return @"Software\LormeNix\RealDWG2019\";
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Closes the database
		/// </summary>
		public void Close()
		{
			// CloseInput finishes loading the drawing and releases the input file. The database
			// itself is not disposed here, so the external reference walk disposes its own copy
			// afterwards.
			if(db != null)
			{
				db.CloseInput(true);
			}
			db = null;
		}

		private RealDwgUnitsConverter UnitsConverter
		{
			get
			{
				// The converter is rebuilt when none exists yet or when db.Insunits differs from
				// its current unit, so a change in units is picked up on the next conversion.
				UnitsValue unitsValue = UnitsValue.Undefined;
				if (db != null)
				{
					unitsValue = db.Insunits;
				}

				if (unitsConverter == null || unitsConverter.DistanceUnitType != unitsValue)
				{
					unitsConverter = new RealDwgUnitsConverter(db.Insunits);
				}

				return unitsConverter;
			}
		}




		bool Is3DObject(Entity entity)
		{
			// Entities of these types are never turned into records. Callers only set
			// contains3DObjects when they meet one.
			if (entity is Polyline3d || entity is Solid3d || entity is PolyFaceMesh || entity is PolygonMesh || entity is Face)
			{
				return true;
			}

			return false;
		}

		#endregion //Properties

		#region Methods
		ACLinetype GetEntityLineType(Transaction tr, ObjectId linetypeId)
		{
			// The by-layer id is taken from the linetype id's own database, so the check also
			// works for entities read from an external reference database.
			ObjectId layerLinetypeId = linetypeId.Database.ByLayerLinetype;
			if (linetypeId == layerLinetypeId)
			{
				return ACLinetype.LayerLinetype;
			}
			else
			{
				LinetypeTableRecord linetypeTableRecord = (LinetypeTableRecord)tr.GetObject(linetypeId, OpenMode.ForRead);
				int dashCount = linetypeTableRecord.NumDashes;
				// The scale passed on is the mean of the per-dash shape scales. For example, two
				// dashes with scales 1 and 0 give 0.5. A linetype with no dashes is reported as
				// solid.
				if (dashCount > 0)
				{
					float[] dashes = new float[dashCount];
					float scaleAccumulator = 0.0f;
					for (int i = 0; i < dashCount; i++)
					{
						dashes[i] = (float)linetypeTableRecord.DashLengthAt(i);
						scaleAccumulator += (float)linetypeTableRecord.ShapeScaleAt(i);
					}

					return new ACLinetype(dashes, (scaleAccumulator / dashCount));
				}
				else
				{
					return ACLinetype.SolidLinetype;
				}
			}
		}
		float GetLineWeight(LineWeight weight)
		{
			// Negative enum values, which stand for special weights, are passed on as their
			// integer. Other values are divided by a fixed factor, so 25 becomes about 1.066.
			if ((int)weight < 0)
			{
				return (int)weight;
			}
			else
			{
				return (int)weight / 23.444445f;
			}
		}
		/// <summary>
		/// A lazy iterator, so it runs only while the caller enumerates it, and the transaction
		/// must stay open until then. AttributeDefinition is tested before DBText because it
		/// derives from it, and entity types not listed and not 3D produce no record.
		/// </summary>
		IEnumerable<IDXFBaseRecord> CreateDxfRecords(Transaction transaction, Entity entity, bool explodePolyLineToLines, Dictionary<string, List<string>> attributeValues)
		{
			// The linetype is resolved for every entity, including those that end up producing no
			// record.
			ACLinetype lineType = GetEntityLineType(transaction, entity.LinetypeId);
			if (entity is Line)
			{
				yield return CreateDxfRecord((Line)entity, lineType);
			}
			else if (entity is AttributeDefinition)
			{
				yield return CreateDxfRecord((AttributeDefinition)entity, lineType, attributeValues);
			}
			else if (entity is DBText)
			{
				yield return CreateDxfRecord((DBText)entity, lineType);
			}
			else if (entity is Arc)
			{
				yield return CreateDxfRecord((Arc)entity, lineType);
			}
			else if (entity is Circle)
			{
				yield return CreateDxfRecord((Circle)entity, lineType);
			}
			else if (entity is Ellipse)
			{
				yield return CreateDxfRecord((Ellipse)entity, lineType);
			}
			else if (entity is MText)
			{
				yield return CreateDxfRecord((MText)entity, lineType);
			}
			else if (entity is Polyline)
			{
				// With exploding on, the polyline becomes one line record per segment. Otherwise
				// it becomes a single polyline record.
				if (explodePolyLineToLines)
				{
					foreach (IDXFBaseRecord record in CreateDxfRecords((Polyline)entity, lineType))
						yield return record;
				}
				else
				{
					yield return CreateDxfRecord((Polyline)entity, lineType);
				}
			}
			else if (entity is Spline)
			{
				yield return CreateDxfRecord((Spline)entity, lineType);
			}
			else if (entity is Polyline2d)
			{
				if (explodePolyLineToLines)
				{
					foreach (IDXFBaseRecord record in CreateDxfRecords((Polyline2d)entity, lineType))
						yield return record;
				}
				else
				{
					yield return CreateDxfRecord((Polyline2d)entity, lineType);
				}
			}
			else if (entity is BlockReference)
			{
				BlockReference block = (BlockReference)entity;
				// Maps each attribute tag to the values of the reference's attributes with that
				// tag, in the order they appear.
				Dictionary<string, List<string>> blockName = null;

				AttributeCollection attCollection = block.AttributeCollection;
				if (attCollection != null && attCollection.Count > 0)
				{
					blockName = new Dictionary<string, List<string>>();
					foreach (object objectId in attCollection)
					{
						AttributeReference subAttribute = null;
						if (objectId is ObjectId)
						{
							subAttribute = transaction.GetObject((ObjectId)objectId, OpenMode.ForRead) as AttributeReference;
						}
						else if (objectId is AttributeReference)
						{
							subAttribute = (AttributeReference)objectId;
						}
						if (subAttribute != null)
						{
							List<string> valueList;
							if (!blockName.TryGetValue(subAttribute.Tag, out valueList))
							{
								valueList = new List<string>();
								blockName.Add(subAttribute.Tag, valueList);
							}
							// Repeated tags build up their values in order. CreateDxfRecord for
							// attribute definitions later takes them from the front, so repeated
							// tags are matched by position.
							valueList.Add(subAttribute.TextString);
						}
					}
				}

				// The attribute references are not turned into records themselves. Their values
				// only replace the text of the attribute definitions found inside the block.
				foreach (IDXFBaseRecord record in CreateDxfRecords((BlockReference)entity, explodePolyLineToLines, blockName))
					yield return record;
			}
			else if (Is3DObject(entity))
			{
				// 3D entities produce no record here and only raise the flag returned by
				// ReadEntities.
				contains3DObjects = true;
			}
		}
		IDXFBaseRecord CreateDxfRecord(Line line, ACLinetype lineType)
		{
			// Every coordinate passes through the units converter. Z is dropped, and the layer
			// name gets the current external reference prefix.
			float x1Coord = UnitsConverter.ConvertDistanceToInternal(line.StartPoint.X);
			float y1Coord = UnitsConverter.ConvertDistanceToInternal(line.StartPoint.Y);
			float x2Coord = UnitsConverter.ConvertDistanceToInternal(line.EndPoint.X);
			float y2Coord = UnitsConverter.ConvertDistanceToInternal(line.EndPoint.Y);
			return new DXFLineRecord(x1Coord, y1Coord, x2Coord, y2Coord, xRefLayerName + line.Layer, line.ColorIndex, lineType, GetLineWeight(line.LineWeight));
		}
		IDXFBaseRecord CreateDxfRecord(DBText dbText, ACLinetype lineType)
		{
			float textHeight = UnitsConverter.ConvertDistanceToInternal(dbText.Height);
			float rotation = UnitsConverter.ConvertAngleToInternal(dbText.Rotation);
			float xCoord = UnitsConverter.ConvertDistanceToInternal(dbText.Position.X);
			// Y is raised by the converted height, so the record holds the top of the text rather
			// than its baseline. For example, a converted baseline y of 10 and a height of 2.5
			// give 12.5.
			float yCoord = UnitsConverter.ConvertDistanceToInternal(dbText.Position.Y) + textHeight;
			return new DXFTextRecord(xCoord, yCoord, xRefLayerName + dbText.Layer, textHeight, rotation, dbText.TextString, dbText.ColorIndex, lineType, GetLineWeight(dbText.LineWeight));
		}
		IDXFBaseRecord CreateDxfRecord(AttributeDefinition dbAttributeDefinition, ACLinetype lineType, Dictionary<string, List<string>> attributeValues)
		{
			string textString = dbAttributeDefinition.TextString;
			List<string> attributePartValues;

			// The first remaining value for this tag replaces the definition's default text and is
			// removed from the shared list, so the next definition with the same tag gets the next
			// value.
			if (attributeValues != null && attributeValues.TryGetValue(dbAttributeDefinition.Tag, out attributePartValues) && attributePartValues.Count > 0)
			{
				textString = attributePartValues[0];
				attributePartValues.RemoveAt(0);
			}
			
			if (dbAttributeDefinition.IsMTextAttributeDefinition)
			{
				// A multiline attribute definition becomes an MText record that uses the embedded
				// MText's geometry and style with the chosen text.
				MText dbMText = dbAttributeDefinition.MTextAttributeDefinition;
				float xCoord = UnitsConverter.ConvertDistanceToInternal(dbMText.Location.X);
				float yCoord = UnitsConverter.ConvertDistanceToInternal(dbMText.Location.Y);
				float width = UnitsConverter.ConvertDistanceToInternal(dbMText.Width);
				float textHeight = UnitsConverter.ConvertDistanceToInternal(dbMText.TextHeight);
				float rotation = UnitsConverter.ConvertAngleToInternal(dbMText.Rotation);
				return new DXFMtextRecord(xCoord, yCoord, width, textHeight, rotation, (int)dbMText.Attachment, textString, dbMText.TextStyleName, xRefLayerName + dbMText.Layer, dbMText.ColorIndex, lineType, GetLineWeight(dbMText.LineWeight));
			}
			else
			{
				float textHeight = UnitsConverter.ConvertDistanceToInternal(dbAttributeDefinition.Height);
				float rotation = UnitsConverter.ConvertAngleToInternal(dbAttributeDefinition.Rotation);
				float xCoord = UnitsConverter.ConvertDistanceToInternal(dbAttributeDefinition.Position.X);
				float yCoord = UnitsConverter.ConvertDistanceToInternal(dbAttributeDefinition.Position.Y) + textHeight;
				return new DXFTextRecord(xCoord, yCoord, xRefLayerName + dbAttributeDefinition.Layer, textHeight, rotation, textString, dbAttributeDefinition.ColorIndex, lineType, GetLineWeight(dbAttributeDefinition.LineWeight));
			}
		}
		IDXFBaseRecord CreateDxfRecord(Arc arc, ACLinetype lineType)
		{
			float x = UnitsConverter.ConvertDistanceToInternal(arc.Center.X);
			float y = UnitsConverter.ConvertDistanceToInternal(arc.Center.Y);
			float radius = UnitsConverter.ConvertDistanceToInternal(arc.Radius);
			// An arc with a negative normal Z is mirrored about the Y axis: each angle becomes pi
			// minus the opposite end, which keeps the sweep counter-clockwise. For example, a
			// start of 0 and an end of pi/2 become pi/2 and pi.
			float startAngle = (arc.Normal.Z.IsLessThan(0, 0)) ? UnitsConverter.ConvertAngleToInternal(Math.PI - arc.EndAngle) : UnitsConverter.ConvertAngleToInternal(arc.StartAngle);
			float endAngle = (arc.Normal.Z.IsLessThan(0, 0)) ? UnitsConverter.ConvertAngleToInternal(Math.PI - arc.StartAngle) : UnitsConverter.ConvertAngleToInternal(arc.EndAngle);
			return new DXFArcRecord(x, y, radius, startAngle, endAngle, xRefLayerName + arc.Layer, arc.ColorIndex, lineType, GetLineWeight(arc.LineWeight));
		}
		IDXFBaseRecord CreateDxfRecord(Circle circle, ACLinetype lineType)
		{
			float x = UnitsConverter.ConvertDistanceToInternal(circle.Center.X);
			float y = UnitsConverter.ConvertDistanceToInternal(circle.Center.Y);
			float radius = UnitsConverter.ConvertDistanceToInternal(circle.Radius);
			return new DXFCircleRecord(x, y, radius, xRefLayerName + circle.Layer, circle.ColorIndex, lineType, GetLineWeight(circle.LineWeight));
		}
		IDXFBaseRecord CreateDxfRecord(Ellipse ellipse, ACLinetype lineType)
		{
			float x = UnitsConverter.ConvertDistanceToInternal(ellipse.Center.X);
			float y = UnitsConverter.ConvertDistanceToInternal(ellipse.Center.Y);
			// Both axes are vectors relative to the center, converted component by component, and
			// their Z values are dropped.
			float majorX = UnitsConverter.ConvertDistanceToInternal(ellipse.MajorAxis.X);
			float majorY = UnitsConverter.ConvertDistanceToInternal(ellipse.MajorAxis.Y);
			float minorX = UnitsConverter.ConvertDistanceToInternal(ellipse.MinorAxis.X);
			float minorY = UnitsConverter.ConvertDistanceToInternal(ellipse.MinorAxis.Y);
			return new DXFEllipseRecord(x, y, majorX, majorY, minorX, minorY, xRefLayerName + ellipse.Layer, ellipse.ColorIndex, lineType, GetLineWeight(ellipse.LineWeight));
		}
		IDXFBaseRecord CreateDxfRecord(Spline spline, ACLinetype lineType)
		{
			FPoint[] fitPoints = new FPoint[spline.NumFitPoints];
			for (int indx = 0; indx < fitPoints.Length; indx++)
			{
				Autodesk.AutoCAD.Geometry.Point3d vertix = spline.GetFitPointAt(indx);
				fitPoints[indx] = new FPoint(UnitsConverter.ConvertDistanceToInternal(vertix.X), UnitsConverter.ConvertDistanceToInternal(vertix.Y));
			}
			// A spline with zero or one fit points is described by its control points instead.
			if (spline.NumFitPoints <= 1)
			{
				fitPoints = new FPoint[spline.NumControlPoints];
				for (int indx = 0; indx < fitPoints.Length; indx++)
				{
					Autodesk.AutoCAD.Geometry.Point3d vertix = spline.GetControlPointAt(indx);
					fitPoints[indx] = new FPoint(UnitsConverter.ConvertDistanceToInternal(vertix.X), UnitsConverter.ConvertDistanceToInternal(vertix.Y));
				}
			}
			return new DXFSplineRecord(fitPoints, 0.5f, xRefLayerName + spline.Layer, spline.ColorIndex, lineType, GetLineWeight(spline.LineWeight));
		}
		IDXFBaseRecord CreateDxfRecord(MText mText, ACLinetype lineType)
		{
			float xCoord = UnitsConverter.ConvertDistanceToInternal(mText.Location.X);
			float yCoord = UnitsConverter.ConvertDistanceToInternal(mText.Location.Y);
			float width = UnitsConverter.ConvertDistanceToInternal(mText.Width);
			float textHeight = UnitsConverter.ConvertDistanceToInternal(mText.TextHeight);
			float rotation = UnitsConverter.ConvertAngleToInternal(mText.Rotation);
			// Text gives the plain string without MText formatting codes, unlike Contents.
			return new DXFMtextRecord(xCoord, yCoord, width, textHeight, rotation, (int)mText.Attachment, mText.Text, mText.TextStyleName, xRefLayerName + mText.Layer, mText.ColorIndex, lineType, GetLineWeight(mText.LineWeight));
		}
		IDXFBaseRecord CreateDxfRecord(Polyline polyline, ACLinetype lineType)
		{
			// Vertex bulges are not read, so arc segments of the polyline come out straight in the
			// record.
			FPoint[] points = new FPoint[polyline.NumberOfVertices];
			for (int indx = 0; indx < polyline.NumberOfVertices; indx++)
			{
				Point2d vertix = polyline.GetPoint2dAt(indx);
				float xCoord = UnitsConverter.ConvertDistanceToInternal(vertix.X);
				float yCoord = UnitsConverter.ConvertDistanceToInternal(vertix.Y);
				points[indx] = new FPoint(xCoord, yCoord);
			}
			return new DXFPolyLineRecord(points, polyline.Closed, xRefLayerName + polyline.Layer, polyline.ColorIndex, lineType, GetLineWeight(polyline.LineWeight));
		}
		IDXFBaseRecord CreateDxfRecord(Polyline2d polyline2d, ACLinetype lineType)
		{
			List<FPoint> points = new List<FPoint>();
			// Vertices of this polyline type are separate objects, so each one is opened through a
			// nested transaction on db.
			using (Transaction transaction = db.TransactionManager.StartTransaction())
			{
				foreach (object objectId in polyline2d)
				{
					Vertex2d vertex = null;
					if(objectId is ObjectId)
					{
						vertex = (Vertex2d)transaction.GetObject((ObjectId)objectId, OpenMode.ForRead);
					}
					else if(objectId is Vertex2d)
					{
						vertex = (Vertex2d)objectId;
					}
					// VertexPosition gives the vertex in world coordinates, and only its X and Y
					// values are kept.
					Point3d vertix = polyline2d.VertexPosition(vertex);
					float xCoord = UnitsConverter.ConvertDistanceToInternal(vertix.X);
					float yCoord = UnitsConverter.ConvertDistanceToInternal(vertix.Y);
					points.Add(new FPoint(xCoord, yCoord));
				}
			}
			return new DXFPolyLineRecord(points.ToArray(), polyline2d.Closed, xRefLayerName + polyline2d.Layer, polyline2d.ColorIndex, lineType, GetLineWeight(polyline2d.LineWeight));
		}
		IEnumerable<IDXFBaseRecord> CreateDxfRecords(Polyline polyline, ACLinetype lineType)
		{
			// A closed polyline has one more segment, from the last vertex back to the first
			// through the modulo. Four vertices give four segments when closed (the last being 3
			// to 0) and three when open.
			int lineSegmentCount = polyline.Closed ? polyline.NumberOfVertices : polyline.NumberOfVertices - 1;
			for (int i = 0; i < lineSegmentCount; i++)
			{
				Point2d segmentStart = polyline.GetPoint2dAt(i);
				Point2d segmentEnd = polyline.GetPoint2dAt((i + 1) % polyline.NumberOfVertices);
				float x1Coord = UnitsConverter.ConvertDistanceToInternal(segmentStart.X);
				float y1Coord = UnitsConverter.ConvertDistanceToInternal(segmentStart.Y);
				float x2Coord = UnitsConverter.ConvertDistanceToInternal(segmentEnd.X);
				float y2Coord = UnitsConverter.ConvertDistanceToInternal(segmentEnd.Y);
				yield return new DXFLineRecord(x1Coord, y1Coord, x2Coord, y2Coord, xRefLayerName + polyline.Layer, polyline.ColorIndex, lineType, GetLineWeight(polyline.LineWeight));
			}
		}
		IEnumerable<IDXFBaseRecord> CreateDxfRecords(Polyline2d polyline2d, ACLinetype lineType)
		{
			FPoint startPoint = null;
			FPoint currentPoint;
			FPoint previousPoint = null;
			using (Transaction transaction = db.TransactionManager.StartTransaction())
			{
				foreach (object objectId in polyline2d)
				{
					Vertex2d vertex = null;
					if (objectId is ObjectId)
					{
						vertex = (Vertex2d)transaction.GetObject((ObjectId)objectId, OpenMode.ForRead);
					}
					else if (objectId is Vertex2d)
					{
						vertex = (Vertex2d)objectId;
					}
					Point3d vertix = polyline2d.VertexPosition(vertex);
					float xCoord = UnitsConverter.ConvertDistanceToInternal(vertix.X);
					float yCoord = UnitsConverter.ConvertDistanceToInternal(vertix.Y);
					currentPoint = new FPoint(xCoord, yCoord);
					// The first vertex only sets the start point, and each later vertex yields a
					// line from the previous one.
					if (previousPoint != null)
					{
						yield return new DXFLineRecord(previousPoint.X, previousPoint.Y, currentPoint.X, currentPoint.Y, xRefLayerName + polyline2d.Layer, polyline2d.ColorIndex, lineType, GetLineWeight(polyline2d.LineWeight));
					}
					else
					{
						startPoint = currentPoint;
					}
					previousPoint = currentPoint;
				}
			}
			// A closed polyline gets a final line from the last vertex back to the first.
			if (polyline2d.Closed)
				yield return new DXFLineRecord(previousPoint.X, previousPoint.Y, startPoint.X, startPoint.Y, xRefLayerName + polyline2d.Layer, polyline2d.ColorIndex, lineType, GetLineWeight(polyline2d.LineWeight));
		}
		IEnumerable<IDXFBaseRecord> CreateDxfRecords(BlockReference block, bool explodePolyLineToLines, Dictionary<string, List<string>> attributeValues)
		{
			if (block != null)
			{
				// Every entity of the definition is copied through this transform, which places it
				// where the reference puts it in the drawing.
				Matrix3d bTransform = block.BlockTransform;

				// Not wrapped in a using statement, because for an external reference this
				// transaction is disposed and replaced by one on the other database. It is
				// disposed after the walk.
				Transaction transaction = db.TransactionManager.StartTransaction();
				BlockTableRecord btr = (BlockTableRecord)transaction.GetObject(block.BlockTableRecord, OpenMode.ForRead);

				// Saved so that a nested external reference restores the outer prefix when its
				// walk finishes.
				string previousXRefLayerAppending = xRefLayerName;
				RealDWGHost anotherHost = null;

				if (btr.IsFromExternalReference)
				{
					// The stored path is tried as it is first, then resolved against the folder of
					// this host's drawing.
					string blockFileName = btr.PathName;
					bool couldFindBlockfile = false;
					if (System.IO.File.Exists(blockFileName))
					{
						couldFindBlockfile = true;
					}
					else
					{
						System.IO.FileInfo myFileInfo = new System.IO.FileInfo(fileName);

						blockFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(myFileInfo.DirectoryName, btr.PathName));
						if (System.IO.File.Exists(blockFileName))
						{
							couldFindBlockfile = true;
						}
					}

					transaction.Dispose();

					if (couldFindBlockfile)
					{
						System.IO.FileInfo xrefInfo = new System.IO.FileInfo(blockFileName);
						// The prefix is the file name without its extension plus "|". For example,
						// "site.dwg" gives "site|", so a layer "Walls" is reported as
						// "site|Walls".
						xRefLayerName = xrefInfo.Name.Substring(0, xrefInfo.Name.Length - xrefInfo.Extension.Length) + "|";
						// The nested host reads the reference with the full constructor, which
						// also makes its database the working database until the walk ends.
						anotherHost = new RealDWGHost(blockFileName);

						transaction = anotherHost.db.TransactionManager.StartTransaction();

						BlockTable blocks = (BlockTable)transaction.GetObject(anotherHost.db.BlockTableId, OpenMode.ForRead); //do NOT use my .Db - you're opening the other database here.
						// Only the reference's model space is read, through the transaction on its
						// own database.
						btr = (BlockTableRecord)transaction.GetObject(blocks[BlockTableRecord.ModelSpace], OpenMode.ForRead);
					}
					else
					{
						// The xRef file was not found, so nothing is read from it.
						if (showedXRefError)
						{
							// A missing reference yields nothing either way, and the warning is
							// shown only the first time for this host. The prefix was not changed,
							// so nothing needs restoring.
							yield break;
						}
						else
						{
							showedXRefError = true;
							DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Warning, Strings.Text(Strings.ID.Warning), Strings.Text(Strings.ID.WarningXRefFilesNotFound), MessageSettings.MessageButtons.OK, Strings.ID.Warning.ToString());
							yield break;
						}
					}
				}

				foreach (ObjectId objectId in btr)
				{
					object dbObject = (object)objectId;
					Entity entityToExplode = null;
					if(dbObject is ObjectId)
					{
						entityToExplode = (Entity)transaction.GetObject((ObjectId)dbObject, OpenMode.ForRead);
					}
					else if(dbObject is Entity)
					{
						entityToExplode = (Entity)dbObject;
					}
					
					if (entityToExplode != null)
					{
						if (Is3DObject(entityToExplode))
						{
							contains3DObjects = true;
						}
						else
						{
							Entity exploded = null;
							try
							{
								// Copies that cannot be transformed throw and are skipped. A
								// nested block reference is copied with the combined transform, so
								// the recursion places its contents correctly.
								exploded = entityToExplode.GetTransformedCopy(bTransform);
							}
							catch
							{
								exploded = null;
							}

							if (exploded != null)
							{
								// The same attribute value lists are passed down, so definitions
								// in nested blocks also draw values from them.
								foreach (IDXFBaseRecord record in CreateDxfRecords(transaction, exploded, explodePolyLineToLines, attributeValues))
									yield return record;
							}
						}
					}
				}
				transaction.Dispose();
				if (anotherHost != null)
				{
					// The reference database is closed and disposed, and the working database is
					// set back to this host's db before the prefix is restored.
					Database xrefDb = anotherHost.db;
					anotherHost.Close();
					xrefDb.Dispose();
					HostApplicationServices.WorkingDatabase = db;
				}

				xRefLayerName = previousXRefLayerAppending;
			}
		}

		#endregion //Methods
	}
}
