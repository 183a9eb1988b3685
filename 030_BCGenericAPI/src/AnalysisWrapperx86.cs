/*
 * Runs the analysis facade inside this process by loading the BCGAPICLI assembly and calling its
 * AnalysisFacade type through reflection. The constructor loads the assembly and creates one
 * instance with the parameterless constructor. It then caches one MethodInfo per operation,
 * matched by name and exact parameter types. Each interface method invokes its cached MethodInfo
 * on that instance. Any failure while loading or constructing escapes the constructor, which lets
 * BCGenericAPIEngine fall back to the out-of-process service.
 */
using System;
using System.IO;
using System.Reflection;
using BCGenericAPI.BCGenericAPIWCF;
using CSUtil.Logging;

namespace BCGenericAPI
{
    internal class AnalysisWrapperx86 : AnalysisFacade, IDisposable
    {
        /// <summary>
        /// Typed as object because the facade type is known only at run time; every call goes
        /// through Invoke on this one instance.
        /// </summary>
        private object _facade;
        private MethodInfo _runHorizontalAnalysisMethod;
        private MethodInfo _runAnalysisWithReportParamMethod;
        private MethodInfo _runFloorAnalysisMethod;
        private MethodInfo _sendToCalc;
        private MethodInfo _runHorizontalAnalysisXMLMethod;
        private MethodInfo _generateMemberReportMethod;
        private MethodInfo _generateOldMemberReportMethod;
        private MethodInfo _generateMemberReportWithEngineering;
        private MethodInfo _generateMemberReportAndResultsMethod;
        private MethodInfo _generateMemberReportXMLMethod;
        private MethodInfo _getVersionMethod;

        internal AnalysisWrapperx86()
        {
            Logger.Log("BCGenericAPI - AnalysisWrapperx86", LoggingLevel.Information);

            // Loading by display name follows the normal probing rules; if the assembly cannot be
            // found or loaded, the exception ends construction here.
            Assembly dllCalc = Assembly
                .Load("BCGAPICLI");

            Logger.Log("BCGenericAPI - BCGAPICLI is loaded", LoggingLevel.Information);

            // The name has no namespace, so only a type named AnalysisFacade in the global
            // namespace matches; otherwise GetType returns null and the next line throws.
            Type t = dllCalc.GetType("AnalysisFacade");

            Logger.Log("BCGenericAPI - AnalysisFacade ok", LoggingLevel.Information);

            // An empty type array selects the public parameterless constructor.
            _facade = t.GetConstructor(new Type[] { }).Invoke(new object[] { });

            Logger.Log("BCGenericAPI - _facade ok", LoggingLevel.Information);
            // GetMethod returns null when no public method has this name and parameter list; the
            // constructor does not check, so a missing method only shows when its wrapper is
            // called.
            _sendToCalc = t.GetMethod("SendToCalc", new[] { typeof(Stream) });

            Logger.Log("BCGenericAPI - _sendToCalc ok", LoggingLevel.Information);
            _runHorizontalAnalysisMethod = t.GetMethod("RunAnalysis", new[] { typeof(Stream) });
            Logger.Log("BCGenericAPI - _runHorizontalAnalysisMethod is ok", LoggingLevel.Information);
            _runAnalysisWithReportParamMethod = t.GetMethod("RunAnalysisWithReportParameters", new[] { typeof(Stream) });
            Logger.Log("BCGenericAPI - _runAnalysisWithReportParamMethod is ok", LoggingLevel.Information);

            _runFloorAnalysisMethod = t.GetMethod("RunFloorAnalysis", new[] { typeof(Stream) });
            Logger.Log("BCGenericAPI - _runFloorAnalysisMethod is ok", LoggingLevel.Information);
            _runHorizontalAnalysisXMLMethod = t.GetMethod("RunAnalysisXML", new[] { typeof(string) });

            Logger.Log("BCGenericAPI - _runHorizontalAnalysisXMLMethod is ok", LoggingLevel.Information);
            
            _generateMemberReportMethod = t.GetMethod("GenerateMemberReport", new[] { typeof(Stream) });
            Logger.Log("BCGenericAPI - _generateMemberReportMethod is ok", LoggingLevel.Information);
            
            _generateOldMemberReportMethod = t.GetMethod("GenerateOldMemberReport", new[] { typeof(Stream) });
            Logger.Log("BCGenericAPI - _generateOldMemberReportMethod is ok", LoggingLevel.Information);
            
            _generateMemberReportWithEngineering = t.GetMethod("GenerateMemberReportWithEngineering", new[] { typeof(Stream) });
            Logger.Log("BCGenericAPI - _generateMemberReportWithEngineering is ok", LoggingLevel.Information);

            _generateMemberReportAndResultsMethod = t.GetMethod("GenerateMemberReportAndResults", new[] { typeof(Stream) });
            Logger.Log("BCGenericAPI - _generateMemberReportAndResultsMethod is ok", LoggingLevel.Information);
            
            _generateMemberReportXMLMethod = t.GetMethod("GenerateMemberReportXML", new[] { typeof(string) });
            Logger.Log("BCGenericAPI - _generateMemberReportXMLMethod is ok", LoggingLevel.Information);

            // Matches the overload that takes no parameters.
            _getVersionMethod = t.GetMethod("GetVersion", new Type[] { });
            Logger.Log("BCGenericAPI - _getVersionMethod is ok", LoggingLevel.Information);
        }

