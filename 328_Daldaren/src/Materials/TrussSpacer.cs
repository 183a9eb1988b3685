using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed truss spacer, made by InstanceMaterial's factory; it is never turned, and spans
    /// what its inventory spacer spans.
    /// </summary>
    [Serializable]
    class TrussSpacer : InstanceMaterial, ITrussSpacer
    {
        internal TrussSpacer(InventoryTrussSpacer mat)
            : base(mat, false)
        {
        }

        private TrussSpacer(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public float Span
        {
            get { return ((InventoryTrussSpacer)ContainedMaterial).Span; }
        }
    }
}
