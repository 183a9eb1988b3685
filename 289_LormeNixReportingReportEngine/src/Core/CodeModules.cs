using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The CodeModules of a definition: assemblies, relative to the program folder, whose public
    /// classes expressions may call.
    /// </summary>
    [Serializable]
    internal class CodeModules : ReportLink, IEnumerable<CodeModule>
    {
        private readonly List<CodeModule> _items = new List<CodeModule>();

        internal CodeModules(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "CodeModule")
                    _items.Add(new CodeModule(reportDefinition, this, xNode));
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_CodeModules_UnknownElement"), xNode.Name));
            }
        }

        internal List<CodeModule> Items { get { return _items; } }

        /// <summary>
        /// A class of the modules by its full name, or by its name alone; null when none has it.
        /// </summary>
        internal Type this[string className]
        {
            get
            {
                foreach (CodeModule module in _items)
                {
                    Assembly assembly = module.LoadModule();
                    if (assembly == null)
                        continue;
                    Type type = assembly.GetType(className, false, true);
                    if (type != null)
                        return type;
                    foreach (Type exported in assembly.GetExportedTypes())
                    {
                        if (string.Equals(exported.Name, className, StringComparison.OrdinalIgnoreCase))
                            return exported;
                    }
                }
                return null;
            }
        }

        public IEnumerator<CodeModule> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>
    /// One code module: the path of its assembly, and whether a custom report item added it.
    /// </summary>
    [Serializable]
    internal class CodeModule : ReportLink
    {
        [NonSerialized]
        private Assembly _assembly;
        private bool _loadFailed;

        internal CodeModule(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            CdModule = node.InnerText;
        }

        internal string CdModule { get; set; }

        internal bool IsAssociatedCodeModule { get; set; }

        /// <summary>
        /// The full names of the public types the module's assembly exports; none when it does not load.
        /// </summary>
        internal IList<string> ExportedTypes
        {
            get
            {
                Assembly assembly = LoadModule();
                return assembly == null ? new List<string>() : assembly.GetExportedTypes().Select(t => t.FullName).ToList();
            }
        }

        /// <summary>
        /// The module's assembly; a module that does not load is logged once and gives null.
        /// </summary>
        internal Assembly LoadModule()
        {
            if (_assembly != null || _loadFailed || string.IsNullOrWhiteSpace(CdModule))
                return _assembly;
            try
            {
                _assembly = XmlUtil.AssemblyLoadFrom(PathHelper.ResolveProgramFolderRelativePath(CdModule));
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                _loadFailed = true;
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_CodeModule_LoadFailed"), CdModule, ex.Message));
            }
            return _assembly;
        }
    }

    /// <summary>
    /// The Classes of a definition: named instances of classes of the code modules.
    /// </summary>
    [Serializable]
    internal class Classes : ReportLink
    {
        private readonly List<ReportClass> _items = new List<ReportClass>();

        internal Classes(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType == XmlNodeType.Element && xNode.Name == "Class")
                    _items.Add(new ReportClass(reportDefinition, this, xNode));
            }
            if (_items.Count == 0)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_Classes_RequiredElement"));
        }

        internal List<ReportClass> Items { get { return _items; } }

        /// <summary>
        /// The class instance of that name, or null.
        /// </summary>
        internal ReportClass this[string instanceName]
        {
            get { return _items.Find(c => string.Equals(c.InstanceName?.Nm, instanceName, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    /// <summary>
    /// A named instance of a class of the code modules; each run makes its own.
    /// </summary>
    [Serializable]
    internal class ReportClass : ReportLink
    {
        private const string InstanceCacheName = "classinstance";

        internal ReportClass(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "ClassName")
                    ClassName = xNode.InnerText;
                else if (xNode.Name == "InstanceName")
                    InstanceName = new Name(xNode.InnerText);
            }
        }

        internal string ClassName { get; set; }

        internal Name InstanceName { get; }

        internal object GetInstance(Report report)
        {
            object instance = report == null ? null : report.Cache.Get(this, InstanceCacheName);
            if (instance != null)
                return instance;
            Type type = OwnerReport.CodeModules == null ? null : OwnerReport.CodeModules[ClassName];
            if (type == null)
            {
                report?.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ClassNotFound"), ClassName));
                return null;
            }
            instance = Activator.CreateInstance(type);
            report?.Cache.Add(this, InstanceCacheName, instance);
            return instance;
        }
    }
}
