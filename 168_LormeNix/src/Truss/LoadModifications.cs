/*
 * Bundles the load settings for a truss: quick, girder, moving, manual T2T and T2T transfer-beam
 * loads, custom wind flags, supporting girder info and an overhang load. The list setters ignore
 * null, so a list set through them can be replaced but not cleared. SerializationHelper handles
 * serialization in both directions: GetObjectData hands it the object to write, and the matching
 * constructor hands it the object to fill back in. Clone and Copy call Clone on each list, clone
 * moving loads one by one and copy the wind flags into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Defaults;
using LormeNix.Defaults.UtilityClasses;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using LormeNix.Loading;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;

namespace LormeNix.Truss
{
    [Serializable]
    public class LoadModifications : ICloneable, ISerializable
    {
        private QuickLoadList quickLoadList;
        private GirderLoadList girderLoadList;
        private List<MovingLoad> movingLoadList;
        private ManualT2TLoadList manualT2TLoadList;
        private ManualT2TTransferBeamLoadList manualT2TTransferBeamLoadList;
        /// <summary>
        /// Unlike the load lists, its setter accepts null.
        /// </summary>
        private List<Boolean> customWindSettings;        
        private SupportingGirderInfo supportingGirderInfo;
        private OverhangLoad overhangLoad;

        public QuickLoadList QuickLoads
        {
            get { return quickLoadList; }
            set 
            { 
                // Null is ignored here and in the other load-list setters, leaving the current
                // list in place; SupportingGirderInfo, CustomWindSettings and OverhangLoad do
                // accept null.
                if(value != null)
                    quickLoadList = value; 
            }
        }

        public GirderLoadList GirderLoads
        {
            get { return girderLoadList; }
            set 
            { 
                if(value != null)
                    girderLoadList = value; 
            }
        }

        public List<MovingLoad> MovingLoads
        {
            get { return movingLoadList; }
            set 
            { 
                if(value != null)
                    movingLoadList = value; 
            }
        }

        public ManualT2TLoadList ManualT2TLoads
        {
            get { return manualT2TLoadList; }
            set 
            { 
                if(value != null)
                    manualT2TLoadList = value; 
            }
        }

        public SupportingGirderInfo SupportingGirderInfo
        {
            get { return supportingGirderInfo; }
            set { supportingGirderInfo = value; }
        }

        public ManualT2TTransferBeamLoadList ManualT2TTransferBeamLoads
        {
            get { return manualT2TTransferBeamLoadList; }
            set
            {
                if (value != null)
                    manualT2TTransferBeamLoadList = value;
            }
        }

        public List<Boolean> CustomWindSettings
        {
            get { return customWindSettings; }
            set { customWindSettings = value; }
        }

        public OverhangLoad OverhangLoad
        {
            get { return overhangLoad; }
            set { overhangLoad = value; }
        }
        public LoadModifications()
        {
        }

        /// <summary>
        /// Paired with GetObjectData; both pass the whole object to SerializationHelper, so what
        /// one writes the other must be able to read back.
        /// </summary>
        public LoadModifications(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Clones this.
        /// </summary>
        public virtual Object Clone()
        {
            // MemberwiseClone first shares every reference, and each collection is then replaced;
            // the typed lists go through their ExtendedList Clone and are cast back to their
            // specific list class.
            LoadModifications copy = (LoadModifications)this.MemberwiseClone();

            copy.QuickLoads = this.quickLoadList == null ? null : (QuickLoadList)((ExtendedList<QuickLoad>)(this.quickLoadList)).Clone();
            copy.GirderLoads = this.girderLoadList == null ? null : (GirderLoadList)(((ExtendedList<GirderLoad>)(this.girderLoadList)).Clone());
            // The setter ignores this null, so with no source moving loads the copy keeps the null
            // it got from MemberwiseClone; otherwise each MovingLoad is cloned into a new list.
            copy.MovingLoads = null;
            if (this.movingLoadList != null)
            {
                copy.MovingLoads = new List<MovingLoad>();
                this.movingLoadList.ForEach(item => copy.MovingLoads.Add((MovingLoad)item.Clone()));
            }
            copy.ManualT2TLoads = this.manualT2TLoadList == null ? null : (ManualT2TLoadList)((ExtendedList<ManualT2TLoad>)(this.manualT2TLoadList)).Clone();
            copy.ManualT2TTransferBeamLoads = this.manualT2TTransferBeamLoadList == null ? null : (ManualT2TTransferBeamLoadList)((ExtendedList<ManualT2TTransferBeamLoad>)(this.manualT2TTransferBeamLoadList)).Clone();
            // The is test is false for null, so a null SupportingGirderInfo gives null; otherwise
            // the copy gets the result of Copy().
            copy.SupportingGirderInfo = this.SupportingGirderInfo is SupportingGirderInfo ? this.SupportingGirderInfo.Copy() : null;
            copy.CustomWindSettings = null;
            if (this.customWindSettings != null)
            {
                copy.CustomWindSettings = new List<Boolean>();
                foreach (Boolean item in this.customWindSettings)
                    copy.CustomWindSettings.Add(item);
            }

            // The null-conditional call leaves a null overhang load as null on the copy.
            copy.OverhangLoad = (OverhangLoad)this.OverhangLoad?.Clone();
            return copy;
        }

        /// <summary>
        /// Replaces this object's loads with copies of from's, returning early on null or on
        /// itself. Because the load-list setters ignore null, a null list on from leaves this
        /// object's own list unchanged (from.MovingLoads null keeps the current moving loads).
        /// CustomWindSettings, SupportingGirderInfo and OverhangLoad, by contrast, become null.
        /// </summary>
        public virtual void Copy(LoadModifications from)
        {
            if (from == null || this == from)
                return;

            this.QuickLoads = from.QuickLoads == null ? null : (QuickLoadList)((ExtendedList<QuickLoad>)(from.QuickLoads)).Clone();
            this.GirderLoads = from.GirderLoads == null ? null : (GirderLoadList)(((ExtendedList<GirderLoad>)(from.GirderLoads)).Clone());

            this.CustomWindSettings = null;
            if (from.CustomWindSettings != null)
            {
                this.CustomWindSettings = new List<Boolean>();
                foreach (Boolean item in from.CustomWindSettings)
                    this.CustomWindSettings.Add(item);
            }

            this.MovingLoads = null;
            if (from.MovingLoads != null)
            {
                this.MovingLoads = new List<MovingLoad>();
                from.MovingLoads.ForEach(item => this.MovingLoads.Add((MovingLoad)item.Clone()));
            }
            this.ManualT2TLoads = from.ManualT2TLoads == null ? null : (ManualT2TLoadList)((ExtendedList<ManualT2TLoad>)(from.ManualT2TLoads)).Clone();
            this.ManualT2TTransferBeamLoads = from.ManualT2TTransferBeamLoads == null ? null : (ManualT2TTransferBeamLoadList)((ExtendedList<ManualT2TTransferBeamLoad>)(from.ManualT2TTransferBeamLoads)).Clone();
            this.SupportingGirderInfo = from.SupportingGirderInfo is SupportingGirderInfo? from.SupportingGirderInfo.Copy() : null;
            this.OverhangLoad = from.OverhangLoad == null ? null : (OverhangLoad)from.OverhangLoad.Clone();
        }
    }
}
