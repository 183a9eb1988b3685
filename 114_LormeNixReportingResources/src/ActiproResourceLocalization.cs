/*
 * Copies localized strings from this assembly's resources into the custom string tables of four
 * Actipro products: property grid, docking, ribbon and editors. For each product, every name in
 * its SRName enum gets a product prefix to form a resource key. The key is looked up through
 * ReportingResourceHelper.GetResourceString, which returns the key itself when no entry exists.
 * Comparing the result with the key therefore detects a missing translation, and in that case the
 * product keeps its built-in text.
 */
using System;
using System.Windows.Controls;
using ActiproSoftware.Products.Docking;
using ActiproSoftware.Products.Editors;
using ActiproSoftware.Products.Grids;
using ActiproSoftware.Products.Ribbon;

namespace LormeNix.Reporting.Resources
{
	public static class ActiproResourceLocalization
	{
		public static void UpdateActiproStringResources()
		{
			UpdatePropertyGridResources();
			UpdateDockingResources();
			UpdateRibbonResources();
			UpdateEditorResources();
		}

		private static void UpdatePropertyGridResources()
		{
			// Enum.GetNames yields every member name, so a member named X is looked up as
			// "Actipro_PropGrid_X".
			foreach (string rName in Enum.GetNames(typeof(ActiproSoftware.Products.Grids.SRName)))
			{
				string rKey = string.Format("Actipro_PropGrid_{0}", rName);
				string rString = ReportingResourceHelper.GetResourceString(rKey);
				if (rString != rKey)
				{
					ActiproSoftware.Products.Grids.SR.SetCustomString(rName, rString);
				}
			}
		}

		private static void UpdateDockingResources()
		{
			foreach (string rName in Enum.GetNames(typeof(ActiproSoftware.Products.Docking.SRName)))
			{
				string rKey = string.Format("Actipro_Dock_{0}", rName);
				string rString = ReportingResourceHelper.GetResourceString(rKey);
				if (rString != rKey)
				{
					ActiproSoftware.Products.Docking.SR.SetCustomString(rName, rString);
				}
			}
		}

		private static void UpdateRibbonResources()
		{
			foreach (string rName in Enum.GetNames(typeof(ActiproSoftware.Products.Ribbon.SRName)))
			{
				string rKey = string.Format("Actipro_Ribbon_{0}", rName);
				string rString = ReportingResourceHelper.GetResourceString(rKey);
				if (rString != rKey)
				{
					ActiproSoftware.Products.Ribbon.SR.SetCustomString(rName, rString);
				}
			}
		}

		private static void UpdateEditorResources()
		{
			foreach (string rName in Enum.GetNames(typeof(ActiproSoftware.Products.Editors.SRName)))
			{
				// The placeholder-text member is skipped entirely, so it always keeps Actipro's
				// own text.
				if (rName != "UIPartEditBoxPlaceholderText")
				{
					string rKey = string.Format("Actipro_Editors_{0}", rName);
					string rString = ReportingResourceHelper.GetResourceString(rKey);
					if (rString != rKey)
					{
						// One exact translated value is swapped for a fixed replacement that
						// differs only in the format specifier inside the {0:...} placeholder.
						if (rString == "[Ŧõõđââŷ: {0:đ}]")
						{
							rString = "[Ŧõõđââŷ: {0:d}]";
						}
						ActiproSoftware.Products.Editors.SR.SetCustomString(rName, rString);
					}
				}
			}
		}
	}
}
