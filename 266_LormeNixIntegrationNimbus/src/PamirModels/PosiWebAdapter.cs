/*
 * Presents a metal web material as a plate with a fixed kind and manufacturer and a width and
 * length of -1. Type and Name both come from the material's name.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class PosiWebAdapter : MaterialAdapter, IPlateAdapter
    {
        public string Type { get; }

        public string Kind { get; } = "POSISTRUT";

        public string Manufacturer { get; } = "LormeNix";

        public decimal Width { get; } = -1;

        public decimal Length { get; } = -1;

        /// <summary>
        /// Unit cost, total cost and quantity are taken as given, not derived from the material.
        /// </summary>
        public PosiWebAdapter(IMetalWeb material, decimal unitCost, decimal totalCost, int quantity)
        {
            UnitCost = unitCost;
            TotalCost = totalCost;
            Type = material.Name;
            Name = material.Name;
            MaterialId = material.Id;
            Name = material.Name;
            Quantity = quantity;
        }
    }
}
