/*
 * Holds four float capacity values for a hinge plate on top of DesignValuesBase. Each setter goes
 * through the base Set helper instead of writing its field directly. Equality is supplied to the
 * base through one static EqualityBuilder that lists the same four fields, so the stored fields
 * and the compared fields must be kept in step.
 */
using System;
using System.Xml.Serialization;

using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

using Newtonsoft.Json;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
   [Serializable]
   [PersistentlySerializable]
   public sealed class HingePlateProperties : DesignValuesBase<HingePlateProperties>, IHingePlateProperties
   {
      public HingePlateProperties() : base(true)
      {
      }

      public float Shear
      {
         get { return _shear; }
         set { Set(ref _shear, value); }
      }

      public float Tension
      {
         get { return _tension; }
         set { Set(ref _tension, value); }
      }

      public float Compression
      {
         get { return _compression; }
         set { Set(ref _compression, value); }
      }

      public float SheathedCompression
      {
         get { return _sheathedCompression; }
         set { Set(ref _sheathedCompression, value); }
      }

      /// <summary>
      /// Excluded from JSON and XML output because it is shared, static comparison setup rather
      /// than per-instance data.
      /// </summary>
      [JsonIgnore]
      [XmlIgnore]
      protected override EqualityBuilder<HingePlateProperties> EqualityBuilder
      {
         get { return _equalityBuilder; }
      }

      private float _shear;
      private float _tension;
      private float _compression;
      private float _sheathedCompression;

      #region Equality

      /// <summary>
      /// Built once for all instances; a field added to the class but not listed here plays no part
      /// in equality.
      /// </summary>
      private static readonly EqualityBuilder<HingePlateProperties> _equalityBuilder = new EqualityBuilder<HingePlateProperties>()
                                                                                      .With(hp => hp._shear)
                                                                                      .With(hp => hp._tension)
                                                                                      .With(hp => hp._compression)
                                                                                      .With(hp => hp._sheathedCompression);

      #endregion
   }
}
