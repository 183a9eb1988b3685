using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;

namespace LormeNix.Reporting.ViewModel.Composer
{
    /// <summary>
    /// Returns a list of ComposerPropertyData based on the type of composerItem passed in.
    /// </summary>
    internal class ComposerItemDataFactory : IDataFactory
    {
        private ComposerWorkspaceViewModel _workspaceViewModel;
        private IList<IDataModel> _dataModels;

        public ComposerItemDataFactory(ComposerWorkspaceViewModel workspaceViewModel)
        {
            _workspaceViewModel = workspaceViewModel;
        }

        public IList<IDataModel> ComposerItemDataModels
        {
            get { return _dataModels; }
        }

        public IList<IDataModel> GetDataModels(IDataFactoryRequest request)
        {
            // The previous models are disposed before new ones are built, so models returned by an
            // earlier call must not be used after this call. The new list replaces them even when
            // the request has no data objects, leaving it empty.
            ReleaseDataModels();

            List<IDataModel> models = new List<IDataModel>();
            if (request.DataObjects != null && request.DataObjects.Count > 0)
            {
               
                // Only the first data object is used; any other selected objects are ignored. If
                // it is not a ComposerItem, the cast yields null and the result is an empty list.
                List<IComposerProperty> list = GetComposerProperties(request.DataObjects[0] as ComposerItem);

                foreach (IComposerProperty item in list)
                {
                    ComposerItemPropertyModel model = new ComposerItemPropertyModel(item);
                    models.Add(model);
                }
            }

            _dataModels = models;

            return models;
        }

		private void ReleaseDataModels()
		{
			if (_dataModels != null)
			{
				foreach (IDataModel model in _dataModels)
				{
					(model as IDisposable)?.Dispose();
				}
			}
		}

		/// <summary>
		/// Takes a ComposerItem (BlockContainer, ReportBlockInstance, Floatingblock, ComposedReport) and returns
		/// a collection of PropertyData for its individual properties.
		/// Business intelligence for what should be displayed and what can be edited belongs here.
		/// Note PropertyData/PropertyGridControl use a feature call MemberwiseClone to clone items.  Be sure you,
		/// are always creating new instance of your datafactory items and do not just copy the MemberwiseClone
		/// from the datafactory sample.  Without this functionality you will end up with multiple datafactory items
		/// being selected when shift clicking to select multiple rows within the Actipro Grid
		/// </summary>
		/// <param name="item">ComposerItem to return the data for.</param>
		/// <returns>List of PropertyData for a composer item.</returns>
		private List<IComposerProperty> GetComposerProperties(ComposerItem item)
        {
            List<IComposerProperty> list = new List<IComposerProperty>();
            
            if (item != null)
            {
                // Populate with reflected properties
                // Ignore certain properties that do not apply to derived items
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(item))
                {
                    if (IsPropertyVisible(item, property))
                    {
                        ReflectedComposerProperty reflectedProperty = CreateReflectedProperty(item, property);
                        list.Add(reflectedProperty);
                    }
                }

                //Only add IsStacked and Position if the ComposerItem parent is a floating block
                if (item.Parent is FloatingBlock)
                {
                    FloatingBlock floatingBlock = item.Parent as FloatingBlock;

                    foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(floatingBlock))
                    {
                        //Only allow position to be set for the FloatingBlock
                        if (property.Name == "FloatingLeft" || property.Name == "FloatingTop")
                        {
                            ReflectedComposerProperty reflectedProperty = CreateReflectedProperty(floatingBlock, property);
                            list.Add(reflectedProperty);
                        }
                    }

                    //Add IsStackedProperty
                    IsStackedProperty converterProperty = new IsStackedProperty(floatingBlock, _workspaceViewModel.ToggleIsStackedCommand);
                    list.Add(converterProperty);
                }

