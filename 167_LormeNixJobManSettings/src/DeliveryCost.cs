/*
 * Holds delivery pricing settings. DeliveryCost has five Calc switches, mileage, cost and
 * truck-bed figures, two int settings and a list of DeliveryZone entries, where each zone is a
 * description with a cost. Both classes follow the same steps: the constructor calls Initialize
 * for defaults, Clone returns a copy, and Copy overwrites an existing object in place from
 * another. For the zone list, Copy refills the receiver's own list with clones of the source's
 * zones, and Clone replaces the copied list reference with the result of CloneHelper.DeepClone.
 */
using System;
using System.Collections.Generic;

using LormeNix.Defaults;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
    /// <summary>
    /// A single named zone with its cost, held as a string and a float.
    /// </summary>
    [Serializable]
    public class DeliveryZone : ICloneable
    {
        #region Constructors

        public DeliveryZone()
        {
            Initialize();
        }

        #endregion

        #region Methods (public)

        /// <summary>
        /// The constructor relies on this, so a fresh zone starts with an empty description rather
        /// than null.
        /// </summary>
        public virtual void Initialize()
        {
            Description = "";
            Cost = 0.0f;
        }

        /// <summary>
        /// Clones the current object.
        /// </summary>
        /// <returns>
        /// Member wise clone.
        /// </returns>
        public virtual object Clone()
        {
            // A shallow copy is enough here: the string is immutable and the cost is a value type,
            // so changing the clone cannot alter the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies the "from" object into the "this" object.
        /// </summary>
        /// <param name="from">
        /// The object from which to copy.
        /// </param>
        public virtual void Copy(DeliveryZone from)
        {
            // A null source leaves this zone unchanged, and copying onto itself does nothing.
            if ((from == null) || (this == from))
            {
                return;
            }

            Description = from.Description;
            Cost = from.Cost;
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public float Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        #endregion

        private string _description;
        private float _cost;
    }

    /// <summary>
    /// Initialize and Copy name each member one by one, so a new member must be added to both.
    /// Clone picks up new members on its own through MemberwiseClone.
    /// </summary>
    [Serializable]
    public class DeliveryCost : ICloneable
    {
        #region Constructors

        public DeliveryCost()
        {
            Initialize();
        }

        #endregion

        #region Methods (public)

        /// <summary>
        /// Sets every switch to false and every number to zero, and gives the zone list a fresh
        /// empty List so Copy and Clone can use it without a null check. Calling this on a live
        /// object swaps in a new list, so code still holding the old list no longer sees this
        /// object's zones.
        /// </summary>
        public virtual void Initialize()
        {
            CalcFixDelCost = false;
            CalcDevCostMile = false;
            CalcPercentTruck = false;
            CalcDevCostZones = false;
            CalcTruckAndZones = false;
            MilesToJobsite = 0.0f;
            DevCostPerMile = 0.0f;
            DevCostPerOrder = 0.0f;
            MinMileage = 0.0f;
            AreaTruckBed = 0.0f;
            DefaultZone = 0;
            DeliveryCosts = 0.0f;
            PercentTruck = 0.0f;
            DeliveryUnitType = 0;
            Deliveryzones = new List<DeliveryZone>();
        }

        /// <summary>
        /// Clones the current object.
        /// </summary>
        /// <returns>
        /// Member wise clone.
        /// </returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies the list reference, so at this point the clone and the
            // original share one zone list.
            DeliveryCost clone = (DeliveryCost)this.MemberwiseClone();
            // Replaces that shared reference with the list built by CloneHelper.DeepClone from the
            // current zones.
            clone.Deliveryzones = CloneHelper.DeepClone<DeliveryZone>(Deliveryzones);
            return clone;
        }

        /// <summary>
        /// Copies the "from" object into the "this" object.
        /// </summary>
        /// <param name="from">
        /// The object from which to copy.
        /// </param>
        public virtual void Copy(DeliveryCost from)
        {
            // The self check matters here. Copying onto itself would run Clear on the very list it
            // then reads, leaving no zones at all.
            if ((from == null) || (this == from))
            {
                return;
            }

            CalcFixDelCost = from.CalcFixDelCost;
            CalcDevCostMile = from.CalcDevCostMile;
            CalcPercentTruck = from.CalcPercentTruck;
            CalcDevCostZones = from.CalcDevCostZones;
            CalcTruckAndZones = from.CalcTruckAndZones;

            MilesToJobsite = from.MilesToJobsite;
            DevCostPerMile = from.DevCostPerMile;
            DevCostPerOrder = from.DevCostPerOrder;
            MinMileage = from.MinMileage;
            AreaTruckBed = from.AreaTruckBed;

            DefaultZone = from.DefaultZone;

            DeliveryCosts = from.DeliveryCosts;
            PercentTruck = from.PercentTruck;
            DeliveryUnitType = from.DeliveryUnitType;
            
            // The existing list object is kept and refilled, so code holding this object's
            // Deliveryzones reference sees the new zones. Both lists must be non-null, which
            // Initialize provides.
            Deliveryzones.Clear();
            // Each zone is cloned rather than shared, so later edits to the source's zones do not
            // reach this object.
            from.Deliveryzones.ForEach(item => Deliveryzones.Add((DeliveryZone)item.Clone()));
        }

        #endregion

        #region Properties

        public bool CalcFixDelCost
        {
            get { return _calcFixDelCost; }
            set { _calcFixDelCost = value; }
        }
        public bool CalcDevCostMile
        {
            get { return _calcDevCostMile; }
            set { _calcDevCostMile = value; }
        }
        public bool CalcPercentTruck
        {
            get { return _calcPercentTruck; }
            set { _calcPercentTruck = value; }
        }
        public bool CalcDevCostZones
        {
            get { return _calcDevCostZones; }
            set { _calcDevCostZones = value; }
        }
        public bool CalcTruckAndZones
        {
            get { return _calcTruckAndZones; }
            set { _calcTruckAndZones = value; }
        }
        public float MilesToJobsite
        {
            get { return _milesToJobsite; }
            set { _milesToJobsite = value; }
        }
        public float DevCostPerMile
        {
            get { return _devCostPerMile; }
            set { _devCostPerMile = value; }
        }
        public float DevCostPerOrder
        {
            get { return _devCostPerOrder; }
            set { _devCostPerOrder = value; }
        }
        public float MinMileage
        {
            get { return _minMileage; }
            set { _minMileage = value; }
        }
        public float AreaTruckBed
        {
            get { return _areaTruckBed; }
            set { _areaTruckBed = value; }
        }
        public int DefaultZone
        {
            get { return _defaultZone; }
            set { _defaultZone = value; }
        }
        public float DeliveryCosts
        {
            get { return _deliveryCosts; }
            set { _deliveryCosts = value; }
        }
        public float PercentTruck
        {
            get { return _percentTruck; }
            set { _percentTruck = value; }
        }
        public int DeliveryUnitType
        {
            get { return _deliveryUnitType; }
            set { _deliveryUnitType = value; }
        }
        /// <summary>
        /// The setter replaces the list reference outright, unlike Copy, which refills the existing
        /// list.
        /// </summary>
        public List<DeliveryZone> Deliveryzones
        {
            get { return _devzones; }
            set { _devzones = value; }
        }

        #endregion

        private bool _calcFixDelCost;
        private bool _calcDevCostMile;
        private bool _calcPercentTruck;
        private bool _calcDevCostZones;
        private bool _calcTruckAndZones;
        private float _milesToJobsite;
        private float _devCostPerMile;
        private float _devCostPerOrder;
        private float _minMileage;
        private float _areaTruckBed;
        private int _defaultZone;
        private float _deliveryCosts;
        private float _percentTruck;
        private int _deliveryUnitType;
        private List<DeliveryZone> _devzones;
    }
}
