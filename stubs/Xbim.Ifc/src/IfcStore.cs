// Stand-in for Xbim.Ifc's IfcStore (xBIM toolkit), which no registry serves: an IFC4 model held in
// memory, with the owning user and application its objects are made by, and SaveAs, which writes
// the model as a plain text list in the form of an IFC (STEP) file: one line per instance, its
// class and its values in the order its class declares them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Xbim.Common;
using Xbim.Common.Step21;
using Xbim.Ifc4.ActorResource;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.UtilityResource;
using Xbim.IO;

namespace Xbim.Ifc
{
    /// <summary>
    /// Who edits a model.
    /// </summary>
    public class XbimEditorCredentials
    {
    }

    /// <summary>
    /// The model's tolerances.
    /// </summary>
    public class XbimModelFactors
    {
        public double Precision { get; set; } = 1e-5;
    }

    public class IfcStore : MemoryModel, IDisposable
    {
        private IfcStore()
        {
        }

        public static IfcStore Create(XbimEditorCredentials editor, XbimSchemaVersion schema, XbimStoreType storeType)
        {
            var store = new IfcStore();
            store.DefaultOwningUser = store.Instances.New<IfcPersonAndOrganization>();
            store.DefaultOwningUser.ThePerson = store.Instances.New<IfcPerson>();
            store.DefaultOwningUser.TheOrganization = store.Instances.New<IfcOrganization>();
            store.DefaultOwningApplication = store.Instances.New<IfcApplication>();
            store.DefaultOwningApplication.ApplicationDeveloper = store.Instances.New<IfcOrganization>();
            return store;
        }

        public IfcPersonAndOrganization DefaultOwningUser { get; private set; }

        public IfcApplication DefaultOwningApplication { get; private set; }

        /// <summary>
        /// Opening a file needs an IFC (STEP) reader and a model database, which this stand-in does
        /// not have: it refuses.
        /// </summary>
        public static IfcStore Open(string path, XbimEditorCredentials editorDetails = null, double? ifcDatabaseSizeThreshHold = null,
            ReportProgressDelegate progDelegate = null, XbimDBAccess accessMode = XbimDBAccess.Read)
        {
            throw new NotSupportedException("Reading IFC files is not part of the Xbim stand-in: " + path);
        }

        public string FileName { get; private set; }

        /// <summary>The model the store holds (the store itself).</summary>
        public IModel Model => this;

        public XbimModelFactors ModelFactors { get; } = new XbimModelFactors();

        public void Dispose()
        {
        }

        public void SaveAs(string fileName, StorageType storageType)
        {
            FileName = fileName;
            if (storageType == StorageType.IfcXml)
            {
                // ifcXML: one element per instance, named by its class, with its id and its values.
                var root = new XElement("ifcXML", new XAttribute("schema", "IFC4"));
                foreach (IPersistEntity entity in Instances.OrderBy(e => e.EntityLabel))
                    root.Add(new XElement(entity.GetType().Name, new XAttribute("id", "i" + entity.EntityLabel),
                        Attributes(entity).Select(p => new XAttribute(p.Name, Write(p.GetValue(entity, null))))));
                root.Save(fileName);
                return;
            }
            var text = new StringBuilder();
            text.AppendLine("ISO-10303-21;");
            text.AppendLine("HEADER;");
            text.AppendLine("FILE_NAME(" + Quote(Path.GetFileName(fileName)) + "," + Quote(Header.FileName.PreprocessorVersion) + "," + Quote(Header.FileName.OriginatingSystem) + ");");
            text.AppendLine("FILE_SCHEMA(('IFC4'));");
            text.AppendLine("ENDSEC;");
            text.AppendLine("DATA;");
            foreach (IPersistEntity entity in Instances.OrderBy(e => e.EntityLabel))
            {
                var values = Attributes(entity).Select(p => Write(p.GetValue(entity, null)));
                text.AppendLine("#" + entity.EntityLabel + "=" + entity.GetType().Name.ToUpperInvariant() + "(" + string.Join(",", values) + ");");
            }
            text.AppendLine("ENDSEC;");
            text.AppendLine("END-ISO-10303-21;");
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>
        /// The instance's values in the order its classes declare them, the base class's first.
        /// </summary>
        private static IEnumerable<PropertyInfo> Attributes(IPersistEntity entity)
        {
            return entity.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(PersistEntity) && p.GetIndexParameters().Length == 0)
                .OrderBy(p => Depth(p.DeclaringType));
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (Type t = type; t != null; t = t.BaseType)
                depth++;
            return depth;
        }

        private static string Write(object value)
        {
            if (value == null)
                return "$";
            if (value is IPersistEntity entity)
                return "#" + entity.EntityLabel;
            if (value is string text)
                return Quote(text);
            if (value is IfcValue measure)
                return Write(measure.Value);
            if (value is bool flag)
                return flag ? ".T." : ".F.";
            if (value is Enum)
                return "." + value + ".";
            if (value is double number)
                return number.ToString("R", CultureInfo.InvariantCulture);
            if (value is IConvertible convertible && !(value is char))
                return convertible.ToString(CultureInfo.InvariantCulture);
            if (value is IEnumerable items)
                return "(" + string.Join(",", items.Cast<object>().Select(Write)) + ")";
            return Quote(value.ToString());
        }

        private static string Quote(string text)
        {
            return text == null ? "$" : "'" + text.Replace("'", "''") + "'";
        }
    }
}
