using System;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.EOR;

namespace LormeNix.Engineering.BuildingCode;

/// <summary>
/// What the North American settings screens read of every code: the ASCE standard it holds (none
/// for the Canadian codes), the engineer-of-record inputs and whether seismic loads are considered.
/// </summary>
public abstract partial class BuildingCodePropertiesNA
{
	private EORProperties eorProperties = new EORProperties();

	private bool considerSeismic;

	public ASCEProperties ASCEProperties => base.LoadingStandardProperties as ASCEProperties;

	public EORProperties EORProperties
	{
		get
		{
			return eorProperties;
		}
		set
		{
			eorProperties = value;
		}
	}

	public override bool ConsiderSeismic => considerSeismic;

	public void SetConsiderSeismic(bool value)
	{
		considerSeismic = value;
	}
}
