/*
 * Wraps one engine solution as a connector design output. The constructor resolves the solution's
 * model name to an inventory material in the selected consider list. If none is found it throws
 * ArgumentException, which DesignConnector catches to skip that solution. Only the material ID,
 * skew angle and cost index are stored. Material is fetched from DataMap on each access, and sizes
 * and capacities are converted from inches and pounds to internal units on each read. Members
 * marked for XML are the ones written into design traces.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Daldaren.Materials;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using Daldaren.Shared.DisplayProperties;
    using static Daldaren.Shared.Units;
    using Daldaren.Utilities;
    using LormeNix.Foundation.Utilities.Xml.Attributes;

    [XmlRepresentable]
    internal class DesignOutput : IConnectorDesignEngineOutput
    {
        private readonly IConnectorGeom connectorGeom;
        private readonly OutputDataValues outputData;
        /// <summary>
        /// This cache is filled on the first FastenerDetails read and reused after that.
        /// </summary>
        private FastenerDetailCollection fastenerDetails;

        private Guid materialId;
        private float skewAngle;
        private int installedCostIndex;

        private IConnectorGeom ConnectorGeom
        {
            get { return this.connectorGeom; }
        }

        private OutputDataValues OutputData
        {
            [XmlElement]
            get { return this.outputData; }
        }

        public DesignOutput(IConnectorGeom connectorGeom, OutputDataValues outputData, IJobPortalEx jobPortal)
        {
            this.connectorGeom = connectorGeom;
            this.outputData = outputData;
            // Only the consider list's Selected entry is searched. A null selection yields no
            // material, which makes the constructor throw.
            this.InitializeMaterialData(connectorGeom.Properties.GetApplicationCategory(),
                connectorGeom.Properties.ConsiderList, outputData.ModelName, outputData.SpecialInfo, outputData.CostIndex, jobPortal);
        }

        private void InitializeMaterialData(MaterialApplicationCategory appCat, HangerConsiderListCollection considerLists, string modelName, string specialInfo, int costIndex, IJobPortalEx jobPortal)
        {
            float? angle;
            var material = GetMaterial(appCat, considerLists.Selected, modelName, specialInfo, out angle, jobPortal);
            if (material == null)
            {
                throw new ArgumentException("OutputData does not specify a known connector material.");
            }
            this.installedCostIndex = costIndex;
            // GetMaterial here always sets the angle to null, so skewAngle ends up 0.
            this.skewAngle = angle.HasValue ? angle.Value : 0;
            this.materialId = material.ID;
        }

        private static IInventoryMaterial GetMaterial(MaterialApplicationCategory appCat, HangerConsiderList hangerConsiderList, string simpsonName, string specialInfo, out float? skewAngle, IJobPortalEx jobPortal)
        {
            // specialInfo is not used. Matching is by connector name alone.
            skewAngle = null; // instead of skew, just pass the connector name
            return MaterialUtilities.GetMaterial(appCat, hangerConsiderList, simpsonName, jobPortal);
        }

        private static float? GetSkewAngle(string specialInfo)
        {
            var sab2 = specialInfo.Substring(3);
            float? skewAngle;
            try
            {
                skewAngle = float.Parse(sab2, CultureInfo.InvariantCulture);
            }
            catch
            {
                skewAngle = null;
            }

            return skewAngle;
        }

        /// <summary>
        /// Converts a capacity given in whole pounds to internal force units.
        /// </summary>
        private static float ForceInLbsToInternal(int loadCapacity)
        {
            return UnitsFactory.DefaultInstance.ForceToInternal(loadCapacity, ForceUnits.lb);
        }

        public int WebStiffenerCount
        {
            [XmlElement]
            get
            {
                // The count is 2 when the note type is WebStiffenerRequired, and 0 otherwise.
                return !DaltatoEnumUtilities.IsEqual(this.outputData.NoteType, NoteType.WebStiffenerRequired) ? 0 : 2;
            }
        }

        public int BackerBlockCount
        {
            [XmlElement]
            get
            {
                // The count is 2 when the backer block flag is Yes, and 0 otherwise.
                return !DaltatoEnumUtilities.IsEqual(this.outputData.BackerBlock, BackerBlockType.Yes) ? 0 : 2;
            }
        }

        public string ConnectorName
        {
            [XmlElement]
            get
            {
                var result = this.Material.Name;
                // A non-zero skew angle is appended straight after the material name. For example,
                // 45 turns "AB12" into "AB1245".
                if (this.skewAngle != 0) result += string.Format("{0}", this.skewAngle);
                return result;
            }
        }

        public ConnectorType ConnectorType
        {
            [XmlElement]
            get { return this.OutputData.ConnectorType; }
        }

        public FastenerDetailCollection FastenerDetails
        {
            [XmlEnumerableElement(Name = "FastenerDetailCollection", ChildName = "FastenerDetail")]
            get
            {
                // The collection is built once. Later reads return the same instance.
                if (this.fastenerDetails == null)
                {
                    this.fastenerDetails = new FastenerDetailCollection(FastenerApplications.Connectors);

                    foreach (var values in this.GetFastenerValues())
                    {
                        var loc = values.Item1;
                        var qty = values.Item2;
                        var name = values.Item3;
                        var detail = new FastenerDetail(loc, qty, name);
                        this.fastenerDetails.Add(detail);
                    }
                }

                return this.fastenerDetails;
            }
        }

        private IEnumerable<Tuple<FastenerLocations, int, string>> GetFastenerValues()
        {
            foreach (var nailValue in this.OutputData.NailList)
            {
                // Header nails map to Supporter, Joist nails to Supported and TF nails to PanWeb.
                // Any other use maps to Undefined.
                var loc = this.GetFastenerLocation(nailValue.Use);
                yield return new Tuple<FastenerLocations, int, string>(loc, nailValue.Qty, nailValue.Name);
            }
        }

        private FastenerLocations GetFastenerLocation(Enum nailUse)
        {
            if (DaltatoEnumUtilities.IsEqual(nailUse, NailUse.Header))
            {
                return FastenerLocations.Supporter;
            }
            if (DaltatoEnumUtilities.IsEqual(nailUse, NailUse.Joist))
            {
                return FastenerLocations.Supported;
            }
            if (DaltatoEnumUtilities.IsEqual(nailUse, NailUse.TF))
            {
                return FastenerLocations.PanWeb;
            }


            return FastenerLocations.Undefined;
        }

        public FlangeOptions FlangeOption
        {
            [XmlElement]
            get
            {
                // Any flange option other than Concealed is reported as FaceMount.
                return this.connectorGeom.Properties.Flange == FlangeOptions.Concealed
                    ? FlangeOptions.Concealed
                    : FlangeOptions.FaceMount;
            }
        }

        #region IConnectorProductPosition Members

        public decimal GetCostPrice(IJobPortalEx jobPortal)
        {
            // The price is zero when no consider list is selected or the coster returns no record.
            return ConnectorDesignEngineUtilties.GetCostPrice(jobPortal, this.connectorGeom, this.materialId);
        }

        public decimal GetInstallPrice(IJobPortalEx jobPortal)
        {
            return ConnectorDesignEngineUtilties.GetInstallPrice(jobPortal, this.connectorGeom, this.materialId);
        }

        public decimal GetSellPrice(IJobPortalEx jobPortal)
        {
            // This replicates the old behavior where we were always passing 0 for the List Price.
            return decimal.Zero;
        }

        public IMaterialManufacturer Manufacturer
        {
            get
            {
                return this.Material.Manufacturer;
            }
        }

        public IInventoryMaterial Material
        {
            get
            {
                // This is looked up by ID on every access, not cached.
                return DataMap.GetInventoryMaterial(this.materialId);
            }
        }

        public float SkewAngle
        {
            get
            {
                return this.skewAngle;
            }
        }

        public int InstalledCostIndex
        {
            get
            {
                return this.installedCostIndex;
            }
        }

        public float HangerHeight
        {
            get
            {
                // HSize, WSize and BSize are treated as inches.
                return UnitsFactory.DefaultInstance.DistanceToInternal(this.outputData.HSize, LengthUnits.Inches);
            }
        }

        public float SeatWidth
        {
            get
            {
                return UnitsFactory.DefaultInstance.DistanceToInternal(this.outputData.WSize, LengthUnits.Inches);
            }
        }

        public float SeatLength
        {
            get
            {
                return UnitsFactory.DefaultInstance.DistanceToInternal(this.outputData.BSize, LengthUnits.Inches);
            }
        }

        public float DownControlForce
        {
            get
            {
                // LoadCapacity feeds the downward force and UpliftCapacity feeds the upward force,
                // both in pounds.
                return ForceInLbsToInternal(this.outputData.LoadCapacity);
            }
        }

        public float UpControlForce
        {
            get
            {
                return ForceInLbsToInternal(this.outputData.UpliftCapacity);
            }
        }
        #endregion
    }
}
