using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the panel output files (part 283's ShopNet export, 103's, 186's reports) read of any
    /// common wall: its weight (its plate lines are in CommonWall.PlatePoints.cs).
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>
        /// The wall's weight: the weight as built of everything it holds that has one, rounded to
        /// a whole number (as a structural's weight is given).
        /// </summary>
        public int Weight()
        {
            float weight = 0f;
            foreach (IExposesWeight exposesWeight in InternalEntities.Filter(true, typeof(IExposesWeight)))
            {
                weight += exposesWeight.GetActualWeight();
            }
            return (int)Math.Round(weight);
        }
    }
}
