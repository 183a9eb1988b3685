/*
 * Declares the contract for a holdown connector entity: editable Properties, a read-only Location
 * point, and a cleanup step that runs after a job loads.
 */
using System;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity;

public interface IHoldownConnector : IEntity, ICloneable, ISupportedModes, IEntityID, IEntityLabel, IEntityParent, IExternalWoodWallMember, IContainsMultipleLabels, IElevationLabelEntity
{
    HoldownConnectorProperties Properties { get; set; }
    Point3D Location { get; }

    void CleanUpAfterJobLoad();
}
