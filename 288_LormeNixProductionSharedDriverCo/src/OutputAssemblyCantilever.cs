/*
 * Holds a cantilever location and a numeric cantilever value for an assembly, with a copy
 * constructor that Clone uses to make an independent copy.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputAssemblyCantilever : IAssemblyCantilever
    {
        #region Construction

        public OutputAssemblyCantilever() { }

        /// <summary>
        /// Copies both properties from the source, which must not be null since it is read without
        /// a check.
        /// </summary>
        public OutputAssemblyCantilever( OutputAssemblyCantilever assemblyCantilever )
        {
            CantileverLocation = assemblyCantilever.CantileverLocation;
            Cantilever = assemblyCantilever.Cantilever;
        }

        #endregion

        #region IAssemblyCantilever Driver Implementation

        public AssemblyCantileverLocation CantileverLocation { get; set; }

        public double Cantilever { get; set; }   

        public IAssemblyCantilever Clone()
        {
            return new OutputAssemblyCantilever( this );
        }
        #endregion

    }
}
