/*
 * Holds the webbing settings of a roof truss detail as a single WebbingDetailProperties value. New
 * instances take defaults with the webbing method set to SpecifyWebbing. Copies get their value
 * through WebbingDetailProperties.New, built from the source container. Binary serialization goes
 * through SerializeHelper in both directions. After loading, OnDeserialization swaps the loaded
 * value for the result of WebbingDetailProperties.Intern. SameDetailProperties compares containers
 * by reference identity of that value, not by field contents.
 */
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
   /// <summary>
   /// A properties container class that contains the webbing detail properties for a roof in the Truss Properties grid.
   /// </summary>
   [Serializable]
   public class DetailTrussWebbingDetailProperties : PropertiesBase, IPersist, IRoofTrussDetailProperty
   {
      private WebbingDetailProperties _webbingDetailProperties;

      #region Constructors
      public DetailTrussWebbingDetailProperties() : base()
      {
         this.InitializeDefaultValues();
      }

      /// <summary>
      /// ctor
      /// </summary>
      public DetailTrussWebbingDetailProperties(DetailTrussWebbingDetailProperties inputWebProps)
      {
         // The copy constructor bypasses InitializeDefaultValues. Its only state comes from the
         // source's webbing value.
         this.InitializeValues( inputWebProps );
      }

      #endregion

      public void InitializeValues( DetailTrussWebbingDetailProperties inputWebProps )
      {
         // Builds a value from the source's webbing properties through New, so the field never
         // takes the source's reference directly.
         this.WebbingDetailProperties = Shared.DisplayProperties.WebbingDetailProperties.New( inputWebProps.WebbingDetailProperties );
      }

      #region Persistence ...

      // For binary serialization ...
      private DetailTrussWebbingDetailProperties( SerializationInfo info, StreamingContext context )
      {
         // Field restoration is left entirely to SerializeHelper. The webbing value is only
         // replaced by its interned form later, in OnDeserialization.
         SerializeHelper.DataIn( this, info, context );
      }

      public void GetObjectData( SerializationInfo info, StreamingContext context )
      {
         SerializeHelper.DataOut( this, info, context );
      }

      /// <summary>
      /// IDeserializationCallback ...
      /// </summary>
      public void OnDeserialization( Object sender )
      {
         // Use the interned properties if possible
         this.WebbingDetailProperties = Shared.DisplayProperties.WebbingDetailProperties.Intern( this.WebbingDetailProperties );
      }
      #endregion

      #region Properties

      [Browsable( false )]
      public WebbingDetailProperties WebbingDetailProperties
      {
         get { return _webbingDetailProperties; }
         set { _webbingDetailProperties = value; }
      }
      #endregion Properties

      #region Implementation of LormeNixProduct.Truss.Properties.PropertiesBase

      public override void InitializeDefaultValues()
      {
         // Defaults are applied to a fresh value first. New_WebbingMethod then returns a value
         // derived from it with the method set to SpecifyWebbing, and that result replaces the
         // field.
         this.WebbingDetailProperties = WebbingDetailProperties.New();
         this.WebbingDetailProperties.InitializeDefaultValues();
         this.WebbingDetailProperties = WebbingDetailProperties.New_WebbingMethod( this.WebbingDetailProperties, WebbingMethodEnum.SpecifyWebbing );
      }
      #endregion Implementation of LormeNixProduct.Truss.Properties.PropertiesBase

      #region IRoofTrussDetailProperty

      public IRoofTrussDetailProperty Copy()
      {
         // Goes through the copy constructor, so the returned container is a distinct object from
         // this one.
         return new DetailTrussWebbingDetailProperties(this);
      }

      public bool SameDetailProperties(object obj)
      {
         var other = obj as DetailTrussWebbingDetailProperties;
         // Reference equality: two containers whose webbing values hold equal settings in separate
         // instances compare as different. A null or differently typed argument gives false.
         return (other != null) && Object.ReferenceEquals(WebbingDetailProperties, other.WebbingDetailProperties);
      }

      public IEnumerable<SettingDependencyData> GetSettingDependencies()
      {
         // Webbing details declare no setting dependencies.
         return Enumerable.Empty<SettingDependencyData>();
      }

      #endregion
      
     #region ISettingDependency

      public bool ContainConsiderLists => false;

      #endregion
   }
}
