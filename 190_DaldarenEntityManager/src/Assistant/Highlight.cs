/*
 * Abstract serializable base class; each subclass adds its drawing primitives for a given view
 * type to a group primitive.
 */
using Daldaren.Shared;
using System;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.EntityManager.Assistant
{
    #region abstract highlight classes
    [Serializable]
    public abstract class Highlight
    {                
        public abstract void AddPrimitive(ViewType viewType, GroupPrimitive gp);
    }
    #endregion
}
