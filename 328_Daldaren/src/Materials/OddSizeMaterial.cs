/*
 * Wraps an odd-size stock record as a placed material whose width and depth follow its rotation.
 * Species, grade, condition, treatment, nominal sizes and density forward through the
 * IInventoryOddSizeMaterial interface, so any implementation of it can be wrapped, while Name and
 * the actual dimensions use ContainedMaterial directly. When IsRotated is set, actual width and
 * depth are swapped on both read and write, so callers always work in the placed orientation.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Persistence.Utilities.Primitives;
using LormeNix.Plugin.Interfaces;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class OddSizeMaterial : InstanceMaterial, IOddSizeMaterial
    {
        public OddSizeMaterial()
            : base()
        {
        }

        internal OddSizeMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #region IOddSizeMaterial Implementation
        /// <summary>
        /// Each cast is to the interface, so it fails only if the wrapped record does not implement
        /// IInventoryOddSizeMaterial.
        /// </summary>
        public string Species
        {
            get { return ((IInventoryOddSizeMaterial)this.ContainedMaterial).Species; }
            set { ((IInventoryOddSizeMaterial)this.ContainedMaterial).Species = value; }
        }
        public string Grade
        {
            get { return ((IInventoryOddSizeMaterial)this.ContainedMaterial).Grade; }
            set { ((IInventoryOddSizeMaterial)this.ContainedMaterial).Grade = value; }
        }
        public string Condition
        {
            get { return ((IInventoryOddSizeMaterial)this.ContainedMaterial).Condition; }
            set { ((IInventoryOddSizeMaterial)this.ContainedMaterial).Condition = value; }
        }
        public string Treatment
        {
            get { return ((IInventoryOddSizeMaterial)this.ContainedMaterial).Treatment; }
            set { ((IInventoryOddSizeMaterial)this.ContainedMaterial).Treatment = value; }
        }
        /// <summary>
        /// Nominal sizes are not swapped by rotation; only ActualWidth and ActualDepth below follow
        /// IsRotated.
        /// </summary>
        public float NominalWidth
        {
            get { return ((IInventoryOddSizeMaterial)this.ContainedMaterial).NominalWidth; }
            set { ((IInventoryOddSizeMaterial)this.ContainedMaterial).NominalWidth = value; }
        }
        public float NominalDepth
        {
            get { return ((IInventoryOddSizeMaterial)this.ContainedMaterial).NominalDepth; }
            set { ((IInventoryOddSizeMaterial)this.ContainedMaterial).NominalDepth = value; }
        }
        public float Density
        {
            get { return ((IInventoryOddSizeMaterial)this.ContainedMaterial).Density; }
            set { ((IInventoryOddSizeMaterial)this.ContainedMaterial).Density = value; }
        }
        #endregion IOddSizeMaterial Implementation

        #region IMaterial Implementation
        /// <summary>
        /// Name needs no cast because it is read from ContainedMaterial's declared type.
        /// </summary>
        public string Name
        {
            get { return this.ContainedMaterial.Name; }
            set { this.ContainedMaterial.Name = value; }
        }

        public float ActualWidth
        {
            get
            {
                // Example: stock with ActualWidth 3.5 and ActualDepth 1.5, once rotated, reports
                // width 1.5 here and depth 3.5 from ActualDepth.
                if (this.IsRotated)
                    return this.ContainedMaterial.ActualDepth;
                else
                    return this.ContainedMaterial.ActualWidth;
            }
            set
            {
                // Rotated stock stores its width as depth, so the value reads back through
                // ActualWidth either way.
                if (this.IsRotated)
                    this.ContainedMaterial.ActualDepth = value;
                else
                    this.ContainedMaterial.ActualWidth = value;
            }
        }
        public float ActualDepth
        {
            get
            {
                // Mirror of ActualWidth; the branches must stay swapped relative to it, or rotated
                // parts would report the same dimension twice.
                if (this.IsRotated)
                    return this.ContainedMaterial.ActualWidth;
                else
                    return this.ContainedMaterial.ActualDepth;
            }
            set
            {
                // Rotated stock stores its depth as width, so the value reads back through
                // ActualDepth either way.
                if (this.IsRotated)
                    this.ContainedMaterial.ActualWidth = value;
                else
                    this.ContainedMaterial.ActualDepth = value;
            }
        }

        /// <summary>
        /// Get-only; the ID comes from the record and cannot be changed through this wrapper.
        /// </summary>
        [ReadOnly(true)]
        public Guid ID
        {
            get { return ((IInventoryOddSizeMaterial)this.ContainedMaterial).ID; }
        }
        #endregion IMaterial Implementation

        #region Serialization
        /// <summary>
        /// Deserialization path: base() runs implicitly, then SerializeHelper.DataIn receives this
        /// instance and the stored data.
        /// </summary>
        private OddSizeMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
