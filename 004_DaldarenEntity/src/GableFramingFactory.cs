/*
 * Static factory that builds cantilevered gable framing from its property set, the truss that
 * supports it and the gable truss itself, and returns the concrete GableFraming type.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceManager;

using Daldaren.Infrastructure.Entity;

using Daldaren.Settings;

using Daldaren.BusinessInterfaces.Interfaces;

using Daldaren.Utilities;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

using Daldaren.Collections;
using Daldaren.Geometry;

using Daldaren.BusinessEntities;

namespace Daldaren.Entity
{
	public static class GableFramingFactory
	{
        /// <summary>
        ///     Creates simple cantilevered gable framing
        /// </summary>
        public static GableFraming Create(CantileveredGableFramingProperties framingSetProps, IRoofTruss support,
                                                     IRoofTruss gableTruss)
        {
            // The arguments reach the constructor in the order received; nothing here checks them
            // for null.
            return new GableFraming(framingSetProps, support, gableTruss);
        }

    }
}
