using System;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Parser for ASCE Table 2 and 16 reaction limits for TCX and TCE bearings
    /// </summary>
    [Serializable]
    public class TopChordBearingReactionLimitsASCE : TopChordReacLimitUSBase, System.Runtime.Serialization.ISerializable
    {
        #region Base Class Overrides

        /// <summary>
        /// Web to flat top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCF_END_WEB { get { return ASCEFlatEndWebDetail.Instance; } }

        /// <summary>
        /// Flat to trimmable end top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCF_END { get { return ASCEFlatEndDetail.Instance; } }

        /// <summary>
        /// Web to flat top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCF_WEB { get { return ASCEFlatWebDetail.Instance; } }

        /// <summary>
        /// Block to flat top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCF_BLK_WEB { get { return ASCEFlatBlockWebDetail.Instance; } }

        /// <summary>
        /// End block to flat top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCF_END_BLK_WEB { get { return ASCEFlatEndBlockWebDetail.Instance; } }

        /// <summary>
        /// End block to flat top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCF_END_BLK { get { return ASCEFlatEndBlockDetail.Instance; } }

        /// <summary>
        /// Web with gap to edge top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_GAP_END_WEB { get { return ASCEEdgeGapEndWebDetail.Instance; } }

        /// <summary>
        /// Web with gap to edge top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_GAP_WEB { get { return ASCEEdgeGapWebDetail.Instance; } }

        /// <summary>
        /// Web to edge top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_WEB { get { return ASCEEdgeWebDetail.Instance; } }

        /// <summary>
        /// Trimmable end top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_END { get { return ASCEEdgeEndDetail.Instance; } }

        /// <summary>
        /// Web with vertical ends to edge top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_END_WEB { get { return ASCEEdgeEndWebDetail.Instance; } }

        /// <summary>
        /// Block to edge top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_BLK_WEB { get { return ASCEEdgeBlockWebDetail.Instance; } }

        /// <summary>
        /// End block to edge top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_END_BLK_WEB { get { return ASCEEdgeEndBlockWebDetail.Instance; } }

        /// <summary>
        /// Trimmable end with gap end bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_GAP_END { get { return ASCEEdgeGapEndDetail.Instance; } }

        /// <summary>
        /// End block to edge top chord bearing type
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail TCE_END_BLK { get { return ASCEEdgeEndBlockDetail.Instance; } }

        /// <summary>
        /// Bottom chord trimmable end (bribeLio)
        /// </summary>
        protected override LormeNix.BuildingCode.NorthAmerica.ITopChordBearingDetail BC_TRIMEND { get { return ASCEBCTrimEndDetail.Instance; } }

        #endregion

    #region Serialization methods

        /// <summary>
        /// Gets the serialization information .
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Writes this object's fields through the shared helper. The derived classes'
            // deserialization constructors read them back with SerializationHelper.SetFields, so
            // both sides must see the same set of fields.
            LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region Edge Bearing Classes

        /// <summary>
        /// Provides edge top chord bearing reaction limits
        /// </summary>
        public class ASCEEdgeGapEndWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    // Built on first access and then returned for every query, so
                    // GetReactionLimits must keep no per-query state. The protected constructor
                    // means callers outside the hierarchy can only reach the object through
                    // Instance.
                    if (_instance == null)
                        _instance = new ASCEEdgeGapEndWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeGapEndWebDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Chord sizes up to 5.0 plus tol, including exactly 5.0, get 2000 and anything
                // larger gets 2500. Here tol is reached from the enclosing type, not the floor
                // depth tolerance declared inside ASCEBCTrimEndDetail.
                if (queryData.TopChordSize < 5.0f + tol)
                    return new TopChordReactLimitResult(2000.0f);
                else
                    return new TopChordReactLimitResult(2500.0f);
            }
            #endregion
        }

        /// <summary>
        /// Provides edge top chord bearing reaction limits
        /// </summary>
        public class ASCEEdgeGapWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEEdgeGapWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeGapWebDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Uses the same 5.0 + tol split as the gap end web case. Smaller chords get the
                // two-value result, which carries 2500 as a second limit next to 2000.
                if (queryData.TopChordSize < 5.0f + tol) // D2
                    return new TopChordReactLimitResult(2000.0f, 2500.0f);
                else
                    return new TopChordReactLimitResult(2500.0f);
            }
            #endregion
        }

        /// <summary>
        /// Provides edge top chord bearing reaction limits
        /// </summary>
        public class ASCEEdgeWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEEdgeWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeWebDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // The values match ASCEEdgeGapWebDetail branch for branch.
                if (queryData.TopChordSize < 5.0f + tol) // D2
                    return new TopChordReactLimitResult(2000.0f, 2500.0f); 
                else
                    return new TopChordReactLimitResult(2500.0f);
            }
            #endregion
        }
        /// <summary>
        /// Provides edge top chord bearing reaction limits
        /// </summary>
        public class ASCEEdgeEndDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEEdgeEndDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeEndDetail()
            {
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Returns 10 for every query and never reads the query data.
                return new TopChordReactLimitResult(10.0f);
            }
            #endregion
        }

        /// <summary>
        /// Provides edge top chord bearing reaction limits
        /// </summary>
        public class ASCEEdgeEndWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEEdgeEndWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeEndWebDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Same split and values as the plain edge web case, so vertical ends do not change
                // the result here.
                if (queryData.TopChordSize < 5.0f + tol) // D2
                    return new TopChordReactLimitResult(2000.0f, 2500.0f);
                else
                    return new TopChordReactLimitResult(2500.0f);
            }
            #endregion
        }

        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits with a block and web
        /// </summary>
        public class ASCEEdgeBlockWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEEdgeBlockWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeBlockWebDetail()
            {
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Block webs raise the limits to 3200 at or below 5.0 + tol and 4000 above it,
                // with a single value in each case.
                if (queryData.TopChordSize < 5.0f + tol) // D2
                    return new TopChordReactLimitResult(3200.0f);
                else
                    return new TopChordReactLimitResult(4000.0f);
            }
            #endregion
        }

        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits with a web block and end block
        /// </summary>
        public class ASCEEdgeEndBlockWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEEdgeEndBlockWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeEndBlockWebDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // The values are identical to ASCEEdgeBlockWebDetail, so the end block adds
                // nothing beyond the web block for edge bearings.
                if (queryData.TopChordSize < 5.0f + tol) // D2
                    return new TopChordReactLimitResult(3200.0f);
                else
                    return new TopChordReactLimitResult(4000.0f);
            }
            #endregion
        }

        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits with a vertical end
        /// </summary>
        public class ASCEEdgeGapEndDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEEdgeGapEndDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeGapEndDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Gives the lowest split limits of the edge details, 1700 up to 5.0 + tol and 2000
                // above.
                if (queryData.TopChordSize < 5.0f + tol) // D2
                    return new TopChordReactLimitResult(1700.0f);
                else
                    return new TopChordReactLimitResult(2000.0f);
            }
            #endregion
        }

        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits with a end block
        /// </summary>
        public class ASCEEdgeEndBlockDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEEdgeEndBlockDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEEdgeEndBlockDetail()
            {
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Returns 2000 for every chord size, because this detail has no 5.0 split.
                return new TopChordReactLimitResult(2000.0f);
            }
            #endregion
        }
        #endregion

        #region Flat Bearing

        /// <summary>
        /// Class providing ASCE 7 bearing reaction limits for flat bearing with an end
        /// </summary>
        public class ASCEFlatEndWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEFlatEndWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEFlatEndWebDetail()
            {
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // The double chord flag is tested first, and the size only picks between the A
                // rows within each chord count.
                if (queryData.HasDoubleTopChord)
                {
                    // Only sizes within tol of 2.5, on either side, take A1, and every other
                    // double-chord size, smaller or larger, takes A3. For example, a size of 3.5
                    // differs from 2.5 by 1.0, which exceeds tol, so A3 applies.
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A1
                        return new TopChordReactLimitResult(1150.0f, 1750.0f);
                    else // A3
                        return new TopChordReactLimitResult(1800.0f, 2500.0f);
                }
                else
                {
                    // Single chords get 600 / 10 whether or not the size matches 2.5, because this
                    // branch and the final return give the same result.
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A2
                        return new TopChordReactLimitResult(600.0f, 10.0f);
                }

                // Note: Does not handle the 1.5 web case right now.                
                return new TopChordReactLimitResult(600.0f, 10.0f);
            }
            #endregion
        }

        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits for flat bearing with an end
        /// </summary>
        public class ASCEFlatEndDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEFlatEndDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEFlatEndDetail()
            {
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Double chords again split on 2.5 within tol. Both branches pair their first
                // value with 10, not with a second table limit.
                if (queryData.HasDoubleTopChord)
                {
                    // Gives 600 at a size of 2.5 and 800 for any other double-chord size.
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A1
                        return new TopChordReactLimitResult (600.0f, 10.0f);
                    else // A3
                        return new TopChordReactLimitResult (800.0f, 10.0f);
                }
                else
                {
                    // As with the other flat ends, single chords of every size end at 600 / 10.
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A2
                        return new TopChordReactLimitResult(600.0f, 10.0f);
                }

                // Note: Does not handle the 1.5 web case right now.                
                return new TopChordReactLimitResult(600.0f, 10.0f);
            }
            #endregion
        }

        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits for flat bearing with web
        /// </summary>
        public class ASCEFlatWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEFlatWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEFlatWebDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // The same structure as the flat end web case, differing only in the A3 first
                // value.
                if (queryData.HasDoubleTopChord)
                {
                    // Gives 1150 / 1750 at 2.5. Any other double-chord size gets 1600 / 2500,
                    // against 1800 / 2500 for the flat end web detail.
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A1
                        return new TopChordReactLimitResult(1150.0f, 1750.0f); 
                    else // A3
                        return new TopChordReactLimitResult(1600.0f, 2500.0f);
                }
                else
                {
                    // Single chords of any size get 600 / 10.
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A2
                        return new TopChordReactLimitResult(600.0f, 10.0f);
                }

                // Note: Does not handle the 1.5 web case right now.                
                return new TopChordReactLimitResult(600.0f, 10.0f);
            }
            #endregion
        }
        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits for flat bearing with block web
        /// </summary>
        public class ASCEFlatBlockWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEFlatBlockWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEFlatBlockWebDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Every branch returns here, so this method has no fallthrough. Single chords of
                // any size other than 2.5 take A4 at 1600.
                if (queryData.HasDoubleTopChord)
                {
                    // Double chords get 2850 at 2.5 and 4000 otherwise, each paired with 10.
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A1
                        return new TopChordReactLimitResult(2850.0f, 10.0f);
                    else // A3
                        return new TopChordReactLimitResult(4000.0f, 10.0f);
                }
                else
                {
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A2
                        return new TopChordReactLimitResult(1150.0f, 10.0f);
                    else // A4
                        return new TopChordReactLimitResult(1600.0f, 10.0f);
                }
            }
            #endregion
        }

        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits for flat bearing with end block web
        /// </summary>
        public class ASCEFlatEndBlockWebDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEFlatEndBlockWebDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEFlatEndBlockWebDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // This table is identical to ASCEFlatBlockWebDetail row for row.
                if (queryData.HasDoubleTopChord)
                {
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A1
                        return new TopChordReactLimitResult(2850.0f, 10.0f);
                    else // A3
                        return new TopChordReactLimitResult(4000.0f, 10.0f);
                }
                else
                {
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A2
                        return new TopChordReactLimitResult(1150.0f, 10.0f);
                    else // A4
                        return new TopChordReactLimitResult(1600.0f, 10.0f);
                }
            }
            #endregion
        }

        /// <summary>
        /// Class for providing ASCE 7 bearing reaction limits for flat bearing with an end block
        /// </summary>
        public class ASCEFlatEndBlockDetail : ITopChordBearingDetail
        {
            #region Members

            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEFlatEndBlockDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEFlatEndBlockDetail()
            {
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Get the single reaction limit based on values in provided query data
            /// </summary>
            /// <param name="queryData">The query data</param>
            /// <returns>Returns the reaction limit data</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Double chords get 1150 at 2.5 and 1600 otherwise, each paired with 10.
                if (queryData.HasDoubleTopChord)
                {
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A1
                        return new TopChordReactLimitResult(1150.0f, 10.0f);
                    else // A3
                        return new TopChordReactLimitResult(1600.0f, 10.0f);
                }
                else
                {
                    if (System.Math.Abs(queryData.TopChordSize - 2.5f) < tol) // A2
                        return new TopChordReactLimitResult(600.0f, 10.0f);
                }
                // Single chords of every size reach this value, whether through the 2.5 branch or
                // by falling through.
                return new TopChordReactLimitResult(600.0f, 10.0f);
            }
            #endregion
        }


        /// <summary>
        /// Provides bottom chord bearing trimmable end reaction limits using ASCE / SBCA method (bribeLio connectors)
        /// </summary>
        public class ASCEBCTrimEndDetail : ITopChordBearingDetail
        {
            #region Members
            /// <summary>
            /// The instance
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            /// <summary>
            /// The floor depth tolerance
            /// </summary>
            private static float tol = LormeNix.Geometry.Utilities.Tolerance.SixteenthInch / 2f;
            #endregion

            #region Constructors

            /// <summary>
            /// Gets the instance.
            /// </summary>
            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new ASCEBCTrimEndDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Prevents a default instance of the class from being created.
            /// </summary>
            protected ASCEBCTrimEndDetail()
            {
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Gets TOP CHORD BEARING REACTION LIMITS for the query data using ASCE / SBCA method.
            /// </summary>
            /// <param name="queryData">The query data.</param>
            /// <returns>ITopChordReacLimitQueryResult.</returns>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // The material name is mapped to an enum before dispatch. Any name the mapper does
                // not map to a listed member lands in default and yields 0, as do the two
                // trimmable types below.
                switch(TopChordReacLimit.MapTrimEndMaterialTypeStringToEnum(queryData.TrimEndMaterialName) )
                {
                    case TrimEndTypeDup.I_JOIST_16_5:
                        return this.GetIJoist16ReactionLimits(queryData);
                    case TrimEndTypeDup.I_JOIST_18:
                        return this.GetIJoist18ReactionLimits(queryData);
                    case TrimEndTypeDup.I_Joist_30:
                        return this.GetIJoist30ReactionLimits(queryData);
                    case TrimEndTypeDup.KENTTRIMMABLE_TYPE:
                        // Returns 0 without reading depth or grade.
                        return new TopChordReactLimitResult(0f);
                    case TrimEndTypeDup.MITEKTRIMMABLE_TYPE:
                        return new TopChordReactLimitResult(0f);
                    case TrimEndTypeDup.ROMARO_ROMBLOCK_16:
                        return this.GetRomBlock16ReactionLimits(queryData);
                    case TrimEndTypeDup.ROMARO_ROMBLOCK_30:
                        return this.GetRomBlock30ReactionLimits(queryData);
                    // All four solid sizes share one depth check and the same limit.
                    case TrimEndTypeDup.SOLID_2X10:
                    case TrimEndTypeDup.SOLID_2X12:
                    case TrimEndTypeDup.SOLID_2X6:
                    case TrimEndTypeDup.SOLID_2X8:
                        return this.GetTrimDimensionalReactionLimits(queryData);
                    case TrimEndTypeDup.TRIMFIT_I_Block_16:
                        return this.GetTrimFit16ReactionLimits(queryData);
                    // An unlisted or unmatched material gives 0, which differs from the 10 the
                    // depth methods return when a depth is out of range.
                    default:
                        return new TopChordReactLimitResult(0f);
                }
            }
            #endregion

            #region protected Methods
            protected ITopChordReacLimitQueryResult GetIJoist18ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // A null or empty SPosi selects the first table. Any other value, even whitespace,
                // selects the second table with its lower depth cap.
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    // Depths below 24.01 get 1320 with no lower bound, so exactly 24.0 still
                    // qualifies.
                    if (queryData.FloorDepth < 24.01)
                        return new TopChordReactLimitResult(1320.0f);
                }
                else
                {
                    // With SPosi set the cap drops to 16.01 for this type.
                    if (queryData.FloorDepth < 16.01)
                        return new TopChordReactLimitResult(1320.0f);
                }
                // Reached only when the depth is at or past the cap of the chosen table.
                return new TopChordReactLimitResult(10.0f);
            }
            protected ITopChordReacLimitQueryResult GetIJoist16ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // The SPosi test decides which cap applies, as it does for the 18 type.
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    // This type's cap is 18.01 without SPosi, against 24.01 for the 18 type. With
                    // SPosi both types cap at 16.01.
                    if (queryData.FloorDepth < 18.01)
                        return new TopChordReactLimitResult(1320.0f);
                }
                else
                {
                    if (queryData.FloorDepth < 16.01)
                        return new TopChordReactLimitResult(1320.0f);
                }
                return new TopChordReactLimitResult(10.0f);

            }
            protected ITopChordReacLimitQueryResult GetIJoist30ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // A null or empty SPosi selects the quarter-inch depth bands. Any other value
                // selects the fixed bands that stop at 16.01.
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    // Grade names must match exactly, case included, because string.Equals
                    // compares ordinally. A null ChordGrade throws here, and any other grade falls
                    // through to 10.
                    if (queryData.ChordGrade.Equals("SPF/HF"))
                    {
                        // (3/4)*16 = 12, and the quarter multiples give 13, 14, 15 and 16. The
                        // SPF/HF bands are therefore 12–13 → 865, 13–14 → 980, 14–15 → 1096, 15–16
                        // → 1211 and 16 up to 24.01 → 1320. Each bound is lowered by tol, which
                        // here is this class's own field (half of Tolerance.SixteenthInch), so a
                        // depth just under a boundary counts as the higher band. Depths below 12 -
                        // tol match no band and end at 10.
                        if ((queryData.FloorDepth >= ((3.0f / 4.0f) * 16.0f) - tol) && (queryData.FloorDepth < ((1.0f / 4.0f) * 52.0f) - tol))
                        {
                            return new TopChordReactLimitResult(865.0f);
                        }
                        else if ((queryData.FloorDepth >= ((1.0f / 4.0f) * 52.0f) - tol) && (queryData.FloorDepth < ((1.0f / 4.0f) * 56.0f) - tol))
                        {
                            return new TopChordReactLimitResult(980.0f);
                        }
                        else if ((queryData.FloorDepth >= ((1.0f / 4.0f) * 56.0f) - tol) && (queryData.FloorDepth < ((1.0f / 4.0f) * 60.0f) - tol)) 
                        {
                            return new TopChordReactLimitResult(1096.0f);
                        }
                        else if ((queryData.FloorDepth >= ((1.0f / 4.0f) * 60.0f) - tol) && (queryData.FloorDepth < ((1.0f / 4.0f) * 64.0f) - tol))
                        {
                            return new TopChordReactLimitResult(1211.0f);
                        }
                        else if ((queryData.FloorDepth >= ((1.0f / 4.0f) * 64.0f) - tol) && (queryData.FloorDepth < 24.01f))
                        {
                            return new TopChordReactLimitResult(1320.0f);
                        }
                    }
                    else if (queryData.ChordGrade.Equals("SYP/DF/SP"))
                    {
                        // Uses the same bands as SPF/HF with higher values: 1033, 1171 and 1309,
                        // then 1320 for both the 15–16 band and the 16–24.01 band.
                        if ((queryData.FloorDepth >= ((3.0f / 4.0f) * 16.0f) - tol) && (queryData.FloorDepth < ((1.0f / 4.0f) * 52.0f) - tol))
                        {
                            return new TopChordReactLimitResult(1033.0f);
                        }
                        else if ((queryData.FloorDepth >= ((1.0f / 4.0f) * 52.0f) - tol) && (queryData.FloorDepth < ((1.0f / 4.0f) * 56.0f) - tol))
                        {
                            return new TopChordReactLimitResult(1171.0f);
                        }
                        else if ((queryData.FloorDepth >= ((1.0f / 4.0f) * 56.0f) - tol) && (queryData.FloorDepth < ((1.0f / 4.0f) * 60.0f) - tol))
                        {
                            return new TopChordReactLimitResult(1309.0f);
                        }
                        else if ((queryData.FloorDepth >= ((1.0f / 4.0f) * 60.0f) - tol) && (queryData.FloorDepth < ((1.0f / 4.0f) * 64.0f) - tol))
                        {
                            return new TopChordReactLimitResult(1320.0f);
                        }
                        else if ((queryData.FloorDepth >= ((1.0f / 4.0f) * 64.0f) - tol) && (queryData.FloorDepth < 24.01f))
                        {
                            return new TopChordReactLimitResult(1320.0f);
                        }
                    }
                }
                else
                {
                    // With SPosi set, the bands use the fixed depths 11.875, 12.75, 14 and 16, and
                    // the cap drops to 16.01.
                    if (queryData.ChordGrade.Equals("SPF/HF"))
                    {
                        // The first band has no lower bound, so any shallower depth, zero
                        // included, gets 778.
                        if (queryData.FloorDepth < 11.875f - tol)
                        {
                            return new TopChordReactLimitResult(778.0f);
                        }
                        else if ((queryData.FloorDepth >= 11.875f - tol) && (queryData.FloorDepth < 12.75f - tol))
                        {
                            return new TopChordReactLimitResult(850.0f);
                        }
                        else if ((queryData.FloorDepth >= 12.75f - tol) && (queryData.FloorDepth < 14f - tol))
                        {
                            return new TopChordReactLimitResult(951.0f);
                        }
                        else if ((queryData.FloorDepth >= 14f - tol) && (queryData.FloorDepth < 16f - tol))
                        {
                            return new TopChordReactLimitResult(1096.0f);
                        }
                        else if (queryData.FloorDepth < 16.01f)
                        {
                            // Covers 16 - tol up to 16.01. Deeper floors match no band and end at
                            // 10.
                            return new TopChordReactLimitResult(1320.0f);
                        }
                    }
                    else if (queryData.ChordGrade.Equals("SYP/DF/SP"))
                    {
                        // SYP/DF/SP uses the same bands and open lower band, with the values 930,
                        // 1016, 1136, 1309 and 1320.
                        if (queryData.FloorDepth < 11.875f - tol)
                        {
                            return new TopChordReactLimitResult(930.0f);
                        }
                        else if ((queryData.FloorDepth >= 11.875f - tol) && (queryData.FloorDepth < 12.75f - tol))
                        {
                            return new TopChordReactLimitResult(1016.0f);
                        }
                        else if ((queryData.FloorDepth >= 12.75f - tol) && (queryData.FloorDepth < 14f - tol))
                        {
                            return new TopChordReactLimitResult(1136.0f);
                        }
                        else if ((queryData.FloorDepth >= 14f - tol) && (queryData.FloorDepth < 16f - tol))
                        {
                            return new TopChordReactLimitResult(1309.0f);
                        }
                        else if (queryData.FloorDepth < 16.01f) 
                        {
                            return new TopChordReactLimitResult(1320.0f);
                        }
                    }
                } 
                // Reached for grades other than the two exact names and for depths outside every
                // band of the chosen table.
                return new TopChordReactLimitResult(10.0f);
            }
            protected ITopChordReacLimitQueryResult GetRomBlock30ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // This band has no lower bound, so any depth under 11.25 - tol, zero included,
                // gets 548. The other bands are 11.25–12 → 778, 12–14 → 865, 14–16 → 1096, 16–18 →
                // 1326 and 18 up to 24.01 → 1499.
                if (queryData.FloorDepth < 11.25f - tol)
                {
                    return new TopChordReactLimitResult(548.0f);
                }
                else if ((queryData.FloorDepth >= 11.25f - tol) && (queryData.FloorDepth < 12f - tol))
                {
                    return new TopChordReactLimitResult(778.0f);
                }
                else if ((queryData.FloorDepth >= 12f - tol) && (queryData.FloorDepth < 14f - tol))
                {
                    return new TopChordReactLimitResult(865.0f);
                }
                else if ((queryData.FloorDepth >= 14f - tol) && (queryData.FloorDepth < 16f - tol))
                {
                    return new TopChordReactLimitResult(1096.0f);
                }
                else if ((queryData.FloorDepth >= 16f - tol) && (queryData.FloorDepth < 18f - tol))
                {
                    return new TopChordReactLimitResult(1326.0f);
                }
                else if ((queryData.FloorDepth >= 18f - tol) && (queryData.FloorDepth < 24.01f))
                {
                    return new TopChordReactLimitResult(1499.0f);
                }
                // Reached only for depths of 24.01 and above, because the bands before it leave no
                // gap.
                return new TopChordReactLimitResult(10.0f);
            }

            protected ITopChordReacLimitQueryResult GetRomBlock16ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Has the same open lower band as the 30 type but one band fewer: 727, 1033, 1148
                // and 1454, then 1499 from 16 - tol to 24.01.
                if (queryData.FloorDepth < 11.25f -tol)
                {
                    return new TopChordReactLimitResult(727.0f);
                }
                else if ((queryData.FloorDepth >= 11.25f -tol) && (queryData.FloorDepth < 12f - tol))
                {
                    return new TopChordReactLimitResult(1033.0f);
                }
                else if((queryData.FloorDepth >= 12f - tol) && (queryData.FloorDepth < 14f - tol))
                {
                    return new TopChordReactLimitResult(1148.0f);
                }
                else if((queryData.FloorDepth >= 14f - tol) && (queryData.FloorDepth < 16f - tol))
                {
                    return new TopChordReactLimitResult(1454.0f);
                }
                else if ((queryData.FloorDepth >= 16f - tol) && (queryData.FloorDepth < 24.01f))
                {
                    return new TopChordReactLimitResult(1499.0f);
                }
                // Reached only for depths of 24.01 and above.
                return new TopChordReactLimitResult(10.0f);
            }

            protected ITopChordReacLimitQueryResult GetTrimFit16ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Unlike the block methods above, depths below 11.25 - tol match no band and
                // return 10, so shallow floors never get the first value.
                if((queryData.FloorDepth >= 11.25f - tol) && (queryData.FloorDepth < 11.875f - tol))
                {
                    return new TopChordReactLimitResult(1033.0f);
                }
                else if((queryData.FloorDepth >= 11.875f - tol) && (queryData.FloorDepth < 12f - tol))
                {
                    // The 11.875 boundary splits the 11.25–12 band that the 16 block method treats
                    // as one band. From 12 upward, the values match that method.
                    return new TopChordReactLimitResult(1129.0f);
                }
                else if((queryData.FloorDepth >= 12f - tol) && (queryData.FloorDepth < 14f - tol))
                {
                    return new TopChordReactLimitResult(1148.0f);
                }
                else if((queryData.FloorDepth >= 14f - tol) && (queryData.FloorDepth < 16f - tol))
                {
                    return new TopChordReactLimitResult(1454.0f);
                }
                else if((queryData.FloorDepth >= 16f - tol) && (queryData.FloorDepth < 24.01f))
                {
                    return new TopChordReactLimitResult(1499.0f);
                }
                // Reached for depths below 11.25 - tol and for depths of 24.01 and above.
                return new TopChordReactLimitResult(10.0f);

            }

            protected ITopChordReacLimitQueryResult GetTrimDimensionalReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Gives one limit for every solid size up to 24.01, and floor depth is the only
                // input read.
                if(queryData.FloorDepth < 24.01f)
                {
                    return new TopChordReactLimitResult(1200);
                }
                return new TopChordReactLimitResult(10.0f);
            }
            #endregion

        }


        #endregion
    }
}
