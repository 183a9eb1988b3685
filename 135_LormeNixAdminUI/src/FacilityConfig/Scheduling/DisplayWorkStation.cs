/*
 * Wraps a WorkStation and its FacilityWorkStation for display. Its setters raise change
 * notifications and write each choice straight back to the entities: the labor cost scheme and
 * production group type become nullable Ids, and the brush becomes the workstation's colour
 * string. The brush is parsed lazily from that string on first read.
 */
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Windows.Media;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling;

public class DisplayWorkStation : ObservableObject
{
	private WorkStation _workStation;

	private FacilityWorkStation _facilityWorkStation;

	private LaborCostScheme _laborCostScheme;

	private SolidColorBrush _displayColor;

	private ApplicationSelectionListItem _productionGroupType;

	public WorkStation WorkStation => _workStation;

	public FacilityWorkStation FacilityWorkStation => _facilityWorkStation;

	public LaborCostScheme LaborCostScheme
	{
		get
		{
			return _laborCostScheme;
		}
		set
		{
			SetObject(ref _laborCostScheme, value, "LaborCostScheme");
			// A null scheme or one with an empty Id clears the stored LaborCostSchemesID.
			FacilityWorkStation.LaborCostSchemesID = ((_laborCostScheme != null && _laborCostScheme.Id != Guid.Empty) ? new Guid?(value.Id) : ((Guid?)null));
		}
	}

	public SolidColorBrush DisplayColor
	{
		get
		{
			// Parsed once from the stored colour string and cached; later reads reuse the brush
			// until it is set again.
			if (_displayColor == null)
			{
				System.Windows.Media.Color color = (System.Windows.Media.Color)ColorConverter.ConvertFromString(_workStation.DisplayColor);
				_displayColor = new SolidColorBrush(color);
			}
			return _displayColor;
		}
		set
		{
			SetObject(ref _displayColor, value, "DisplayColor");
			// The brush's string form replaces the workstation's colour text.
			WorkStation.DisplayColor = _displayColor.ToString();
		}
	}

	public ApplicationSelectionListItem ProductionGroupType
	{
		get
		{
			return _productionGroupType;
		}
		set
		{
			SetObject(ref _productionGroupType, value, "ProductionGroupType");
			// A null item or one with an empty Id stores null.
			FacilityWorkStation.ProductionGroupTypeID = ((_productionGroupType != null && _productionGroupType.Id != Guid.Empty) ? new Guid?(_productionGroupType.Id) : ((Guid?)null));
		}
	}

	public DisplayWorkStation(FacilityWorkStation facilityWorkStation, WorkStation workStation)
	{
		_facilityWorkStation = facilityWorkStation;
		_workStation = workStation;
	}

	/// <summary>
	/// Rebuilds both values from the entities through the property setters. The write-backs
	/// therefore run too: the colour is re-saved in brush string form, and the scheme Id is
	/// re-stored, becoming null when no Id was set.
	/// </summary>
	public void ResetDisplayColorAndLaborCostScheme()
	{
		DisplayColor = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(WorkStation.DisplayColor));
		LaborCostScheme = (FacilityWorkStation.LaborCostSchemesID.HasValue ? ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>().Get(FacilityWorkStation.LaborCostSchemesID.Value) : null);
	}
}
