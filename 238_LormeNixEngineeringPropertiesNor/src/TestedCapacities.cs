/*
 * Holds a specific-gravity band with three capacities and picks one of them for a given specific
 * gravity; Clone copies all five fields.
 */
using System;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
   [Serializable]
   [PersistentlySerializable]
   public sealed class TestedCapacities : ICloneable
   {
      public float Min
      {
         get { return _min; }
         set { _min = value; }
      }

      public float Max
      {
         get { return _max; }
         set { _max = value; }
      }

      public float MinCapacity
      {
         get { return _minCapacity; }
         set { _minCapacity = value; }
      }

      public float MidCapacity
      {
         get { return _midCapacity; }
         set { _midCapacity = value; }
      }

      public float MaxCapacity
      {
         get { return _maxCapacity; }
         set { _maxCapacity = value; }
      }

      /// <summary>
      /// Values below Min give MinCapacity, values at or above Max give MaxCapacity, and anything
      /// between gives MidCapacity. With Min 0.42 and Max 0.5, an input of 0.40 gives MinCapacity,
      /// 0.42 and 0.49 give MidCapacity, and 0.5 gives MaxCapacity. A NaN input fails both tests
      /// and returns MidCapacity.
      /// </summary>
      public float GetCapacity(float specificGravity)
      {
         float result = _midCapacity;

         if (specificGravity < _min)
         {
            result = _minCapacity;
         }
         else if (specificGravity >= _max)
         {
            result = _maxCapacity;
         }

         return result;
      }

      #region IClonable Members

      public object Clone()
      {
         return new TestedCapacities { _min = _min, _max = _max, _minCapacity = _minCapacity, _midCapacity = _midCapacity, _maxCapacity = _maxCapacity };
      }

      #endregion


      private float _min;
      private float _max;
      private float _minCapacity;
      private float _midCapacity;
      private float _maxCapacity;
   }
}
