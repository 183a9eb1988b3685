/*
 * Works out which materials, and how many plies of each, fill a gap of a given width in a wall.
 * Plies of the default material are placed first if it fits. Then, while the gap is wider than
 * tolerance, the widest unused alternate that fits is added. When no alternate fits, the last
 * non-default choice is dropped and the search runs again. If nothing was ever chosen, the default
 * is used, rounded up.
 */
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using IEntity = Daldaren.ServiceInterfaces.IEntity;

namespace Daldaren.Entity
{
	internal class VoidFiller
	{
		/// <summary>
		/// Supplies the job whose plate interference settings give the alternate list, and the
		/// thickness that member depths must match.
		/// </summary>
		private IWoodWall wall;

		internal VoidFiller(IWoodWall theWall)
		{
			wall = theWall;
		}

		internal List<VoidFillMaterial> CalculateVoidFillMaterials(float voidWidth, NonDesignMaterialSelection defaultMaterial)
		{
			PlateInterferenceSettings properties = ((IEntity)wall).ContainingJob.CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties;
			List<VoidFillMaterial> list = new List<VoidFillMaterial>();
			List<IMaterial> list2 = new List<IMaterial>();
			if (IsSufficientVoidFillMaterial(defaultMaterial.SelectedInstanceMaterial, voidWidth, out var width))
			{
				// Tolerance is added to the quotient so rounding error doesn't lose a ply; e.g. a
				// 5.0 gap with 1.5 width gives floor(3.33) = 3 plies, leaving 0.5.
				int val = Math.Max(1, (int)Math.Floor(voidWidth / width + Units.ToleranceDistance));
				voidWidth -= width * (float)val;
				list.Add(new VoidFillMaterial(defaultMaterial, val, width));
				list2.Add(defaultMaterial.SelectedInstanceMaterial);
			}
			while (voidWidth > Units.ToleranceDistance)
			{
				NonDesignMaterialSelection nonDesignMaterialSelection = FindNextBestVoidFillMaterial(out width, properties, voidWidth, list2);
				if (nonDesignMaterialSelection != null)
				{
					int val2 = Math.Max(1, (int)Math.Floor(voidWidth / width + Units.ToleranceDistance));
					voidWidth -= width * (float)val2;
					list.Add(new VoidFillMaterial(nonDesignMaterialSelection, val2, width));
					list2.Add(nonDesignMaterialSelection.SelectedInstanceMaterial);
					continue;
				}
				// Nothing fits and nothing was chosen, so the default overfills: a 0.5 gap with
				// 1.5 width gives ceil(0.33 - tolerance) = 1 ply.
				if (list.Count == 0)
				{
					float defaultWidth = GetMaterialWidth(defaultMaterial.SelectedInstanceMaterial);
					int val3 = Math.Max(1, (int)Math.Ceiling(voidWidth / defaultWidth - Units.ToleranceDistance));
					list.Add(new VoidFillMaterial(defaultMaterial, val3, defaultWidth));
					break;
				}
				// Backtracking: the dropped material stays in the ignore list, so it isn't picked
				// again, and its Width is added back to the gap.
				VoidFillMaterial item = list[list.Count - 1];
				if (item.Material != defaultMaterial)
				{
					list.RemoveAt(list.Count - 1);
					voidWidth += item.Width;
					continue;
				}
				// The last entry is the default, so one extra ply is accepted and the gap is
				// overfilled.
				item.Ply++;
				break;
			}
			return list;
		}

		private NonDesignMaterialSelection FindNextBestVoidFillMaterial(out float matWidth, PlateInterferenceSettings settings, float voidWidth, List<IMaterial> ignoreMaterials)
		{
			IMaterial iMaterial = null;
			float num = float.MinValue;
			foreach (IMaterial licensedMaterial in settings.AlternateConsiderListPicker.SelectedInventoryConsiderList.LicensedMaterials)
			{
				// Keeps the widest material that fits and isn't already used; ties keep the first
				// found.
				if (!ignoreMaterials.Contains(licensedMaterial) && IsSufficientVoidFillMaterial(licensedMaterial, voidWidth, out matWidth) && matWidth > num)
				{
					iMaterial = licensedMaterial;
					num = matWidth;
				}
			}
			if (iMaterial != null)
			{
				matWidth = num;
				return NonDesignMaterialSelection.NewInstance(settings.AlternateConsiderListPicker, settings.AlternateConsiderListPicker.SelectedInventoryConsiderList, iMaterial.InventoryMaterial, false);
			}
			matWidth = 0f;
			return null;
		}

		private bool IsSufficientVoidFillMaterial(IMaterial material, float voidWidth, out float width)
		{
			WallMemberProperties.CalculateThinnedDimensions(material, OrientationModification.None, out var depth, out width);
			// A material fits when its width is within the gap plus tolerance. Flat and sheet
			// materials may have any depth; others must match the wall thickness.
			if (width <= voidWidth + Units.ToleranceDistance && (material is IUserDefinedFlatMaterial || material is ISheetMaterial || Math.Abs(depth - wall.Thickness) < Units.ToleranceDistance))
			{
				return true;
			}
			return false;
		}

		private float GetMaterialWidth(IMaterial material)
		{
			GetMaterialDimensions(material, out var matWidth, out var _);
			return matWidth;
		}

		private void GetMaterialDimensions(IMaterial material, out float matWidth, out float matDepth)
		{
			WallMemberProperties.CalculateThinnedDimensions(material, OrientationModification.None, out matDepth, out matWidth);
		}
	}
}
