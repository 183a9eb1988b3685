/*
 * Collects the total sheathing area for one material, together with that material's cost, name,
 * costing method and thickness. Callers build it once, then call AddSheathingArea for each piece.
 * TotalArea and TotalBoardFootage read the running sum.
 */
using LormeNix.Materials.Common;
using Daldaren.Materials;
using Daldaren.Shared;
using System;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public class SheathingInfo
    {
        /// <summary>
        /// Starts at zero, and only AddSheathingArea changes it.
        /// </summary>
        private float totalArea;
        private float thickness;
        private Daldaren.Materials.InventoryCost sheathingCost;
        private CostingUnitBaseType costingMethodType;
        private String sheathingName = String.Empty;

        public float TotalArea
        {
            get
            {
                return totalArea;
            }
        }

        public float TotalBoardFootage
        {
            get
            {
                // Worked out on each read from the current area and thickness, divided by
                // Units.TolInchToInternal, so setting Thickness later rescales the footage for all
                // area already added.
                return (totalArea * thickness) / Units.TolInchToInternal;
            }
        }

        public float Thickness
        {
            set
            {
                thickness = value;
            }
            get
            {
                return thickness;
            }
        }

        public CostingUnitBaseType CostingMethodType
        {
            set
            {
                costingMethodType = value;
            }
            get
            {
                return costingMethodType;
            }
        }

        public String SheathingName
        {
            get
            {
                return sheathingName;
            }
        }

        public InventoryCost SheathingCost
        {
            get
            {
                return sheathingCost;
            }
        }

        public SheathingInfo(InventoryCost cost, String materialName, CostingUnitBaseType costMethodType, float thickness)
        {
            this.sheathingCost = cost;
            this.sheathingName = materialName;
            this.thickness = thickness;
            costingMethodType = costMethodType;
        }

        public void AddSheathingArea(float newArea)
        {
            // Adds whatever value it is given, including negative or zero values.
            totalArea += newArea;
        }
    }
}
