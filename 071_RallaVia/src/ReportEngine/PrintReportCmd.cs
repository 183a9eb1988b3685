/*
 * Runs report printing as an ICommand on a BackgroundWorker thread. Execute starts OnDoWork, which
 * builds a ReportDescriptionHeader from the selection model's analysis problem and settings and
 * then walks the folder tree depth-first. A checked design adds a report detail and fills in its
 * payload's description, connections and loads. An unchecked design has its payload removed from
 * the problem, and an exception sets the cover page flag and marks the payload as failed. If
 * anything was added, the facade generates the report, and PdfViewerStarter shows the returned PDF
 * from a temporary file on its own STA thread.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Diagnostics;
using ProtoBuf;
using BCGenericAPI;
using AlveRen;
using BCCalcResources;
using BCCalcResources.Dialog;
using Lormenix.Design;
using HorizontalSpanningSolution = Lormenix.Design.HorizontalSpanningSolution;
using HorizontalCapacitySolution = Lormenix.Design.HorizontalCapacitySolution;
using ColumnSolution = Lormenix.Design.ColumnSolution;

using QualaRio.Connections.Utils;
using System.Windows;
using QualaRio.BeamForcesDeflections;


namespace RallaVia.ReportEngine
{
    #region PrintReportCmd class
    internal class PrintReportCmd : BackgroundWorker, ICommand
    {
        SapphireObjectFactory _factory;
        BCGenericAPIEngine _facade;
        /// <summary>
        /// Supplies the folder tree, the report options, and the analysis problem and settings that
        /// OnDoWork sends.
        /// </summary>
        DesignSelectionModelView _designs;

        //====================================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="designs"></param>
        /// <param name="_facade"></param>
        internal PrintReportCmd(DesignSelectionModelView designs, SapphireObjectFactory factory, BCGenericAPIEngine facade)
        {
            // All three arguments are required; rejecting null here keeps OnDoWork from failing on
            // them later on the worker thread.
            if (designs == null)
                throw new ArgumentNullException("designs");

            if (factory == null)
                throw new ArgumentNullException("factory");

            if (facade == null)
                throw new ArgumentNullException("facade");

            _factory = factory;
            _facade = facade;
            _designs = designs;

            // No cancellation and no progress reporting, so once a run starts it always runs to
            // the end.
            this.WorkerSupportsCancellation = false;
            this.WorkerReportsProgress = false;
            this.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnDoWork);
        }

        //====================================================================================
        public bool CanExecute(object parameter)
        {
            // The command is always enabled. A run requested while a previous one is still busy
            // is ignored.
            return true;
        }
        public event EventHandler CanExecuteChanged;

        //====================================================================================
        /// <summary>
        /// Execute
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // RunWorkerAsync throws InvalidOperationException while the worker is busy, so this
            // check turns a second request into a no-op.
            if (!this.IsBusy)
                this.RunWorkerAsync();
        }

        //====================================================================================
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!disposing)
                this.DoWork -= new DoWorkEventHandler(this.OnDoWork);

            base.Dispose(disposing);
        }

        //====================================================================================
        /// <summary>
        /// GetSolutionHeader
        /// </summary>
        /// <param name="serializedSolution"></param>
        /// <returns></returns>
        public static SolutionHeader GetSolutionHeader(byte[] serializedSolution)
        {
            // Deserializes a protobuf-net SolutionHeader from the whole array; a null array throws
            // from the MemoryStream constructor.
            SolutionHeader solutionHeader = null;

            using (MemoryStream m = new MemoryStream(serializedSolution))
                solutionHeader = Serializer.Deserialize<SolutionHeader>(m);

            return solutionHeader;
        }
        
        //====================================================================================
        /// <summary>
        /// DisplayMemberReportCollection
        /// </summary>
        /// <param name="reportDescriptionHeader"></param>
        private void DisplayMemberReportCollection(ReportDescriptionHeader reportDescriptionHeader)
        {
            ReportGeneratedHeader reportGeneratedHeader = null;
            // Called outside the try block, so a failure to generate the report propagates out of
            // OnDoWork; only starting the viewer is guarded.
            reportGeneratedHeader = _facade.GenerateMemberReport(reportDescriptionHeader);

            try
            {
                // ShowPDF blocks until the viewer exits and then for a further delay, so it runs
                // on its own STA thread. The thread is marked as background, so it does not keep
                // the process alive.
                Thread t = new Thread(new PdfViewerStarter(reportGeneratedHeader.reportPdfFile).ShowPDF);
                t.SetApartmentState( ApartmentState.STA );
                t.IsBackground = true;
                t.Start();
            }

            catch (Exception)
            {
            }
        }
        
        //====================================================================================
        /// <summary>
        /// OnDoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            // The summary and engineering report options come straight from the selection model's
            // flags.
            ReportDescriptionHeader reportDescriptionHeader = new ReportDescriptionHeader()
            {
                source = SourceEnum.BCCalcStandAlone,
                payloadHeader = new PayloadHeader(),
                summaryReportIsEnable = _designs.IsSummaryReport,
                engineeringReport = _designs.EngReport ? ReportDescriptionHeader.EngineeringReportOption.Enable : ReportDescriptionHeader.EngineeringReportOption.Disable
            };

            // The whole problem is attached; AddReportInfo then removes unchecked payloads from
            // this folderColl and flags failed ones.
            reportDescriptionHeader.payloadHeader.analysisProblem = _designs.AnalysisProblem;
            reportDescriptionHeader.payloadHeader.analysisSettings = _designs.AnalysisSettings;

            // Each top-level folder's description starts the path that its designs are reported
            // under.
            foreach (FolderViewModel folder in _designs.Folders)
                AddReportInfo(folder, reportDescriptionHeader, folder.Description);
            
            // If nothing is checked, or every checked design is skipped or fails before its detail
            // is added, no report is generated or shown.
            if( reportDescriptionHeader.reportDetailColl.Count > 0 )
                DisplayMemberReportCollection(reportDescriptionHeader);
        }

        //==================================================================================================
        /// <summary>
        /// AddReportInfo
        /// </summary>
        /// <param name="reportDescription"></param>
        /// <param name="path"></param>
        private void AddReportInfo(FolderViewModel folder, ReportDescriptionHeader reportDescriptionHeader, string path)
        {
            // Subfolders are handled first, so a folder's nested designs come before its own. Each
            // level appends a backslash and its name to the path, for example Designs\Floor
            // Joists.
            foreach (FolderViewModel item in folder.SubFolders)
                AddReportInfo(item, reportDescriptionHeader, path + '\\' + item.Description);

            foreach (DesignModelView item in folder.Designs)
            {
                try
                {
                    // Only a definite true selects a design; false and null both take the removal
                    // branch.
                    if (item.IsChecked == true)
                    {
                        AlveRen.ReportDetails reportDetails = new AlveRen.ReportDetails();
                        reportDetails.DisplayAllLoads = _designs.displayAllLoads_Click;

                        // The label and design tag extend the folder path, for example
                        // Designs\Floor Joists\J1(T2), and the result is stored as both
                        // description and name.
                        string memberDescription = path + '\\' + item.ReportInfo.MemberInfo.Label + '(' + item.ReportInfo.MemberInfo.DesignTag + ')';
                        item.PayloadDTO.strMemberDescription = memberDescription;
                        item.PayloadDTO.memberName = memberDescription;

                        DesignCalculations memberConnections = null;
                        // Only these three solution types supply calculations here. Any other type
                        // skips the design without adding a report detail, and its payload stays
                        // in the problem.
                        if (item.ProductSolution is HorizontalSpanningSolution)
                            memberConnections = (item.GetSolution<HorizontalSpanningSolution>() as ProductDesignSolution).Calculations;
                        else if (item.ProductSolution is HorizontalCapacitySolution)
                            memberConnections = (item.GetSolution<HorizontalCapacitySolution>() as ProductDesignSolution).Calculations;
                        else if (item.ProductSolution is ColumnSolution)
                            memberConnections = (item.GetSolution<ColumnSolution>() as ProductDesignSolution).Calculations;
                        else
                            continue;

                        // An empty ConnectionInput is always set first, and it is replaced only
                        // when the calculations report at least one fastener row.
                        item.PayloadDTO.connectionsInput = new ConnectionInput { };
                        if( memberConnections.ConnectionResults != null && memberConnections.ConnectionResults.Rows > 0)
                        {
                            // The spacing is passed in inches, and the pattern is reduced to a
                            // staggered-or-not flag.
                            item.PayloadDTO.connectionsInput = ConnectionProtoUtil.FromOldFramer(item.PayloadDTO, memberConnections.ConnectionResults.Rows,
                                (memberConnections.ConnectionResults.Spacing(LormeNix.Foundation.Units.LengthMeasurementUnit.Inch)),
                                memberConnections.ConnectionResults.Pattern == FastenerPattern.Staggered,
                                memberConnections.ConnectionResults.Description);
                        }

                        reportDetails.reportInformation = _factory.CreateReportInformation(item.ReportInfo);
                        // Ties the report detail to its payload through the GUID that MvvMFactory
                        // assigned.
                        reportDetails.PayloadGUID = item.PayloadDTO.GUID;
                        reportDescriptionHeader.reportDetailColl.Add(reportDetails);

                        // Consolidated loads are added after the detail is queued, so an exception
                        // here leaves that detail in the collection while the catch below also
                        // flags the payload.
                        item.PayloadDTO.loadColl.AddRange(_factory.GetConsolidateLoad(item.ReportInfo, item.PayloadDTO));
                    }
                    else
                    {
                        byte[] ngui = item.PayloadDTO.GUID;
                        // An unselected design has its payload removed from the problem that is
                        // sent with the report.
                        ModifyCurrentMemberpayLoad(reportDescriptionHeader.payloadHeader.analysisProblem.folderColl, ngui, Operation.Remove);
                    }
                }
                catch (Exception)
                {
                    // Any exception while preparing a design turns on the cover page and marks
                    // that payload Failed instead of stopping the run.
                    reportDescriptionHeader.bCoverPage = true;
                    byte[] ngui = item.PayloadDTO.GUID;
                    ModifyCurrentMemberpayLoad(reportDescriptionHeader.payloadHeader.analysisProblem.folderColl, ngui, Operation.Flag);
                }
            }
        }

        //==================================================================================================
        /// <summary>
        /// ModifyCurrentMemberpayLoad
        /// </summary>
        /// <param name="analysisProblem"></param>
        /// <param name="ngui"></param>
        /// <param name="delete"></param>
        private void ModifyCurrentMemberpayLoad(List<AnalysisProblems.Folder> folders, byte[] ngui, Operation oper)
        {
            // Searches every folder and, recursively, its subfolders, because MvvMFactory places
            // payloads inside the subfolders.
            foreach (AnalysisProblems.Folder folder in folders)
            {
                ModifyCurrentMemberpayLoad(folder.subFolderColl, ngui, oper);

                for (int j = 0; j < folder.memberPayloadColl.Count; j++)
                {
                    // == on byte arrays compares references, so a payload matches only when its
                    // GUID field holds the same array instance as the one passed in.
                    if (folder.memberPayloadColl[j].GUID == ngui)
                    {
                        switch (oper)
                        {
                            case Operation.Remove:
                                // RemoveAt is followed by the break below, so the loop never reads
                                // the shifted indices.
                                folder.memberPayloadColl.RemoveAt(j);
                                break;
                            case Operation.Flag:
                                folder.memberPayloadColl[j].status = MemberPayload.MemberStatus.Failed;
                                break;

                            default:
                                break;
                        }
                        // Stops at the first match in this folder; the remaining folders are still
                        // searched.
                        break;
                    }
                }
            }
        }

        #region PdfViewerStarter class
        private class PdfViewerStarter
        {
            /// <summary>
            /// The raw PDF bytes returned with the generated report.
            /// </summary>
            private byte[] _pdfStream;

            //====================================================================================
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="pdfStream"></param>
            public PdfViewerStarter(byte[] pdfStream)
            {
                this._pdfStream = pdfStream;
            }

            //====================================================================================
            /// <summary>
            /// ShowPDF
            /// </summary>
            public void ShowPDF()
            {
                try
                {
                    // The temp file is named with the time down to the second. FileMode.Create
                    // replaces an existing file of the same name, as happens with two reports in
                    // the same second.
                    string path = System.IO.Path.GetTempPath() + "BCReport" + string.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now) + ".pdf";
                    using (BinaryWriter writer = new BinaryWriter(System.IO.File.Open(path, System.IO.FileMode.Create)))
                    {
                        writer.Write(_pdfStream);
                        writer.Close();
                    }

                    // Should wait until the process completes before deleting the file
                    Process viewer = Process.Start(path);
                    // Process.Start can return null when it starts no new process; there is then
                    // nothing to wait for, and only the fixed pause applies.
                    if (viewer != null)
                        viewer.WaitForExit();
                    // After the viewer exits, or at once if no process was returned, a 15-second
                    // pause precedes the deletion.
                    Thread.Sleep( 15 * 1000 );

                    try
                    {
                        // Any failure to delete is ignored, and the file is left behind.
                        if (System.IO.File.Exists(path))
                            System.IO.File.Delete(path);
                    }
                    catch( Exception ) {}
                }
                catch (Exception) { }
            }
        }
        #endregion PdfViewerStarter class

        private enum Operation
        {
            /// <summary>
            /// Remove deletes the matching payload; Flag keeps it and sets its status to Failed.
            /// </summary>
            Remove,
            Flag
        };
    }
    #endregion PrintReportCmd class
}
