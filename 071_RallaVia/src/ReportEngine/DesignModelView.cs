/*
 * Wraps one product's design results as a checkable row in the report selection list and turns
 * that product's spanning solution into the ratio figures the grid shows. The constructor looks up
 * the product's design solution, then runs SetReportEnabled, which sets Pass, CanGenerateReport
 * and ErrorMessage once. After that, the ratio properties recompute from the same cached solution
 * on every read. Check state and row visibility depend on an optional parent FolderViewModel,
 * which is asked to recheck its own state whenever this row's check changes.
 */
using System;
using System.ComponentModel;
using LormeNix.Calc.Woodruntime.ProxyObjects;
using Lormenix.Design.Manufacturing.Results;
using Lormenix.Design;
using LormeNix.Foundation.Units;
using System.Collections.Generic;
using LormeNix.Calc.Woodruntime.DataObjects;
using LormeNix.Calc.Woodruntime;
using Lormenix.Design.Manufacturing;
using System.Collections.Generic;
using Lormenix.Design.Manufacturing.Results;
using Lormenix.Design;
using Lormenix.Design.Manufacturing;
using RallaVia.Report_Engine;
using FrameworkReports = Lormenix.Boise.Report.Report_Designer.Report_Configurations;
using ProtoBuf;

namespace RallaVia.ReportEngine
{
    public class DesignModelView : IReportListViewNode, INotifyPropertyChanged
    {
        private readonly AlveRen.MemberPayload _payloadDTO;
        private readonly IReportInformation _reportInfo;
        private readonly IDesignSolution _designSolutions;

        private FolderViewModel _parentFolder;
        private bool? _isChecked;
        private bool _isRowVisible;
        private readonly IProductDesignSolution _productSolution;
        private readonly IProduct _product;
        /// <summary>
        /// -1 means the level has not been computed yet; Level fills it in on the first read.
        /// </summary>
        private int _level = -1;

        /// <summary>
        /// Each ratio divides a design value by a control value in the same unit, so the ratios
        /// carry no unit; only the deflections come back as values, in decimal inches.
        /// </summary>
        const MomentMeasurementUnit _munits = MomentMeasurementUnit.FootPound;
        const ForceMeasurementUnit _funits = ForceMeasurementUnit.Pound;
        const LengthMeasurementUnit _lunits = LengthMeasurementUnit.InchDecimal;


        public DesignModelView(IProduct product, Lormenix.Design.ReportDetails report, AlveRen.MemberPayload payloadDTO)
        {
            _reportInfo = report.ReportInfo;
            // Set before SetReportEnabled so a usable report starts checked. The setter stores
            // true here because the stored value is still null, but the getter reports false until
            // CanGenerateReport becomes true.
            IsChecked = true;
            IsRowVisible = true;
            _designSolutions = report.Solution;
            _payloadDTO = payloadDTO;
            _parentFolder = null;
            LengthMeasurementUnit default_BaseUnit = LengthMeasurementUnit.InchDecimal;

            // The solution is looked up with the on-centre spacing in decimal millimetres, and the
            // same unit is passed with it so spacing and unit agree.
            default_BaseUnit = LengthMeasurementUnit.MillimeterDecimal;
            _product = product;
            // Without a product there is no solution, so SetReportEnabled disables the row with
            // the no-solution message, ratio properties return null, Plies is 0 and HoleGeometry
            // is "N/A".
            if (this._product != null)
            {
                _productSolution = _designSolutions.GetProductDesignSolution(
                            product.MaterialDetails.ID,
                            product.IsRotated,
                            product.Plies,
                            product.OnCenterSpacing(default_BaseUnit),
                            default_BaseUnit
                );
            }
            else
            {
                _productSolution = null;
            }                        
            // Must run after _productSolution is assigned, because it reads the solution through
            // GetSolution.
            SetReportEnabled();
        }
        #region Properties        
        /// <summary>
        /// Get the name of selected product for this report.
        /// </summary>
        public string ProductName
        {
            get { return _reportInfo.MemberInfo.SelectedProductName; }
        }


        /// <summary>
        /// Get Maximum positive moment
        /// </summary>
        public double? PositiveMoment
        {
            get { return GetMoment(true); }
        }

        /// <summary>
        /// Get Maximum negative moment
        /// </summary>
        public double? NegativeMoment
        {
            get { return GetMoment(false); }
        }

        /// <summary>
        /// True when the design status passes and the report is not disabled.
        /// </summary>
        public bool Pass { get; private set; }

