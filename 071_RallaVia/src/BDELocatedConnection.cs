/*
 * Groups the possible concentrated connections at one load point: its location, tag and activation
 * threshold are read once, and each connection is wrapped as a solution using the same unit flag.
 */
using QualaRio;
using QualaRio.Connections;
using QualaRio.Connections.Interface;
using Lormenix.Design;
using System.Collections.Generic;

namespace RallaVia
{
    class BDELocatedConnection : IConcentratedSideLoadInfo
    {
        #region Properties
        public string Label { get; private set; }

        public float Location { get; private set; }

        /// <summary>
        /// Returns the backing list itself, not a copy, so later additions to point show through
        /// here.
        /// </summary>
        public IEnumerable<ISolution> Solutions { get { return point; } }

        public float Threshold { get; private set; }

        internal List<Lormenix.Design.ISolution> point = new List<Lormenix.Design.ISolution>();
        #endregion

        internal BDELocatedConnection(ConcentratedConnectionsPossibilities concentrated, bool isUS)
        {
            Location = (float) concentrated.GetLocation();
            Label = concentrated.GetLoadTag();
            Threshold = (float) concentrated.GetActivationThreshold();
          
            // Connections are added in the order GetConnections yields them; if it yields none,
            // Solutions is empty.
            foreach (IConcentratedConnection c in concentrated.GetConnections()) 
            {
                point.Add(new BDEConcentratedConnection(c,isUS));
            }
        }

    }
}
