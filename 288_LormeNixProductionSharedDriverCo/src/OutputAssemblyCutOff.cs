/*
 * Pairs a cut-off location type with a numeric cut-off value; Clone returns a new instance filled
 * by the copy constructor.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputAssemblyCutOff : IAssemblyCutOff
    {
        #region Construction
        
        public OutputAssemblyCutOff() { }

        /// <summary>
        /// Copies both values; the source is dereferenced directly and so must not be null.
        /// </summary>
        public OutputAssemblyCutOff( OutputAssemblyCutOff assemblyCutOff )
        {
            CutOffType = assemblyCutOff.CutOffType;
            CutOff = assemblyCutOff.CutOff;
        }

        #endregion

        #region IAssemblyCutOff Driver Implementation

        public AssemblyCutOffLocation CutOffType { get; set; }

        public double CutOff { get; set; }   

        public IAssemblyCutOff Clone()
        {
            return new OutputAssemblyCutOff( this );
        }
        #endregion

    }
}
