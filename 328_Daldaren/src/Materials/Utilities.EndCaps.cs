/*
 * Wraps an inventory material as a serializable end cap, leaving construction to the base class
 * and restoring fields through a shared serialization helper.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
	  [Serializable]
	  class EndCap : InstanceMaterial, IEndCap
	  {
		    internal EndCap(IInventoryMaterial mat, bool isRotated) : base(mat, isRotated)
		    {}

		    #region Persistance

		    private EndCap(SerializationInfo info, StreamingContext context)
		    {
			      SerializeHelper.DataIn(this, info, context);
		    }

		    #endregion Persistance

		    private InventoryEndCap ContainedInventoryMat
		    {
			      // The as cast yields null when the contained material is not an InventoryEndCap.
			      get { return ContainedMaterial as InventoryEndCap; }
		    }

	  }
}
