/*
 * Carries report-wide settings: unit and language flags, analysis problems, the detail list,
 * cover-page and wall-print options, and a private source value. Callers can test that source only
 * through the IsSource predicates. The predicates group the same source values along two
 * overlapping axes, so one source can answer true to two of them.
 */
using QualaRio;
using AlveRen;
using System;
using System.Collections.Generic;

namespace LanvaNor.Models
{
    public class ReportGeneralInformation
    {
        public ReportGeneralInformation(Boolean pIsMetric, Boolean pIsUS, Boolean pIsFrench, AlveRen.AnalysisProblems pAnalysisProblems,
            SourceEnum pSource, List<ReportDetails> lstDetails, Boolean pIsCoverPage, AlveRen.WallReportPrintTypeEnum pWallReportType, bool pIsMemberDesignReport = true, bool pIsEngineeringReport = false)
        {
            this.IsFrench = pIsFrench;
            this.IsMetric = pIsMetric;
            this.IsUS = pIsUS;
            this.AnalysisProblems = pAnalysisProblems;
            this.Source = pSource;
            this.Details = lstDetails;
            this.IsCoverPage = pIsCoverPage;
            this.WallReportType = pWallReportType;
            this.IsMemberDesignReport = pIsMemberDesignReport;
            this.IsEngineeringReport = pIsEngineeringReport;
        }
        /// <summary>
        /// Kept private so it is read only through the predicates below; Framer and APIOther match
        /// only their own checks.
        /// </summary>
        private SourceEnum Source { get; set; }
        public Boolean IsMetric { get; set; }
        public Boolean IsUS { get; set; }
        public Boolean IsFrench { get; set; }
        public AlveRen.AnalysisProblems AnalysisProblems { get; set; }
        public List<ReportDetails> Details { get; set; }
        public bool IsCoverPage { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays false until assigned.
        /// </summary>
        public bool IsMultiplePages { get; set; }
        public WallReportPrintTypeEnum WallReportType { get; set; }
        public bool IsMemberDesignReport { get; set; }
        public bool IsEngineeringReport { get; set; }

        public Boolean IsSourceFramer()
        {
            return Source == SourceEnum.eSourceFramer;
        }

        /// <summary>
        /// Web and offline split the Connect, Public, Desktop and Legacy sources one way, and
        /// connect and public split them another way. So Desktop is both offline and connect, and
        /// Legacy is both offline and public.
        /// </summary>
        public Boolean IsSourceWeb()
        {
            return Source == SourceEnum.eSourceConnect || Source == SourceEnum.eSourcePublic;
        }

        public Boolean IsSourceOffline()
        {
            return Source == SourceEnum.eSourceDesktop || Source == SourceEnum.eSourceLegacy;
        }
        public Boolean IsSourceConnect()
        {
            return Source == SourceEnum.eSourceConnect || Source == SourceEnum.eSourceDesktop;
        }
        public Boolean IsSourcePublic()
        {
            return Source == SourceEnum.eSourcePublic || Source == SourceEnum.eSourceLegacy;
        }
        public Boolean IsSourceAPIOther()
        {
            return Source == SourceEnum.eSourceAPIOther;
        }
    }
}
