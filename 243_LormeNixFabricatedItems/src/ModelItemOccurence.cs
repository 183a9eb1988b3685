/*
 * Stores, for one placement of a model item, its Guid and a rotation-and-translation matrix; both
 * are settable, and the matrix is visible only inside the assembly.
 */
using System;
using LormeNix.FabricatedItems;

namespace LormeNix.FabricatedItems
{
	[Serializable]
	internal class ModelItemOccurence
	{
		private Guid _id;

		private double[,] _rotationAndTranslationMatrix;

		public Guid ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		internal double[,] RotationAndTranslationMatrix
		{
			get
			{
				return _rotationAndTranslationMatrix;
			}
			set
			{
				_rotationAndTranslationMatrix = value;
			}
		}
	}
}