                //Add block parameters for block instances
                ReportBlockInstance blockInstance = item as ReportBlockInstance;
                if (blockInstance != null && blockInstance.Metadata != null)
                {
                    Dictionary<string, BlockParameterValue> values = new Dictionary<string, BlockParameterValue>();
                    foreach (BlockParameterValue paramValue in blockInstance.ParameterValues)
                    {
                        if (paramValue.IsValid)
                        {
                            // Dictionary.Add throws if two valid parameter values share a name, so
                            // ParameterValues must hold at most one valid entry per name. Invalid
                            // entries are skipped and are treated the same as missing below.
                            values.Add(paramValue.Name, paramValue);
                        }
                    }

                    foreach (BlockParameter parameter in blockInstance.Metadata.Parameters)
                    {
                        // Only parameters that are not public get a row here; public parameters
                        // get no row from this method.
                        if (!parameter.IsPublic)
                        {
                            BlockParameterValue paramValue;
                            // Missing non-public parameters get a default value that is added to
                            // the instance's ParameterValues, so building the grid can change the
                            // block instance itself. Later calls then find the value and reuse it
                            // instead of adding another.
                            if (!values.TryGetValue(parameter.Name, out paramValue))
                            {
                                // Create default
                                paramValue = new BlockParameterValue(blockInstance, parameter.Name);
                                paramValue.Value = parameter.Default;
                                blockInstance.ParameterValues.Add(paramValue);
                            }

                            BlockConfigurationProperty blockconfigProperty = new BlockConfigurationProperty(paramValue);
                            list.Add(blockconfigProperty);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
		/// Determine property visibility for a itme.
		/// </summary>
		/// <returns>Indicates whether the property will be visible in the UI for the given item.</returns>
		private static bool IsPropertyVisible(ComposerItem item, PropertyDescriptor propertyDescriptor)
        {
            // A property that is not browsable is never shown, whatever its name or the item type.
            bool visible = false;
            if (propertyDescriptor.IsBrowsable)
            {
                //'TopSpacing', 'StartOnNewPage', 'IsGroupStart', 'IsGroupEnd' are not valid for Floating alternates
                AlternateBlockContainer alternateItem = item as AlternateBlockContainer;
                if (alternateItem == null)
                {
                    // show all properties on all other types
                    // But IsSecured should only show in user with proper permissions.
                    if(propertyDescriptor.Name== "IsSecured")
                    {
                        // Only show this propertie if the user has permissions
                        visible = ReportingSecurityManager.IsRespectingPermissions;
                    }
                    else
                    {
                        // Show property
                        visible = true;
                    }
                }
                else if (alternateItem.IsFloating)
                {
                    // Floating alternates hide only these four names. IsSecured still follows the
                    // other browsable properties here, without the permission check.
                    visible = (propertyDescriptor.Name != "TopSpacing"
                        && propertyDescriptor.Name != "StartOnNewPage"
                        && propertyDescriptor.Name != "IsGroupStart"
                        && propertyDescriptor.Name != "IsGroupEnd");
                }
                else
                {
                    visible = true;
                    // GroupStart, GroupEnd, and StartOnNewPage can only be set on blocks that
                    // directly belong to the report body.
                    if (propertyDescriptor.Name == "StartOnNewPage"
                        || propertyDescriptor.Name == "IsGroupStart"
                        || propertyDescriptor.Name == "IsGroupEnd")
                    {
                        ComposedReportPart reportPart = ComposedReportPart.GetReportPart(alternateItem);
                        ComposedReport report = ComposedReport.GetReport(reportPart);
                        // If either the report part or the report cannot be found, the property
                        // stays visible. It is hidden only when a part is found and it is not the
                        // report body.
                        if (reportPart != null && report != null && reportPart != report.Body)
                            visible = false;
                    }
                }
            }
            return visible;
        }

        private ReflectedComposerProperty CreateReflectedProperty(ComposerItem item, PropertyDescriptor property)
        {
            ReflectedComposerProperty propertyData;

            // A ComposedReport takes its row type only from the checks in this branch. It never
            // reaches the ReportBlockInstance or ReportBlockContainer cases below, but the editor
            // commands after this chain still apply.
            if (item is ComposedReport)
            {
                if (property.Name == "PrimaryContextType")
                {
                    propertyData = new PrimaryContextProperty(item, property);
                }
                else if (property.Name == "AllowedContextTypes")
                {
                    propertyData = new AllowedContextTypesProperty(item, property);
                    propertyData.EditorCommand = _workspaceViewModel.EditAllowedContextTypesCommand;
                }
                else if (property.Name == "IsSecured")
                {
                    // IsSecured on a report gets a security editor. On other item types it is a
                    // plain reflected row.
                    propertyData = new ReflectedComposerProperty(item, property);
                    propertyData.EditorCommand = _workspaceViewModel.ChangeSecurityCommand;
                }
                else if (property.PropertyType == typeof(IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>))
                {
                    // Settings.
                    propertyData = new BlockSettingsProperty(item, property);
                    propertyData.EditorCommand = _workspaceViewModel.EditSettingsCommand;
                }
                else
                {
                    propertyData = new ReflectedComposerProperty(item, property);
                }
            }
            else if (item is ReportBlockInstance && property.PropertyType == typeof(IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>))
            {
                // Settings.
                propertyData = new BlockSettingsProperty(item, property);
                propertyData.EditorCommand = _workspaceViewModel.EditSettingsCommand;
            }
            else if(item is ReportBlockContainer && property.Name == "IsGroupEnd")
            {
                propertyData = new IsGroupEndProperty(item, property);
            }
            else
            {
                propertyData = new ReflectedComposerProperty(item, property);
            }

            // Check for additional editing for custom property
            if (property.PropertyType == typeof(ComposerCollection<InclusionFilter>))
            {
                propertyData.EditorCommand = _workspaceViewModel.EditBlockFiltersCommand;
            }
            else if (property.PropertyType == typeof(ComposerCollection<ContextFilter>))
            {
                propertyData.EditorCommand = _workspaceViewModel.EditContextFiltersCommand;
            }
            else if (property.PropertyType == typeof(ComposerCollection<ContextSort>))
            {
                propertyData.EditorCommand = _workspaceViewModel.EditContextSortsCommand;
            }
            else if (property.PropertyType == typeof(SharedImage))
            {
                propertyData.EditorCommand = _workspaceViewModel.EditSharedImageCommand;
            }
            else if (property.PropertyType == typeof(ComposedReportCategories))
            {
                propertyData.EditorCommand = _workspaceViewModel.EditCategoriesCommand;
            }
            else if (property.PropertyType == typeof(ReportingRequiredPageSize))
            {
                propertyData.EditorCommand = _workspaceViewModel.EditPageSizeCommand;
            }
            else if (property.PropertyType == typeof(DynamicMarginsController))
            {
                propertyData.EditorCommand = _workspaceViewModel.ConfigureDynamicMarginsCommand;
            }

            return propertyData;

        }
    }
}
