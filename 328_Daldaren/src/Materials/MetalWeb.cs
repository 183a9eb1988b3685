/*
 * Wraps an inventory record as a placed metal web, passing the record and rotation flag to
 * InstanceMaterial and adding no fields of its own.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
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
    class MetalWeb : InstanceMaterial, IMetalWeb
    {
        public MetalWeb()
            : base()
        {
        }

        /// <summary>
        /// Internal, so only code in this assembly can build a web from an inventory record;
        /// isRotated is forwarded unchanged.
        /// </summary>
        internal MetalWeb(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #region Serialization
        private MetalWeb(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

        #region IMetalWeb Implementation
        [ReadOnly(true)]
        public float ActualWidth {
            get { return 0F; }
        }
        #endregion
    }
}
