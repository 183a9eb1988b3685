namespace Daldaren.Entity.Wall.Blocking
{
    #region Usings

    using System;
    using Daldaren.Geometry;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared.DisplayProperties.Wall.Blocking;

    #endregion

    #region Naming Conventions

    //  blocking - infilling - poring
    //  in walls - in roof - in floors

    // Determines if the row is automatically maintained (U - Unowned because
    // it entity container is owned by something else )
    // or if it is manually maintained by the user (O - Owned because it is owned
    //  by this object.)

    #endregion

    [Serializable]
    public class BlockingRowFactory
    {
        #region Constructors

        /// <summary>
        /// System-generated rows are AutomaticBlocking, maintained by the wall; user rows are
        /// AccessoryBlocking, maintained by the user.
        /// </summary>
        public static IBlockingRow NewInstance(LineSeg refSeg, IBlockingProperties props, bool systemGenerated)
        {
            IBlockingRow block;
            if (systemGenerated)
            {
                block = new AutomaticBlocking(refSeg, props);
            }
            else
            {
                block = new AccessoryBlocking(refSeg, props);
            }
            return block;
        }
        #endregion
    }
}
