/*
 * Factory methods that hide the concrete auto-frame and gap-filling entity classes behind the
 * IAutoFrame and IFillGaps interfaces, so callers only ever hold the interface. Each call builds a
 * new entity directly from its arguments, with no caching and no argument checks of its own, so
 * any validation is left to the entity constructors.
 */
using System;
using System.Windows.Forms;

using Daldaren.Infrastructure.Entity;
using Daldaren.EntityProblems;

using Daldaren.EntityType;
using Daldaren.EntityType.BusinessInterfaces;
using Daldaren.EntityType.BusinessEntities;
using Daldaren.EntityType.BusinessManagers;

using Daldaren.ServiceInterfaces;
using Daldaren.FrameType.Interfaces;
using Daldaren.Interfaces;
using Daldaren.Utilities;

using Daldaren.Shared.DisplayProperties;
using Daldaren.DisplayProperties;

using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

using Daldaren.ExceptionHandling;

using Daldaren.Collections;
using Daldaren.Geometry;
using Daldaren.ServiceManager;
using Geometry;
using Daldaren.LocalizedStrings;

using Daldaren.Autoframe;

namespace Daldaren.Entity
{
    public class AutoFrameFactory
    {
        public static IAutoFrame NewInstance(FramingTemplate ft, RoofscapeRecognizer rec, CommonVariableCollection collection, Guid roofscapeID)
        {
            return new AutoFrameEntity(ft, rec, collection, roofscapeID);
        }

        /// <summary>
        /// Same as the overload above, except that it also passes defaultCollection through to the
        /// entity constructor; the other overload leaves it out entirely.
        /// </summary>
        public static IAutoFrame NewInstance(FramingTemplate ft, RoofscapeRecognizer rec, CommonVariableCollection collection, CommonVariableCollection defaultCollection, Guid roofscapeID)
        {
            return new AutoFrameEntity(ft, rec, collection, defaultCollection, roofscapeID);
        }
    }

    public class FillGapsFactory
    {
        /// <summary>
        /// Wraps the given gap data cache in a new gap-filling entity, passing it through
        /// unchanged.
        /// </summary>
        public static IFillGaps NewInstance(GapDataCache gapData)
        {
            return new FillGapsEntity(gapData);
        }
    }

}
