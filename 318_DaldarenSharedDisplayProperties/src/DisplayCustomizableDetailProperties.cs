/*
 * Base for display wrappers around a CustomizableDetailProperties. For a custom detail, it asks
 * the design engine for the detail's user-defined variables and adds each one to
 * CompositeProperties as a child display row. Library templates may cap a variable's value, and
 * the parapet height can be capped when that feature is enabled. When a variable row changes, the
 * edit is written back as a new CustomDetailData, and then the UpdateLocalProperties hook runs.
 * Templates come from the truss detail library through LibrarySettingsAccessor. The constructors
 * may build variables before that accessor is assigned, so its first assignment rebuilds any
 * variables already present.
 */
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;
using Daldaren.Truss.Engine.Details.RoofOrCeiling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using static Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared.DisplayProperties
{
   [Serializable]
   public abstract class DisplayCustomizableDetailProperties : CompositeDisplayProperties, ITrussDetailData, ILibrarySettingsAccessorConsumer
   {
      private bool inEditMode;
      /// <summary>
      /// The wrapped model object that every read and write in this class goes through.
      /// </summary>
      protected CustomizableDetailProperties containedProperties;
      /// <summary>
      /// The variable rows currently built. It stays null until AddVariables runs past its checks.
      /// </summary>
      private List<DisplayVariableValueProperties> variables;
      /// <summary>
      /// The field values, not the abstract CategoryName and CategorySortHint properties, are
      /// passed to GetVariableDisplayItems to group the variable rows. By default they are
      /// DetailCategory and 100.
      /// </summary>
      private ID categoryName = Strings.ID.DetailCategory;
      private int categorySortHint = 100;
      private ILibrarySettingsAccessor librarySettingsAccessor;
      /// <summary>
      /// Cache filled by TemplatesFromLibrary on its first read and returned unchanged afterwards.
      /// </summary>
      private IEnumerable<TrussDetailTemplateProperties> libraryTemplates;

      [Browsable(false)]
      public abstract Strings.ID CategoryName { get; }

      [Browsable(false)]
      public abstract int CategorySortHint { get; set; }

      [Browsable(false)]
      public bool InEditMode
      {
         get { return inEditMode; }
         set { inEditMode = value; }
      }

      /// <summary>
      /// Leaves containedProperties null, so members that read it need a derived class or caller to
      /// assign it first.
      /// </summary>
      public DisplayCustomizableDetailProperties()
      {

      }

      public DisplayCustomizableDetailProperties( CustomizableDetailProperties properties )
      {
         containedProperties = properties;

         AddVariables( properties );
      }

      /// <summary>
      /// Variables built here use the given category and sort hint instead of the defaults.
      /// </summary>
      public DisplayCustomizableDetailProperties( CustomizableDetailProperties properties, ID categoryName, int categorySortHint )
      {
         containedProperties = properties;
         this.categoryName = categoryName;
         this.categorySortHint = categorySortHint;

         AddVariables( properties );
      }

      /// <summary>
      /// Nothing is added unless the detail is custom, has CustomDetailData, the engine and its
      /// CustomDetailCreator exist, and IncludeVariableProperties is set. Otherwise the variables
      /// field keeps its previous value.
      /// </summary>
      private void AddVariables( CustomizableDetailProperties properties )
      {
         if (IsCustomDetail && (properties.CustomDetailData != null) && TrussDesignEngineUtility.EngineExists && properties.IncludeVariableProperties)
         {
            var creator = TrussDesignEngineUtility.Engine.CustomDetailCreator ;
            if (creator != null)
            {
               var detailInfo = properties.CustomDetailData.CustomDetailInfo;

               var variablesFromEngine = creator.GetUserDefinedVariables(detailInfo);
               // Library constraints are applied only when an accessor is set and the engine
               // returned at least one variable. Otherwise the engine's variables are used as they
               // are.
               if ((LibrarySettingsAccessor != null) && variablesFromEngine.Any())
               {
                  var template = GetTemplateFromLibrary(LibrarySettingsAccessor, properties.CustomDetailData.DetailName, properties.DetailConditionType);
                  // A missing template gives an empty list, so each variable then falls through to
                  // the parapet check or a plain copy.
                  var variablesFromLibrary = template?.CustomVariables ?? Enumerable.Empty<ILineParameterVariable<float>>();

                  var updatedVariables = new List<ILineParameterVariable>();
                  foreach (ILineParameterVariable<float> variable in variablesFromEngine)
                  {
                     // Matches a template variable by exact name. Its maximum is used only when it
                     // carries constraints and reports a valid maximum.
                     var templateVariable = variablesFromLibrary.FirstOrDefault(e => e.Name == variable.Name) as ILineParameterVariableWithConstraints<float>;
                     if ((templateVariable != null) && templateVariable.HasValidMaxValue)
                     {
                        // Takes the engine's name, description, type, value and order, and the
                        // template's maximum.
                        updatedVariables.Add(DisplayVariableDefinition.UserDefinedLineParameterVariable.NewVariable(variable.Name, variable.Description, variable.Type, variable.Value, variable.Order, templateVariable.MaxValue));
                     }
                     else
                     {
                        if (RoofDetailUtil.IsBoxGutterParapetEnabled)
                        {
                           // Either the name or the description may identify the parapet height.
                           // Its cap is RoofDetailUtil.ParapetHeightMax converted by
                           // DistanceToSuite into the default units instance.
                           if (RoofDetailUtil.IsParapetHeightVariableName(variable.Name) || RoofDetailUtil.IsParapetHeightVariableName(variable.Description))
                           {
                              updatedVariables.Add(DisplayVariableDefinition.UserDefinedLineParameterVariable.NewVariable(variable.Name, variable.Description, variable.Type, variable.Value, variable.Order, UnitsFactory.DefaultInstance.DistanceToSuite(RoofDetailUtil.ParapetHeightMax)));
                              continue;
                           }
                        }

                        // Variables with no template maximum and no parapet match are copied
                        // without a maximum.
                        updatedVariables.Add(DisplayVariableDefinition.UserDefinedLineParameterVariable.NewVariable(variable));
                     }
                  }

                  variablesFromEngine = updatedVariables;
               }

               // The index starts at 0. The category and sort hint fields place the rows in the
               // grid.
               variables = DisplayVariableValueProperties.GetVariableDisplayItems(variablesFromEngine, 0, categoryName, categorySortHint).ToList();
               foreach (var variable in variables)
               {
                  this.CompositeProperties.Add(variable);
                  // Each row reports its edits back through VariablePropertiesChanged.
                  variable.PropertyValueChanged += VariablePropertiesChanged;
               }
            }
         }
      }

      private void VariablePropertiesChanged(IDisplayProperties displayProps)
      {
         // Writes the edited values into CustomDetailData first, so that UpdateLocalProperties
         // sees the updated detail.
         HandleVariableValueChange();
         UpdateLocalProperties();
      }

      private void RemoveVariables()
      {
         // Iterates from the end, so removing an item does not shift the items still to be
         // checked.
         for (int i = CompositeProperties.Count - 1; i >= 0; --i)
         {
            var item = CompositeProperties[i];
            if (item is DisplayVariableValueProperties)
            {
               this.CompositeProperties.Remove(item);
            }
         }
      }

      private void RefreshVariables()
      {
         // Rebuilds only if rows already exist. With none, nothing changes, even if a rebuild
         // would now produce some.
         if (variables?.Any() == true)
         {
            RemoveVariables();
            variables = null;
            AddVariables(containedProperties);
         }
      }

      [Browsable(false)]
      public bool IsCustomDetail
      {
         get
         {
            return containedProperties.IsCustomDetail;
         }
      }

      [Browsable(false)]
      public bool IsCustomAndNotUsingPicker
      {
         get
         {
            // True only for a custom detail whose condition type is neither the default value nor
            // UsePickerProperty. DisplayCustomDetailName is shown only in that case.
            return IsCustomDetail && this.containedProperties.DetailConditionType != default(CustomDetailCondition) && this.containedProperties.DetailConditionType != CustomDetailCondition.UsePickerProperty;
         }
      }

      /// <summary>
      /// Keeps CustomDetailData in step with the custom flag. Rows are added or removed only when
      /// the object is not viewed as properties.
      /// </summary>
      protected void OnIsCustomDetailChange(string detailName = null)
      {
         if (!IsCustomDetail)
         {
            containedProperties.CustomDetailData = null;
            if (!ViewedAsProperties)
            {
               RemoveVariables();
            }
         }
         else
         {
            // A null name becomes empty, so LoadFromLibrary takes the first template for the
            // condition type.
            if (detailName == null)
            {
               detailName = string.Empty;
            }

            List<PointLoadTemplateProperties> pointLoadSimulationPropertiesList;
            List<LineLoadTemplateProperties> lineLoadSimulationPropertiesList;
            // The template's point and line load lists are copied onto the model along with the
            // detail data. When no template is found, all three become null.
            containedProperties.CustomDetailData = LoadFromLibrary(LibrarySettingsAccessor, containedProperties.DetailConditionType, detailName, out pointLoadSimulationPropertiesList, out lineLoadSimulationPropertiesList);
            containedProperties.PointLoadSimulationPropertiesList = pointLoadSimulationPropertiesList;
            containedProperties.LineLoadSimulationPropertiesList = lineLoadSimulationPropertiesList;
            if (!ViewedAsProperties)
            {
               AddVariables(containedProperties);
            }
         }
      }

      [Browsable(false)]
      public IEnumerable<DisplayVariableValueProperties> Variables
      {
         get { return variables; }
      }

      [Browsable(false)]
      public ILibrarySettingsAccessor LibrarySettingsAccessor
      {
         get { return librarySettingsAccessor; }
         set
         {
            // True only for a change from null to non-null. Reassigning a different accessor, or
            // clearing it, triggers no rebuild.
            var firstSet = (librarySettingsAccessor == null) && (value != null);

            librarySettingsAccessor = value;

            if (firstSet)
            {
               RefreshVariables();
            }
         }
      }

      [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
      [SortHint((ushort)DetailSortOrder.Name)]
      [RefreshProperties(RefreshProperties.All)]
      [LocDisplayName(Strings.ID.DetailCustomDetailNameDisplayName)]
      [LocDescription(Strings.ID.DetailCustomDetailNameDescription)]
      [DynamicBrowsable("IsCustomAndNotUsingPicker")]
      public StringPicker DisplayCustomDetailName
      {
         get
         {
            // With no CustomDetailData, an empty name is selected, and CustomDetailPicker adds it
            // to the choices.
            var customDetailNameForProperty = (containedProperties.CustomDetailData == null) ? String.Empty : containedProperties.CustomDetailData.DetailName;
            var picker = CustomDetailPicker(customDetailNameForProperty);
            return (picker);
         }

         set
         {
            var customDetailName = (containedProperties.CustomDetailData == null) ? String.Empty : containedProperties.CustomDetailData.DetailName;
            // Compares against the picker's current data as a string. Choosing the name already in
            // use skips the reload and the row rebuild.
            if (customDetailName != value.CurrentData as string)
            {
               List<PointLoadTemplateProperties> pointLoadSimulationPropertiesList;
               List<LineLoadTemplateProperties> lineLoadSimulationPropertiesList;
               containedProperties.CustomDetailData = LoadFromLibrary(LibrarySettingsAccessor, containedProperties.DetailConditionType, value.CurrentData as string, out pointLoadSimulationPropertiesList, out lineLoadSimulationPropertiesList);
               containedProperties.PointLoadSimulationPropertiesList = pointLoadSimulationPropertiesList;
               containedProperties.LineLoadSimulationPropertiesList = lineLoadSimulationPropertiesList;
               if (!ViewedAsProperties)
               {
                  // Old rows go first so the new detail's variables do not sit alongside the
                  // previous detail's.
                  RemoveVariables();
                  AddVariables(containedProperties);
               }

               UpdateLocalProperties();
            }
         }
      }

      [Browsable(false)]
      protected EnumPicker DetailTypePicker(System.Enum typeEnum, List<System.Enum> filteredOptions = null)
      {
         // Uses the cached template list, so the result reflects the condition type at the time of
         // its first read.
         var pickerDataSet = TemplatesFromLibrary;

         // This option is visible if there are templates in the library for the condition type
         if (pickerDataSet.Count() > 0)
         {
            if (filteredOptions != null)
            {
               return new EnumPicker(typeEnum, filteredOptions.ToArray());
            }

            return new EnumPicker(typeEnum);
         }

         else
         {
            var tempList = new List<System.Enum>();
            var NoneAvailableString = Strings.Text(Strings.ID.CommonOptionNotAvailable);

            // Remove None Available from the enum list
            if (filteredOptions != null)
            {
               foreach (System.Enum filteredOption in filteredOptions)
               {
                  // With no templates, an option is dropped when its ToString text equals the
                  // localized not-available string. All other options, filtered or from the full
                  // enum, are kept.
                  if (filteredOption.ToString() != NoneAvailableString)
                  {
                     tempList.Add(filteredOption);
                  }
               }
            }
            else
            {
               foreach (System.Enum originalOption in System.Enum.GetValues(typeEnum.GetType()))
               {
                  if (originalOption.ToString() != NoneAvailableString)
                  {
                     tempList.Add(originalOption);
                  }
               }
            }

            return new EnumPicker(typeEnum, tempList.ToArray());
         }
      }

      protected LormeNix.DisplayProperties.StringPicker CustomDetailPicker(string selectedDetail)
      {
         // The selected name is added when absent. For example, library names A and B with
         // selection C give the choices A, B, C with C selected.
         var availableDetails = TemplatesFromLibrary.Select(d => d.DetailName).ToList();
         if( !availableDetails.Contains(selectedDetail))
         {
            availableDetails.Add(selectedDetail);
         }

         // For a non-custom detail no picker is returned at all. The name list built above is
         // discarded.
         if (!IsCustomDetail)
         {
            return null;
         }

         return new StringPicker(availableDetails, selectedDetail);
        }

        /// <summary>
        /// Derived classes must override this. The base version always throws.
        /// </summary>
        internal virtual DetailPicker CreateDetailPicker()
        {
            throw new NotImplementedException("The base class version of this function is not implemented.  Please override.");
        }

        protected void AddCustomDetailTemplates(List<DetailIdentifier> identifierList)
        {
            if (TrussDesignEngineUtility.EngineExists)
            {
                // Reads the library directly instead of using the cache. Each template becomes one
                // identifier holding its name and image polygons, appended to the caller's list.
                var detailSet = ReadTemplatesFromLibrary(LibrarySettingsAccessor, containedProperties.DetailConditionType);

                foreach (var detail in detailSet)
                {
                    var myDetailName = detail.DetailName;
                    var myPolygonList  = detail.ImagePolygons;

                    var newCustomType = new CustomDetailIdentifier(myDetailName, myPolygonList);
                    identifierList.Add(newCustomType);
                }
            }
        }

        /// <summary>
        /// Always queries roof truss templates. Returns an empty sequence when the library setting
        /// is missing or is not a TrussDetailLibrary.
        /// </summary>
        public static IEnumerable<TrussDetailTemplateProperties> ReadTemplatesFromLibrary( ILibrarySettingsAccessor libraryAccessor, CustomDetailCondition condition )
        {
            var librarySetting = libraryAccessor.GetLibrarySetting( typeof( DisplayTrussDetailLibrary ) ) as TrussDetailLibrary;

            if( librarySetting != null )
            {
                // The picker and point-load conditions share one set: picker templates come first,
                // then point-load templates.
                if( condition == CustomDetailCondition.UsePickerProperty || condition == CustomDetailCondition.UsePointLoadsProperty )
                {
                    var pickerDetails = librarySetting.GetDetailTemplateProperties( TrussType.RoofTruss, CustomDetailCondition.UsePickerProperty );
                    var pointLoadsAvailableDetails = librarySetting.GetDetailTemplateProperties( TrussType.RoofTruss, CustomDetailCondition.UsePointLoadsProperty );

                    return pickerDetails.Concat( pointLoadsAvailableDetails );
                }

                return librarySetting.GetDetailTemplateProperties( TrussType.RoofTruss, condition );
            }

            return Enumerable.Empty<TrussDetailTemplateProperties>();
        }

        /// <summary>
        /// Returns the first template whose name matches exactly, or null when none does.
        /// </summary>
        public static TrussDetailTemplateProperties GetTemplateFromLibrary(ILibrarySettingsAccessor libraryAccessor, string detailName, CustomDetailCondition condition)
        {
            return ReadTemplatesFromLibrary(libraryAccessor, condition).FirstOrDefault(d => d.DetailName == detailName);
        }

        /// <summary>
        /// Resolves a template by name, or takes the first template for the condition when the name
        /// is null or empty. It returns the template's data as a new CustomTrussDetailData, or null
        /// when no template is found.
        /// </summary>
        public static CustomTrussDetailData LoadFromLibrary(ILibrarySettingsAccessor libraryAccessor, CustomDetailCondition detailType, string detailName, out List<PointLoadTemplateProperties> pointLoadSimulationPropertiesList, out List<LineLoadTemplateProperties> lineLoadSimulationPropertiesList)
        {
            var detail = string.IsNullOrEmpty(detailName)
               ? ReadTemplatesFromLibrary(libraryAccessor, detailType).FirstOrDefault()
               : GetTemplateFromLibrary(libraryAccessor, detailName, detailType);

            // Both out lists are null when no template was found.
            pointLoadSimulationPropertiesList = detail?.PointLoadSimulationPropertiesList;
            lineLoadSimulationPropertiesList = detail?.LineLoadSimulationPropertiesList;

            // When the template stores variable values, the engine applies them to the design
            // information, so the returned data carries the template's values rather than those in
            // its base design.
            if ((TrussDesignEngineUtility.Engine is not null) && (detail is not null) && (detail.CustomVariables is not null) && detail.CustomVariables.Any())
            {
               var updatedDetailInfo = TrussDesignEngineUtility.Engine.CustomDetailCreator.UpdateUserDefinedVariables(detail.DesignInformation, detail.CustomVariables);

               return (detail is null)
                  ? null
                  : CustomTrussDetailData.NewInstance(detail.DetailName, updatedDetailInfo);
            }

            return (detail is null)
               ? null
               : CustomTrussDetailData.NewInstance(detail.DetailName, detail.DesignInformation);
        }

        private IEnumerable<TrussDetailTemplateProperties> TemplatesFromLibrary
        {
            get
            {
                if (libraryTemplates == null)
                {
                    libraryTemplates = ReadTemplatesFromLibrary(LibrarySettingsAccessor, containedProperties.DetailConditionType);
                }
                return libraryTemplates;
            }
        }

      /// <summary>
      /// Only a custom detail with data and at least one variable row is updated. The detail is
      /// replaced only when HandleVariableUpdates reports a change, keeping the existing name.
      /// </summary>
      public void HandleVariableValueChange()
      {
         var localContainedProperties = containedProperties;
         if( localContainedProperties.IsCustomDetail &&
             (localContainedProperties.CustomDetailData != null) &&
             (variables != null) &&
             variables.Any() &&
             DisplayVariableValueProperties.HandleVariableUpdates( localContainedProperties.CustomDetailData.CustomDetailInfo, variables, out var updatedDetailInfo ) )
         {
            localContainedProperties.CustomDetailData = CustomTrussDetailData.NewInstance( localContainedProperties.CustomDetailData.DetailName, updatedDetailInfo );
         }
      }

      /// <summary>
      /// Hook run after a variable row edit or a name change. Does nothing here.
      /// </summary>
      public virtual void UpdateLocalProperties()
      {

      }
    }
}
