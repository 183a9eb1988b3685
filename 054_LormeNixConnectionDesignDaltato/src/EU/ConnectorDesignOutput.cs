/*
 * Presents one chosen connector specification as design-engine output. The constructor resolves
 * the connector material from the geometry's application category, its selected consider list and
 * the spec's model, and keeps only that material's ID. Material, name and manufacturer are looked
 * up from that ID on each access. The fastener list is built from the spec's nail schedules on
 * first read and then cached. Prices are delegated to shared engine utilities with the same
 * geometry and material ID, and counts, forces and type values come straight from the spec.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Plugins;
using LormeNix.Utility.Data;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema;
using ConnectorProductType = Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema.ConnectorProductType;

namespace LormeNix.ConnectionDesign.Daltato.EU
{
	[XmlRepresentable]
	internal class ConnectorDesignOutput : IConnectorDesignEngineOutput
	{
		private readonly IConnectorGeom connectorGeom;
		private readonly ConnectorSpec connectorSpec;
		/// <summary>
		/// Only the ID is held, and Material re-reads the inventory entry from it each time.
		/// </summary>
		private Guid materialId;
		/// <summary>
		/// Built on the first read of FastenerDetails and kept afterwards, so later changes to the
		/// nail schedules are not reflected.
		/// </summary>
		private FastenerDetailCollection fastenerDetails;

		/// <summary>
		/// Throws ArgumentException when no material matches, so every constructed instance has a
		/// material ID.
		/// </summary>
		public ConnectorDesignOutput(IConnectorGeom connectorGeom, ConnectorSpec connectorSpec, IJobPortalEx jobPortal)
		{
			this.connectorGeom = connectorGeom;
			this.connectorSpec = connectorSpec;
			var material = MaterialUtilities.GetMaterial(connectorGeom.Properties.GetApplicationCategory(),
				connectorGeom.Properties.ConsiderList.Selected, connectorSpec.Model, jobPortal);
			if (material == null)
			{
				throw new ArgumentException("connectorSpec does not specify a known connector material.");
			}
			this.materialId = material.ID;
		}

		private IConnectorGeom ConnectorGeom
		{
			get { return this.connectorGeom; }
		}

		private ConnectorSpec ConnectorSpec
		{
			get { return this.connectorSpec; }
		}

		/// <summary>
		/// Two backer blocks when the supporting member is a beam, otherwise none.
		/// </summary>
		public int BackerBlockCount
		{
			[XmlElement]
			get
			{
				if (this.ConnectorSpec.SupportingMemberType == ConnectorSupportingMemberType.Beam)
				{
					return 2;
				}
				return 0;
			}
		}
		
		/// <summary>
		/// Two web stiffeners when the supported member type is Flange, otherwise none.
		/// </summary>
		public int WebStiffenerCount
		{
			[XmlElement]
			get 
			{
				if (this.ConnectorSpec.SupportedMemberType == ConnectorSupportedMemberType.Flange)
				{
					return 2;
				}
				return 0;
			}
		}

		public IMaterialManufacturer Manufacturer
		{
			get { return this.Material.Manufacturer; }
		}

		public string ConnectorName
		{
			[XmlElement]
			get { return this.Material.Name; }
		}

		public IInventoryMaterial Material
		{
			get
			{
				return DataMap.GetInventoryMaterial(this.materialId);
			}
		}

		public FastenerDetailCollection FastenerDetails
		{
			[XmlEnumerableElement(Name="FastenerDetailCollection", ChildName="FastenerDetail")]
			get
			{
				// Only the first access builds the collection, adding top, face and joist entries
				// in that order.
				if (this.fastenerDetails == null)
				{
					this.fastenerDetails = new FastenerDetailCollection(FastenerApplications.Unknown);
				
					if (this.connectorSpec.TopNails.Quantity > 0)
					{
						// Schedules with zero quantity are skipped, and the cast to int drops any
						// fraction, so 4.0 becomes 4.
						var nailQty = (int) this.connectorSpec.TopNails.Quantity;
						var description = GetFastenerDescription(this.connectorSpec.TopNails);
						var topNailsDetail = new FastenerDetail(FastenerLocations.Top, nailQty, description);
						this.fastenerDetails.Add(topNailsDetail);
					}
					if (this.connectorSpec.FaceNails.Quantity > 0)
					{
						var nailQty = (int) this.connectorSpec.FaceNails.Quantity;
						var description = GetFastenerDescription(this.connectorSpec.FaceNails);
						var faceNailsDetail = new FastenerDetail(FastenerLocations.Face, nailQty, description);
						this.fastenerDetails.Add(faceNailsDetail);
					}
					if (this.connectorSpec.JoistNails.Quantity > 0)
					{
						var nailQty = (int) this.connectorSpec.JoistNails.Quantity;
						var description = GetFastenerDescription(this.connectorSpec.JoistNails);
						var joistNailsDetail = new FastenerDetail(FastenerLocations.Supported, nailQty, description);
						this.fastenerDetails.Add(joistNailsDetail);
					}
				}
				return this.fastenerDetails;
			}
		}

		private static string GetFastenerDescription(FastenerSchedule fastenerSchedule)
		{
			// Type, diameter and length are joined, so a type Nail with Dia 3.75 and Length 30
			// reads "Nail - 3.75x30".
			return string.Format("{0} - {1}x{2}", fastenerSchedule.Type, fastenerSchedule.Dia, fastenerSchedule.Length);
		}

		public decimal GetCostPrice(IJobPortalEx jobPortal)
		{
			// Cost and install prices both pass the stored geometry and material ID to the shared
			// utilities.
			return ConnectorDesignEngineUtilties.GetCostPrice(jobPortal, this.connectorGeom, this.materialId);
		}

		public decimal GetInstallPrice(IJobPortalEx jobPortal)
		{
			return ConnectorDesignEngineUtilties.GetInstallPrice(jobPortal, this.connectorGeom, this.materialId);
		}

		public decimal GetSellPrice(IJobPortalEx jobPortal)
		{
			// The sell price is always zero.
			return Decimal.Zero;
		}

		public int InstalledCostIndex
		{
			get { return -1; }
		}

		/// <summary>
		/// Downward resistance is read from Rd2 and upward from Rd1. The formatter renders 1234.5
		/// as "1234.50 Newtons".
		/// </summary>
		public float DownControlForce
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.00} Newtons")]
			get
			{
				return (float) this.ConnectorSpec.Rd2;
			}
		}
		
		public float UpControlForce
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.00} Newtons")]
			get
			{
				return (float) this.ConnectorSpec.Rd1;
			}
		}

		public ConnectorType ConnectorType
		{
			[XmlElement]
			get
			{
				return GetConnectorType(this.connectorSpec.ProductType);
			}
		} 

		/// <summary>
		/// Only Hanger maps to Hanger, and every other product type, including ones not listed,
		/// maps to TopMount.
		/// </summary>
		private static ConnectorType GetConnectorType(ConnectorProductType productType)
		{
			switch (productType)
			{
				case ConnectorProductType.Hanger:
					return ConnectorType.Hanger;

				case ConnectorProductType.TopFlangeJoistHanger:
				case ConnectorProductType.AngleHanger:
				default:
					return ConnectorType.TopMount;
			}
		}

		public FlangeOptions FlangeOption
		{
			[XmlElement]
			get
			{
				// Angle hangers report a reversed flange, and all other types report a flat
				// flange.
				if (this.ConnectorSpec.ProductType == ConnectorProductType.AngleHanger)
				{
					return FlangeOptions.ReversedFlange;
				}
				return FlangeOptions.FlatFlange;
			}
		}

		public float HangerHeight
		{
			get { return 0; }
		}

		public float SeatWidth
		{
			get { return 0; }
		}

		public float SeatLength
		{
			get { return 0; }
		}

		public override string ToString()
		{
			// The name comes from an inventory lookup on the stored material ID.
			return this.ConnectorName;
		}
	}
}
