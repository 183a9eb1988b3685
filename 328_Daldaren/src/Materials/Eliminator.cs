/*
 * Represents a placed eliminator piece and exposes its length, thickness, web length and lip
 * length from the contained inventory eliminator for load calculations. It derives directly from
 * InstanceMaterial, not MetalConnector, and holds no values of its own. Each property reads
 * through the ContainedEliminator view.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using LormeNix.Materials.API;

namespace Daldaren.Materials
{
    [Serializable]
    class Eliminator : InstanceMaterial, IInstanceEliminator
    {
        #region Constructors
        internal Eliminator(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Serialization
        Eliminator(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Uses an as cast, so a ContainedMaterial of any other type gives null and all four public
        /// properties throw NullReferenceException.
        /// </summary>
        InventoryEliminator ContainedEliminator
        {
            get { return ContainedMaterial as InventoryEliminator; }
        }
        #endregion

        #region Public load calc methods
        public float Length
        {
            get { return ContainedEliminator.Length; }
        }

        public float Thickness
        {
            get { return ContainedEliminator.Thickness; }
        }

        public float WebLength
        {
            get { return ContainedEliminator.WebLength; }
        }

        public float LipLength
        {
            get { return ContainedEliminator.LipLength; }
        }
        #endregion
    }
}