        /// <summary>
        /// Plies count
        /// </summary>
        public int Plies
        {
            get
            {
                if (_product != null)
                    return _product.Plies;
                else
                    return 0;
            }
        }


        /// <summary>
        /// Shear
        /// </summary>
        public double? HoleShear
        {
            get { return GetHoleShear(); }
        }




        /// <summary>
        /// Set to true at the start of SetReportEnabled and cleared only by DisableReport.
        /// </summary>
        public bool CanGenerateReport { get; private set; }

        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Shear
        /// </summary>
        public double? Shear
        {
            get { return GetShear(); }
        }

        /// <summary>
        /// True when report has external error.
        /// </summary>
        public bool HasError { get { return !String.IsNullOrEmpty(ErrorMessage); } }

        public double? LiveLoadDeflection
        {
            get { return GetLiveLoadDeflection(); }
        }

        public double? TotalLoadDeflection
        {
            get { return GetTotalLoadDeflection(); }
        }

        /// <summary>
        /// CVC
        /// </summary>
        public double? CVC
        {
            // Returned as a fraction, not a percentage; see GetCVC.
            get { return GetCVC(); }
        }

        /// <summary>
        /// Maximum downward force for the design.
        /// </summary>
        public double? CriticalDownForce
        {
            get { return GetCriticalDownForce(); }
        }

        /// <summary>
        /// Maximum uplift for the design.
        /// </summary>
        public double? CriticalUplift
        {
            get { return GetCriticalUplift(); }
        }

        /// <summary>
        /// Number of notes
        /// </summary>
        public int NbOfNotes
        {
            get { return GetNbOfNotes(); }
        }

        public IProductDesignSolution ProductSolution
        {
            get { return _productSolution; }
        }

        /// <summary>
        /// "N/A" when there is no spanning solution or it has no holes, "Pass" only when every
        /// hole's geometry passes, otherwise "Failed".
        /// </summary>
        public string HoleGeometry
        {
            get
            {
                var pass = GetHoleValidation();
                if (pass == null)
                    return "N/A";
                return (pass == true?"Pass":"Failed");
            }
        }

        internal IReportInformation ReportInfo
        {
            get { return _reportInfo; }
        }

        internal AlveRen.MemberPayload PayloadDTO
        {
            get { return _payloadDTO; }
        }
        public bool? IsChecked
        {
            // A row that cannot generate a report always reads as unchecked, whatever value is
            // stored.
            get
            {
                if (CanGenerateReport)
                    return _isChecked;
                else
                    return false;
            }
            set
            {
                // Null is ignored, so a three-state checkbox cannot put a design into the
                // indeterminate state. Only a real change notifies the parent folder and raises
                // the event.
                if (value .HasValue == true &&
                        _isChecked != value)
                {
                    _isChecked = value;
                    if (_parentFolder != null)
                        _parentFolder.VerifyCheckState();
                    OnPropertyChanged("IsChecked");
                }
            }
        }


        #endregion

        /// <summary>
        /// Manage parents for this reports
        /// </summary>
        /// <param name="folder"></param>
        public void SetParentFolder(FolderViewModel folder)
        {
            _parentFolder = folder;
        }

        /// <summary>
        /// Update report visibility
        /// </summary>
        public void UpdateRowVisibility()
        {
            OnPropertyChanged("IsRowVisible");
        }

        //Create description for this design
        private string GetDesignDescription()
        {
            // Produces "Label (DesignTag)". DesignSelectionModelView compares this text to detect
            // duplicate reports.
            return String.Format("{0} ({1})", _reportInfo.MemberInfo.Label, _reportInfo.MemberInfo.DesignTag);
        }

        //Fire property change events.
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Get solution from individual member.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetSolution<T>() where T : class, IProductDesignSolution
        {
            // The as-cast yields null when there is no solution or it is not of the requested
            // type, and every getter below treats null as no data.
            return _productSolution as T;
        }

        // extract the maximum postive or maximum negative moment.
        private double? GetMoment(bool positive)
        {
            // Uses the largest ratio among moment solutions with the requested sign, e.g. design -1200 ft-lb
            // against control 4000 gives 0.3 for the negative moment. Null when there is no
            // spanning solution or no moment of that sign.
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            float? moment = null;
            float designMoment;
            if (hsSolution != null)
            {
                foreach (var m in hsSolution.MomentSolutions)
                {
                    designMoment = m.DesignMoment(_munits);
                    // A design moment of exactly zero counts for neither sign, so it never
                    // contributes a ratio.
                    if (positive && designMoment > 0 ||
                        !positive && designMoment < 0)
                    {
                        float tmoment = Math.Abs(designMoment) / m.ControlMoment(_munits);
                        if (!moment.HasValue || tmoment > moment)
                            moment = tmoment;
                    }
                }
            }
            return moment;
        }

