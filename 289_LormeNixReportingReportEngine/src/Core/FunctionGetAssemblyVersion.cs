/*
 * Returns the version of an assembly as text, or the product version when no assembly name
 * expression is given. A relative name is resolved against the program folder, and the file is
 * loaded for reflection only so that its assembly name can be read. Missing files, blank names and
 * load failures all give a null result rather than an exception; load failures are written to the
 * trace. Only the form without a name is constant, so it alone is folded into a string constant.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Expression used to obtain the version of an assembly on the system as text.
    /// If no parameter is passed, the version of the product is obtained.
    /// </summary>
    [Serializable]
    internal class FunctionGetAssemblyVersion : IExpr
    {
        IExpr _assemblyName;

        public FunctionGetAssemblyVersion(IExpr nameExpr)
        {
            _assemblyName = nameExpr;
        }
        public TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }
        public bool IsConstant()
        {
            // Without a name, the result depends only on the running product, so it can be
            // computed once.
            return (_assemblyName == null) ? true : false;
        }
        public IExpr ConstantOptimization()
        {
            if (_assemblyName == null)
                return new ConstantString(EvaluateString(null, null));

            // A named call stays dynamic, but its name expression is still folded.
            _assemblyName = _assemblyName.ConstantOptimization();
            return this;
        }
        public object Evaluate(Report report, Row row)
        {
            return EvaluateString(report, row);
        }
        public string EvaluateString(Report report, Row row)
        {
            string versionText = null;
            if (_assemblyName == null)
            {
                versionText = EnvironmentData.Current.ProductVersion;
            }
            else
            {
                string assemblyName = _assemblyName.EvaluateString(report, row);
                if (string.IsNullOrWhiteSpace(assemblyName))
                {
                    Debug.Assert(false, "Oops");
                    versionText = null;
                }
                else
                {
                    // A relative name, such as a bare file name, is combined with the program
                    // folder and normalized to a full path before the existence check.
                    if (!Path.IsPathRooted(assemblyName))
                    {
                        assemblyName = Path.GetFullPath(Path.Combine(PathHelper.ProgramFolder, assemblyName));
                    }

                    try
                    {
                        // A file that does not exist leaves the result null and writes nothing to
                        // the trace.
                        if (File.Exists(assemblyName))
                        {
                            versionText = GetVersionText(assemblyName);
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError(string.Format("Failed to load assembly for GetAssemblyVersion({0}): {1}", assemblyName, e.Message));
                    }
                }
            }

            return versionText;
        }
        /// <summary>
        /// Version text is never converted; the numeric, date and boolean forms return fixed
        /// sentinels.
        /// </summary>
        public double EvaluateDouble(Report report, Row row)
        {
            return Double.NaN;
        }
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return Decimal.MinValue;
        }
        public Int32 EvaluateInt32(Report report, Row row)
        {
            return Int32.MinValue;
        }
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return DateTime.MinValue;
        }
        public bool EvaluateBoolean(Report report, Row row)
        {
            return false;
        }

        /// <summary>
        /// Private method to get the assembly version as text
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static string GetVersionText(string fileName)
        {
            // Reflection-only loading reads the metadata without running the assembly's code.
            return AssemblyVersionAsText(Assembly.ReflectionOnlyLoadFrom(fileName));
        }

        private static string AssemblyVersionAsText(Assembly assembly)
        {
            return assembly.GetName().Version.ToString(4);
        }
    }
}
