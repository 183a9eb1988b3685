/*
 * Wraps a webbing detail container for display in a property grid. It owns its own
 * DetailTrussWebbingDetailProperties, either default or copied through that type's copy
 * constructor. Setup gives it a single child, a DisplayWebbingDetailProperties marked as a roof
 * webbing detail. Edits in that child are written back by replacing the owned container's webbing
 * value. The owned container is returned both as ContainedDetailProperties and as the base
 * properties. Visibility depends on application, configuration and job style settings.
 */
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Serialization;
using Daldaren.Utilities;
using System;
using System.ComponentModel;
using static Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared.DisplayProperties
{
   /// <summary>
   /// Display version of the Webbing Library Detail properties.
   /// </summary>
   public class DisplayDetailTrussWebbingDetailProperties : CompositeDisplayProperties, IDisplayRoofTrussDetailProperty, IJobSettings
   {
      private DetailTrussWebbingDetailProperties _inputWebProperties;

      // IJobSettings ...
      private bool _inEditMode = false;

      #region Constructors ...
      public DisplayDetailTrussWebbingDetailProperties() : base()
      {
         // The default container starts with SpecifyWebbing defaults, and the child row is built
         // from them.
         _inputWebProperties = new DetailTrussWebbingDetailProperties();

         SetupCompositeProperties();
      }

      public DisplayDetailTrussWebbingDetailProperties(DisplayDetailTrussWebbingDetailProperties dispProps)
      {
         // Makes a new container from the source's, so the two display objects never share a
         // container instance.
         _inputWebProperties = new DetailTrussWebbingDetailProperties(dispProps._inputWebProperties);
      
         SetupCompositeProperties();
      }

      public DisplayDetailTrussWebbingDetailProperties(DetailTrussWebbingDetailProperties props)
      {
         _inputWebProperties =  new DetailTrussWebbingDetailProperties(props);
  
         SetupCompositeProperties();
      }
      #endregion Constructors ...

      [Browsable(false)]
      public DetailTrussWebbingDetailProperties InputWebProperties
      {
         get { return _inputWebProperties; }
         private set
         {
            _inputWebProperties = value;
         }
      }

      #region Private Functions
      private void SetupCompositeProperties()
      {
         // Clearing first means setup always leaves exactly one child, even if it is called again.
         CompositeProperties.Clear();

         var displayType = WebbingPropertyDisplayType.PosiStrut;
         // The child wraps the current webbing value. Later changes reach the owned container only
         // through WebbingDetailPropertiesChanged.
         var webbingLibraryDetailDisplayProperties = new DisplayWebbingDetailProperties(_inputWebProperties.WebbingDetailProperties, displayType);
         webbingLibraryDetailDisplayProperties.PropertyValueChanged += WebbingDetailPropertiesChanged;

         // For now roof detail only...
         webbingLibraryDetailDisplayProperties.IsRoofWebbingDetail = true;

         CompositeProperties.Add(webbingLibraryDetailDisplayProperties);
      }

      /// <summary>
      /// On Webbing Library Detail Properties changed
      /// </summary>
      private void WebbingDetailPropertiesChanged(IDisplayProperties container)
      {
         if (container is DisplayWebbingDetailProperties displayWebbingDetailProperties)
         {
            // Replaces the reference held by the owned container, so ContainedDetailProperties and
            // GetBaseProperties both return the edited value.
            _inputWebProperties.WebbingDetailProperties = displayWebbingDetailProperties.ContainedProperties;
         }
      }

      #endregion Private Functions

      #region IDisplayRoofTrussDetailProperty

      [Browsable(false)]
      public IRoofTrussDetailProperty ContainedDetailProperties => InputWebProperties;

      #endregion

      #region IJobSettings
      [Browsable(false)]
      public bool InEditMode
      {
         get
         {
            return _inEditMode;
         }
         set
         {
            _inEditMode = value;
         }
      }

      JobApplicationStyle _jobApplicationStyle;

      [Browsable(false)]
      public JobApplicationStyle JobApplicationStyle
      {
         get { return _jobApplicationStyle; }
         set { _jobApplicationStyle = value; }
      }
      #endregion IJobSettings

      #region ISettingsID

      [Browsable(false)]
      public Guid SettingsID
      {
         // Builds a new Guid from a fixed string on each read, so every call returns the same
         // value.
         get { return new Guid("DB5546D9-32E3-4D07-A24E-CB128B44C9E7"); }
      }

      #endregion ISettingsID

      #region IDisplayProperties
      [Browsable(false)]
      public override Boolean Browsable
      {
         get
         {
            // Shown only in truss configurations with integration: an undefined job style follows
            // the new-job default, otherwise the job must include the LormeNixModel flag.
            return base.Browsable && ApplicationSettings.ApplicationSupportsTrussIntegration
                  && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Truss)
                  && ((_jobApplicationStyle == JobApplicationStyle.Undefined && ApplicationSettings.NewJobsUseTrussIntegration) || _jobApplicationStyle.HasFlag(JobApplicationStyle.LormeNixModel));
         }
         set
         {
            // The base flag is only one condition of the getter. Setting it to true does not make
            // the item visible when the other conditions fail.
            base.Browsable = value;
         }
      }
      #endregion IDisplayProperties

      #region IDisplayPropertyWithBase

      [Browsable(false)]
      public override PropertiesBase GetBaseProperties()
      {
         // The same instance as InputWebProperties and ContainedDetailProperties.
         return InputWebProperties;
      }

      [Browsable(false)]
      public override string DisplayPropertyName
      {
         get { return Text(Daldaren.LocalizedStrings.Strings.ID.WebbingDetailLibrarySettingName); }
      }

      [Browsable(false)]
      public override string DisplayPropertyTypeName
      {
         get
         {
            var localdviewed = ViewedAsProperties;
            return Text(Daldaren.LocalizedStrings.Strings.ID.WebbingDetailLibrarySettingName);
         }
      }

      [Browsable(false)]
      public ID CategoryName
      {
         get { return Daldaren.LocalizedStrings.Strings.ID.WebbingDetailLibrarySettingName; }
      }
   
      [Browsable(false)]
      public int CategorySortHint
      {
         // Fixed sort hint, so this item's position does not depend on any other setting.
         get { return 1; }
      }

      public override SettingCategory SettingDefaultCategory
      {
         get { return DefaultSettingCategories.PosiStrutDetail; }
      }

      #endregion
   }
}
