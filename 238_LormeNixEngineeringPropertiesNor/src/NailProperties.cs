/*
 * Stores nail capacity data: an array of nail property rows, plus shear and tension capacities
 * keyed by integer and by structural group. Two serialization paths share these fields. Runtime
 * serialization stores the fields directly, and OnDeserialized swaps any null field for an empty
 * container. XML serialization writes list proxies instead: OnBeforeXmlSerialize fills them, the
 * serializer reads or writes them, OnAfterXmlDeserialize loads them into the real containers, and
 * OnDoneXmlSerialization drops them. Clone makes a deep copy through the copy constructor.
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
   public sealed class NailProperties : FastenerProperties, INailProperties
   {
      #region Properties
      [XmlIgnore]
      public INailPropertyValues[] Properties
      {
         get { return _properties; }
         // A null value becomes an empty array, so Properties never returns null and the copy
         // constructor and XML conversion can read it without checks.
         set { _properties = value ?? new INailPropertyValues[0]; }
      }
      #endregion

      [XmlIgnore]
      public Dictionary<int, float> ShearCapacities
      {
         get { return _shearCapacities; }
         // The private setter exists for OnDeserialized, which passes null to get a fresh empty
         // dictionary.
         private set { _shearCapacities = value ?? new Dictionary<int, float>(); }
      }

      [XmlIgnore]
      public Dictionary<int, float> TensionCapacities
      {
         get { return _tensionCapacities; }
         private set { _tensionCapacities = value ?? new Dictionary<int, float>(); }
      }

      [XmlIgnore]
      public Dictionary<StructuralGroupValues, TestedCapacities> ShearTestedCapacities
      {
         get { return _shearTestedCapacities; }
         private set { _shearTestedCapacities = value ?? new Dictionary<StructuralGroupValues, TestedCapacities>(); }
      }

      [XmlIgnore]
      public Dictionary<StructuralGroupValues, TestedCapacities> TensionTestedCapacities
      {
         get { return _tensionTestedCapacities; }
         private set { _tensionTestedCapacities = value ?? new Dictionary<StructuralGroupValues, TestedCapacities>(); }
      }

      /// <summary>
      /// Stands in for Properties in XML, since XmlSerializer cannot handle the interface-typed
      /// array. It holds data only between OnBeforeXmlSerialize and OnDoneXmlSerialization, or
      /// after the serializer sets it.
      /// </summary>
      [XmlArray("Properties")]
      public List<NailPropertyValues> PropertiesProxy
      {
         get { return _propertiesProxy; }
         set { _propertiesProxy = value; }
      }

      /// <summary>
      /// The dictionaries are written as lists of KVP items because XmlSerializer cannot serialize
      /// dictionaries directly.
      /// </summary>
      [XmlArray("ShearCapacities")]
      [XmlArrayItem("Item")]
      public List<KVP<float>> ShearCapacitiesProxy
      {
         get { return _shearCapacitiesProxy; }
         set { _shearCapacitiesProxy = value; }
      }

      [XmlArray("TensionCapacities")]
      [XmlArrayItem("Item")]
      public List<KVP<float>> TensionCapacitiesProxy
      {
         get { return _tensionCapacitiesProxy; }
         set { _tensionCapacitiesProxy = value; }
      }

      [XmlArray("ShearTestedCapacities")]
      [XmlArrayItem("Item")]
      public List<KVP<TestedCapacities>> ShearTestedCapacitiesProxy
      {
         get { return _shearTestedCapacitiesProxy; }
         set { _shearTestedCapacitiesProxy = value; }
      }

      [XmlArray("TensionTestedCapacities")]
      [XmlArrayItem("Item")]
      public List<KVP<TestedCapacities>> TensionTestedCapacitiesProxy
      {
         get { return _tensionTestedCapacitiesProxy; }
         set { _tensionTestedCapacitiesProxy = value; }
      }
      
      #region ctors
      
      public NailProperties()
      {
         
      }
      
      /// <summary>
      /// Every row is cast to NailPropertyValues and cloned, so a row of any other
      /// INailPropertyValues type throws InvalidCastException. Tested capacities are cloned per
      /// entry, so the copy shares no TestedCapacities objects with the source.
      /// </summary>
      public NailProperties(NailProperties copy):base(copy)
      {
         _properties = new NailPropertyValues[copy.Properties.Length];
         for ( int i = 0; i < copy.Properties.Length; ++i )
         {
            _properties[i] = (NailPropertyValues)((NailPropertyValues) copy.Properties[i]).Clone();
         }
         
         // The targets are this instance's own dictionaries, already empty from their field
         // initializers, so Add meets no duplicate keys.
         CopyDict(copy.ShearCapacities, _shearCapacities);
         CopyDict(copy.TensionCapacities, _tensionCapacities);
         CopyDict(copy.ShearTestedCapacities, _shearTestedCapacities);
         CopyDict(copy.TensionTestedCapacities, _tensionTestedCapacities);
      }
      
      /// <summary>
      /// Runtime deserialization skips field initializers, so these fields can arrive null. Each
      /// null field is reset through its setter, which substitutes an empty container.
      /// </summary>
      [System.Runtime.Serialization.OnDeserialized]
      private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
      {
         if ( _properties == null )
         {
            Properties = null;
         }
         
         if ( _shearCapacities == null )
         {
            ShearCapacities = null;
         }
         
         if ( _shearTestedCapacities == null )
         {
            ShearTestedCapacities = null;
         }
         
         if ( _tensionCapacities == null )
         {
            TensionCapacities = null;
         }
         
         if ( _tensionTestedCapacities == null )
         {
            TensionTestedCapacities = null;
         }
      }
      #endregion

      public override object Clone()
      {
         return new NailProperties(this);
      }
      
      #region private methods
      /// <summary>
      /// Uses Add, which throws ArgumentException if the target already holds a key.
      /// </summary>
      private void CopyDict(Dictionary<int, float> dictSource, Dictionary<int, float> dictTarget)
      {
         foreach ( var pair in dictSource )
         {
            dictTarget.Add(pair.Key, pair.Value);
         }
      }
      
      /// <summary>
      /// Each TestedCapacities value is cloned, while the StructuralGroupValues keys are reused as
      /// they are.
      /// </summary>
      private void CopyDict(Dictionary<StructuralGroupValues, TestedCapacities> dictSource,
                            Dictionary<StructuralGroupValues, TestedCapacities> dictTarget)
      {
         foreach ( var pair in dictSource )
         {
            dictTarget.Add(pair.Key, (TestedCapacities) pair.Value.Clone());
         }
      }
      #endregion

      /// <summary>
      /// Base state is prepared first. The Cast throws if any row is not a NailPropertyValues,
      /// because the proxy list is typed to the concrete class.
      /// </summary>
      public override void OnBeforeXmlSerialize()
      {
         base.OnBeforeXmlSerialize();
         
         _propertiesProxy = _properties.Cast<NailPropertyValues>().ToList();
         _shearCapacitiesProxy = _shearCapacities.DictionaryToList();
         _tensionCapacitiesProxy = _tensionCapacities.DictionaryToList();
         _shearTestedCapacitiesProxy = _shearTestedCapacities.DictionaryToList();
         _tensionTestedCapacitiesProxy = _tensionTestedCapacities.DictionaryToList();
      }
      
      /// <summary>
      /// The Properties setter turns a missing proxy into an empty array. The capacity lists are
      /// loaded into the existing dictionaries, and the base hook runs last, after this class's
      /// state is restored.
      /// </summary>
      public override void OnAfterXmlDeserialize()
      {
         Properties = _propertiesProxy?.ToArray();
         
         _shearCapacitiesProxy.ListToDictionary(_shearCapacities);
         _tensionCapacitiesProxy.ListToDictionary(_tensionCapacities);
         
         _shearTestedCapacitiesProxy.ListToDictionary(_shearTestedCapacities);
         _tensionTestedCapacitiesProxy.ListToDictionary(_tensionTestedCapacities);
         
         base.OnAfterXmlDeserialize();
      }
      
      /// <summary>
      /// Drops the proxies once serialization is over, so they do not keep a second copy of the
      /// data.
      /// </summary>
      public override void OnDoneXmlSerialization()
      {
         base.OnDoneXmlSerialization();
         
         _propertiesProxy = null;
         _shearCapacitiesProxy = null;
         _tensionCapacitiesProxy = null;
         _shearTestedCapacitiesProxy = null;
         _tensionTestedCapacitiesProxy = null;
      }

      /// <summary>
      /// The proxies are NonSerialized, so runtime serialization stores only the real containers.
      /// </summary>
      [NonSerialized]
      private List<NailPropertyValues> _propertiesProxy;

      [NonSerialized]
      private List<KVP<float>> _shearCapacitiesProxy;

      [NonSerialized]
      private List<KVP<float>> _tensionCapacitiesProxy;

      [NonSerialized]
      private List<KVP<TestedCapacities>> _shearTestedCapacitiesProxy;

      [NonSerialized]
      private List<KVP<TestedCapacities>> _tensionTestedCapacitiesProxy;

      /// <summary>
      /// Initialized empty so that a new instance never exposes null.
      /// </summary>
      private INailPropertyValues[] _properties = new INailPropertyValues[0];

      private Dictionary<int, float> _shearCapacities = new Dictionary<int, float>();
      private Dictionary<int, float> _tensionCapacities = new Dictionary<int, float>();
      private Dictionary<StructuralGroupValues, TestedCapacities> _shearTestedCapacities = new Dictionary<StructuralGroupValues, TestedCapacities>();
      private Dictionary<StructuralGroupValues, TestedCapacities> _tensionTestedCapacities = new Dictionary<StructuralGroupValues, TestedCapacities>();
   }
}
