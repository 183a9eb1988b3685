/*
 * Stores screw capacity data: an array of screw property rows, shear capacities nested by a float
 * key and then an integer key, and shear tested capacities by structural group. Runtime
 * serialization does not store the nested dictionary directly. OnSerializing flattens it into an
 * array of key-value arrays, OnSerialized discards that array, and OnDeserialized rebuilds the
 * dictionary from it. XML serialization uses list proxies that are filled in OnBeforeXmlSerialize,
 * read back in OnAfterXmlDeserialize and cleared in OnDoneXmlSerialization. Clone goes through the
 * copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using LormeNix.EngineeringInterfaces;
using static LormeNix.EngineeringInterfaces.XmlSerializationHelper;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
   [Serializable]
   [PersistentlySerializable]
   public sealed class ScrewProperties : FastenerProperties, IScrewProperties
   {
      [XmlIgnore]
      public IScrewPropertyValues[] Properties
      {
         get { return _properties; }
         set { _properties = value ?? new IScrewPropertyValues[0]; }
      }

      [XmlIgnore]
      public Dictionary<float, Dictionary<int, float>> ShearCapacities
      {
         // Get-only: callers can change entries inside the dictionary but cannot replace it.
         get { return _shearCapacities; }
      }

      [XmlIgnore]
      public Dictionary<StructuralGroupValues, TestedCapacities> ShearTestedCapacities
      {
         get { return _shearTestedCapacities; }
         private set { _shearTestedCapacities = value ?? new Dictionary<StructuralGroupValues, TestedCapacities>(); }
      }

      #region Xml Serialization

      [XmlArray("Properties")]
      public List<ScrewPropertyValues> PropertiesProxy
      {
         get { return _propertiesProxy; }
         set { _propertiesProxy = value; }
      }

      [XmlArray("ShearCapacities")]
      [XmlArrayItem("Item")]
      public List<KVP<List<KVP<float>>>> ShearCapacitiesProxy
      {
         get { return _shearCapacitiesProxy; }
         set { _shearCapacitiesProxy = value; }
      }

      [XmlArray("ShearTestedCapacities")]
      [XmlArrayItem("Item")]
      public List<KVP<TestedCapacities>> ShearTestedCapacitiesProxy
      {
         get { return _shearTestedCapacitiesProxy; }
         set { _shearTestedCapacitiesProxy = value; }
      }

      #endregion

      #region Cloning, copying and constructors

      public ScrewProperties()
      {
      }

      /// <summary>
      /// Rows are cast to ScrewPropertyValues and cloned. Each inner shear dictionary is copied
      /// into a new one, so the copy can change its entries independently. Tested capacities are
      /// assigned by reference, so both objects hold the same TestedCapacities instances.
      /// </summary>
      public ScrewProperties(ScrewProperties copy) : base(copy)
      {
         _properties = new ScrewPropertyValues[copy.Properties.Length];
         for (int i = 0; i < copy.Properties.Length; ++i)
         {
            _properties[i] = (ScrewPropertyValues)((ScrewPropertyValues)copy.Properties[i]).Clone();
         }

         foreach (var outerPair in copy.ShearCapacities)
         {
            var innerCopy = new Dictionary<int, float>();
            foreach (var pair in outerPair.Value)
            {
               innerCopy[pair.Key] = pair.Value;
            }

            _shearCapacities[outerPair.Key] = innerCopy;
         }

         foreach (var pair in copy.ShearTestedCapacities)
         {
            _shearTestedCapacities[pair.Key] = pair.Value;
         }
      }

      /// <summary>
      /// Rebuilds the nested dictionary from the flattened array, or creates an empty one if none
      /// was stored. For example, an array holding (1.5, [(2, 100)]) becomes {1.5: {2: 100}}. The
      /// array is then cleared, since it only carries the data.
      /// </summary>
      [System.Runtime.Serialization.OnDeserialized]
      private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
      {
         _shearCapacities = _shearCapacitiesSerialized?.ToDictionary(
                               sc => sc.Key,
                               sc => sc.Value.ToDictionary(kvp => kvp.Key, kvp => kvp.Value))
                            ?? new Dictionary<float, Dictionary<int, float>>();
         _shearCapacitiesSerialized = null;

         if (_shearTestedCapacities == null)
         {
            ShearTestedCapacities = null;
         }
      }

      /// <summary>
      /// The nested dictionary field is NonSerialized, so its contents are copied into a plain
      /// array of arrays before the object is written.
      /// </summary>
      [System.Runtime.Serialization.OnSerializing]
      private void OnSerializing(System.Runtime.Serialization.StreamingContext context)
      {
         _shearCapacitiesSerialized = _shearCapacities.Select(
            c => new KeyValuePair<float, KeyValuePair<int, float>[]>(c.Key, c.Value.ToArray()))
            .ToArray();
      }

      /// <summary>
      /// Releases the flattened array once writing is done.
      /// </summary>
      [System.Runtime.Serialization.OnSerialized]
      private void OnSerialized(System.Runtime.Serialization.StreamingContext context)
      {
         _shearCapacitiesSerialized = null;
      }

      #endregion

      #region IClonable Members

      public override object Clone()
      {
         return new ScrewProperties(this);
      }

      #endregion

      #region Cross platform serialization

      /// <summary>
      /// This is the field that carries shear capacities in stored data. It is non-null only while
      /// runtime serialization is in progress.
      /// </summary>
      private KeyValuePair<float, KeyValuePair<int, float>[]>[] _shearCapacitiesSerialized;

      public override void OnBeforeXmlSerialize()
      {
         base.OnBeforeXmlSerialize();

         _propertiesProxy = _properties.Cast<ScrewPropertyValues>().ToList();
         _shearTestedCapacitiesProxy = _shearTestedCapacities.DictionaryToList();
         // The nested dictionary becomes a list whose items each hold an inner list of KVP
         // entries.
         _shearCapacitiesProxy = _shearCapacities.NestedDictionaryToList();
      }

      public override void OnAfterXmlDeserialize()
      {
         // The Properties setter turns a missing proxy into an empty array. Base restoration runs
         // after this class's containers are filled.
         Properties = _propertiesProxy?.ToArray();

         _shearTestedCapacitiesProxy.ListToDictionary(_shearTestedCapacities);
         _shearCapacitiesProxy.ListToNestedDictionary(_shearCapacities);

         base.OnAfterXmlDeserialize();
      }

      public override void OnDoneXmlSerialization()
      {
         base.OnDoneXmlSerialization();

         _propertiesProxy = null;
         _shearTestedCapacitiesProxy = null;
         _shearCapacitiesProxy = null;
      }

      [NonSerialized]
      private List<ScrewPropertyValues> _propertiesProxy;

      [NonSerialized]
      private List<KVP<List<KVP<float>>>> _shearCapacitiesProxy;

      [NonSerialized]
      private List<KVP<TestedCapacities>> _shearTestedCapacitiesProxy;

      /// <summary>
      /// Empty by default, and the Properties setter keeps it non-null.
      /// </summary>
      private IScrewPropertyValues[] _properties = new IScrewPropertyValues[0];

      [NonSerialized]
      private Dictionary<float, Dictionary<int, float>> _shearCapacities = new Dictionary<float, Dictionary<int, float>>();
      private Dictionary<StructuralGroupValues, TestedCapacities> _shearTestedCapacities = new Dictionary<StructuralGroupValues, TestedCapacities>();

      #endregion

   }
}
