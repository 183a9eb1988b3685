using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The Code of a definition: Visual Basic members that expressions call as Code.Name(...).
    /// It is compiled once, into a class whose instance each run makes for itself.
    /// </summary>
    [Serializable]
    internal class Code : ReportLink
    {
        private const string ClassName = "ReportCode";
        private const string InstanceCacheName = "codeinstance";
        private string _source;
        [NonSerialized]
        private Type _codeType;
        private bool _compiled;

        internal Code(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            _source = node.InnerText;
        }

        internal string Source { get { return _source; } set { _source = value; } }

        /// <summary>
        /// The compiled class, or null when there is no code or it does not compile.
        /// </summary>
        internal Type CodeType
        {
            get
            {
                if (!_compiled)
                    Compile();
                return _codeType;
            }
        }

        /// <summary>
        /// The functions the code declares (the public static methods of its compiled class); none
        /// when it does not compile.
        /// </summary>
        internal IList<System.Reflection.MethodInfo> Functions
        {
            get
            {
                Type codeType = CodeType;
                return codeType == null
                    ? new List<System.Reflection.MethodInfo>()
                    : codeType.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly).ToList();
            }
        }

        internal override void FinalPass()
        {
            Compile();
        }

        private void Compile()
        {
            _compiled = true;
            if (string.IsNullOrWhiteSpace(_source))
                return;
            try
            {
                if (!CodeDomProvider.IsDefinedLanguage("VisualBasic"))
                {
                    OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_Code_ElementError"));
                    return;
                }
                using (CodeDomProvider provider = CodeDomProvider.CreateProvider("VisualBasic"))
                {
                    CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true };
                    parameters.ReferencedAssemblies.Add("System.dll");
                    string program = "Imports System\r\nPublic Class " + ClassName + "\r\n" + _source + "\r\nEnd Class\r\n";
                    CompilerResults results = provider.CompileAssemblyFromSource(parameters, program);
                    foreach (CompilerError error in results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning))
                    {
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Code_LineError"), error.Line - 2, error.ErrorText));
                    }
                    if (!results.Errors.HasErrors)
                        _codeType = results.CompiledAssembly.GetType(ClassName);
                }
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Code_ElementError"), ex.Message));
            }
        }

        /// <summary>
        /// The instance of the code class that a run calls its members on.
        /// </summary>
        internal object GetInstance(Report report)
        {
            Type type = CodeType;
            if (type == null)
                return null;
            object instance = report == null ? null : report.Cache.Get(this, InstanceCacheName);
            if (instance == null)
            {
                try
                {
                    instance = Activator.CreateInstance(type);
                }
                catch (Exception ex) when (!(ex is OutOfMemoryException))
                {
                    report?.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Code_CreateInstanceError"), ex.Message));
                    return null;
                }
                report?.Cache.Add(this, InstanceCacheName, instance);
            }
            return instance;
        }
    }
}
