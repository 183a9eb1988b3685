/*
 * Declares what a layout sheet entity must provide: identity, cloning, mode support and container
 * roles, plus its properties, viewport names and two reset or cleanup calls.
 */
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;

namespace Daldaren.Entity.Layout
{
    public interface ILayoutSheet : IEntity, ICloneable, ISupportedModes, IEntityID, IEntityContainer, IEntityParent
    {
        PropertiesLayoutSheet Properties { get; set; }

        void ResetViewPortVisibilitySwitches(DisplaySwitchViewPropertiesBase displayInfo);

        void CleanUpAfterJobLoad();

        /// <summary>
        /// Has no setter, so callers cannot replace the list itself.
        /// </summary>
        IList<string> UsedVPNames { get; }

        bool UpdateContainedPrimitives { get; set; }
    }
}
