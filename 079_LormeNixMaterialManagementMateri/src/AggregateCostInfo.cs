/*
 * Pairs a material cost with a quantity; the material is read through the cost rather than stored
 * on its own.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
	public class AggregateCostInfo
	{
		#region Fields (2) 

		private readonly int _quantity;
		private readonly IMaterialCost _materialCost;
		#endregion Fields 

		#region Properties (3) 

		public int Quantity
		{
			get { return _quantity; }
		}

		public IMaterial Material
		{
			get { return _materialCost.Material; }
		}

		public IMaterialCost MaterialCost
		{
			get { return _materialCost; }
		}
		#endregion Properties 

		#region Constructors (1) 

		public AggregateCostInfo(IMaterialCost matCost, int quantity)
		{
			// A null cost is rejected because Material reads through it, while quantity is stored
			// unchecked, so zero or negative values pass.
			if (matCost == null)
			{
				throw new ArgumentNullException("matCost");
			}

			_quantity = quantity;
			_materialCost = matCost;
		}
		#endregion Constructors 
	}
}
