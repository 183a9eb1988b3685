/*
 * Wraps an inventory material as a placed angle-and-strap connector, exposing its dimensions,
 * group, series and container quantity as read-only values for load calculations. Construction
 * passes the inventory material and rotation flag through MetalConnector to InstanceMaterial.
 * Every public property then reads through the ContainedAngleAndStrap view, so this class stores
 * none of these values itself.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
    [Serializable]
    class AngleAndStrap : MetalConnector, IInstanceAngleAndStrap
    {
        #region Constructors
        internal AngleAndStrap(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Serialization
        /// <summary>
        /// With no explicit base call, this deserialization constructor first runs the protected
        /// parameterless MetalConnector constructor. It then hands info and context to
        /// SerializeHelper.DataIn to restore field values.
        /// </summary>
        AngleAndStrap(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

        #region Private properties
        /// <summary>
        /// Uses an as cast, so it yields null when ContainedMaterial is not an
        /// InventoryAngleAndStrap, and every property below then throws NullReferenceException.
        /// </summary>
        InventoryAngleAndStrap ContainedAngleAndStrap
        {
            get { return ContainedMaterial as InventoryAngleAndStrap; }
        }
        #endregion

        #region Public load calc properties
        public float Gauge
        {
            get { return ContainedAngleAndStrap.Gauge; }
        }

        public float Height
        {
            get { return ContainedAngleAndStrap.Height; }
        }

        public float Width2
        {
            get { return ContainedAngleAndStrap.Width2; }
        }

        public float Length
        {
            get { return ContainedAngleAndStrap.Length; }
        }

        public float Length1
        {
            get { return ContainedAngleAndStrap.Length1; }
        }

        public float Length2
        {
            get { return ContainedAngleAndStrap.Length2; }
        }

        public float OverStrapLength
        {
            get { return ContainedAngleAndStrap.OverStrapLength; }
        }

        public float Depth2
        {
            get { return ContainedAngleAndStrap.Depth2; }
        }

        public float Depth3
        {
            get { return ContainedAngleAndStrap.Depth3; }
        }

        public float Depth4
        {
            get { return ContainedAngleAndStrap.Depth4; }
        }

        public AngleAndStrapGroup ConnectorGroup
        {
            get { return ContainedAngleAndStrap.ConnectorGroup; }
        }

        public string ConnectorGroupName
        {
            get { return ContainedAngleAndStrap.ConnectorGroupName; }
        }

        public string Series
        {
            get { return ContainedAngleAndStrap.Series; }
        }

        public int ContainerQuantity
        {
            get { return ContainedAngleAndStrap.ContainerQuantity; }
        }
        #endregion
    }
}
