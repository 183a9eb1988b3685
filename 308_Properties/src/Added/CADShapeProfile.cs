using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities;
using Daldaren.Shared.Properties.CADTools;

namespace Properties.Shape
{
    /// <summary>
    /// The outline a CAD prism extrudes, which no part declares. Like the prism's properties its
    /// instances are shared: NewShape and Intern hand out the pooled instance.
    /// </summary>
    [Serializable]
    public class CADShapeProfile : ICADShapeProfile
    {
        private static FlyweightPool<CADShapeProfile> pool = new FlyweightPool<CADShapeProfile>(EqualityComparer<CADShapeProfile>.Default, true);

        /// <summary>
        /// The pooled instance of the given profile; null for none.
        /// </summary>
        public static CADShapeProfile NewShape(CADShapeProfile profile)
        {
            return Intern(profile);
        }

        public static CADShapeProfile Intern(CADShapeProfile profile)
        {
            if (profile == null)
                return null;
            return pool.Intern(profile);
        }
    }
}
