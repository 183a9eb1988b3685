using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utility;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
	/// <summary>
	/// 29p requested this shortcut class to provide a way to locate plate materials easily. 
	/// Access to MaterialsApi is through the only instance--the public constructor is simply a requirement of 29p.
	/// </summary>
	public class PlateMaterialApi
	{
		public static IPlate FindMaterial(Guid platesId)
		{
			// Returns null both when no material has this id and when the material found is not an
			// IPlate, since the "as" cast yields null rather than throwing.
			return MaterialApi.Definitions.FindMaterial(platesId) as IPlate;
		}
	}
}
