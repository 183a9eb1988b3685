/*
 * Marks the trapezoidal EWP type obsolete with the error flag set, so any code referring to it
 * fails to compile; it only reports the TrapezoidalEWP type and keeps a deserialization
 * constructor, which chains implicitly to the protected parameterless base constructor and fills
 * state through SerializeHelper.DataIn.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.BusinessEntities;
using LormeNix.Materials.Model.Extensions;

using Daldaren.Interfaces;
using Daldaren.Publishers;
using Daldaren.Serialization;

using LormeNix.Foundation.Units;
using LormeNix.EngineeringInterfaces;

namespace Daldaren.Materials
{
    [Serializable]
    [Obsolete("Deprecated 08/01/2013 NA TT53376", true)]
    class InventoryTrapezoidalEWP : InventoryRectangularEWP
    {
        #region Constructors
        public override MaterialType MaterialType { get { return MaterialType.TrapezoidalEWP; } }

        private InventoryTrapezoidalEWP(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion Constructors
    }
}
