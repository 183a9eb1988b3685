/*
 * Adapts a connection from the QualaRio library into the Lormenix.Design solution shape: a
 * capacity, fastener info and pattern info. The base class sets none of the three itself; derived
 * constructors fill them through the internal setters. Nested classes carry a fastener ID and, for
 * a concentrated connection, the pattern's dimensions, image file name, fastening notes and
 * connector count.
 */
using QualaRio;
using QualaRio.Connections;
using QualaRio.Connections.Interface;
using QualaRio.Connections.Utils;
using Lormenix.Design;
using LormeNix.Foundation.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RallaVia
{
    internal class BDEConnection : ISolution
    {
        #region Properties
        public float Capacity { get; internal set; }

        public IFastenerInfo FastenerInfo { get; internal set; }

        public IPatternInfo PatternInfo { get; internal set; }
        #endregion

        /// <summary>
        /// Holds only the fastener's ID, as passed in by the derived connection.
        /// </summary>
        internal class BDEFastenerInfo : IFastenerInfo
        {
            #region Properties
            public System.Guid ID { get; private set; }

            public IEnumerable<string> Notes { get; private set; }
            #endregion

            #region Constructor
            internal BDEFastenerInfo(Guid id)
            {
                ID = id;
                // No notes are attached to fastener info, so this property stays null rather than
                // an empty sequence.
                Notes = null;
            }
            #endregion Constructor
        }

        /// <summary>
        /// Pattern details are read from the connection when the constructor runs, except that
        /// Dimensions is computed lazily.
        /// </summary>
        internal class BDEPatternInfo : IPatternInfo
        {
            #region Properties
            public IEnumerable<IDimension> Dimensions { get; private set; }

            public Int32 FastenerQuantity { get; private set; }

            public string Name { get; private set; }

            public IEnumerable<string> Notes { get; private set; }
            #endregion

            #region Constructors
            internal BDEPatternInfo(IFullLengthConnection conn)
            {
            }

            internal BDEPatternInfo(IConcentratedConnection conn)
            {
                List<Tuple<double, string>> dimList = ConnectionNotesUtil.GetDimensions(conn, false);
                // Each tuple is (value, label) and is swapped into BDEDimension's (label, value)
                // order. Select is deferred, so new BDEDimension objects are built each time
                // Dimensions is enumerated, all from the same captured list.
                Dimensions = dimList.Select(x => new BDEDimension(x.Item2, x.Item1));
                Name = ConnectionImageUtil.GetConcentratedImageFile(conn);
                Notes = ConnectionNotesUtil.GetFasteningNotes(conn);
                FastenerQuantity = conn.GetConnectors();
            }
            #endregion Constructors

            /// <summary>
            /// Private, so callers see dimensions only through IDimension.
            /// </summary>
            private class BDEDimension : IDimension
            {
                #region Properties
                public string Label { get; private set; }

                public float Value { get; private set; }
                #endregion

                #region Constructor
                internal BDEDimension(string label, double value)
                {
                    Label = label;
                    // The double is narrowed to float, so a value such as 0.1 is stored as the
                    // nearest float and loses precision.
                    Value = (float) value;
                }
                #endregion Constructor
            }
        }
    }
}
