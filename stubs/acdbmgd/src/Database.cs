// Stand-in for RealDWG's Autodesk.AutoCAD.DatabaseServices database core (database, transactions,
// object ids, symbol tables, dictionaries, host services): only the members part 113 calls. The
// database lives in memory; no DWG or DXF reader or writer stands behind it, so file input and
// output are refused.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using AcException = Autodesk.AutoCAD.Runtime.Exception;
using ErrorStatus = Autodesk.AutoCAD.Runtime.ErrorStatus;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }
	public enum FileOpenMode { OpenForReadAndReadShare = 1, OpenForReadAndWriteNoShare = 2, OpenForReadAndAllShare = 3, OpenTryForReadShare = 4 }
	public enum DwgVersion { AC1015 = 23, AC1021 = 27, AC1024 = 29, AC1027 = 31, AC1032 = 33 }
	public enum FindFileHint { Default, FontFile, CompiledShapeFile, TrueTypeFontFile, EmbeddedImageFile, XRefDrawing, PatternFile, ArxApplication, FontMapFile }
	public enum UnitsValue { Undefined = 0, Inches = 1, Feet = 2, Miles = 3, Millimeters = 4, Centimeters = 5, Meters = 6, Kilometers = 7 }

	/// <summary>Identifies a database object; the stand-in keeps the object itself.</summary>
	public struct ObjectId
	{
		internal ObjectId(DBObject target) { Target = target; }
		internal DBObject Target { get; }
		public bool IsNull { get { return Target == null; } }
		public Database Database { get { return Target == null ? null : Target.Database; } }
		public static bool operator ==(ObjectId a, ObjectId b) { return ReferenceEquals(a.Target, b.Target); }
		public static bool operator !=(ObjectId a, ObjectId b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is ObjectId && this == (ObjectId)obj; }
		public override int GetHashCode() { return Target == null ? 0 : Target.GetHashCode(); }
	}

	public abstract class HostApplicationServices
	{
		internal static HostApplicationServices Current { get; set; }
		public static Database WorkingDatabase { get; set; }
		public abstract string FindFile(string fileName, Database database, FindFileHint hint);
		public virtual string AlternateFontName { get { return "simplex.shx"; } }
		public virtual string MachineRegistryProductRootKey { get { return string.Empty; } }
	}

	public class DBObject : IDisposable
	{
		public ObjectId ObjectId { get; internal set; }
		public Database Database { get; internal set; }
		public bool IsWriteEnabled { get; internal set; }
		public void UpgradeOpen() { IsWriteEnabled = true; }
		public void Dispose() { }

		/// <summary>Gives the object its id once it belongs to a database.</summary>
		internal ObjectId Register()
		{
			if (ObjectId.IsNull)
				ObjectId = new ObjectId(this);
			return ObjectId;
		}
	}

	public class Transaction : IDisposable
	{
		private readonly List<DBObject> added = new List<DBObject>();
		internal Transaction() { }
		public bool IsCommitted { get; private set; }

		public DBObject GetObject(ObjectId id, OpenMode mode)
		{
			if (id.IsNull)
				throw new AcException(ErrorStatus.NotImplementedYet, "Null object id.");
			id.Target.IsWriteEnabled = mode == OpenMode.ForWrite;
			return id.Target;
		}

		public void AddNewlyCreatedDBObject(DBObject obj, bool add)
		{
			if (add)
			{
				obj.Register();
				added.Add(obj);
			}
		}

		public void Commit() { IsCommitted = true; }
		public void Dispose() { }
	}

	public class TransactionManager
	{
		public Transaction StartTransaction() { return new Transaction(); }
	}

	public class SymbolTableRecord : DBObject
	{
		public string Name { get; set; }
	}

	/// <summary>A table of named records, enumerated as ids in the order they were added.</summary>
	public class SymbolTable : DBObject, IEnumerable
	{
		private readonly List<SymbolTableRecord> records = new List<SymbolTableRecord>();

		public bool Has(string name) { return records.Exists(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)); }

		public ObjectId this[string name]
		{
			get
			{
				SymbolTableRecord record = records.Find(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
				if (record == null)
					throw new AcException(ErrorStatus.NotImplementedYet, "Key not found: " + name);
				return record.ObjectId;
			}
		}

		public ObjectId Add(SymbolTableRecord record)
		{
			if (string.IsNullOrEmpty(record.Name) || Has(record.Name))
				throw new AcException(ErrorStatus.NotImplementedYet, "Duplicate or empty record name.");
			records.Add(record);
			record.Database = Database;
			return record.Register();
		}

		public IEnumerator GetEnumerator()
		{
			foreach (SymbolTableRecord record in records)
				yield return record.ObjectId;
		}
	}

	public class LayerTable : SymbolTable
	{
		/// <summary>Adds the layer; one with no linetype gets the working database's continuous one.</summary>
		public new ObjectId Add(SymbolTableRecord record)
		{
			LayerTableRecord layer = record as LayerTableRecord;
			if (layer != null && layer.LinetypeObjectId.IsNull && HostApplicationServices.WorkingDatabase != null)
				layer.LinetypeObjectId = HostApplicationServices.WorkingDatabase.ContinuousLinetype;
			return base.Add(record);
		}
	}
	public class BlockTable : SymbolTable { }
	public class TextStyleTable : SymbolTable { }
	public class LinetypeTable : SymbolTable { }

	public class DBDictionary : DBObject
	{
		private readonly Dictionary<string, ObjectId> entries = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);
		public bool Contains(string key) { return entries.ContainsKey(key); }
		public ObjectId GetAt(string key) { return entries[key]; }

		public ObjectId SetAt(string key, DBObject value)
		{
			entries[key] = value.Register();
			return value.ObjectId;
		}
	}

	public class Database : IDisposable
	{
		public Database(bool buildDefaultDrawing, bool noDocument)
		{
			TransactionManager = new TransactionManager();
			LayerTableId = new LayerTable { Database = this }.Register();
			BlockTableId = new BlockTable { Database = this }.Register();
			TextStyleTableId = new TextStyleTable { Database = this }.Register();
			LinetypeTable linetypes = new LinetypeTable { Database = this };
			LinetypeTableId = linetypes.Register();
			if (buildDefaultDrawing)
			{
				ByLayerLinetype = linetypes.Add(new LinetypeTableRecord { Name = "ByLayer" });
				ContinuousLinetype = linetypes.Add(new LinetypeTableRecord { Name = "Continuous" });
				((LayerTable)LayerTableId.Target).Add(new LayerTableRecord { Name = "0", LinetypeObjectId = ByLayerLinetype });
				((BlockTable)BlockTableId.Target).Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
				((TextStyleTable)TextStyleTableId.Target).Add(new TextStyleTableRecord { Name = "Standard" });
			}
		}

		public TransactionManager TransactionManager { get; }
		public ObjectId LayerTableId { get; }
		public ObjectId BlockTableId { get; }
		public ObjectId TextStyleTableId { get; }
		public ObjectId LinetypeTableId { get; }
		public ObjectId ByLayerLinetype { get; }
		internal ObjectId ContinuousLinetype { get; }
		public UnitsValue Insunits { get; set; }
		internal ObjectId ImageDictionaryId { get; set; }

		public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password) { Refuse(fileName); }
		public void DxfIn(string fileName, string logFilename) { Refuse(fileName); }
		public void SaveAs(string fileName, DwgVersion version) { Refuse(fileName); }
		public void DxfOut(string fileName, int precision, DwgVersion version) { Refuse(fileName); }
		public void CloseInput(bool closeFile) { }
		public void Dispose() { }

		private static void Refuse(string fileName)
		{
			throw new AcException(ErrorStatus.NotImplementedYet, "The drawing file stand-in reads and writes no DWG or DXF files: " + fileName);
		}
	}
}
