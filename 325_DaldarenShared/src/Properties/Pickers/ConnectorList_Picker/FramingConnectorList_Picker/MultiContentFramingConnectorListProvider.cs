/*
 * Builds the picker content for a framing connector list: each material from the list's sorted
 * order becomes a primary item carrying category, cost, optional manufacturer, a text info page
 * and an image placeholder as sub-items. Cost text comes from GetCostAndPrice, which resolves the
 * material handle, costing settings and a cost category from GetCostCategoryHandle. When the
 * placeholder is requested, its callback swaps it for connector images fetched on demand and
 * cached per connector ID, so one provider instance asks the image service once per connector.
 */
using Microsoft.Win32;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared.MbpConnectorApi;
using Daldaren.Shared.UI;
using Daldaren.SuiteHelpers;
using static Daldaren.SuiteHelpers.Costing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Daldaren.Shared.Properties.Pickers.ConnectorList_Picker.FramingConnectorList_Picker
{
	internal class MultiContentFramingConnectorListProvider : MultiContentDataProvider
	{
		private IFramingConnectorList materialList;
		/// <summary>
		/// Keyed by connector ID; a list is stored even when no image decoded, so an empty result
		/// also stops later fetches for that connector.
		/// </summary>
		private Dictionary<Guid, List<MultiContentItem>> cachedImageContentItems = new Dictionary<Guid, List<MultiContentItem>>();

		public MultiContentFramingConnectorListProvider(IFramingConnectorList sourceMaterialList)
		{
			// A null list throws at once, so every later method can use materialList without
			// checks.
			materialList = sourceMaterialList ?? throw new ArgumentNullException("sourceMaterialList");
		}

		public override IEnumerable<IMultiContentItem> GetContentItems()
		{
			MultiContentItemCollection multiContentItems = new MultiContentItemCollection();

			PopulateMultiContentFromMaterialList(multiContentItems);

			return multiContentItems;
		}

		private void PopulateMultiContentFromMaterialList(MultiContentItemCollection multiContentItems)
		{
			// Helper function to get material cost as string
			string GetMaterialCost(IInventoryMaterial material)
			{
				// Get the cost of the material based on its ID
				FacilityAccessor facility = new FacilityAccessor(Guid.Empty);
				// Only the cost is shown; the install price is discarded. "C2" uses the current
				// culture, so a cost of 12.5 prints as "$12.50" under en-US.
				GetCostAndPrice(material.ID, MaterialApplicationCategory.FramingConnectors, MaterialProductType.Item, out float cost, out float price);

				// Return the cost as a currency string
				return cost.ToString("C2");
			}

			// Get the currently selected stock name, or an empty string if none
			string selectedStockName = materialList.SelectedMaterial?.Name ?? string.Empty;

			// Sort order follows GetSortedMaterials, starting at 0 and rising by one per material.
			int sortOrder = 0;

			// Loop through each connector in the material list
			foreach (var material in materialList.GetSortedMaterials())
			{
				// Create the primary content item for the connector
				MultiContentItem contentItem = new MultiContentItem(material.Name)
				{
					SortOrder = sortOrder,
					Tag = material
				};
				multiContentItems.Add(contentItem);

				// If this connector is the currently selected one, mark it as selected
				if (material.Name == selectedStockName)
				{
					// Selection is matched by name, not ID, so every material sharing the selected
					// name is marked as selected.
					contentItem.IsSelected = true;
				}

				// Initialize the sub-items list for this primary item
				contentItem.SubItems = new List<IMultiContentItem>();

				// Add the category sub-item with a "List" display type
				var categoryItem = new MultiContentItem(material.MaterialCategory.ToString())
				{
					DisplayType = MultiItemType.List,
					Category = "Category"
				};
				contentItem.SubItems.Add(categoryItem);

				// Add the cost sub-item with a "List" display type
				var costItem = new MultiContentItem(GetMaterialCost(material))
				{
					DisplayType = MultiItemType.List,
					Category = "Cost"
				};
				contentItem.SubItems.Add(costItem);

				// Add the manufacturer sub-item if the manufacturer is not null
				if (material.Manufacturer != null)
				{
					var manufacturerItem = new MultiContentItem(material.Manufacturer.Name)
					{
						DisplayType = MultiItemType.List,
						Category = "Manufacturer"
					};
					contentItem.SubItems.Add(manufacturerItem);
				}

				// Add the generic info sub-item with detailed information
				var infoItem = new MultiContentItem("Info")
				{
					DisplayType = MultiItemType.Page,
					ContentType = MultiContentType.Text,
					Content = CreateMaterialDetails(material),
					Category = "Info"
				};
				contentItem.SubItems.Add(infoItem);

				// Add the image sub-item that triggers the image callback request
				var imageRequestItem = new MultiContentItem("<Image Request>")
				{
					DisplayType = MultiItemType.Page,
					Category = "Image",
					ContentType = MultiContentType.CallbackRequest,
					Content = new MultiContentCallbackRequest(MaterialImageContentCallbackRequest)
				};
				// The placeholder goes last; MaterialImageContentCallbackRequest replaces it with
				// the real image pages when this entry is requested.
				contentItem.SubItems.Add(imageRequestItem);

				// Increment the sort order for the next item
				sortOrder++;
			}
		}

		/// <summary>
		/// Both outputs start at zero, then the material ID is resolved to a model key and a
		/// material handle; the settings carry the wastage scheme only when the rounding settings
		/// use a material-management costing scheme, and the category ID falls back to Guid.Empty
		/// when no handle is found.
		/// </summary>
		private void GetCostAndPrice(Guid connectorID, MaterialApplicationCategory appCat, MaterialProductType productType, out float costPrice, out float installPrice)
		{
			costPrice   = 0f;
			installPrice = 0f;

			var modelKey     = MaterialApi.Instance.DataHandle.FindMaterialKey(connectorID);
			var materialHandle = MaterialApi.Definitions.FindMaterial(modelKey);

			var roundingSets = new Shared.DisplayProperties.DisplayLengthRoundingSettings();

			SuiteMaterialSettings matSettings = null;
			if (roundingSets != null)
			{
				var wastScheme = roundingSets.UsesMaterialManagementCostingScheme
					? roundingSets.MaterialManagementCostingScheme.Id
					: Guid.Empty;

				Guid suiteMatCatId = Guid.Empty;
				appCat.MapToSuiteAppCat(out suiteMatCatId);
				matSettings = new SuiteMaterialSettings
				{
					CostingWastageSchemeID = wastScheme,
					MaterialCategoryID     = materialHandle == null
						? Guid.Empty
						: materialHandle.MaterialCategoryID,
					ProductType = productType
				};
			}

			var costCategory = GetCostCategoryHandle();

			// The cost category may be null when a configured scheme cannot be found; that value
			// is passed through unchanged.
			var productCost = Costing.GetCosting(
				materialHandle,
				costCategory,
				matSettings,
				LormeNix.Materials.Common.StockLengthUsageTypes.None,
				null
			);

			costPrice    = productCost.Cost;
			installPrice = productCost.Price;
		}

		/// <summary>
		/// With a scheme ID configured, the category comes from that scheme within the facility's
		/// organization, and a missing scheme yields null; with no scheme ID, the organization's
		/// default category is used.
		/// </summary>
		private CostCategoryHandle GetCostCategoryHandle()
		{
			var facility  = new FacilityAccessor(Guid.Empty);

			CostCategoryHandle chCostCat = null;

			var drlSets = new Shared.DisplayProperties.DisplayLengthRoundingSettings();
			if (drlSets.Props.MaterialManagementCostSchemeId != null)
			{
				var costScheme = MaterialApi.Costs.GetMaterialCostScheme(drlSets.Props.MaterialManagementCostSchemeId.Value);
				if (costScheme != null)
				{
					chCostCat = MaterialApi.Costs.GetCostCategory(facility.Organization, costScheme.MaterialCostCategoryId);
				}
			}
			else
			{
				chCostCat = MaterialApi.Costs.GetDefaultMaterialCostCategory(facility.Organization);
			}

			return chCostCat;
		}

		/// <summary>
		/// The placeholder is removed before images are added so it cannot fire again; the result
		/// is true only if at least one image page was added. The cast requires the parent to be a
		/// MultiContentItem.
		/// </summary>
		private bool MaterialImageContentCallbackRequest(IMultiContentItem parentItem, IMultiContentItem sourceItem)
		{
			MultiContentItem contentItem = (MultiContentItem)parentItem;
			contentItem.SubItems.Remove(sourceItem);

			return AddLazyLoadItemData(contentItem) > 0;
		}

		private int AddLazyLoadItemData(MultiContentItem parentItem)
		{
			int imageCount = 0;
			// Items whose tag is not an inventory material get no images and report a count of
			// zero.
			IInventoryMaterial connector = parentItem.Tag as IInventoryMaterial;
			if (connector != null)
			{
				var connectorId = connector.ID;
				Guid connectorGuid = connector.ID;
				if (!cachedImageContentItems.TryGetValue(connectorGuid, out List<MultiContentItem> multicontentImageItems))
				{
					multicontentImageItems = new List<MultiContentItem>();
					var connectorImages = MbpConnectorApiService.GetConnectorImages(
						connectorGuid,
						MbpConnectorImageSize.Large,
						MbpConnectorImagetype.PNG);
					if (connectorImages.Any())
					{
						foreach (MbpConnectorImageInformation imageInfo in connectorImages)
						{
							try
							{
								// Image.FromStream needs its stream to stay open for the life of
								// the image, which is why the memory stream is not disposed here.
								// Bytes that fail to decode skip only that image.
								var image = Image.FromStream(new MemoryStream(imageInfo.ImageData));
								MultiContentItem imageItem = new MultiContentItem(imageInfo.Name)
								{
									DisplayType = MultiItemType.Page,
									Category = "Image",
									ContentType = MultiContentType.Image,
									Content = image
								};
								multicontentImageItems.Add(imageItem);
							}
							catch (Exception)
							{
								continue;
							}
						}
					}

					// Caching happens after the loop, so a partly decoded set is what later
					// requests reuse.
					cachedImageContentItems.Add(connectorGuid, multicontentImageItems);
				}

				// Cached items are the same instances each time; a second request for one parent
				// adds those objects again.
				foreach (MultiContentItem imageItem in multicontentImageItems)
				{
					parentItem.SubItems.Add(imageItem);
				}
				imageCount = multicontentImageItems.Count;
			}

			return imageCount;
		}

		/// <summary>
		/// Produces one "Label: value" line per field, joined with the platform newline;
		/// manufacturer, source and alternate ID lines are left out when null or empty, and widths
		/// use three decimals, so 1.5 prints as "1.500".
		/// </summary>
		private string CreateMaterialDetails(IInventoryMaterial material)
		{
			List<string> infoLines = new List<string>();
			infoLines.Add(string.Format("Name: {0}", material.Name));
			infoLines.Add(string.Format("Category: {0}", material.MaterialCategory));
			infoLines.Add(string.Format("Type: {0}", material.MaterialType));
			if (material.Manufacturer != null)
			{
				infoLines.Add(string.Format("Manufacturer: {0}", material.Manufacturer.Name));
			}
			if (material.MaterialSource != null)
			{
				infoLines.Add(string.Format("Source: {0}", material.MaterialSource));
			}
			infoLines.Add(string.Format("Actual Width: {0:F3}", material.ActualWidth));
			infoLines.Add(string.Format("Actual Depth: {0:F3}", material.ActualDepth));
			infoLines.Add(string.Format("Can Be Rotated: {0}", material.CanBeRotated));
			if (!string.IsNullOrEmpty(material.AlternateID))
			{
				infoLines.Add(string.Format("Alternate ID: {0}", material.AlternateID));
			}

			return string.Join(Environment.NewLine, infoLines);
		}
	}
}
