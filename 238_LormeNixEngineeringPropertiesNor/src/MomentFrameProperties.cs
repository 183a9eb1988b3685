/*
 * Groups four moment-frame load sets into one design-values object: wood and steel, each split
 * into lateral and gravity. None of the four is ever null, because the fields start with new
 * objects and every setter replaces a null with a fresh empty one. Clone goes through the copy
 * constructor, which fills this instance's own new objects via CopyFrom, so a clone never holds
 * the source's load objects.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// North american moment frame properties
    /// </summary>
    [PersistentlySerializable]
    public sealed class MomentFrameProperties : DesignValuesBase, IMomentFrameProperties
    {
        private MomentFrameLoads _woodLateral = new MomentFrameLoads();
        private MomentFrameGravityLoads _woodGravity = new MomentFrameGravityLoads();
        private MomentFrameLoads _steelLateral = new MomentFrameLoads();
        private MomentFrameGravityLoads _steelGravity = new MomentFrameGravityLoads();


        #region constructors

        public MomentFrameProperties() { }

        /// <summary>
        /// base(copy) runs first, then the field initialisers have already created the four targets
        /// that CopyFrom writes into.
        /// </summary>
        public MomentFrameProperties(MomentFrameProperties copy) : base(copy)
        {
            WoodLateral.CopyFrom(copy.WoodLateral);
            WoodGravity.CopyFrom(copy.WoodGravity);
            SteelLateral.CopyFrom(copy.SteelLateral);
            SteelGravity.CopyFrom(copy.SteelGravity);
        }

        #endregion


        public MomentFrameLoads WoodLateral
        {
            get { return _woodLateral; }
            set { _woodLateral = value ?? new MomentFrameLoads(); }
        }
        
        public MomentFrameGravityLoads WoodGravity
        {
            get { return _woodGravity; }
            set { _woodGravity= value ?? new MomentFrameGravityLoads(); }
        }

        public MomentFrameLoads SteelLateral
        {
            get { return _steelLateral; }
            set { _steelLateral = value ?? new MomentFrameLoads(); }
        }

        public MomentFrameGravityLoads SteelGravity
        {
            get { return _steelGravity; }
            set { _steelGravity = value ?? new MomentFrameGravityLoads(); }
        }

        public override object Clone()
        {
            return new MomentFrameProperties(this);
        }
    }
}
