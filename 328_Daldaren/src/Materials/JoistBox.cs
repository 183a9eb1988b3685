/*
 * Wraps an inventory material as a placed instance, built from that material and a rotation flag
 * or restored from serialized data, and exposes the wrapped material typed as a joist box.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Plugins;
using Daldaren.Serialization;
using Daldaren.Interfaces;
using LormeNix.Common;
using LormeNix.Materials.Model.Entities;

namespace Daldaren.Materials
{
	[Serializable()]
	class JoistBox : InstanceMaterial, IJoistBox
	{
		
		#region Constructor
		internal JoistBox(IInventoryMaterial mat, bool isRotated) : base(mat, isRotated)
		{
		}

        private JoistBox(SerializationInfo info, StreamingContext context)
        {
            // Serialization path: state comes from SerializeHelper.DataIn, not from the
            // inventory-material constructor.
            SerializeHelper.DataIn(this, info, context);
        }
		#endregion

		// Gets the contained item as an InventoryJoistBox
		private InventoryJoistBox ContainedInventoryMat
		{
			// Yields null when the contained material is not an InventoryJoistBox.
			get{return this.ContainedMaterial as InventoryJoistBox;}
		}
	}
}
