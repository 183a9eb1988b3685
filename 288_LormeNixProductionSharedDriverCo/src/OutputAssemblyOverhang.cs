/*
 * Stores an overhang location type with its numeric overhang, and clones itself by passing this
 * instance to the copy constructor.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputAssemblyOverhang : IAssemblyOverhang
    {
        #region Construction

        public OutputAssemblyOverhang() { }

        /// <summary>
        /// Both values are copied straight across; a null source would fail on the first read.
        /// </summary>
        public OutputAssemblyOverhang( OutputAssemblyOverhang assemblyOverhang )
        {
            OverhangType = assemblyOverhang.OverhangType;
            Overhang = assemblyOverhang.Overhang;
        }

        #endregion

        #region IAssemblyOverhang Driver Implementation

        public AssemblyOverhangLocation OverhangType { get; set; }

        public double Overhang { get; set; }   

        public IAssemblyOverhang Clone()
        {
            return new OutputAssemblyOverhang( this );
        }
        #endregion

    }
}
