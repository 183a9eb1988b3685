/*
 * Presents an inventory bottom-plate packer as a placed material, with Length, Width and Thickness
 * for load calculations taken from the inventory object's actual dimensions on each read.
 */
using System;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class BottomPlatePackerMaterial : InstanceMaterial, IBottomPlatePackerMaterial
    {
        #region Constructors
        public BottomPlatePackerMaterial()
        {
        }

        internal BottomPlatePackerMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Public load calculation properties
        /// <summary>
        /// Length maps to ActualDepth, not to a length field, so a packer with an actual depth of
        /// 90 reports a Length of 90.
        /// </summary>
        public float Length { get { return Material.ActualDepth; } }

        public float Width { get { return Material.ActualWidth; } }

        public float Thickness { get { return Material.ActualThickness; } }
        #endregion

        #region Private properties
        /// <summary>
        /// This is an explicit cast, so a non-packer InventoryMaterial throws InvalidCastException
        /// here rather than yielding null.
        /// </summary>
        IInventoryBottomPlatePacker Material
        {
            get { return (IInventoryBottomPlatePacker)InventoryMaterial; }
        }
        #endregion

        #region Serialization
        BottomPlatePackerMaterial(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