        // Get shear
        private double? GetShear()
        {
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            float? shear = null;
            float tshear;
            if (hsSolution != null)
            {
                foreach (var m in hsSolution.ShearSolutions)
                {
                    // Every shear solution counts, zero included, and only the magnitude of the
                    // design shear is used. For example, -800 lb against a control of 2000 lb
                    // gives 0.4.
                    tshear = Math.Abs(m.DesignShear(_funits)) / m.ControlShear(_funits);
                    if (!shear.HasValue || tshear > shear)
                        shear = tshear;
                }
            }
            return shear;
        }


        // get the maximum downward froce wich is the maximum support downward reaction.
        private double? GetCriticalDownForce()
        {
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            float? downReaction = null;
            float tdownReaction;
            float designReaction;
            if (hsSolution != null)
            {
                foreach (var m in hsSolution.SupportSolutions)
                {
                    designReaction = m.DesignReactionPos(_funits);
                    // Supports without a downward reaction are skipped. For example, reactions 0,
                    // 1500 against 3000 and 900 against 1200 give ratios 0.5 and 0.75, so 0.75 is
                    // returned.
                    if (designReaction != 0)
                    {
                        tdownReaction = Math.Abs(designReaction) / m.ControlReactionPos(_funits);
                        if (!downReaction.HasValue || tdownReaction > downReaction)
                            downReaction = tdownReaction;
                    }
                }
            }
            return downReaction;
        }

        // get the maximum uplift which is the maximum support upward reaction.
        private double? GetCriticalUplift()
        {
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            float? upReaction = null;
            float tupReaction;
            float designReaction;
            if (hsSolution != null)
            {
                foreach (var m in hsSolution.SupportSolutions)
                {
                    // Same scheme as GetCriticalDownForce, using the negative reaction and its own
                    // control value.
                    designReaction = m.DesignReactionNeg(_funits);
                    if (designReaction != 0)
                    {
                        tupReaction = Math.Abs(designReaction) / m.ControlReactionNeg(_funits);
                        if (!upReaction.HasValue || tupReaction > upReaction)
                            upReaction = tupReaction;
                    }
                }
            }
            return upReaction;
        }

        // Get total numner of notes
        private int GetNbOfNotes()
        {
            // Reads the base product solution, so notes are counted for any product type, not only
            // spanning members; no solution gives 0.
            var hsSolution = GetSolution<ProductDesignSolution>();
            int nb = 0;
            if (hsSolution != null)
            {
                foreach (var n in hsSolution.Notes)
                    nb++;
            }
            return nb;
        }

        private double? GetLiveLoadDeflection()
        {
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            // Returns the deflection itself in decimal inches, not a ratio.
            return hsSolution != null ?
                (double?)hsSolution.LiveLoadDeflection.Deflection(_lunits) : null;
        }

        private double? GetTotalLoadDeflection()
        {
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            // Total load deflection may be absent from a spanning solution, in which case the
            // result is null.
            return hsSolution != null && hsSolution.TotalLoadDeflection != null ?
                (double?)hsSolution.TotalLoadDeflection.Deflection(_lunits) : null;
        }

        private double? GetCVC()
        {
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            var cvcSolution = hsSolution == null ? null : hsSolution.CvcSolution;
            // Percentage is divided by 100 to match the other ratio columns; for example, 85
            // becomes 0.85.
            return cvcSolution != null ?
                        (double?)(cvcSolution.Percentage / 100.0f) :
                        null;
        }

        private double? GetHoleShear()
        {
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            float? shear = null;
            float tshear;
            if (hsSolution != null)
            {
                foreach (var hole in hsSolution.HoleSolutions)
                {
                    // The design shear keeps its sign here, unlike GetShear, so the largest signed
                    // ratio wins.
                    tshear = hole.Shear.DesignShear(_funits) / hole.Shear.ControlShear(_funits);
                    if (!shear.HasValue || tshear > shear)
                        shear = tshear;
                }
            }
            return shear;
        }

