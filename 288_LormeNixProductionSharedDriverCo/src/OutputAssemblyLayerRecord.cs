/*
 * Adds a layer index and the perimeter sides to cut to the base assembly record, and keeps both
 * values when the record is copied or cloned.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputAssemblyLayerRecord : OutputAssemblyRecord, IOutputAssemblyLayerRecord
    {
        #region Construction
        /// <summary>
        /// The base default constructor runs first and sets up empty lists and counts; this one
        /// then starts at layer 0 with the whole assembly chosen for perimeter cutting.
        /// </summary>
        public OutputAssemblyLayerRecord() 
        {
            AssemblyLayerIndex = 0;
            PerimeterSidesToCut = OutputCutSides.CutAssembly;
        }

        public OutputAssemblyLayerRecord(OutputAssemblyLayerRecord assemblyLayerRecord)
            : base(assemblyLayerRecord)
        {
            AssemblyLayerIndex = assemblyLayerRecord.AssemblyLayerIndex;
            PerimeterSidesToCut = assemblyLayerRecord.PerimeterSidesToCut;
        }
        
        #endregion

        #region IOutputAssemblyRecord Driver Implementation
        /// <summary>
        /// Overriding keeps the layer type and its two values on clone.
        /// </summary>
        public override IOutputAssemblyRecord Clone( )
        {
            return new OutputAssemblyLayerRecord( this );
        }
        
        #endregion

        #region IOutputAssemblyLayerRecord Driver Implementation
        
        public int AssemblyLayerIndex { get; set; }
        
        public OutputCutSides PerimeterSidesToCut { get; set; }
        
        #endregion
}


}
