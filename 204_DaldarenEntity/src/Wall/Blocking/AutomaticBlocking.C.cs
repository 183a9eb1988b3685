using System;

namespace Daldaren.Entity.Wall.Blocking
{
    partial class AutomaticBlocking
    {
        /// <summary>Takes the row out of its wall (the wall lays its automatic rows anew); false when nothing holds it.</summary>
        public bool Delete()
        {
            return RemoveFromParentContainer();
        }
    }
}