        public void SendToCalc(Stream reportStream)
        {
            // MethodInfo.Invoke wraps exceptions thrown inside the facade in
            // TargetInvocationException before they reach the caller.
            _sendToCalc.Invoke(_facade, new object[] { reportStream });
        }

        public Stream RunAnalysis(Stream payloadInputStream)
        {
            // The as cast gives null instead of throwing when the result is not a Stream; the
            // string-returning wrappers behave the same way.
            return _runHorizontalAnalysisMethod.Invoke(_facade, new object[] { payloadInputStream }) as Stream;
        }

        public Stream RunAnalysisWithReportParameters(Stream payloadInputStream)
        {
            return _runAnalysisWithReportParamMethod.Invoke(_facade, new object[] { payloadInputStream }) as Stream;
        }

        public Stream RunFloorAnalysis(Stream payloadInputStream)
        {
            return _runFloorAnalysisMethod.Invoke(_facade, new object[] { payloadInputStream }) as Stream;
        }

        public string RunAnalysisXML(string payloadInputXML)
        {
            return _runHorizontalAnalysisXMLMethod.Invoke(_facade, new object[] { payloadInputXML }) as string;
        }

        public Stream GenerateMemberReport(Stream payloadInputStream)
        {
            return _generateMemberReportMethod.Invoke(_facade, new object[] { payloadInputStream }) as Stream;
        }

        public Stream GenerateOldMemberReport(Stream payloadInputStream)
        {
            return _generateOldMemberReportMethod.Invoke(_facade, new object[] { payloadInputStream }) as Stream;
        }

        public Stream GenerateMemberReportWithEngineering(Stream payloadInputStream)
        {
            return _generateMemberReportWithEngineering.Invoke(_facade, new object[] { payloadInputStream }) as Stream;
        }

        public Stream GenerateMemberReportAndResults(Stream payloadInputStream)
        {
            return _generateMemberReportAndResultsMethod.Invoke(_facade, new object[] { payloadInputStream }) as Stream;
        }

        public string GenerateMemberReportXML(string payloadInputXML)
        {
            return _generateMemberReportXMLMethod.Invoke(_facade, new object[] { payloadInputXML }) as string;
        }

        public int GetVersion()
        {
            // This is an unboxing cast, so a null or non-int result throws here.
            return (int)_getVersionMethod.Invoke(_facade, null);
        }

        public void Dispose()
        {
            // The facade is disposed only if its run-time type implements IDisposable; otherwise
            // Dispose does nothing.
            if (_facade is IDisposable)
            {
                (_facade as IDisposable).Dispose();
            }
        }
    }
}
