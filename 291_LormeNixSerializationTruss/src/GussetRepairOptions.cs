/*
 * Gathers the options for gusset repair: grain and layer flags, an ordered list of repair choices,
 * and Guid references for lumber, sheathing, fasteners and their consider lists. It also holds the
 * shared SettingFlags, SettingName and Unique values. Every value is optional and null until set;
 * the class only stores data and resolves none of the ids.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class GussetRepairOptions 
    {
        public bool? CheckGrainDirection { get; set; }

        public bool? IncrementMaterial { get; set; }

        public bool? DoubleLayer { get; set; }

        /// <summary>
        /// A List keeps insertion order and allows duplicates, so the same GussetRepairEnum can
        /// appear more than once, and the list may be null or empty.
        /// </summary>
        public List<GussetRepairEnum> Order { get; set; }

        public Guid? LumberMatID { get; set; }

        public Guid? LumberConsiderListID { get; set; }

        /// <summary>
        /// Each fastener id has a separate Fixed flag and consider-list id; no code here enforces
        /// any link between the three.
        /// </summary>
        public Guid? LumberFastenerID{ get; set; }

        public bool? LumberFastenerFixed { get; set; }

        public Guid? LumberFastenerConsiderListID { get; set; }

        public Guid? SheathingFastenerID { get; set; }

        public bool? SheathingFastenerFixed { get; set; }

        public Guid? SheathingFastenerConsiderListID { get; set; }   

        public Guid? SheathingMaterialID { get; set; }

        public Guid? SheathingConsiderListID { get; set; }      

        /// <summary>
        /// SettingFlags, SettingName and Unique appear here the same way as the settings fields on
        /// other classes in this namespace, and are stored as plain values.
        /// </summary>
        public PersistedPropertiesFlags? SettingFlags { get; set; }

        public string SettingName { get; set; }

        public bool? Unique { get; set; }

        public GussetRepairOptions()
        {
        }

        /// <summary>
        /// The parameters reuse the exact property names, so every assignment needs this.; without
        /// it each parameter would be assigned to itself and the property would stay null. The
        /// Order list is stored by reference.
        /// </summary>
        public GussetRepairOptions(bool? CheckGrainDirection, bool? IncrementMaterial, bool? DoubleLayer, List<GussetRepairEnum> Order, Guid? LumberMatID, Guid? LumberConsiderListID,  Guid? LumberFastenerID, bool? LumberFastenerFixed, Guid? LumberFastenerConsiderListID, Guid? SheathingFastenerID, bool? SheathingFastenerFixed, Guid? SheathingFastenerConsiderListID, Guid? SheathingMaterialID, Guid? SheathingConsiderListID, PersistedPropertiesFlags? SettingFlags, string SettingName, bool? Unique)
        {
            this.CheckGrainDirection = CheckGrainDirection;
            this.IncrementMaterial = IncrementMaterial;
            this.DoubleLayer = DoubleLayer;
            this.Order = Order;
            this.LumberMatID = LumberMatID;
            this.LumberConsiderListID = LumberConsiderListID;
            this.LumberFastenerID = LumberFastenerID;
            this.LumberFastenerFixed = LumberFastenerFixed;
            this.LumberFastenerConsiderListID = LumberFastenerConsiderListID;
            this.SheathingFastenerID = SheathingFastenerID;
            this.SheathingFastenerFixed = SheathingFastenerFixed;
            this.SheathingFastenerConsiderListID = SheathingFastenerConsiderListID;
            this.SheathingMaterialID = SheathingMaterialID;

            this.SheathingConsiderListID = SheathingConsiderListID;
            this.SettingFlags = SettingFlags;
            this.SettingName = SettingName;
            this.Unique = Unique;
        }
    }
}
