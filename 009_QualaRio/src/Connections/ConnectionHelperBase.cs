/*
 * Carries the member and design context that the connection logic needs: length, product, notches,
 * loads, locale, design method, load durations and fastener preferences. It checks whether a load
 * sits too close to the member ends or to a notch. It turns a load into a factored demand through
 * FactoredDOLCalculator, using the stored design method and durations. It also hands a full-length
 * connection to ConnectionProtoConverter for writing into the API payload.
 */
using QualaRio.Connections.Interface;
using QualaRio.Connections.Models;
using QualaRio.Interfaces;
using AlveRen;
using System;
using System.Collections.Generic;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionHelperBase
    {
        private const float TD_POUNDS = 4.448217F;
        private const float TD_INCHES = 0.0254F;
        private const float TD_FEET = 0.3048F;

        private const double PRECISION = 0.0001;

        public double memberLength { get; set; }
        public QualaRio.Interfaces.IProductModel memberProduct { get; set; }

        public enum TypeOfMember {FloorBeam = 4, Column = 8}
        public TypeOfMember typeMember { get; set; }

        public double leftnotch { get; set; }
        public double rightnotch { get; set; }

        public List<QualaRio.Interfaces.IConnectionLoad> loadcoll { get; set; }

        public bool bendingTR14 { get; set; }

        public string locale { get; set; }
        public AlveRen.AnalysisProblems.DesignMethodologyEnum code { get; set; }
        public int deadDuration { get; set; }
        public int liveDuration { get; set; }
        public int snowDuration { get; set; }
        public int windDuration { get; set; }
        public int roofDuration { get; set; }
        public string fastenerPref { get; set; }
        public ConnectorVendorEnum fastenerVendor { get; set; }

        /// <summary>
        /// The plf flag is passed through to LoadLocationStatus, where it removes the 18 and 24
        /// inch clearances.
        /// </summary>
        internal bool IsLoadLocationInvalid(QualaRio.Interfaces.IConnectionLoad load, bool plf = false)
        {
            return LoadLocationStatus(load, plf) != QualaRio.Connections.ConcentratedConnectionsPossibilities.ConnectionStatus.valid;
        }

        /// <summary>
        /// Checks are made in a fixed order: end clearance first, then the left notch, then the
        /// right notch, and the first failure is returned. Worked example for a 5 m member without
        /// plf: fl is 0.4567 and cl is 0.6091. A load starting at 0.4 is invalid_position_end. With
        /// a 0.1 m left notch, a load starting at 0.6 is invalid_position_notch_left, because 0.6
        /// is at most 0.7091.
        /// </summary>
        internal ConcentratedConnectionsPossibilities.ConnectionStatus LoadLocationStatus(QualaRio.Interfaces.IConnectionLoad load, bool plf)
        {
            double precision = 0.0005;

            
            double member = this.memberLength;
            double start = load.Start(member);
            double end = load.End(member);
            // Right-referenced loads measure from the far end, so Start can exceed End; the swap
            // makes start the lower coordinate.
            if (start > end) { double swap = start; start = end; end = swap; }
            // Clearances are in inches, converted to metres, and reduced by the small tolerance so
            // that a load exactly at the limit still passes.
            double fl = (plf ? 0 : 18) * 0.0254 - precision;
            double cl = (plf ? 0 : 24) * 0.0254 - precision;

            if (start <= fl || end >= member - fl)
            {
                return ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_end;
            }

            // A notch length of zero means no notch, and the clearance from that end is then
            // skipped.
            if (this.leftnotch > 0 && start <= this.leftnotch + cl )
            {
                return ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_notch_left;
            }

            if (this.rightnotch > 0 && end >= member - this.rightnotch - cl)
            {
                return ConcentratedConnectionsPossibilities.ConnectionStatus.invalid_position_notch_right;
            }

            return ConcentratedConnectionsPossibilities.ConnectionStatus.valid;
        }

        /// <summary>
        /// Bundles the loading type, factored demand and point-load tag; the loading type starts as
        /// LoadsNotSpotLocated.
        /// </summary>
        internal class LoadResults
        {
            public ConnectionResults.LoadingTypeEnum LoadingType = ConnectionResults.LoadingTypeEnum.LoadsNotSpotLocated;
            public FactoredDOL Dol;
            public string PointLoadsTag;
        }      

        /// <summary>
        /// A new calculator is initialised on every call from the helper's current design method
        /// and durations. Its second argument is true for any member type other than FloorBeam.
        /// </summary>
        internal FactoredDOL GetFactoredLoad(ILoad load)
        {
            FactoredDOLCalculator FDOLCalculator = new FactoredDOLCalculator();
            FDOLCalculator.Init(this.code, this.deadDuration, this.liveDuration, this.snowDuration, this.windDuration, this.roofDuration);
            return FDOLCalculator.GetFactoredLoad(load, !(this.typeMember == TypeOfMember.FloorBeam));
        }

        /// <summary>
        /// The full-length connection is cast to FullLengthConnectionPattern; any other
        /// implementation arrives as null, and the payload is then returned without connections.
        /// </summary>
        public MemberPayload ConvertConnectionsToAPI(IFullLengthConnection connModel, MemberPayload memberPayload)
        {
            return ConnectionProtoConverter.ConvertConnectionsToAPI(connModel as FullLengthConnectionPattern, memberPayload);
        }
    }
}
