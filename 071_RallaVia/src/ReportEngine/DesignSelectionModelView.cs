/*
 * Holds the tree of report folders and designs behind the print selection dialog, plus the print
 * command and the analysis problem and settings it carries. The grid reads Children, which
 * rebuilds a depth-first flattening of Folders on every read. IsDuplicateReports walks the same
 * tree to hide and uncheck designs whose description repeats one already kept. Construction also
 * writes display units into the shared UnitContainer instance, so each view model that is built
 * resets them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Lormenix.Design.Manufacturing.Results;
using System.Collections.ObjectModel;

namespace RallaVia.ReportEngine
{
    /// <summary>
    /// Design selection model view.
    /// </summary>
    class DesignSelectionModelView
    {
        private readonly ICommand _cmd;
        private readonly ObservableCollection<FolderViewModel> _designs =
                                new ObservableCollection<FolderViewModel>();
        private readonly AlveRen.AnalysisProblems _analysisProblem;
        private readonly AlveRen.AnalysisSettings _analysisSettings;
        private bool _isDuplicateReports;

        internal DesignSelectionModelView(SapphireObjectFactory factory, BCGenericAPI.BCGenericAPIEngine facade,
            AlveRen.AnalysisProblems analysisProblem, AlveRen.AnalysisSettings analysisSettings)
        {
            // The command keeps a reference back to this view model.
            _cmd = new PrintReportCmd(this, factory, facade);
            SetUnits();
            IsInProcess = false;
            _analysisProblem = analysisProblem;
            _analysisSettings = analysisSettings;
            // Folders is still empty here, so this only records false.
            IsDuplicateReports = false;
        }

        /// <summary>
        /// return all available folders.
        /// </summary>
        public IList<FolderViewModel> Folders
        {
            get { return _designs; }
        }

        /// <summary>
        /// this is the list use by list view.
        /// </summary>
        public IList<IReportListViewNode> Children
        {
            get
            {
                // A new list is built on each read, so folder changes appear on the next read but
                // the returned list itself never updates.
                var designs = new List<IReportListViewNode>();
                foreach (var folder in Folders)
                    GetFlattenedStructure(designs, folder);
                return designs;
            }
        }

        /// <summary>
        /// executed command.
        /// </summary>
        public ICommand ExecuteCmd
        {
            get { return _cmd; }
        }

        /// <summary>
        /// Check it returning any solution coll.
        /// </summary>
        public bool IsInProcess { get; internal set; }
        /// <summary>
        /// return anaalysis problem.
        /// </summary>
        public AlveRen.AnalysisProblems AnalysisProblem
        {
            get { return _analysisProblem; }
        }
        /// <summary>
        /// return analysis settings.
        /// </summary>
        public AlveRen.AnalysisSettings AnalysisSettings
        {
            get { return _analysisSettings; }
        }
        /// <summary>
        /// Sets the inch symbol to a double quote and registers imperial percentage, length and
        /// no-unit entries for PDF output.
        /// </summary>
        void SetUnits()
        {
            //set default unit for creating PDF Reports
            RallaVia.Report_Engine.Units.UnitFactory.Inch.DefaultSymbol = "\"";
            RallaVia.Report_Engine.Units.UnitContainer UnitContainer = RallaVia.Report_Engine.Units.UnitContainer.Instance;
            UnitContainer.SetUnit(new RallaVia.Report_Engine.Units.UnitDescription("Percentage", "Percentage", RallaVia.Report_Engine.Units.DisplayUnitsType.Imperial));
            UnitContainer.SetUnit(new RallaVia.Report_Engine.Units.UnitDescription("Length", "Inch", RallaVia.Report_Engine.Units.DisplayUnitsType.Imperial));
            UnitContainer.SetUnit(new RallaVia.Report_Engine.Units.UnitDescription("None", "None", RallaVia.Report_Engine.Units.DisplayUnitsType.Imperial));
        }

        public bool IsSummaryReport
        { get; set; }

        public bool EngReport
        { get; set; }



        public bool displayAllLoads_Click
        { get; set; }

        public bool IsDuplicateReports
        {
            get { return _isDuplicateReports; }
            set
            {
                _isDuplicateReports = value;
                ShowParentOnly(_isDuplicateReports);
            }
        }

        //Flatten the entire structure.
        private void GetFlattenedStructure(List<IReportListViewNode> children, FolderViewModel folder)
        {
            // Order is folder, then its subfolders recursively, then its own designs. For example,
            // folder A with subfolder B holding b1 and its own design a1 gives A, B, b1, a1.
            children.Add(folder);
            foreach (var sub in folder.SubFolders)
                GetFlattenedStructure(children, sub);
            children.AddRange(folder.Designs);
        }



        // To display parent reports if duplicate reports comes.
        private void ShowParentOnly(FolderViewModel Folder, List<DesignModelView> listOfAlreadyAdded, bool showParentOnly)
        {
            // Subfolders are visited first, so a nested design is kept in preference to a
            // same-described design in the enclosing folder.
            foreach (var sub in Folder.SubFolders)
            {
                ShowParentOnly(sub, listOfAlreadyAdded, showParentOnly);
            }

            foreach (var design in Folder.Designs)
            {
                // Every design is made visible first, so turning the option off restores all rows,
                // but rows it unchecked stay unchecked.
                design.IsRowVisible = true;
                if (showParentOnly)
                {
                    foreach (var reports in listOfAlreadyAdded)
                    {
                        // Matching uses Description, which is "Label (DesignTag)".
                        if (design.Description.Equals(reports.Description))
                        {
                            design.IsRowVisible = false;
                            design.IsChecked = false;
                            break;
                        }
                    }
                    if (design.IsRowVisible == true)
                    {
                        listOfAlreadyAdded.Add(design);
                    }

                }
            }

        }
        private void ShowParentOnly(bool showParentOnly)
        {
            foreach (var folder in Folders)
            {
                // A fresh list per top-level folder means duplicates in different top-level
                // folders both stay visible.
                ShowParentOnly(folder, new List<DesignModelView>(), showParentOnly);
            }
        }
    }
}
