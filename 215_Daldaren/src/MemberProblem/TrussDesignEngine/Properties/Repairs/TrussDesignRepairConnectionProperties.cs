using System;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;

// The properties of a repair connection (the fastening of a repair part to its member) that the
// repair connection display properties (Properties/Repairs/DisplayTrussDesignRepairConnectionProperties.cs)
// show: the connection's settings, its fastener picker and the job whose facility lists the fasteners.
namespace MemberProblem.TrussDesignEngine.Properties.Repairs
{
    [Serializable]
    public class TrussDesignRepairConnectionProperties : PropertiesBase
    {
        public TrussDesignRepairConnectionProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>The connection's settings; the grid reads a copy and sets it back whole.</summary>
        public ConnectionInfo Info { get; set; }

        public NonDesignMaterialSelection MaterialPicker { get; set; }

        public IJob ContainingJob { get; set; }

        /// <summary>
        /// A connection with no settings yet: no fastener, no job.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            Info = new ConnectionInfo();
        }
    }
}
