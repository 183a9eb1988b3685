/*
 * Public entry point that runs analyses and builds reports by handing protobuf-serialized headers
 * to an AnalysisFacade and deserializing what it returns. The constructor picks the facade once:
 * the in-process reflection wrapper if it can be built, otherwise the shared out-of-process
 * service. RunAnalysis sends a ReportDescriptionHeader, deserializes a ReportGeneratedHeader and
 * then finishes each member locally in CompleteAnalysis. The report methods chain RunAnalysis with
 * GenerateReport, which sends the whole generated header back through the facade. Most failures
 * are logged and turned into a result whose single Solution is marked invalid, instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BCGenericAPI.BCGenericAPIWCF;
using AlveRen;
using CSUtil;
using CSUtil.Logging;
using QualaRio.Holes;
using QualaRio.Models;
using QualaRio.Notes;
using QualaRio.Utils;
using ProtoBuf;


namespace BCGenericAPI
{
    public class BCGenericAPIEngine
    {
        /// <summary>
        /// Set once in the constructor and used by every call on this engine.
        /// </summary>
        private AnalysisFacade _facade;

        public BCGenericAPIEngine()
        {
            // If neither facade can be created, the exception from InitWrapper stops the engine
            // from being constructed.
            _facade = InitWrapper();
        }

        /// <summary>
        /// This will send the result of an analysis to be stored in the file system as a cache.
        /// </summary>
        /// <param name="reportHeader"></param>
        public void SendToCalc(ReportDescriptionHeader reportHeader)
        {
            // Every cached header carries currentBRAVERIAVersion, which overwrites any value the caller
            // set.
            reportHeader.braveriaVersion = new AlveRen.Constants().currentBRAVERIAVersion; // Do not remove !!!

            var ms = new MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, reportHeader);

            // Serializing leaves the position at the end; rewinding lets the facade read the
            // header from the start. Every facade call below does the same.
            ms.Position = 0;
            _facade.SendToCalc(ms);

        }

        public ReportGeneratedHeader RunAnalysisWithReportParameters(ReportDescriptionHeader reportDescriptionHeader)
        {
            Logger.Log("BCGenericAPI - RunAnalysisWithReportParameters Start", LoggingLevel.Information);
            // Uses the local RunAnalysis and GenerateReport pair, the same two steps as
            // GenerateMemberReportAndResults, rather than the facade's
            // RunAnalysisWithReportParameters.
            var rgh = RunAnalysis(reportDescriptionHeader);

            rgh = GenerateReport(rgh);
            Logger.Log("BCGenericAPI - RunAnalysisWithReportParameters End", LoggingLevel.Information);

            return rgh;
        }

        /// <summary>
        /// Post-processes the deserialized result member by member. All members are first collected
        /// from the folder collection of the analysis problem, and one ConnectionFacade is shared
        /// by all of them. Only members whose status is CAS_NORMAL are processed; the rest stay as
        /// returned.
        /// </summary>
        private void CompleteAnalysis(ReportGeneratedHeader rgh)
        {
            Logger.Log("BCGenericAPI - CompleteAnalysis", LoggingLevel.Information);

            List<MemberModel> listMembers = new List<MemberModel>();
            PayloadUtils.ExtractMembers(rgh.analysisHeader.payloadHeader.analysisProblem.folderColl, listMembers);

            QualaRio.Connections.ConnectionFacade cFcd = new QualaRio.Connections.ConnectionFacade();

            foreach (MemberModel member in listMembers)
            {
                if (member.Payload.ignoredComponent == AlveRen.MemberPayload.ComponentAnalysisStatus.CAS_NORMAL)
                {
                    if (member.Payload.horizontalMemberPayload != null)
                    {
                        // When the horizontal payload allows it, RunBestUtils completes the
                        // member, and continue skips the connection, hole and note steps for that
                        // member.
                        if (member.Payload.horizontalMemberPayload.allowRunBestSubroutine)
                        {


                            // Each step logs under its own label and rethrows; the exception ends
                            // the loop, so later members are left unprocessed, and the catch in
                            // RunAnalysis turns it into an ExceptionRGH result.
                            try
                            {
                                RunBestUtils rbu = new RunBestUtils(rgh, member);
                                rbu.CompleteAnalysis();
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(ex, "RunBest -> CompleteAnalysis", LoggingLevel.Error);
                                throw;
                            }


                            continue;
                        }
                    }

                    try
                    {
                        // Example: plies of 2 or more goes to PostAnalysis; plies of 1 or 0 gets
                        // an empty connection export.
                        if (member.Payload.product.plies > 1)
                        {
                            cFcd.PostAnalysis(rgh, member);

                        }
                        else
                        {
                            cFcd.ExportEmptyConnection(rgh, member.Payload);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Ply-To-Ply Connections", LoggingLevel.Error);
                        throw;
                    }

                    try
                    {
                        // Runs after the connection step for the same member; notes and cautions
                        // are generated last.
                        HoleValidation hv = new HoleValidation(rgh, member);
                        hv.Validate();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "HoleValidation", LoggingLevel.Error);
                        throw;
                    }

                    try
                    {
                        var notesCautions = new NotesCautions(rgh, member.Payload);
                        notesCautions.Generate();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "NoteGeneration", LoggingLevel.Error);
                        throw;
                    }

                }
            }

            Logger.Log("BCGenericAPI - CompleteAnalysis is done", LoggingLevel.Information);
        }

        /// <summary>
        /// Unlike RunAnalysis, a failure here returns null rather than an invalid-solution header,
        /// and no local post-processing runs.
        /// </summary>
        public SolutionHeader RunFloorAnalysis(ReportDescriptionHeader reportHeader)
        {

            SolutionHeader sh = null;
            try
            {
                using (var ms = new MemoryStream())
                {
                    ProtoBuf.Serializer.Serialize(ms, reportHeader);

                    ms.Position = 0;

                    using (var rStream = _facade.RunFloorAnalysis(ms))
                    {
                        sh = ProtoBuf.Serializer.Deserialize<SolutionHeader>(rStream);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "BCGenericAPI - RunFloorAnalysis failed. Please verify the exception.", LoggingLevel.Error);
                return null;
            }

            return sh;
        }

        /// <summary>
        /// Setting error to true makes any call to this overload a compile-time error; the other
        /// obsolete methods below are the same.
        /// </summary>
        [Obsolete("All XML function are gone", true)]
        public String RunAnalysis(String payloadHeaderXML)
        {
            return _facade.RunAnalysisXML(payloadHeaderXML);
        }

        /// <summary>
        /// RunAnalysis catches its own failures, so these bytes may encode an invalid-solution
        /// result rather than an analysis.
        /// </summary>
        public byte[] RunAnalysisArrayOutput(ReportDescriptionHeader reportHeader)
        {
            return StreamUtil.SerializeToByteArray(RunAnalysis(reportHeader));
        }

        public ReportGeneratedHeader RunAnalysis(ReportDescriptionHeader rdh)
        {

            try
            {


                // A header without a GUID gets a new one written back into it before
                // serialization, so the facade and GenerateReport see the same id. An existing
                // value must be 16 bytes, or the Guid constructor throws and the catch below
                // returns an ExceptionRGH.
                Guid guid = Guid.NewGuid();
                if (rdh.GUID != null)
                {
                    guid = new Guid(rdh.GUID);
                }
                else { rdh.GUID = guid.ToByteArray(); }
                string idstr = guid.ToString();
                // Only the first eight hex digits tag the log lines, e.g.
                // 12345678-90ab-cdef-1234-567890abcdef gives guid: {12345678}.
                idstr = "guid: {" + idstr.Substring(0, 8) + "}";

                Logger.Log("BCGenericAPI - RunAnalysis - " + idstr, LoggingLevel.Information);

                ReportGeneratedHeader rgh;
                // The timing covers serialization, the facade call, deserialization and
                // CompleteAnalysis.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                using (MemoryStream ms = new MemoryStream())
                {
                    ProtoBuf.Serializer.Serialize(ms, rdh);
                    
                    Logger.Log("BCGenericAPI - Serialize Done - " + idstr, LoggingLevel.Information);


                    ms.Position = 0;
                    using (var rStream = _facade.RunAnalysis(ms))
                    {
                        Logger.Log("BCGenericAPI - _facade.RunAnalysis Done - " + idstr, LoggingLevel.Information);


                        rgh = ProtoBuf.Serializer.Deserialize<ReportGeneratedHeader>(rStream);

                        // A result without analysisHeader counts as failed; CompleteAnalysis is
                        // skipped because it reads the members through that header.
                        if (rgh.analysisHeader == null)
                        {
                            return ExceptionRGH(rdh);
                        }
                    }
                }


                CompleteAnalysis(rgh);
                sw.Stop();
                // The parts are logged separately, so 75.5 seconds shows as Hours 0, Minutes 1,
                // Seconds 15, Milliseconds 500.
                Logger.Log(string.Format("BCGenericAPI - Analysis Time elapsed: Hours: {0}, Minutes: {1}, Seconds: {2}, Milliseconds: {3}"
                    , sw.Elapsed.Hours
                    , sw.Elapsed.Minutes
                    , sw.Elapsed.Seconds
                    , sw.Elapsed.Milliseconds) + " - " + idstr, LoggingLevel.Information);
                sw.Reset();
                Logger.Log("BCGenericAPI - Analysis is done - " + idstr, LoggingLevel.Information);
                return rgh;
            }
            catch (Exception ex) // if an exception is thrown, return an error output
            {
                Logger.Log(ex, "BCGenericAPI - There is error to Run the Analysis. Please verify the exception.", LoggingLevel.Error);
                return ExceptionRGH(rdh);
            }
        }

        /// <summary>
        /// Builds the failure result: the request header is echoed back as analysisHeader, and the
        /// solution collection holds one Solution with isValid false, which is how callers tell a
        /// failed run from a real one.
        /// </summary>
        private ReportGeneratedHeader ExceptionRGH(ReportDescriptionHeader rdh)
        {
            ReportGeneratedHeader rgh = new ReportGeneratedHeader();
            rgh.analysisHeader = rdh;
            rgh.solutionHeader = new SolutionHeader();
            rgh.solutionHeader.solutionColl.Add(new Solution() { isValid = false });

            return rgh;
        }

        /// <summary>
        /// Sends the whole generated header, not the original request, to the facade's
        /// GenerateMemberReport and returns the deserialized replacement. It also runs on results
        /// that RunAnalysis already marked invalid, since those carry the request header and its
        /// GUID.
        /// </summary>
        private ReportGeneratedHeader GenerateReport(ReportGeneratedHeader rgh)
        {
            try
            {
                Guid guid = new Guid(rgh.analysisHeader.GUID);

                string idstr = guid.ToString();
                idstr = "guid: {" + idstr.Substring(0, 8) + "}";

                Stopwatch sw = new Stopwatch();
                sw.Start();
                using (MemoryStream ms = new MemoryStream())
                {
                 

                    ProtoBuf.Serializer.Serialize(ms, rgh);

                    ms.Position = 0;
                    using (var rStream = _facade.GenerateMemberReport(ms))
                    {
                        rgh = ProtoBuf.Serializer.Deserialize<ReportGeneratedHeader>(rStream);
                    }
                }
                sw.Stop();
                Logger.Log(string.Format("BCGenericAPI - Report Time elapsed: Hours: {0}, Minutes: {1}, Seconds: {2}, Milliseconds: {3}"
                   , sw.Elapsed.Hours
                   , sw.Elapsed.Minutes
                   , sw.Elapsed.Seconds
                   , sw.Elapsed.Milliseconds) + " - " + idstr, LoggingLevel.Information);
                sw.Reset();
                return rgh;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "BCGenericAPI - We cannot generate report there is a problem. Please verify the exception", LoggingLevel.Error);

                // Reusing the analysis header lets the failure result keep the request and its
                // GUID.
                return ExceptionRGH(rgh.analysisHeader);
               
 
            }
        }



        [Obsolete("Use GenerateMemberReport", true)]
        public ReportGeneratedHeader GenerateOldMemberReport(ReportDescriptionHeader reportDescriptionHeader)
        {
            using (var ms = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(ms, reportDescriptionHeader);

                ms.Position = 0;
                using (var rStream = _facade.GenerateOldMemberReport(ms))
                {
                    return ProtoBuf.Serializer.Deserialize<ReportGeneratedHeader>(rStream);
                }
            }
        }

        [Obsolete("Use GenerateMemberReport", true)]
        public ReportGeneratedHeader GenerateMemberReportWithEngineering(ReportDescriptionHeader reportDescriptionHeader)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    ProtoBuf.Serializer.Serialize(ms, reportDescriptionHeader);

                    ms.Position = 0;
                    using (var rStream = _facade.GenerateMemberReportWithEngineering(ms))
                    {
                        return ProtoBuf.Serializer.Deserialize<ReportGeneratedHeader>(rStream);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "BCGenericAPI - We cannot generate Engineering report, there is a problem. Please verify the exception", LoggingLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Delegates to GenerateMemberReportAndResults, which runs a full RunAnalysis,
        /// CompleteAnalysis included, and then GenerateReport.
        /// </summary>
        public ReportGeneratedHeader GenerateMemberReport(ReportDescriptionHeader reportDescriptionHeader)
        {
            return GenerateMemberReportAndResults(reportDescriptionHeader);
        }

        public ReportGeneratedHeader GenerateMemberReportAndResults(ReportDescriptionHeader reportDescriptionHeader)
        {
            ReportGeneratedHeader rgh = RunAnalysis(reportDescriptionHeader);

            return GenerateReport(rgh);

        }

        [Obsolete("All XML function are gone", true)]
        public String GenerateMemberReport(String reportDescriptionHeaderXML)
        {
            return _facade.GenerateMemberReportXML(reportDescriptionHeaderXML);
        }

        /// <summary>
        /// There is no try block here, so facade errors reach the caller.
        /// </summary>
        public int GetVersion()
        {
            return _facade.GetVersion();
        }

        /// <summary>
        /// Tries the in-process wrapper first and, on any exception, the out-of-process instance.
        /// That instance is shared, so every engine that falls back uses the same child process. If
        /// both fail, the InvalidOperationException message carries the text of both exceptions.
        /// </summary>
        private AnalysisFacade InitWrapper()
        {
            try
            {
                Logger.Log("BCGenericAPI - new AnalysisWrapperx86", LoggingLevel.Information);
                return new AnalysisWrapperx86();

            }
            catch (Exception ex86)
            {
                Logger.Log(ex86, "BCGenericAPI - Cannot create a AnalysisWrapperx86, please verify the Exception below", LoggingLevel.Error);
                try
                {
                    Logger.Log("BCGenericAPI - AnalysisFacadeService.GetInstance", LoggingLevel.Information);
                    var service = AnalysisFacadeService.GetInstance();
                    Logger.Log("BCGenericAPI - AnalysisFacadeService.GetInstance OK", LoggingLevel.Information);
                    return service;

                }
                catch (Exception exInstance)
                {
                    Logger.Log(exInstance, "BCGenericAPI - Not able to call BCGenericAPI", LoggingLevel.Error);
                    throw new InvalidOperationException("Not able to call BCGenericAPI ex:" + exInstance + " e: " + ex86);
                }
            }
        }
    }
}
