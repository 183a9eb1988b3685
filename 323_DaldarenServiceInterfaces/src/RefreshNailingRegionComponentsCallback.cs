/*
 * A callback that receives an ID, the nailing region's polygon components and properties, and two
 * flags about end position.
 */
using System;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces;

public delegate void RefreshNailingRegionComponentsCallback(Guid id, NailingRegionPolygonComponents polygonComponents, NailingRegionProperties regionProperties,
    bool startsAtRightEnd, bool isRightSideEndOrKingAssembly);