        private bool SolutionPass()
        {
            var solution = GetSolution<ProductDesignSolution>();
            if (solution == null)
                return false;
            foreach (var note in solution.ProductNotes)
            {
                if (String.Compare(note.Text, "Design restriction: ", true) == 0)
                {
                    CanGenerateReport = false;
                    IsChecked = false;
                    return false;
                }
            }
            return solution.DesignStatus == MaterialDesignStatus.Pass;
        }

        /// <summary>
        /// Check is solution is valid.
        /// </summary>
        private void SetReportEnabled()
        {
            // Pass is computed up front, and any later DisableReport call forces it back to false.
            var solution = GetSolution<ProductDesignSolution>();
            Pass = solution != null && solution.DesignStatus == MaterialDesignStatus.Pass;
            CanGenerateReport = true;
            ErrorMessage = null;
            AlveRen.SolutionHeader solutionHeader = null;

            if (solution == null)
            {
                DisableReport(Report_Engine.ReportResources.NO_SOLUTION_MSG);
                return;
            }
            var cals = solution.Calculations;
            // Both the calculation data and its Tag are needed to decode the solution header
            // below.
            if (cals == null || cals.Tag == null)
            {
                DisableReport(Report_Engine.ReportResources.NO_SOLUTION_MSG);
                return;
            }
            try
            {
                // Decoding the header from the Tag can throw a ProtoBuf ProtoException, which
                // disables the report with the bad-version message.
                solutionHeader = (AlveRen.SolutionHeader)PrintReportCmd.GetSolutionHeader(cals.Tag);

                // The report stays enabled when the first entry of the header's solution
                // collection is valid. Otherwise the first note's text becomes the error, and with
                // no notes the report stays enabled with no message.
                if (solutionHeader.solutionColl != null && solutionHeader.solutionColl.Count > 0 &&
                        solutionHeader.solutionColl[0].isValid == true)
                {
                }
                else
                {
                    foreach (var note in solution.Notes)
                    {
                        DisableReport(note.Text);
                        break;
                    }
                }
            }
            catch (ProtoException)
            {
                DisableReport(Report_Engine.ReportResources.BAD_VERSION_MSG);

            }
        }

        /// <summary>
        /// All four values change together. HasError turns true for a non-empty message, and
        /// IsChecked reads false from now on because CanGenerateReport is false.
        /// </summary>
        private void DisableReport(string message)
        {
            Pass = false;
            IsChecked = false;
            CanGenerateReport = false;
            ErrorMessage = message;
        }

        private bool? GetHoleValidation()
        {
            bool? valid = null;
            var hsSolution = GetSolution<HorizontalSpanningSolution>();
            if (hsSolution != null)
            {
                foreach (var hole in hsSolution.HoleSolutions)
                {
                    // The first hole sets the result, and any later failing hole forces false,
                    // which then stays false. For example, pass, fail, pass gives false.
                    if (valid == null)
                        valid = hole.GeometryValidation.Pass;
                    else
                    {
                        valid = hole.GeometryValidation.Pass ? valid : false;
                    }
                }
            }
            return valid;
        }
        #region IReportListViewNode interface

        /// <summary>
        /// A design is always a leaf row.
        /// </summary>
        public bool HasItems
        { get { return false; } }


        /// <summary>
        /// Calculate only once
        /// </summary>
        public int Level
        {
            get
            {
                // Computed on the first read and cached, so SetParentFolder must be called before
                // Level is first read. A parent at level 1 gives 2.
                if (_level == -1)
                    if (_parentFolder == null)
                        _level = 0;
                    else
                        _level = _parentFolder.Level + 1;
                return _level;
            }
        }

        /// <summary>
        /// Do nothing.
        /// </summary>
        public void VerifyCheckState()
        {
        }


        public string Description
        { get { return GetDesignDescription(); } }

        /// <summary>
        /// Leaf rows have no children.
        /// </summary>
        public System.Collections.Generic.IList<IReportListViewNode> Children
        { get { return null; } }

        /// <summary>
        /// Get if row should be visible in grid.
        /// True by default.
        /// </summary>
        public bool IsRowVisible
        {
            get
            {
                // A row shows only if its own flag is set and its parent is expanded and visible;
                // the parent's IsRowVisible carries the check further up.
                if (!_isRowVisible) return false;
                return _parentFolder == null ||
                          (_parentFolder.IsExpenderOpened && _parentFolder.IsRowVisible);
            }
            set
            {
                // Raises no change notification; callers use UpdateRowVisibility to refresh
                // bindings.
                _isRowVisible = value;
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }

 
}
