/*
 * Persists and restores per-user layout settings for the controls inside one WPF container: window
 * bounds, grid columns, sorting, grouping, splitter sizes, tree expansion, ribbon, expander, dock,
 * menu and check box state. Saving walks the logical tree from a starting element. It turns each
 * eligible named control into a CustomizationControl record, whose attributes are '|' and '!'
 * delimited strings or serialized layout XML, and hands the records to
 * CustomizationControlManagerBC. Loading fetches the records for the container and the logged-in
 * user, finds each control again by its dotted name path, and parses the strings back into
 * property values. Records tied to a dependent entity can also go through an in-memory cache. The
 * cache is filled from the store on first use, changed by the cache, load and delete calls, and
 * written out by the parameterless SaveCustomizations.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Serialization;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.Xpf.PivotGrid;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Docking;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Controls.GridView;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Common.BusinessManagers.ControlSettings;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using Point = System.Drawing.Point;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using CheckBox = ActiproSoftware.Windows.Controls.Ribbon.Controls.CheckBox;
#endregion Namespaces

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// One instance serves one container element. Every record it reads or writes is filed under
    /// the composite container name fixed in the constructor. Control names are dotted paths of the
    /// named elements between the container and the control.
    /// </summary>
    public class CustomizationControlService
    {
        #region private members
        /// <summary>
        /// Root of every logical-tree walk. Names below it are built relative to it, and its own
        /// Name, when set, is the first segment of each path.
        /// </summary>
        private readonly FrameworkElement _container;
        /// <summary>
        /// Store key for this container: the CustomizationKey attached value or the container's
        /// full type name. When the view model supplies a FusionInjectionIdentity, that identity
        /// and an underscore are prefixed.
        /// </summary>
        private readonly string _compositeContainerName;
        /// <summary>
        /// Outer key is the dependent entity id; inner key is the control's dotted name. A null
        /// inner dictionary marks that entity's records for deletion on the next parameterless
        /// SaveCustomizations. The field stays null until CreateCustomizationControlCache first
        /// runs.
        /// </summary>
        private Dictionary<Guid, IDictionary<string, CustomizationControl>> _customizationControlCache;                // dependentEntityId, control name, customization control
        /// <summary>
        /// Fallback user name that GetDefaultUserId looks for when no user is flagged as default.
        /// </summary>
        private readonly string _lormenixUserName = "LormeNix";
        /// <summary>
        /// Compared with the composite container name. Only a container with exactly this name
        /// picks up the default user's format-conditions record while the cache is built.
        /// </summary>
        private readonly string _gridGadgetName = "LormeNix.Fusion.Gadgets.Grid.GridGadget";
        #endregion private members

        #region constructors
        /// <summary>
        /// Throws ArgumentNullException for a null container. The container's DataContext is read
        /// here once, so the composite name does not follow a later change of view model.
        /// </summary>
        public CustomizationControlService(FrameworkElement container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;

            // CustomizationKey is an attached property set through CustomizationBehavior. An empty
            // or whitespace key falls back to the container's type name below.
            var containerName = (string)container.GetValue(CustomizationBehavior.CustomizationKeyProperty);
            var compositeContainerName = string.Empty;

            if (string.IsNullOrWhiteSpace(containerName))
            {
                containerName = container.GetType().FullName;
            }

            // Only a view model implementing IFusionInjectionViewModel contributes a prefix. Any
            // other DataContext, or none, leaves the name unprefixed.
            var fusionInjectionViewModel = _container.DataContext as IFusionInjectionViewModel;

            if (fusionInjectionViewModel != null)
            {
                compositeContainerName = fusionInjectionViewModel.FusionInjectionIdentity;
            }

            // Example: key "Orders" with identity "Gadget7" gives "Gadget7_Orders". With no key
            // and no identity, the name is just the container's full type name.
            _compositeContainerName = string.IsNullOrWhiteSpace(compositeContainerName) ? containerName : compositeContainerName + "_" + containerName;
        }
        #endregion constructors



        #region public methods
        /// <summary>
        /// Restores every stored customization for the whole container.
        /// </summary>
        public void LoadCustomizations()
        {
            LoadCustomizations(_container);
        }

        /// <summary>
        /// Reads the current user's records for this container from the store on every call; it
        /// does not consult the dependent-entity cache. With a startingControl other than the
        /// container, only records whose control path belongs to a control inside that sub-tree are
        /// applied.
        /// </summary>
        public void LoadCustomizations(FrameworkElement startingControl)
        {
            var currentUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;

            // Guid.Empty means no user is logged in, and then nothing is loaded. A null result
            // from the store is also ignored.
            if (currentUserId != Guid.Empty)
            {
                var customizations = ManagerBCMapper.Instance.GetManagerBC<CustomizationControlManagerBC, CustomizationControl>().GetControlsByContainerAndUser(_compositeContainerName, currentUserId);
                
                if (customizations != null)
                {
                    // Array.Sort orders the returned array in place by control path. A parent path
                    // such as "Main" sorts before "Main.Grid", so outer controls receive their
                    // settings before the controls nested in them.
                    Array.Sort(customizations, (x, y) => x.Control.CompareTo(y.Control));
                    var customizationControls = customizations as IEnumerable<CustomizationControl>;
                    if (startingControl != null && _container != startingControl)
                    {
                        // Builds each descendant's path the same way saving does: the named
                        // ancestors from the container down, then the control's own name, e.g.
                        // "Root.Panel.Grid". The starting control itself is included when it is a
                        // Control.
                        var subControls = GetAllControls(startingControl).Select(ctrl => FormatContainerName(GetFullySpecifiedParentName(_container, ctrl), ctrl));
                        customizationControls = customizations.Where(custom => subControls.Contains(custom.Control));
                    }

                    foreach (var customization in customizationControls)
                    {
                        // Searches from the container root rather than from the starting control,
                        // because stored paths are relative to the container. A record whose
                        // control no longer exists yields null, which ApplyCustomizationsToControl
                        // ignores.
                        var control = FindControl(_container, string.Empty, customization);

                        // Load attributes for the control
                        ApplyCustomizationsToControl(customization.AttributeValueCollection, control);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the whole container's current state at once, then flushes the dependent-entity
        /// cache. Cached records for every entity are saved in one batch. Each entity marked null
        /// by DeleteCustomizationControlSettings has its stored records deleted for this container
        /// and user. The cache itself is left as it is afterwards.
        /// </summary>
        public void SaveCustomizations()
        {
            SaveCustomizations(_container);

            var currentUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;
            // A cache that was never created means no entity-specific load, cache or delete call
            // ran on this instance, so there is nothing extra to write.
            if (_customizationControlCache != null && currentUserId != Guid.Empty)
            {
                var customizationControls = new List<CustomizationControl>();
                var customizationManagerBC = ManagerBCMapper.Instance.GetManagerBC<CustomizationControlManagerBC, CustomizationControl>();
                foreach (var cacheEntry in _customizationControlCache)
                {
                    if (cacheEntry.Value != null)
                    {
                        customizationControls.AddRange(cacheEntry.Value.Values);
                    }
                    else
                    {
                        // The null marker is what DeleteCustomizationControlSettings leaves.
                        // Deletes run immediately, one per marked entity, while the saves are
                        // batched below.
                        customizationManagerBC.DeleteControlsByContainerAndUserAndDependentEntity(_compositeContainerName, currentUserId, cacheEntry.Key);
                    }
                    
                }

                // Runs even when the list is empty, for example when every cache entry was a
                // deletion marker.
                customizationManagerBC.SaveCustomizationControls(customizationControls);
            }
        }

        /// <summary>
        /// Saves one sub-tree. If includeDxFormatConditions is false, no control attributes are
        /// built at all, so nothing is written for this call. saveUserOnly writes the current
        /// user's records alone, with no default-user record for the secondary entity;
        /// adminOverride also writes the same settings under the default (administrator) user.
        /// With delayApplying and a dependent entity, the settings are only kept in memory for the
        /// entity, to be written with the container's SaveCustomizations().
        /// </summary>
        public void SaveCustomizations(FrameworkElement startingControl, Guid? dependentEntityId = null, Guid? secondaryDependentEntityId = null, bool includeDxFormatConditions = true, bool saveUserOnly = false, bool adminOverride = false, bool delayApplying = false)
        {
            if (delayApplying && dependentEntityId.HasValue)
            {
                // The cast lets the null-coalescing fall back to the container when no starting
                // control was given. Returning here means saveUserOnly, adminOverride and
                // includeDxFormatConditions have no effect in this mode; caching always includes
                // format conditions.
                CacheCustomizationControlSettings(dependentEntityId.Value, (UIElement)startingControl ?? _container, secondaryDependentEntityId);
                return;
            }

            var currentUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;

            if (currentUserId != Guid.Empty)
            {
                // Path of the named elements above the starting control, without the starting
                // control's own name; ExtractCustomizationControls appends that name itself. With
                // no starting control, the walk starts at the container with an empty prefix.
                var currentContainerName = startingControl != null ? GetFullySpecifiedParentName(_container, startingControl) : string.Empty;
                var customizations = ExtractCustomizationControls(startingControl ?? _container, currentContainerName, currentUserId, dependentEntityId, saveUserOnly ? null : secondaryDependentEntityId, includeDxFormatConditions);
                // Without adminOverride, defaultUserId equals currentUserId and the second
                // extraction is skipped. It is also skipped when the current user is the default
                // user.
                var defaultUserId = adminOverride ? GetDefaultUserId() : currentUserId;
                if (defaultUserId != currentUserId)
                {
                    // Passing null for the secondary entity keeps this second pass from producing
                    // another format-conditions record. ToList runs both sequences before the save
                    // call.
                    customizations = customizations.Concat(ExtractCustomizationControls(startingControl ?? _container, currentContainerName, defaultUserId, dependentEntityId, null, includeDxFormatConditions)).ToList();
                }
                ManagerBCMapper.Instance.GetManagerBC<CustomizationControlManagerBC, CustomizationControl>().SaveCustomizationControls(customizations);
            }
        }

        /// <summary>
        /// Captures the current settings of a control sub-tree into the cache instead of the store,
        /// for later writing by the parameterless SaveCustomizations. Records for the dependent
        /// entity replace any cached record with the same control path. A default-user
        /// format-conditions record, if one is produced, is filed under the secondary entity. Does
        /// nothing without a logged-in user or when the sub-tree yields no records.
        /// </summary>
        public void CacheCustomizationControlSettings(Guid dependentEntityId, UIElement control, Guid? secondaryDependentEntityId = default(Guid?))
        {
            var currentUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;

            if (currentUserId != Guid.Empty)
            {
                // Building the cache first loads the stored records, so the entries written below
                // overlay what is already saved rather than starting from empty.
                CreateCustomizationControlCache(secondaryDependentEntityId);
                // A control outside the container's logical tree gives a null path, which
                // ExtractCustomizationControls treats as an empty prefix.
                var currentContainerName = GetFullySpecifiedParentName(_container, control as FrameworkElement);
                var customizationControls = ExtractCustomizationControls(control, currentContainerName, currentUserId, dependentEntityId, secondaryDependentEntityId, true);

                if (customizationControls.Any())
                {
                    IDictionary<string, CustomizationControl> setCustomizationControls;

                    // A null value here is a deletion marker. Replacing it with a new dictionary
                    // cancels the pending delete for this entity.
                    if (!_customizationControlCache.TryGetValue(dependentEntityId, out setCustomizationControls) || setCustomizationControls == null)
                    {
                        setCustomizationControls = new Dictionary<string, CustomizationControl>();
                        _customizationControlCache[dependentEntityId] = setCustomizationControls;
                    }

                    foreach (var customizationControl in customizationControls)
                    {
                        // Only the starting control's extraction can carry the secondary entity
                        // id. This filter therefore separates the user's records from the
                        // default-user format-conditions record.
                        if (customizationControl.DependentEntityID == dependentEntityId)
                        {
                            setCustomizationControls[customizationControl.Control] = customizationControl;
                        }
                    }

                    if (secondaryDependentEntityId != null)
                    {
                        IDictionary<string, CustomizationControl> secondarySetCustomizationControls;

                        if (!_customizationControlCache.TryGetValue((Guid)secondaryDependentEntityId, out secondarySetCustomizationControls))
                        {
                            secondarySetCustomizationControls = new Dictionary<string, CustomizationControl>();
                            _customizationControlCache.Add((Guid)secondaryDependentEntityId, secondarySetCustomizationControls);
                        }

                        // Picks out the format-conditions record made for the default user and
                        // keys it by control path like the others.
                        foreach (var customizationControl in customizationControls)
                        {
                            if (customizationControl.DependentEntityID == (Guid)secondaryDependentEntityId)
                            {
                                secondarySetCustomizationControls[customizationControl.Control] = customizationControl;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies cached settings for one dependent entity to a control sub-tree. Suppose the
        /// entity has no cached dictionary, the control is a grid using DevExpress serialization,
        /// and a format-conditions record exists for the secondary entity. Then a one-off record
        /// holding the grid's present layout is built, so the shared format conditions can still be
        /// merged in. An entity marked null for deletion gets nothing applied.
        /// </summary>
        public void LoadCustomizationControlSettings(Guid dependentEntityId, UIElement control, Guid? secondaryDependentEntityId = default(Guid?))
        {
            CreateCustomizationControlCache(secondaryDependentEntityId);

            // first load default grid if user customizations are not present
            IDictionary<string, CustomizationControl> customizationControls;
            IDictionary<string, CustomizationControl> secondaryCustomizationControls = null;
            var secondaryCustomizationControlFound = false;
            var grid = control as GridControl;

            // Format conditions are only looked up for a GridControl whose attached
            // EnableDevExSerialization flag is on. Only that layout XML carries a FormatConditions
            // node to replace.
            if (secondaryDependentEntityId != null && grid != null && grid.GetEnableDevExSerialization())
            {
                secondaryCustomizationControlFound = _customizationControlCache.TryGetValue((Guid)secondaryDependentEntityId, out secondaryCustomizationControls);
            }

            var currentContainerName = GetFullySpecifiedParentName(_container, control as FrameworkElement);
            var currentUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;
            // TryGetValue leaves customizationControls null when the entity is missing. It stays
            // null, and nothing is applied, unless every condition here holds.
            if (!_customizationControlCache.TryGetValue(dependentEntityId, out customizationControls) &&
                secondaryCustomizationControlFound && grid != null && currentUserId != Guid.Empty)
            {
                // Same "parent.Name" form that ApplyCustomizationsToControl computes for the grid,
                // so the lookup there finds this record.
                var controlFullyQualifyingName = string.IsNullOrWhiteSpace(currentContainerName) ? grid.Name : currentContainerName + "." + grid.Name;
                var newCustomizationControl = new CustomizationControl(Guid.NewGuid(), _compositeContainerName, controlFullyQualifyingName, currentContainerName, currentUserId, dependentEntityId);
                // The record is returned in a new dictionary and is not added to the cache.
                customizationControls = CreateDefaultDXSerializerAttribute(grid, newCustomizationControl);
            }

            // customizationControls is also null when the entity key is present with a null
            // deletion marker.
            if (customizationControls != null)
            {
                // apply found customizations to the control
                ApplyCustomizationsToControl(customizationControls, currentContainerName, control, secondaryCustomizationControls);
            }
        }

        /// <summary>
        /// Only marks the entity; its stored records are deleted by the next parameterless
        /// SaveCustomizations. A later CacheCustomizationControlSettings for the same entity clears
        /// the mark. If the cache did not exist yet, it is loaded from the store first, then the
        /// entity's entry is overwritten with null.
        /// </summary>
        public void DeleteCustomizationControlSettings(Guid dependentEntityId)
        {
            CreateCustomizationControlCache();
            _customizationControlCache[dependentEntityId] = null;
        }

        /// <summary>
        /// Asks the store whether any record exists for the given user under the control's dotted
        /// path. The path is built from FrameworkElement.Parent links up to the top of the logical
        /// tree. It can therefore include names above this service's container, and it does not use
        /// the composite container name.
        /// </summary>
        public bool IsControlCustomized(Control control, Guid userId)
        {
            FrameworkElement parent = control;
            string parentName = string.Empty;
            var parents = new List<string>();
            while (parent != null)
            {
                if (!string.IsNullOrWhiteSpace(parent.Name))
                {
                    // Inserting at the front turns the upward walk into a top-down path, and
                    // unnamed elements are skipped. Example: Window "Shell" > unnamed Grid >
                    // DataGrid "Orders" gives "Shell.Orders".
                    parents.Insert(0, parent.Name);
                }

                parent = parent.Parent as FrameworkElement;
            }

            parentName = string.Join(".", parents);

            var exists = ManagerBCMapper.Instance.GetManagerBC<CustomizationControlManagerBC, CustomizationControl>().GetIsControlCustomizedForUser(parentName, userId);

            return exists;
        }

        /// <summary>
        /// Applies one record's attribute list to a single control. Attribute kinds that do not fit
        /// the control are ignored. A null control, or a type that IsValidCustomizationControl
        /// rejects, gets nothing. Window Left and Top are held back until all attributes are read,
        /// and applied only when the window's centre would fall inside a monitor.
        /// </summary>
        public void ApplyCustomizationsToControl(IEnumerable<CustomizationAttributeValue> attributeValueCollection, Control control, string avFormatConditions = null)
        {
            var controlAsWindow = control as Window;
            // NaN means no usable saved position was read. IsValidValue also turns saved NaN or
            // infinite numbers into no change.
            double winLeft = double.NaN;
            double winTop = double.NaN;

            if (control != null && IsValidCustomizationControl(control))
            {
                // A LookUpEdit's settings belong to the grid in its popup, which exists only after
                // the popup has opened.
                var lookupEdit = control as LookUpEdit;
                if (lookupEdit != null)
                {
                    var gridControl = lookupEdit.GetGridControl();
                    // With no popup grid yet, the same attributes are applied when the popup
                    // opens. The handler removes itself, so it runs once. The deferred call passes
                    // no format-conditions XML.
                    if (gridControl == null)
                    {
                        RoutedEventHandler handler = null;
                        handler = delegate(object sender, RoutedEventArgs e)
                        {
                            ApplyCustomizationsToControl(attributeValueCollection, lookupEdit.GetGridControl());
                            lookupEdit.PopupOpened -= handler;
                        };
                        lookupEdit.PopupOpened += handler;
                        return;
                    }

                    control = gridControl;
                }

                // Data updates are suspended for the whole attribute loop so sort, group and
                // column changes arrive as one batch. They are resumed after the loop.
                var grid = control as GridControl;
                var pivotGridControl = control as PivotGridControl;
                if (grid != null)
                    grid.BeginDataUpdate();
                if (pivotGridControl != null)
                    pivotGridControl.BeginUpdate();

                foreach (var attributeValue in attributeValueCollection)
                {
                    switch (attributeValue.Attribute)
                    {
                        case CustomizationAttributeValue.AttributeType.Height:
                            // Example: "612.5" parses to 612.5 with the invariant culture,
                            // whatever the system locale, matching how
                            // CreateWindowControlAttributes writes it. A malformed string throws
                            // FormatException out of this method.
                            var resultHeight = double.Parse(attributeValue.Value.Trim(), System.Globalization.CultureInfo.InvariantCulture);

                            if (IsValidValue(resultHeight))
                            {
                                control.SetCurrentValue(FrameworkElement.HeightProperty, resultHeight);
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.Width:
                            var resultWidth = double.Parse(attributeValue.Value.Trim(), System.Globalization.CultureInfo.InvariantCulture);

                            if (IsValidValue(resultWidth))
                            {
                                control.SetCurrentValue(FrameworkElement.WidthProperty, resultWidth);
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.Top:
                            // Only remembered here. The window is moved after the loop, once both
                            // coordinates are known.
                            var resultWinTop = double.Parse(attributeValue.Value.Trim(), System.Globalization.CultureInfo.InvariantCulture);

                            if (IsValidValue(resultWinTop))
                            {
                                winTop = resultWinTop;
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.Left:
                            var resultWinLeft = double.Parse(attributeValue.Value.Trim(), System.Globalization.CultureInfo.InvariantCulture);

                            if (IsValidValue(resultWinLeft))
                            {
                                winLeft = resultWinLeft;
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.Visibility:
                            // A window's visibility is not restored, so a window saved while
                            // hidden is not hidden again.
                            if (controlAsWindow == null)
                            {
                                Visibility value = (Visibility)Enum.Parse(typeof (Visibility), attributeValue.Value.Trim());
                                control.SetCurrentValue(FrameworkElement.VisibilityProperty, value);
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.Enabled:
                            // bool.Parse accepts only "True" or "False" (any case, surrounding
                            // spaces trimmed) and throws otherwise.
                            control.SetCurrentValue(FrameworkElement.IsEnabledProperty, bool.Parse(attributeValue.Value.Trim()));
                            break;
                        case CustomizationAttributeValue.AttributeType.WindowState:
                            var windowStateValue = (WindowState)Enum.Parse(typeof(WindowState), attributeValue.Value.Trim());
                            controlAsWindow.SetCurrentValue(Window.WindowStateProperty, windowStateValue);
                            break;
                        case CustomizationAttributeValue.AttributeType.SortDescription:
                            // PersistGridColumnSorting is an attached flag; with it off, saved
                            // sort data is ignored. The value holds column entries split by '|'.
                            if (control.GetPersistGridColumnSorting())
                            {
                                var sortValues = attributeValue.Value.Split('|');
                                var dataGrid = control as System.Windows.Controls.DataGrid;
                                if (dataGrid != null)
                                {
                                    ProcessDataGridSort(dataGrid, sortValues);
                                }
                                else if (grid != null)
                                {
                                    ProcessGridControlSort(grid, sortValues);
                                }
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.Columns:
                            // Each control family has its own column entry layout, parsed by the
                            // matching Process method. A control of none of these types ignores
                            // the value.
                            var widthValues = attributeValue.Value.Split('|');
                            var currentDataGrid = control as System.Windows.Controls.DataGrid;
                            if (currentDataGrid != null)
                            {
                                ProcessDataGridColumns(currentDataGrid, widthValues);
                            }
                            else if (grid != null)
                            {
                                ProcessGridControlColumns(grid, widthValues);
                            }
                            else
                            {
                                var tmpTreeGridView = control as TreeGridView;
                                if (tmpTreeGridView != null)
                                {
                                    ProcessTreeGridViewColumns(tmpTreeGridView, widthValues);
                                }
                                else
                                {
                                    TreeListControl treeListControl = control as TreeListControl;
                                    if (treeListControl != null)
                                    {
                                        ProcessTreeListControl(treeListControl, widthValues);
                                    }
                                }
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.SplitterSettings:
                            // Row or column sizes of the splitter's parent Grid, one
                            // "unitType!value" entry per definition.
                            var splitSettings = attributeValue.Value.Split('|');
                            ProcessSplitterSettings(control as GridSplitter, splitSettings);
                            break;
                        case CustomizationAttributeValue.AttributeType.SelectedTreeIndex:
                            var selectedTreeIndexString = attributeValue.Value;
                            ProcessTreeViewSelectedIndex(control as System.Windows.Controls.TreeView, selectedTreeIndexString);
                            break;
                        case CustomizationAttributeValue.AttributeType.CollapsedTreeIndexes:
                            // Each '|' entry is one '!' index path of a tree item to collapse.
                            var removeElementToTest = attributeValue.Value.Split('|');
                            ProcessTreeViewCollapsedIndex(control as System.Windows.Controls.TreeView, removeElementToTest);
                            break;
                        case CustomizationAttributeValue.AttributeType.IsMinimized:
                            var ribbonControl = control as Ribbon;

                            if (ribbonControl != null)
                            {
                                ProcessRibbonSettings(ribbonControl, bool.Parse(attributeValue.Value));
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.IsExpanded:
                            var expanderControl = control as Expander;

                            if (expanderControl != null)
                            {
                                ProcessExpanderSettings(expanderControl, bool.Parse(attributeValue.Value));
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.GroupingIndex:
                            var groupingIndexStrings = attributeValue.Value.Split('|');
                            if (control is GridControl)
                            {
                                ProcessGridControlGroupingIndex(grid, groupingIndexStrings);
                            }
                            break;
                        case CustomizationAttributeValue.AttributeType.GroupExpansion:
                            // Group rows exist only once the grid's data has been refreshed. The
                            // batch is therefore ended before expanding groups and reopened
                            // afterwards, keeping the Begin/End calls balanced for the
                            // EndDataUpdate after the loop.
                            if (grid != null)
                            {
                                grid.EndDataUpdate();
                                var groupCriteria = GroupCriteria.ParseText(attributeValue.Value);
                                if (groupCriteria.Any())
                                {
                                    ProcessGridControlGroupExpansion(grid, groupCriteria);
                                }
                                grid.BeginDataUpdate();
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.TotalSummary:
                            // Summary visibility is changed only when the view shows total
                            // summaries and the stored text is not blank.
                            if (grid != null && grid.View.ShowTotalSummary && !string.IsNullOrWhiteSpace(attributeValue.Value))
                            {
                                ProcessGridControlSummaries(grid, attributeValue.Value);
                            }
                            break;
                        case CustomizationAttributeValue.AttributeType.DXSerializer:
                            // Restores the DevExpress layout XML for both grid kinds, swapping in
                            // the given format-conditions XML first.
                            if (grid != null || pivotGridControl != null)
                            {
                                ApplyGridControlAttributes(control, attributeValue.Value, avFormatConditions);
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.DockSite:
                            var dockSite = control as DockSite;

                            if (dockSite != null)
                            {
                                ApplyDockSiteAttributes(dockSite, attributeValue.Value);
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.SelectedMenuItemIndex:
                            var menu = control as Menu;

                            if (menu != null)
                            {
                                ProcessSelectedMenuItemIndex(menu, int.Parse(attributeValue.Value));
                            }

                            break;
                        case CustomizationAttributeValue.AttributeType.IsChecked:
                            var checkBox = control as CheckBox;

                            if (checkBox != null)
                            {
                                ProcessCheckBoxSettings(checkBox, bool.Parse(attributeValue.Value));
                            }

                            break;
                    }
                }
                // Resumes the updates suspended before the loop. Each grid gets one EndDataUpdate
                // for each BeginDataUpdate, counting the pair around GroupExpansion.
                if (grid != null)
                    grid.EndDataUpdate();
                if (pivotGridControl != null)
                    pivotGridControl.EndUpdate();

                if (controlAsWindow != null)
                {
                    // Example: Left 100, Width 800, Top 50, Height 600 give the centre (500, 350).
                    // Screen.FromPoint returns the monitor containing that point, or the nearest
                    // one.
                    var winCenterX = (int)Math.Round(winLeft + (controlAsWindow.Width / 2));
                    var winCenterY = (int)Math.Round(winTop + (controlAsWindow.Height / 2));
                    var winCenterPoint = new Point(winCenterX, winCenterY);
                    var winMonitorBounds = System.Windows.Forms.Screen.FromPoint(winCenterPoint).Bounds;

                    // The strict bounds test rejects a centre lying on or beyond the edges of that
                    // monitor, e.g. after a monitor was removed. The window then keeps its current
                    // position, while its size and state are still restored.
                    if (winCenterPoint.X > winMonitorBounds.Left && winCenterPoint.X < winMonitorBounds.Right &&
                        winCenterPoint.Y < winMonitorBounds.Bottom && winCenterPoint.Y > winMonitorBounds.Top)
                    {
                        controlAsWindow.SetCurrentValue(Window.LeftProperty, winLeft);
                        controlAsWindow.SetCurrentValue(Window.TopProperty, winTop);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the whole pivot layout to a UTF-8 string and, when a record is given, adds it
        /// as a DXSerializer attribute. The string is returned either way, so callers can also use
        /// it without a record.
        /// </summary>
        public string CreatePivotGridControlAttributes(PivotGridControl pivotGridControl, CustomizationControl customizationControl = null)
        {
            string layoutXml;
            // StoreLayoutMode.All has DXSerializer include every layout property in the saved
            // stream.
            DXSerializer.SetStoreLayoutMode(pivotGridControl, StoreLayoutMode.All);
            using (var stream = new MemoryStream())
            {
                pivotGridControl.SaveLayoutToStream(stream);
                // No property filter is attached while saving. Summary types, captions and the
                // grand-total option are therefore stored, but DXSerializerPropertyFilter skips
                // them again on restore.
                layoutXml = Encoding.UTF8.GetString(stream.ToArray());
                if (customizationControl != null)
                    customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.DXSerializer, layoutXml));
            }

            return layoutXml;
        }
        #endregion public methods

        #region private 

        #region load customization methods
        /// <summary>
        /// Entries look like "Name!Ascending". An entry without exactly two parts is skipped,
        /// including the single empty entry written when no column was sorted. Existing sorts are
        /// not cleared, so a grid already sorted at load time stays sorted when the saved value is
        /// empty.
        /// </summary>
        private static void ProcessDataGridSort(System.Windows.Controls.DataGrid dataGrid, string[] sortSettings)
        {
            if (dataGrid == null)
            {
                return;
            }

            foreach (var columnSettingsString in sortSettings)
            {
                var columnSettings = columnSettingsString.Split('!');

                if (columnSettings.Length == 2)
                {
                    var columnName = (string)columnSettings[0];
                    // Enum.Parse throws on a direction name that ListSortDirection does not
                    // define.
                    var sortDirection = (ListSortDirection)Enum.Parse(typeof(ListSortDirection), columnSettings[1]);

                    foreach (var column in dataGrid.Columns)
                    {
                        if (column.GetName() == columnName)
                        {
                            column.SetCurrentValue(DataGridColumn.SortDirectionProperty, sortDirection);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears every column's sort first, then applies entries of the form "Name!Ascending!0":
        /// order, then sort index. An empty saved value therefore leaves the grid unsorted. Nothing
        /// changes when the view disallows sorting. Columns that forbid sorting keep the cleared
        /// state.
        /// </summary>
        private static void ProcessGridControlSort(GridControl gridControl, string[] sortSettings)
        {
            if (gridControl == null || !gridControl.View.AllowSorting)
            {
                return;
            }

            foreach (var column in gridControl.Columns)
            {
                ((DependencyObject)column).SetCurrentValue(ColumnBase.SortOrderProperty, ColumnSortOrder.None);
                ((DependencyObject)column).SetCurrentValue(ColumnBase.SortIndexProperty, -1);
            }

            foreach (var columnSettingsString in sortSettings)
            {
                var columnSettings = columnSettingsString.Split('!');

                if (columnSettings.Length == 3)
                {
                    var columnName = (string)columnSettings[0];
                    var sortOrder = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), columnSettings[1]);
                    var sortIndex = int.Parse(columnSettings[2], System.Globalization.CultureInfo.InvariantCulture);

                    foreach (var column in gridControl.Columns)
                    {
                        // Columns are matched by Name, not FieldName. An entry naming an unknown
                        // column is dropped.
                        if (column.Name == columnName && column.AllowSorting != DefaultBoolean.False)
                        {
                            ((DependencyObject)column).SetCurrentValue(ColumnBase.SortOrderProperty, sortOrder);
                            ((DependencyObject)column).SetCurrentValue(ColumnBase.SortIndexProperty, sortIndex);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entries look like "Region!0": the column name and its group index. Existing grouping is
        /// not cleared first. Nothing changes when a GridViewBase view disallows grouping; a view
        /// of another type is not checked.
        /// </summary>
        private static void ProcessGridControlGroupingIndex(GridControl gridControl, string[] groupingIndexes)
        {
            if (gridControl == null)
            {
                return;
            }

            var gridView = gridControl.View as GridViewBase;
            if (gridView != null && !gridView.AllowGrouping)
            {
                return;
            }

            foreach (var groupSettingsString in groupingIndexes)
            {
                var groupSettings = groupSettingsString.Split('!');

                if (groupSettings.Length == 2)
                {
                    var columnName = (string)groupSettings[0];
                    int index;
                    var currentColumn = gridControl.Columns.FirstOrDefault(col => col.Name == columnName);
                    // A non-numeric index, or a column whose AllowGrouping is False, leaves that
                    // column as it is. GroupIndex is assigned directly rather than through
                    // SetCurrentValue.
                    if (currentColumn != null && int.TryParse(groupSettings[1], out index) &&
                        currentColumn.AllowGrouping != DefaultBoolean.False)
                    {
                        currentColumn.GroupIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// Each entry is "FieldName!totalVisible!groupVisible", as written by
        /// CreateGridControlAttributes. Example: "Amount!True!False" shows the Amount total summary
        /// items and hides its group summary items. A flag that is not a boolean leaves that kind
        /// of summary unchanged.
        /// </summary>
        private static void ProcessGridControlSummaries(GridControl gridControl, string summaries)
        {
            var summarySettingStrings = summaries.Split('|');

            var summaryTotals = gridControl.TotalSummary.OfType<GridSummaryItem>();
            var summaryGroupTotals = gridControl.GroupSummary.OfType<GridSummaryItem>();

            foreach (var summarySettingsString in summarySettingStrings)
            {
                var summarySettings = summarySettingsString.Split('!');
                if (summarySettings.Length == 3)
                {
                    bool value;
                    if (bool.TryParse(summarySettings[1], out value))
                    {
                        foreach (var item in summaryTotals.Where(t => t.FieldName == summarySettings[0]))
                        {
                            item.Visible = value;
                        }
                    }

                    if (bool.TryParse(summarySettings[2], out value))
                    {
                        foreach (var item in summaryGroupTotals.Where(t => t.FieldName == summarySettings[0]))
                        {
                            item.Visible = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collapses every group, then re-expands the groups whose GroupCriteria equals a saved
        /// one. Group rows in a DevExpress grid have negative row handles counting down from -1, so
        /// the loop stops at the first invalid handle.
        /// </summary>
        private static void ProcessGridControlGroupExpansion(GridControl grid, IEnumerable<GroupCriteria> groupCriteria)
        {
            grid.CollapseAllGroups();
            for (var rh = -1; rh > int.MinValue; rh--)
            {
                if (!grid.IsValidRowHandle(rh))
                {
                    break;
                }
                var currentCriteria = new GroupCriteria(grid, rh);
                if (groupCriteria.Any(c => c.Equals(currentCriteria)))
                {
                    grid.ExpandGroupRow(rh);
                }
            }
        }

        /// <summary>
        /// Entries look like "Name!width!displayIndex!unitType", e.g. "Price!80!2!Pixel". Entries
        /// with a negative display index are skipped. Width and index are read with the invariant
        /// culture they were written with.
        /// </summary>
        private static void ProcessDataGridColumns(System.Windows.Controls.DataGrid dataGrid, string[] columnSettings)
        {
            if (dataGrid == null)
            {
                return;
            }

            foreach (var columnSettingsString in columnSettings)
            {
                var columnSettings1 = columnSettingsString.Split('!');

                if (columnSettings1.Length == 4)
                {
                    var columnName = (string)columnSettings1[0];
                    var columnWidth = double.Parse(columnSettings1[1], System.Globalization.CultureInfo.InvariantCulture);
                    var columnIndex = int.Parse(columnSettings1[2], System.Globalization.CultureInfo.InvariantCulture);

                    if (columnIndex >= 0)
                    {
                        foreach (var column in dataGrid.Columns)
                        {
                            if (column.GetName() == columnName)
                            {
                                var columnUnitType = (DataGridLengthUnitType)Enum.Parse(typeof(DataGridLengthUnitType), columnSettings1[3]);
                                column.SetCurrentValue(DataGridColumn.WidthProperty, new DataGridLength(columnWidth, columnUnitType));

                                // A saved index past the end is clamped to the last position:
                                // index 7 on a grid with 5 columns becomes 4.
                                column.SetCurrentValue(DataGridColumn.DisplayIndexProperty, columnIndex < dataGrid.Columns.Count ? columnIndex : (dataGrid.Columns.Count - 1));
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses the entry forms CreateGridControlAttributes writes for a GridControl without
        /// DevExpress serialization. "Name" alone marks a column hidden while column moving was
        /// allowed; "Name!width" is written when moving was not allowed; "Name!width!visibleIndex"
        /// otherwise. BeginInit and EndInit wrap the changes so the grid processes them together.
        /// </summary>
        private static void ProcessGridControlColumns(GridControl gridControl, string[] columnSettings)
        {
            if (gridControl == null || columnSettings == null)
            {
                return;
            }
            gridControl.BeginInit();
            GridColumn column;

            foreach (var singleColumnSettings in columnSettings)
            {
                string[] updatedColumnSettings = null;
                var tempSettings = singleColumnSettings.Split('!');

                if (tempSettings.Length >= 1)
                {
                    updatedColumnSettings = tempSettings;
                }
                else continue;

                if (updatedColumnSettings != null)
                {
                    var attributes = updatedColumnSettings;
                    // Matched by Name. Entries for columns the grid no longer has are ignored.
                    column = gridControl.Columns.FirstOrDefault(col => attributes[0].Equals(col.Name));
                    if (column != null)
                    {
                        // Non-null when Visible is data-bound. Such columns are not hidden by a
                        // bare-name entry, and they do not take their visibility from the saved
                        // index.
                        var visibleSource = BindingOperations.GetBindingExpressionBase(column, BaseColumn.VisibleProperty);
                        // Bare-name entry: the column was saved as hidden, so it is hidden and
                        // taken out of the visible order.
                        if (attributes.Length == 1)
                        {
                            if (visibleSource == null)
                            {
                                column.SetCurrentValue(BaseColumn.VisibleProperty, false);
                                column.SetCurrentValue(BaseColumn.VisibleIndexProperty, -1);
                            }
                            
                            continue;
                        }

                        // TryParse uses the current culture, as does the AppendFormat that wrote
                        // the value. The saved width is already rounded to a whole number, e.g.
                        // "121". An unreadable width becomes NaN.
                        double val;
                        if (!Double.TryParse(updatedColumnSettings[1], out val))
                        {
                            val = double.NaN;
                        }

                        // ActualAllowResizing combines the column and view settings. A column that
                        // cannot be resized keeps its width.
                        if (column.ActualAllowResizing)
                        {
                            column.SetCurrentValue(BaseColumn.WidthProperty, new GridColumnWidth(val));
                        }

                        // The visible index is restored only when the view lets the user move
                        // columns and the entry carries an index.
                        if (gridControl.View.AllowColumnMoving && updatedColumnSettings.Length > 2)
                        {
                            int visibleIndex;
                            if (!int.TryParse(updatedColumnSettings[2], out visibleIndex))
                            {
                                visibleIndex = -1;
                            }

                            // Example: "Price!80!-1" hides Price and "Price!80!2" shows it at
                            // position 2, provided Price is listed in the column chooser and not
                            // bound. Columns kept out of the column chooser keep their visibility.
                            if (visibleSource == null && column.ShowInColumnChooser)
                            {
                                column.SetCurrentValue(BaseColumn.VisibleProperty, (visibleIndex >= 0));
                            }
                            
                            column.SetCurrentValue(BaseColumn.VisibleIndexProperty, visibleIndex);
                        }
                        else if (visibleSource != null)
                        {
                            // A bound column with no saved index is set visible through
                            // SetCurrentValue.
                            column.SetCurrentValue(BaseColumn.VisibleProperty, true);
                        }
                    }
                }
            }
            gridControl.EndInit();
        }

        /// <summary>
        /// Entries are "Name!width" in saved order. Each matched column gets its width and is moved
        /// to the entry's position in the list. Example: "B!100|A!60" puts B first and A second. A
        /// skipped or unmatched entry still uses up its position.
        /// </summary>
        private static void ProcessTreeGridViewColumns(TreeGridView treeGridView, string[] columnSettings)
        {
            if (treeGridView == null || treeGridView.View == null)
            {
                return;
            }

            for (var index = 0; index < columnSettings.Count(); index++)
            {
                var columnSettings1 = columnSettings[index].Split('!');

                if (columnSettings1.Length == 2)
                {
                    var columnName = (string)columnSettings1[0];
                    var columnWidth = double.Parse(columnSettings1[1], System.Globalization.CultureInfo.InvariantCulture);

                    var column = treeGridView.View.Columns.Where(x => x.GetName() == columnName).FirstOrDefault();
                    if (column != null)
                    {
                        column.SetCurrentValue(GridViewColumn.WidthProperty, columnWidth);

                        // Get the column's current index by using the columns name.
                        treeGridView.View.Columns.Move(treeGridView.View.Columns.IndexOf(column), index);
                    }
                }
            }
        }

        /// <summary>
        /// Entries are "Name!width!visible". Only the visible flag is applied, and the entry's
        /// position becomes the visible index. CreateTreeListControlAttributes writes columns in
        /// visible-index order, so this restores the saved order. The saved width is not used, and
        /// bool.Parse throws on a flag that is not a boolean.
        /// </summary>
        private static void ProcessTreeListControl(TreeListControl treeListControl, string[] columnSettings)
        {
            if (treeListControl == null || treeListControl.View == null)
            {
                return;
            }

            for (var index = 0; index < columnSettings.Count(); index++)
            {
                var columnSettings1 = columnSettings[index].Split('!');

                if (columnSettings1.Length == 3)
                {
                    var columnName = columnSettings1[0];
                    var columnVisible = bool.Parse(columnSettings1[2]);

                    var column = treeListControl.Columns.Where(x => x.Name == columnName).FirstOrDefault();
                    if (column != null)
                    {
                        column.SetCurrentValue(DevExpress.Xpf.Grid.BaseColumn.VisibleProperty, columnVisible);
                        column.SetCurrentValue(DevExpress.Xpf.Grid.BaseColumn.VisibleIndexProperty, index);
                    }
                }
            }
        }

        /// <summary>
        /// Only a visible splitter whose parent is a Grid is restored. A horizontally stretched
        /// splitter resizes rows; otherwise columns are resized. The saved list must have exactly
        /// as many entries as the Grid has definitions, e.g. "Star!1|Pixel!5|Star!2" for three
        /// rows. After a layout change that adds or removes a definition, nothing is applied.
        /// </summary>
        private static void ProcessSplitterSettings(GridSplitter splitter, string[] splitterSettings)
        {
            if (splitter == null || splitter.Visibility != Visibility.Visible)
            {
                return;
            }

            var splitterGrid = splitter.Parent as System.Windows.Controls.Grid;
            if (splitter.HorizontalAlignment == HorizontalAlignment.Stretch)
            {
                if (splitterGrid != null && splitterGrid.RowDefinitions.Count == splitterSettings.Length)
                {
                    for (var index = 0; index < splitterSettings.Length; index++)
                    {
                        var rowSettings = splitterSettings[index].Split('!');
                        // Each entry is "unitType!value"; "Star!2" becomes GridLength(2,
                        // GridUnitType.Star). The value is read with the invariant culture it was
                        // written with.
                        var rowUnitType = (GridUnitType)Enum.Parse(typeof(GridUnitType), rowSettings[0]);
                        var rowWidth = double.Parse(rowSettings[1], System.Globalization.CultureInfo.InvariantCulture);
                        splitterGrid.RowDefinitions[index].SetCurrentValue(RowDefinition.HeightProperty, new GridLength(rowWidth, rowUnitType));
                    }
                }
            }
            else if (splitterGrid != null && splitterGrid.ColumnDefinitions.Count == splitterSettings.Length)
            {
                for (var index = 0; index < splitterSettings.Length; index++)
                {
                    var colSettings = splitterSettings[index].Split('!');
                    var colUnitType = (GridUnitType)Enum.Parse(typeof(GridUnitType), colSettings[0]);
                    var colWidth = double.Parse(colSettings[1], System.Globalization.CultureInfo.InvariantCulture);
                    splitterGrid.ColumnDefinitions[index].SetCurrentValue(ColumnDefinition.WidthProperty, new GridLength(colWidth, colUnitType));
                }
            }
        }

        /// <summary>
        /// The value is a '!' path of indices from the root. "1!0!3" means the fourth child of the
        /// first child of the second root item. Each item on the path is expanded so the next
        /// level's containers exist, and the last item is selected. The path is abandoned at the
        /// first item whose container does not exist.
        /// </summary>
        private static void ProcessTreeViewSelectedIndex(System.Windows.Controls.TreeView treeView, string selectedTreeIndexString)
        {
            if (treeView == null)
            {
                return;
            }

            var stringSelectedNodeStack = selectedTreeIndexString.Split('!');
            TreeViewItem selectedTreeViewItem = null;
            for (int selectedIndex = 0; selectedIndex < stringSelectedNodeStack.Length; selectedIndex++)
            {
                var currentIndex = int.Parse(stringSelectedNodeStack[selectedIndex], System.Globalization.CultureInfo.InvariantCulture);

                if (selectedTreeViewItem == null)
                {
                    selectedTreeViewItem = treeView.ItemContainerGenerator.ContainerFromIndex(currentIndex) as TreeViewItem;
                }
                else
                {
                    // UpdateLayout makes the item that was just expanded generate its child
                    // containers before ContainerFromIndex is asked for one.
                    selectedTreeViewItem.UpdateLayout();
                    selectedTreeViewItem = selectedTreeViewItem.ItemContainerGenerator.ContainerFromIndex(currentIndex) as TreeViewItem;
                }

                if (selectedTreeViewItem == null)
                {
                    return;
                }

                // The final item on the path is expanded as well as selected.
                selectedTreeViewItem.SetCurrentValue(TreeViewItem.IsExpandedProperty, true);
            }

            if (selectedTreeViewItem != null)
            {
                selectedTreeViewItem.SetCurrentValue(TreeViewItem.IsSelectedProperty, true);
            }
        }

        /// <summary>
        /// Collapses each '|' separated path of '!' indices; "0|2!1" collapses root item 0 and the
        /// second child of root item 2. Intermediate items are not expanded. The first path that
        /// reaches a missing container ends the whole method, so the remaining paths are not
        /// applied.
        /// </summary>
        private static void ProcessTreeViewCollapsedIndex(System.Windows.Controls.TreeView treeView, string[] collapsedTreeIndexes)
        {
            if (treeView == null)
            {
                return;
            }

            foreach (var currentTreeIndexString in collapsedTreeIndexes)
            {
                var stringTreeIndexStack = currentTreeIndexString.Split('!');
                TreeViewItem currentTreeViewItem = null;
                for (int currentIndex = 0; currentIndex < stringTreeIndexStack.Length; currentIndex++)
                {
                    var treeViewIndex = int.Parse(stringTreeIndexStack[currentIndex], System.Globalization.CultureInfo.InvariantCulture);

                    if (currentTreeViewItem == null)
                    {
                        currentTreeViewItem = treeView.ItemContainerGenerator.ContainerFromIndex(treeViewIndex) as TreeViewItem;
                    }
                    else
                    {
                        currentTreeViewItem.UpdateLayout();
                        currentTreeViewItem = currentTreeViewItem.ItemContainerGenerator.ContainerFromIndex(treeViewIndex) as TreeViewItem;
                    }

                    if (currentTreeViewItem == null)
                    {
                        return;
                    }
                }

                if (currentTreeViewItem != null)
                {
                    currentTreeViewItem.SetCurrentValue(TreeViewItem.IsExpandedProperty, false);
                }
            }
        }

        private static void ProcessRibbonSettings(Ribbon ribbon, bool minimizedValue)
        {
            if (ribbon != null)
            {
                ribbon.SetCurrentValue(Ribbon.IsMinimizedProperty, minimizedValue);
            }
        }

        private static void ProcessExpanderSettings(Expander expander, bool expandedValue)
        {
            if (expander != null)
            {
                expander.SetCurrentValue(Expander.IsExpandedProperty, expandedValue);
            }
        }

        /// <summary>
        /// The IsUpdatingLayout flag is set on the DockSite while the saved layout loads and
        /// cleared afterwards. An empty value leaves the dock layout unchanged.
        /// </summary>
        private void ApplyDockSiteAttributes(DockSite control, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                control.SetIsUpdatingLayout(true);
                DefaultDockSiteLayoutSerializer.Instance.LoadFromString(value, control);
                control.SetIsUpdatingLayout(false);
            }
        }

        /// <summary>
        /// Checks the Button at the saved position and unchecks every other Button. Non-Button
        /// items count toward the index but are left alone. An index beyond the item count unchecks
        /// all buttons.
        /// </summary>
        private void ProcessSelectedMenuItemIndex(Menu menu, int selectedIndex)
        {
            for (int itemIndex = 0; itemIndex < menu.Items.Count; itemIndex++)
            {
                var currentButton = menu.Items.GetItemAt(itemIndex) as Button;

                if (currentButton != null)
                {
                    if (itemIndex == selectedIndex)
                    {
                        currentButton.IsChecked = true;
                    }
                    else
                    {
                        currentButton.IsChecked = false;
                    }
                }
            }
        }

        private static void ProcessCheckBoxSettings(CheckBox checkBox, bool checkedValue)
        {
            if (checkBox != null)
            {
                checkBox.SetCurrentValue(CheckBox.IsCheckedProperty, checkedValue);
            }
        }
        #endregion load customization methods

        #region save customization methods
        /// <summary>
        /// Dispatches on control type and adds that type's attributes to the record. Order of the
        /// tests matters, because a control matching an earlier type never reaches a later branch;
        /// a TreeView that is also a TreeGridView goes through the TreeView branch. Only a
        /// GridControl reached directly returns anything: its FormatConditions XML when DevExpress
        /// serialization is on. Every other branch returns null.
        /// </summary>
        private string CreateControlAttributes(Control control, CustomizationControl customizationControl)
        {
            string layoutXml = null;

            var window = control as Window;

            if (window != null)
            {
                CreateWindowControlAttributes(window, customizationControl);
            }
            else
            {
                var treeListControl = control as TreeListControl;

                if (treeListControl != null)
                {
                    CreateTreeListControlAttributes(treeListControl, customizationControl);
                }
                else
                {
                    var gridControl = control as GridControl;
                    if (gridControl != null)
                    {
                        layoutXml = CreateGridControlAttributes(gridControl, customizationControl);
                    }
                    else
                    {
                        var dataGrid = control as System.Windows.Controls.DataGrid;

                        if (dataGrid != null)
                        {
                            CreateDataGridControlAttributes(dataGrid, customizationControl);
                        }
                        else
                        {
                            var gridSplitter = control as GridSplitter;

                            if (gridSplitter != null)
                            {
                                CreateGridSplitterControlAttributes(gridSplitter, customizationControl);
                            }
                            else
                            {
                                var treeView = control as System.Windows.Controls.TreeView;

                                if (treeView != null)
                                {
                                    CreateTreeViewControlAttributes(treeView, customizationControl);
                                }
                                else
                                {
                                    var lookupEdit = control as LookUpEdit;
                                    // A LookUpEdit whose popup grid has not been created adds no
                                    // attributes, so its record is not saved.
                                    if (lookupEdit != null)
                                    {
                                        var grid = lookupEdit.GetGridControl();
                                        if (grid != null)
                                        {
                                            CreateGridControlAttributes(grid, customizationControl);
                                        }
                                    }
                                    else
                                    {
                                        var ribbonControl = control as Ribbon;

                                        if (ribbonControl != null)
                                        {
                                            CreateRibbonControlAttributes(ribbonControl, customizationControl);
                                        }
                                        else
                                        {
                                            var expanderControl = control as Expander;

                                            if (expanderControl != null)
                                            {
                                                CreateExpanderControlAttributes(expanderControl, customizationControl);
                                            }

                                            else
                                            {
                                                var pivotGridControl = control as PivotGridControl;
                                                if (pivotGridControl != null)
                                                {
                                                    CreatePivotGridControlAttributes(pivotGridControl, customizationControl);
                                                }
                                                else
                                                {
                                                    var dockSiteControl = control as DockSite;

                                                    if (dockSiteControl != null)
                                                    {
                                                        CreateDockSiteControlAttributes(dockSiteControl, customizationControl);
                                                    }
                                                    else
                                                    {
                                                        var menu = control as Menu;

                                                        if (menu != null)
                                                        {
                                                            CreateSelectedMenuItemIndexControlAttributes(menu, customizationControl);
                                                        }
                                                        else
                                                        {
                                                            var checkBox = control as CheckBox;

                                                            if (checkBox != null)
                                                            {
                                                                CreateCheckBoxControlAttributes(checkBox, customizationControl);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return layoutXml;
        }

        /// <summary>
        /// Writes one Columns attribute of "Name!width!visible" entries in visible-index order,
        /// e.g. "Code!80!True|Notes!150!False". The width is formatted with the current culture.
        /// Unnamed columns are left out; if none remain, no attribute is added.
        /// </summary>
        private void CreateTreeListControlAttributes(TreeListControl control, CustomizationControl customizationControl)
        {
            StringBuilder columnAttributes = new StringBuilder();

            // create a list of columns in the order they are visible to the user
            // so they are in the correct order when we read them back in from the database
            List<DevExpress.Xpf.Grid.TreeListColumn> columnsInDisplayOrder = new List<DevExpress.Xpf.Grid.TreeListColumn>();

            // Insertion sort by VisibleIndex. A column goes before the first listed column with a
            // larger index, so columns with equal indexes keep their collection order.
            foreach (var column in control.Columns)
            {
                bool isInserted = false;

                for (int i = 0; i < columnsInDisplayOrder.Count; i++)
                {
                    DevExpress.Xpf.Grid.TreeListColumn tmpColumn = (DevExpress.Xpf.Grid.TreeListColumn)columnsInDisplayOrder[i];
                    if (column.VisibleIndex < tmpColumn.VisibleIndex)
                    {
                        columnsInDisplayOrder.Insert(i, column);
                        isInserted = true;
                        break;
                    }
                }

                if (!isInserted)
                {
                    columnsInDisplayOrder.Add(column);
                }
            }

            foreach (var column in columnsInDisplayOrder)
            {
                if (!String.IsNullOrEmpty(column.Name))
                {
                    columnAttributes.AppendFormat("{0}!{1}!{2}|", column.Name, column.ActualWidth, column.Visible);
                }
            }

            if (columnAttributes.Length > 0)
            {
                // Drops the trailing '|' left by the last AppendFormat.
                columnAttributes.Remove(columnAttributes.Length - 1, 1);
                customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Columns, columnAttributes.ToString()));
            }
        }

        /// <summary>
        /// RestoreBounds gives the normal-state size and position even while the window is
        /// maximized or minimized, so the restored values are the ones the user last set. Numbers
        /// use the invariant culture that ApplyCustomizationsToControl parses with.
        /// </summary>
        private static void CreateWindowControlAttributes(Window window, CustomizationControl customizationControl)
        {
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Top, window.RestoreBounds.Top.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Left, window.RestoreBounds.Left.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Height, window.RestoreBounds.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Width, window.RestoreBounds.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Visibility, window.Visibility.ToString()));
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Enabled, window.IsEnabled.ToString()));
            // A minimized window is stored as Normal so it does not reopen minimized. Maximized is
            // kept.
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.WindowState, window.WindowState == WindowState.Minimized ? WindowState.Normal.ToString() : window.WindowState.ToString()));
        }

        /// <summary>
        /// Writes a SortDescription attribute of "Name!direction" entries; it is always present,
        /// and empty when no column is sorted or sort persistence is off. Also writes a Columns
        /// attribute of "Name!width!displayIndex!unitType" entries using the invariant culture.
        /// Columns with a negative display index are left out.
        /// </summary>
        private static void CreateDataGridControlAttributes(System.Windows.Controls.DataGrid dataGrid, CustomizationControl customizationControl)
        {
            StringBuilder sortAttributes = new StringBuilder();
            StringBuilder columnAttributes = new StringBuilder();
            var persistSortOrder = dataGrid.GetPersistGridColumnSorting();

            foreach (var column in dataGrid.Columns)
            {
                if (column.DisplayIndex >= 0)
                {
                    var columnName = column.GetName();
                    if (!String.IsNullOrEmpty(columnName))
                    {
                        if (persistSortOrder)
                        {
                            if (column.SortDirection.HasValue)
                            {
                                sortAttributes.AppendFormat("{0}!{1}|", columnName, column.SortDirection.Value);
                            }
                        }

                        if (!String.IsNullOrEmpty(columnName))
                        {
                            columnAttributes.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}!{1}!{2}!{3}|", columnName, column.ActualWidth, column.DisplayIndex,
                                                          column.Width.UnitType);
                        }
                    }
                    else
                    {
                        // One unnamed displayed column ends the method before any attribute is
                        // added. The whole grid is then left out of the save rather than saved
                        // with a partial column list.
                        return;
                    }
                }
            }

            if (sortAttributes.Length > 0)
            {
                sortAttributes.Remove(sortAttributes.Length - 1, 1);
                customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.SortDescription, sortAttributes.ToString()));
            }
            else
            {
                customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.SortDescription, string.Empty));
            }

            if (columnAttributes.Length > 0)
            {
                columnAttributes.Remove(columnAttributes.Length - 1, 1);
                customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Columns, columnAttributes.ToString()));
            }
        }

        /// <summary>
        /// Works in one of two formats. With the attached EnableDevExSerialization flag, the full
        /// DevExpress layout is stored as a DXSerializer attribute, and its FormatConditions node
        /// is returned for the shared default-user record. Otherwise the method writes its own
        /// sort, column and grouping strings. Both formats then add group expansion and, when
        /// enabled, summary visibility.
        /// </summary>
        private static string CreateGridControlAttributes(GridControl gridControl, CustomizationControl customizationControl)
        {
            string layoutXml = null;
            StringBuilder gridGroupingIndexAttributes = new StringBuilder();
            StringBuilder groupExpansionAttributes = new StringBuilder();
            StringBuilder gridSummaryTotalAttributes = new StringBuilder();
            if (gridControl.GetEnableDevExSerialization())
            {
                AllowPropertyEventHandler eventHandler = DXSerializerPropertyFilter;
                DXSerializer.SetStoreLayoutMode(gridControl, StoreLayoutMode.All);
                // The filter keeps summaries out of the stored layout. The handler is removed
                // again right after saving, so the grid's later serializations are not filtered by
                // it.
                gridControl.AddHandler(DXSerializer.AllowPropertyEvent, eventHandler);

                var customizationXml = string.Empty;
                    
                using (var stream = new MemoryStream())
                {
                    gridControl.SaveLayoutToStream(stream);
                    // The first decoded character is removed before storing, the same trim
                    // CreateDefaultDXSerializerAttribute applies. GetFormatConditionsXml then
                    // parses the remaining text with LoadXml.
                    customizationXml = Encoding.UTF8.GetString(stream.ToArray()).Remove(0, 1);
                    customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.DXSerializer, customizationXml));
                }

                gridControl.RemoveHandler(DXSerializer.AllowPropertyEvent, eventHandler);
                // Null when the layout has no FormatConditions node under the grid's View node.
                layoutXml = GetFormatConditionsXml(customizationXml);
            }
            else
            {
                StringBuilder sortAttributes = new StringBuilder();
                StringBuilder columnAttributes = new StringBuilder();
                // Same insertion sort by VisibleIndex as in CreateTreeListControlAttributes, so
                // entries are written in the order the user sees.
                List<GridColumn> columnsInDisplayOrder = new List<GridColumn>();

                foreach (var column in gridControl.Columns)
                {
                    bool isInserted = false;

                    for (int i = 0; i < columnsInDisplayOrder.Count; i++)
                    {
                        GridColumn tmpColumn = (GridColumn)columnsInDisplayOrder[i];
                        if (column.VisibleIndex < tmpColumn.VisibleIndex)
                        {
                            columnsInDisplayOrder.Insert(i, column);
                            isInserted = true;
                            break;
                        }
                    }

                    if (!isInserted)
                    {
                        columnsInDisplayOrder.Add(column);
                    }
                }

                var persistSortOrder = gridControl.GetPersistGridColumnSorting();

                foreach (var column in columnsInDisplayOrder)
                {
                    if (!String.IsNullOrEmpty(column.Name))
                    {
                        // Example entry "Date!Descending!0": column name, sort order, and the
                        // column's position among sorted columns.
                        if (persistSortOrder && column.SortOrder != ColumnSortOrder.None)
                        {
                            sortAttributes.AppendFormat("{0}!{1}!{2}|", column.Name, column.SortOrder, column.SortIndex);
                        }

                        // The entry form tells ProcessGridControlColumns what to restore. With
                        // column moving, visible columns carry their index and hidden ones are
                        // listed by name alone. Without it, hidden columns are omitted and visible
                        // ones carry only a width.
                        if (gridControl.View.AllowColumnMoving)
                        {
                            if (column.Visible)
                            {
                                // Width is rounded half away from zero, so 120.5 is saved as
                                // "121". No culture is given, so the current culture formats the
                                // numbers.
                                columnAttributes.AppendFormat("{0}!{1}!{2}|",
                                    column.Name,
                                    Math.Round(column.ActualWidth, MidpointRounding.AwayFromZero),
                                    column.VisibleIndex);
                            }
                            else
                            {
                                columnAttributes.AppendFormat("{0}|", column.Name);
                            }
                        }
                        else
                        {
                            if (column.Visible)
                            {
                                columnAttributes.AppendFormat("{0}!{1}|",
                                    column.Name,
                                    Math.Round(column.ActualWidth, MidpointRounding.AwayFromZero));
                            }
                        }

                        if (column.GroupIndex != -1)
                        {
                            // Only grouped columns are listed, e.g. "Region!0|Year!1".
                            gridGroupingIndexAttributes.AppendFormat("{0}!{1}|", column.Name, column.GroupIndex);
                        }
                    }
                    else
                    {
                        // An unnamed column ends the whole method. No sort, column, grouping,
                        // expansion or summary attributes are then saved for this grid.
                        return layoutXml;
                    }
                }

                if (sortAttributes.Length > 0)
                {
                    sortAttributes.Remove(sortAttributes.Length - 1, 1);
                    customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.SortDescription, sortAttributes.ToString()));
                }
                else
                {
                    customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.SortDescription, string.Empty));
                }

                if (columnAttributes.Length > 0)
                {
                    columnAttributes.Remove(columnAttributes.Length - 1, 1);
                    customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Columns, columnAttributes.ToString()));
                }

                // The grouping attribute is always added, with an empty value when nothing is
                // grouped.
                var groupingIndexes = gridGroupingIndexAttributes.Length > 0 ? gridGroupingIndexAttributes.Remove(gridGroupingIndexAttributes.Length - 1, 1).ToString() : string.Empty;
                customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.GroupingIndex, groupingIndexes));
            }

            // Save Group Expansion
            if (gridControl.GetPersistGroupExpansion() && gridControl.IsGrouped)
            {
                // Visits group rows from handle -1 downward until the first invalid handle. Each
                // expanded group's criteria are recorded through GroupCriteria.AppendText.
                for (var rh = -1; rh > int.MinValue; rh--)
                {
                    if (!gridControl.IsValidRowHandle(rh))
                    {
                        break;
                    }
                    if (gridControl.IsGroupRowExpanded(rh))
                    {
                        new GroupCriteria(gridControl, rh).AppendText(groupExpansionAttributes);
                    }
                }
            }

            // Save Group Summary Total Visibility
            if (gridControl.GetPersistSummaryTotaling())
            {
                // One entry per column: its FieldName, whether it has total summaries, and whether
                // any visible group summary item uses that field, e.g. "Amount!True!False".
                foreach (var column in gridControl.Columns)
                {
                    gridSummaryTotalAttributes.AppendFormat("{0}!{1}!{2}|", column.FieldName, column.HasTotalSummaries, gridControl.GroupSummary.OfType<GridSummaryItem>().Any(g => g.FieldName == column.FieldName && g.Visible));
                }
            }

            // Always added. The value is empty when nothing was recorded, which includes a grid
            // that is not grouped or does not persist expansion. Otherwise the last character is
            // removed before storing.
            var groupExpansions = groupExpansionAttributes.Length > 0 ? groupExpansionAttributes.Remove(groupExpansionAttributes.Length - 1, 1).ToString() : string.Empty;
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.GroupExpansion, groupExpansions));

            if (gridSummaryTotalAttributes.Length > 0)
            {
                gridSummaryTotalAttributes.Remove(gridSummaryTotalAttributes.Length - 1, 1);
                customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.TotalSummary, gridSummaryTotalAttributes.ToString()));
            }
               
            return layoutXml;
        }

        /// <summary>
        /// Records the sizes of the splitter's parent Grid as "unitType!value" entries: rows for a
        /// horizontally stretched splitter, columns otherwise, e.g. "Star!1|Pixel!5|Star!2". A
        /// hidden splitter, or one outside a Grid, adds nothing.
        /// </summary>
        private static void CreateGridSplitterControlAttributes(GridSplitter gridSplitter, CustomizationControl customizationControl)
        {
            StringBuilder splitterSettings = new StringBuilder();
            var gridSplitterGrid = gridSplitter.Parent as System.Windows.Controls.Grid;
            if (gridSplitterGrid != null && gridSplitter.Visibility == Visibility.Visible)
            {
                if (gridSplitter.HorizontalAlignment == HorizontalAlignment.Stretch)
                {
                    foreach (var row in gridSplitterGrid.RowDefinitions)
                    {
                        splitterSettings.AppendFormat("{0}!{1}|", row.Height.GridUnitType.ToString(), row.Height.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    foreach (var col in gridSplitterGrid.ColumnDefinitions)
                    {
                        splitterSettings.AppendFormat("{0}!{1}|", col.Width.GridUnitType.ToString(), col.Width.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }

                if (splitterSettings.Length > 0)
                {
                    splitterSettings.Remove(splitterSettings.Length - 1, 1);
                    customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.SplitterSettings, splitterSettings.ToString()));
                }
            }
        }

        /// <summary>
        /// Adds up to three kinds of attributes. They are the index path of the selected item, the
        /// index paths of items with children that are not expanded, and, for a TreeGridView, the
        /// column widths. Only items whose containers have been generated are seen.
        /// </summary>
        private static void CreateTreeViewControlAttributes(System.Windows.Controls.TreeView treeView, CustomizationControl customizationControl)
        {
            // A SelectedTreeIndex attribute is added for each root item whose sub-tree holds a
            // selected item. ProcessTreeViewSelectedIndex reads one path per attribute.
            for (var currentIndex = 0; currentIndex < treeView.Items.Count; currentIndex++)
            {
                var treeViewItem = treeView.ItemContainerGenerator.ContainerFromIndex(currentIndex) as TreeViewItem;

                if (treeViewItem != null)
                {
                    var strSelectedTreeIndex = GetSelectedTreeIndexString(treeViewItem, currentIndex, string.Empty);
                    if (!String.IsNullOrEmpty(strSelectedTreeIndex))
                    {
                        customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.SelectedTreeIndex, strSelectedTreeIndex));
                    }
                }
            }

            // Accumulates "path|" entries through the ref parameter. The trailing '|' is removed
            // before storing.
            var collapsedStrSelectedTreeIndex = string.Empty;

            for (var currentIndex = 0; currentIndex < treeView.Items.Count; currentIndex++)
            {
                var treeViewItem = treeView.ItemContainerGenerator.ContainerFromIndex(currentIndex) as TreeViewItem;

                if (treeViewItem != null && treeViewItem.HasItems)
                {
                    GetCollapsedTreeIndexesString(ref collapsedStrSelectedTreeIndex, treeViewItem, currentIndex, string.Empty);
                }
            }

            if (!String.IsNullOrEmpty(collapsedStrSelectedTreeIndex))
            {
                collapsedStrSelectedTreeIndex = collapsedStrSelectedTreeIndex.Remove(collapsedStrSelectedTreeIndex.Length - 1, 1);
                customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.CollapsedTreeIndexes, collapsedStrSelectedTreeIndex));
            }

            // Column entries "Name!width" use the invariant culture. An unnamed column returns
            // before the Columns attribute is added, but the tree attributes already added are
            // kept.
            var treeGridView = treeView as TreeGridView;
            if (treeGridView != null && treeGridView.View != null)
            {
                var columns = new StringBuilder();
                foreach (var column in treeGridView.View.Columns)
                {
                    var columnName = column.GetName();
                    if (!String.IsNullOrEmpty(columnName))
                    {
                        if (!String.IsNullOrEmpty(columnName))
                        {
                            columns.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}!{1}|", columnName, column.Width);
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                if (columns.Length > 0)
                {
                    columns.Remove(columns.Length - 1, 1);
                    customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.Columns, columns.ToString()));
                }
            }
        }

        /// <summary>
        /// Stored as "True" or "False", the form bool.Parse reads back when the ribbon is restored.
        /// </summary>
        private static void CreateRibbonControlAttributes(Ribbon ribbon, CustomizationControl customizationControl)
        {
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.IsMinimized, ribbon.IsMinimized.ToString()));
        }

        private static void CreateExpanderControlAttributes(Expander expander, CustomizationControl customizationControl)
        {
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.IsExpanded, expander.IsExpanded.ToString()));
        }

        /// <summary>
        /// Returns the element itself when it is a Control, followed by every Control found under
        /// it through the logical tree, depth first. The result is a lazily concatenated sequence.
        /// </summary>
        private IEnumerable<Control> GetAllControls(UIElement container)
        {
            var controls = Enumerable.Empty<Control>();

            var container1 = container as Control;

            if (container1 != null)
            {
                controls = new[] {container1};
            }

            foreach (var child in LogicalTreeHelper.GetChildren(container).OfType<UIElement>())
            {
                controls = controls.Concat(GetAllControls(child));
            }

            return controls;
        }

        /// <summary>
        /// Reads the attached IsTargetedControl value. Null allows only the generic types, true
        /// allows generic and targeted types, and false excludes the control entirely. TreeView,
        /// DockSite, TreeListControl, ribbon Menu and ribbon CheckBox therefore need an explicit
        /// true to be saved or restored.
        /// </summary>
        private bool IsValidCustomizationControl(Control control)
        {
            var isTargeted = control.GetIsTargetedControl();

            if (isTargeted == null)
            {
                return IsGenericUIControl(control);
            }

            if (isTargeted == true)
            {
                if (IsTargetedUIControl(control) || IsGenericUIControl(control))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Types handled unless a control opts out with IsTargetedControl false.
        /// </summary>
        private bool IsGenericUIControl(Control control)
        {
            return control is Window
                   || control is GridControl
                   || control is System.Windows.Controls.DataGrid
                   || control is GridSplitter
                   || control is LookUpEdit
                   || control is Ribbon
                   || control is Expander
                   || control is PivotGridControl;
        }

        /// <summary>
        /// Types handled only when a control opts in with IsTargetedControl true.
        /// </summary>
        private bool IsTargetedUIControl(Control control)
        {
            return control is System.Windows.Controls.TreeView
                   || control is DockSite
                   || control is TreeListControl
                   || control is Menu
                   || control is CheckBox;
        }

        /// <summary>
        /// Depth-first search for the selected item at or below treeViewItem. Returns the '!' path
        /// ending at it, or null when nothing there is selected. Example: root index 1 with its
        /// first child selected gives "1!0".
        /// </summary>
        private static string GetSelectedTreeIndexString(TreeViewItem treeViewItem, int treeViewItemIndex, string parentTreeIndex)
        {
            string strSelectedTreeIndex = null;

            if (treeViewItem.IsSelected)
            {
                strSelectedTreeIndex = parentTreeIndex + treeViewItemIndex;
                return strSelectedTreeIndex;
            }
            else
            {
                // The current index joins the prefix before the children are searched, so a match
                // two levels further down yields e.g. "1!0!3".
                parentTreeIndex += treeViewItemIndex + "!";
                for (int currentIndex = 0; currentIndex < treeViewItem.Items.Count; currentIndex++)
                {
                    var childTreeViewItem = treeViewItem.ItemContainerGenerator.ContainerFromIndex(currentIndex) as TreeViewItem;

                    if (childTreeViewItem != null)
                    {
                        strSelectedTreeIndex = GetSelectedTreeIndexString(childTreeViewItem, currentIndex, parentTreeIndex);
                    }

                    if (!string.IsNullOrEmpty(strSelectedTreeIndex))
                    {
                        break;
                    }
                }
            }

            return strSelectedTreeIndex;
        }

        /// <summary>
        /// Appends "path|" for this item when it is not expanded, then recurses into every child
        /// container that has items. That includes children under a collapsed item whose containers
        /// exist. Example: a collapsed root 0 with a collapsed third child gives "0|0!2|".
        /// </summary>
        private static void GetCollapsedTreeIndexesString(ref string collapsedTreeIndexes, TreeViewItem treeViewItem, int treeViewItemIndex, string parentTreeIndex)
        {
            if (!treeViewItem.IsExpanded)
            {
                collapsedTreeIndexes += parentTreeIndex + treeViewItemIndex + "|";
            }

            parentTreeIndex += treeViewItemIndex + "!";

            for (int currentIndex = 0; currentIndex < treeViewItem.Items.Count; currentIndex++)
            {
                var childTreeViewItem = treeViewItem.ItemContainerGenerator.ContainerFromIndex(currentIndex) as TreeViewItem;

                if (childTreeViewItem != null && childTreeViewItem.HasItems)
                {
                    GetCollapsedTreeIndexesString(ref collapsedTreeIndexes, childTreeViewItem, currentIndex, parentTreeIndex);
                }
            }
        }

        /// <summary>
        /// Builds records for a sub-tree, depth first. A control qualifies when
        /// IsValidCustomizationControl accepts it and its Name is not empty; records that end up
        /// with no attributes are dropped. If the control yields format-conditions XML and a
        /// secondary entity id is given, a second record holds only that XML, for the default user
        /// and the secondary entity. The secondary id is not passed down the recursion, so only the
        /// starting element can produce that second record.
        /// </summary>
        private IEnumerable<CustomizationControl> ExtractCustomizationControls(UIElement container, string parentName, Guid userId, Guid? dependentEntityId, Guid? secondaryDependentEntityId, bool includeDxFormatConditions)
        {
            IEnumerable<CustomizationControl> customizationControls = Enumerable.Empty<CustomizationControl>();

            var control = container as Control;
            parentName = parentName ?? string.Empty;
            if (control != null && IsValidCustomizationControl(control))
            {
                if (control.Name != string.Empty)
                {
                    // Example: parentName "Root.Panel" and Name "Grid" give "Root.Panel.Grid"; an
                    // empty parentName gives "Grid".
                    var fullParentName = string.IsNullOrWhiteSpace(parentName) ? control.Name : parentName + "." + control.Name;
                    var customizationControl = new CustomizationControl(Guid.NewGuid(), _compositeContainerName, fullParentName, parentName, userId, dependentEntityId);
                    // With includeDxFormatConditions false, CreateControlAttributes is not called
                    // and layoutXml is empty, so the format-conditions record is skipped as well.
                    var layoutXml = includeDxFormatConditions ? CreateControlAttributes(control, customizationControl) : string.Empty;

                    if (customizationControl.AttributeValueCollection.Any())
                    {
                        customizationControls = customizationControls.Concat(new[] { customizationControl });
                    }

                    if (!string.IsNullOrWhiteSpace(layoutXml) && secondaryDependentEntityId != null)
                    {
                        var defaultUserId = GetDefaultUserId();

                        // Filed under the default user, so everyone loading the same secondary
                        // entity shares these format conditions. CreateCustomizationControlCache
                        // reads them back from that user.
                        var formatConditionsControl = new CustomizationControl(Guid.NewGuid(), _compositeContainerName, fullParentName, parentName, defaultUserId, secondaryDependentEntityId);
                        formatConditionsControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.DXFormatConditions, layoutXml));

                        if (formatConditionsControl.AttributeValueCollection.Any())
                        {
                            customizationControls = customizationControls.Concat(new[] { formatConditionsControl });
                        }
                    }
                }
            }

            var parentContainer = container as FrameworkElement;
            foreach (var currentContainer in LogicalTreeHelper.GetChildren(container))
            {
                var currentUiContainer = currentContainer as UIElement;
                if (currentUiContainer != null && LogicalTreeHelper.GetChildren(currentUiContainer) != null)
                {
                    // Children are prefixed with this element's name when it has one; unnamed
                    // containers add no segment. This matches GetFullySpecifiedParentName and
                    // FindControl.
                    var formattedParentName = FormatContainerName(parentName, parentContainer);
                    customizationControls = customizationControls.Concat(ExtractCustomizationControls(currentUiContainer, formattedParentName, userId, dependentEntityId, default(Guid?), includeDxFormatConditions));
                }
            }

            return customizationControls;
        }
        #endregion save customization methods

        /// <summary>
        /// Builds the cache once per instance, on the first call; later calls, and any
        /// secondaryDependentEntityId they pass, change nothing. With a logged-in user, it loads
        /// every record of the current user for this container. Records are grouped by dependent
        /// entity id and keyed by control path, with later duplicates replacing earlier ones. With
        /// no user, the cache stays empty.
        /// </summary>
        private void CreateCustomizationControlCache(Guid? secondaryDependentEntityId = null)
        {
            // By using a nested dictionary we can have multiple views (gadget instances) share similar customization controls
            if (_customizationControlCache == null)
            {
                _customizationControlCache = new Dictionary<Guid, IDictionary<string, CustomizationControl>>();
                var currentUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;

                if (currentUserId != Guid.Empty)
                {
                    var customizationControls = ManagerBCMapper.Instance.GetManagerBC<CustomizationControlManagerBC, CustomizationControl>().GetControlsByContainerAndUserWithDependentEntities(_compositeContainerName, currentUserId);
                    foreach (var customizationControl in customizationControls)
                    {
                        IDictionary<string, CustomizationControl> setCustomizationControls;

                        if (!_customizationControlCache.TryGetValue((Guid) customizationControl.DependentEntityID, out setCustomizationControls))
                        {
                            setCustomizationControls = new Dictionary<string, CustomizationControl>();
                            _customizationControlCache.Add((Guid)customizationControl.DependentEntityID, setCustomizationControls);
                        }

                        setCustomizationControls[customizationControl.Control] = customizationControl;
                    }

                    if (secondaryDependentEntityId != null)
                    {
                        var defaultUserId = GetDefaultUserId();

                        // The default user's format-conditions record is merged only for the grid
                        // gadget container. It is also skipped when the current user is the
                        // default user, whose records the query above already loaded.
                        if (_compositeContainerName == _gridGadgetName && defaultUserId != currentUserId)
                        {
                            // Expects at most one default-user record for the secondary entity
                            // carrying DXFormatConditions; SingleOrDefault throws when there are
                            // several.
                            var formatConditionsCustomizationControl = ManagerBCMapper.Instance.GetManagerBC<CustomizationControlManagerBC, CustomizationControl>().GetControlsByContainerAndUserWithDependentEntities(_compositeContainerName, defaultUserId)
                                .SingleOrDefault(cc => cc.DependentEntityID == secondaryDependentEntityId && cc.AttributeValueCollection.Any(av => av.Attribute == CustomizationAttributeValue.AttributeType.DXFormatConditions));
                            if (formatConditionsCustomizationControl != null)
                            {
                                IDictionary<string, CustomizationControl> setCustomizationControls;

                                if (!_customizationControlCache.TryGetValue((Guid)formatConditionsCustomizationControl.DependentEntityID, out setCustomizationControls))
                                {
                                    setCustomizationControls = new Dictionary<string, CustomizationControl>();
                                    _customizationControlCache.Add((Guid)formatConditionsCustomizationControl.DependentEntityID, setCustomizationControls);
                                }

                                // Filed under its own dependent entity id, which is the secondary
                                // id, so LoadCustomizationControlSettings finds it with that key.
                                setCustomizationControls[formatConditionsCustomizationControl.Control] = formatConditionsCustomizationControl;
                            }
                        }
                    }
                }
            }
        }

        #region helper methods for loading/saving customization control settings
        /// <summary>
        /// Returns the dotted path of named elements from container down to control's parent:
        /// container's own name included, control's excluded. Returns an empty string when control
        /// is the container, and null when control is not found below it through the logical tree.
        /// Example: Root &gt; unnamed Grid &gt; Panel "P" &gt; control gives "Root.P".
        /// </summary>
        private string GetFullySpecifiedParentName(UIElement container, FrameworkElement control)
        {
            if (container == control)
            {
                return string.Empty;
            }

            foreach (var child in LogicalTreeHelper.GetChildren(container).OfType<UIElement>())
            {
                var name = GetFullySpecifiedParentName(child, control);
                if (name != null)
                {
                    // Each named ancestor is prepended as the recursion unwinds, so the path is
                    // assembled from the control upward.
                    return FormatContainerName(container as FrameworkElement, name);
                }
            }

            return null;
        }

        /// <summary>
        /// Prepends the parent's name to a child path. A null or unnamed parent adds nothing, and
        /// an empty child path yields the parent's name alone.
        /// </summary>
        private string FormatContainerName(FrameworkElement parent, string childName)
        {
            if (parent == null || string.IsNullOrEmpty(parent.Name))
            {
                return childName;
            }

            if (string.IsNullOrEmpty(childName))
            {
                return parent.Name;
            }

            return parent.Name + "." + childName;
        }

        /// <summary>
        /// Appends the child's name to a parent path. A null child yields an empty string, not the
        /// parent path; an unnamed child yields the parent path unchanged.
        /// </summary>
        private string FormatContainerName(string parentName, FrameworkElement child)
        {
            if (child == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(parentName))
            {
                return child.Name;
            }

            if (string.IsNullOrEmpty(child.Name))
            {
                return parentName;
            }

            return parentName + "." + child.Name;
        }

        /// <summary>
        /// Rejects NaN and both infinities, which would otherwise be written into sizes or
        /// positions.
        /// </summary>
        private static bool IsValidValue(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>
        /// Restores a DevExpress layout string into a GridControl or PivotGridControl. The summary
        /// filter is attached to the control and to every pivot field. A post-deserialize handler
        /// hides columns that are not shown in the column chooser. An exception during the restore
        /// is swallowed and the control keeps whatever state it reached; the finally block removes
        /// the handlers in every case.
        /// </summary>
        private static void ApplyGridControlAttributes(Control control, string attributeValue, string avFormatConditions)
        {
            var grid = control as GridControl;
            var pivotGridControl = control as PivotGridControl;

            if (!string.IsNullOrEmpty(attributeValue))
            {
                AllowPropertyEventHandler propEventHandler = DXSerializerPropertyFilter;
                EndDeserializingEventHandler endDeserializingEventHandler = DXSerializerPostDeserialize;
                control.AddHandler(DXSerializer.AllowPropertyEvent, propEventHandler);

                if (pivotGridControl != null)
                {
                    foreach (var field in pivotGridControl.Fields)
                    {
                        field.AddHandler(DXSerializer.AllowPropertyEvent, propEventHandler);
                    }
                }

                control.AddHandler(DXSerializer.EndDeserializingEvent, endDeserializingEventHandler);

                // Replaces the layout's own FormatConditions node with the shared one before
                // restoring, so the conditions from the default user's record are the ones
                // applied.
                if (!string.IsNullOrWhiteSpace(avFormatConditions))
                {
                    ReplaceFormatConditionsXmlInGridControlLayoutXml(ref attributeValue, avFormatConditions);
                }

                try
                {
                    using (var stream = new MemoryStream())
                    {
                        // StreamWriter(Stream) writes UTF-8 without a byte-order mark. Flush must
                        // come before the rewind, or the stream would still be empty when the grid
                        // reads it.
                        var writer = new StreamWriter(stream);
                        writer.Write(attributeValue);
                        writer.Flush();
                        stream.Position = 0;

                        if (grid != null)
                        {
                            grid.RestoreLayoutFromStream(stream);
                        }

                        if (pivotGridControl != null)
                        {
                            pivotGridControl.RestoreLayoutFromStream(stream);
                        }
                    }
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    if (pivotGridControl != null)
                    {
                        foreach (var field in pivotGridControl.Fields)
                        {
                            field.RemoveHandler(DXSerializer.AllowPropertyEvent, propEventHandler);
                        }
                    }

                    control.RemoveHandler(DXSerializer.AllowPropertyEvent, propEventHandler);
                    control.RemoveHandler(DXSerializer.EndDeserializingEvent, endDeserializingEventHandler);
                }
            }
        }

        /// <summary>
        /// Runs after a layout restore and hides every column whose ShowInColumnChooser is false,
        /// so a stored layout cannot make such a column visible.
        /// </summary>
        private static void DXSerializerPostDeserialize(object sender, EndDeserializingEventArgs e)
        {
            var gridControl = sender as GridControl;

            if (gridControl != null)
            {
                if (gridControl.Columns != null)
                {
                    foreach (var col in gridControl.Columns)
                    {
                        if (!col.ShowInColumnChooser)
                        {
                            col.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps grid total and group summaries out of both saving and restoring, along with the
        /// pivot fields' summary type and caption and the pivot's grand-total option. Grid summary
        /// visibility is handled by the TotalSummary attribute instead.
        /// </summary>
        private static void DXSerializerPropertyFilter(object sender, AllowPropertyEventArgs e)
        {
            if (e.Property.Name == "TotalSummary" || e.Property.Name == "GroupSummary"
                 || e.DependencyProperty == PivotGridField.SummaryTypeProperty
                 || e.DependencyProperty == PivotGridField.CaptionProperty
                 || e.DependencyProperty == PivotGridControl.ShowGrandTotalsForSingleValuesProperty) 
            {
                e.Allow = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Depth-first search for the control a record belongs to. Each element's dotted path is
        /// built the same way ExtractCustomizationControls builds it, then compared through
        /// IsSameControl. Returns the first match, or null when none is found.
        /// </summary>
        private Control FindControl(UIElement container, string parentName, CustomizationControl customizationControl)
        {
            Control view = null;

            var control = container as Control;
            if (control != null && !string.IsNullOrWhiteSpace(control.Name))
            {
                var fullName = string.IsNullOrWhiteSpace(parentName) ? control.Name : parentName + "." + control.Name;
                if (customizationControl.IsSameControl(_compositeContainerName, parentName, fullName))
                {
                    return control;
                }
            }

            var parentContainer = container as FrameworkElement;

            foreach (var child in LogicalTreeHelper.GetChildren(container))
            {
                var childAsUiElement = child as UIElement;
                if (childAsUiElement != null && LogicalTreeHelper.GetChildren(childAsUiElement) != null)
                {
                    var formattedParentName = FormatContainerName(parentName, parentContainer);
                    view = FindControl(childAsUiElement, formattedParentName, customizationControl);
                    if (view != null)
                    {
                        break;
                    }
                }
            }

            return view;
        }

        /// <summary>
        /// Walks a sub-tree and applies the record keyed by each element's dotted path, if there is
        /// one. Format conditions come from fcCustomizations only for the top element; the
        /// recursion passes none, so nested grids restore their own layout XML unchanged.
        /// </summary>
        private void ApplyCustomizationsToControl(IDictionary<string, CustomizationControl> customizations, string parentName, UIElement control, IDictionary<string, CustomizationControl> fcCustomizations = null)
        {
            var parentControl = control as FrameworkElement;

            // The top call receives the element's parent path from
            // LoadCustomizationControlSettings, so this path equals the key the record was cached
            // under.
            var currentContainerName = FormatContainerName(parentName, parentControl);

            if (parentControl != null && customizations.TryGetValue(currentContainerName, out var currentCustomizationControl))
            {
                CustomizationAttributeValue formatConditionsValue = null;
                // The DXFormatConditions attribute of the default user's record for the same path.
                // SingleOrDefault throws if that record holds more than one.
                if (fcCustomizations != null && fcCustomizations.TryGetValue(currentContainerName, out var formatConditionsCustomizationControl))
                {
                    formatConditionsValue = formatConditionsCustomizationControl.AttributeValueCollection.SingleOrDefault(av => av.Attribute == CustomizationAttributeValue.AttributeType.DXFormatConditions);
                }

                ApplyCustomizationsToControl(currentCustomizationControl.AttributeValueCollection, control as Control, formatConditionsValue?.Value);
            }

            // Children are always visited, so records for controls nested inside an already
            // customized control are applied too.
            foreach (var child in LogicalTreeHelper.GetChildren(control).OfType<UIElement>())
            {
                ApplyCustomizationsToControl(customizations, currentContainerName, child);
            }
        }

        /// <summary>
        /// Loads every user and prefers the one flagged IsDefault, then the user named by
        /// _lormenixUserName, then the first user returned. Each SingleOrDefault throws when more
        /// than one user matches, and First throws when there are no users.
        /// </summary>
        private Guid GetDefaultUserId()
        {
            var users = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, LormeNix.Infrastructure.SecurityFramework.Entity.User>().GetAllUsersInSystem();
            var user = users.SingleOrDefault(u => u.IsDefault) ?? users.SingleOrDefault(u => u.UserName == _lormenixUserName);
            return user == null ? users.First().Id : user.Id;
        }

        /// <summary>
        /// Walks root &gt; node named "$GridControl" &gt; node named "View" &gt; node named
        /// "FormatConditions", matching on their name attributes. Returns that last node's outer
        /// XML, or null when the path is absent.
        /// </summary>
        private static string GetFormatConditionsXml(string gridControlLayoutXml)
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(gridControlLayoutXml);
            
            foreach (System.Xml.XmlNode child in doc.DocumentElement.ChildNodes)
            {
                if (child.Attributes["name"].Value == "$GridControl")
                {
                    foreach (System.Xml.XmlNode gridChild in child.ChildNodes)
                    {
                        if (gridChild.Attributes["name"].Value == "View")
                        {
                            foreach (System.Xml.XmlNode viewChild in gridChild.ChildNodes)
                            {
                                if (viewChild.Attributes["name"].Value == "FormatConditions")
                                {
                                    return viewChild.OuterXml;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the same FormatConditions node as GetFormatConditionsXml and replaces it with the
        /// supplied XML fragment. gridControlLayoutXml is then rewritten from the root element.
        /// When the node is missing, the string is left as it was.
        /// </summary>
        private static void ReplaceFormatConditionsXmlInGridControlLayoutXml(ref string gridControlLayoutXml, string formatConditionsXml)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new StreamWriter(stream);
                writer.Write(gridControlLayoutXml);
                writer.Flush();
                stream.Position = 0;

                var doc = new System.Xml.XmlDocument();
                doc.Load(stream);
                var root = doc.DocumentElement;

                foreach (System.Xml.XmlNode child in root.ChildNodes)
                {
                    if (child.Attributes["name"].Value == "$GridControl")
                    {
                        foreach (System.Xml.XmlNode gridChild in child.ChildNodes)
                        {
                            if (gridChild.Attributes["name"].Value == "View")
                            {
                                foreach (System.Xml.XmlNode viewChild in gridChild.ChildNodes)
                                {
                                    if (viewChild.Attributes["name"].Value == "FormatConditions")
                                    {
                                        System.Xml.XmlDocument doc2 = new System.Xml.XmlDocument();
                                        doc2.LoadXml(formatConditionsXml);
                                        // ImportNode copies the fragment into the layout document,
                                        // because a node belonging to another XmlDocument cannot
                                        // be inserted directly.
                                        System.Xml.XmlNode fc = gridChild.OwnerDocument.ImportNode(doc2.DocumentElement, true);
                                        gridChild.ReplaceChild(fc, viewChild);

                                        // OuterXml of the root element carries no XML declaration.
                                        gridControlLayoutXml = root.OuterXml;

                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Snapshots the grid's current layout as a DXSerializer attribute on the given record.
        /// Returns a one-entry dictionary keyed by the record's control path. Uses the same summary
        /// filter and first-character trim as CreateGridControlAttributes.
        /// </summary>
        private IDictionary<string, CustomizationControl> CreateDefaultDXSerializerAttribute(GridControl gridControl, CustomizationControl customizationControl)
        {
            AllowPropertyEventHandler eventHandler = DXSerializerPropertyFilter;
            DXSerializer.SetStoreLayoutMode(gridControl, StoreLayoutMode.All);
            gridControl.AddHandler(DXSerializer.AllowPropertyEvent, eventHandler);

            var controlSettings = string.Empty;
            using (var stream = new MemoryStream())
            {
                gridControl.SaveLayoutToStream(stream);
                controlSettings = Encoding.UTF8.GetString(stream.ToArray()).Remove(0, 1);
                customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.DXSerializer, controlSettings));
            }

            gridControl.RemoveHandler(DXSerializer.AllowPropertyEvent, eventHandler);
            var customizations = new Dictionary<string, CustomizationControl>();
            customizations[customizationControl.Control] = customizationControl;

            return customizations;
        }

        /// <summary>
        /// Stores the dock layout produced by DefaultDockSiteLayoutSerializer;
        /// ApplyDockSiteAttributes loads it back with the same serializer.
        /// </summary>
        private void CreateDockSiteControlAttributes(DockSite control, CustomizationControl customizationControl)
        {
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.DockSite,
                    DefaultDockSiteLayoutSerializer.Instance.SaveToString(control)));
        }

        /// <summary>
        /// Saves the index of the first checked Button among the menu items. When none is checked,
        /// 0 is saved, which on restore checks the first item if it is a Button.
        /// </summary>
        private void CreateSelectedMenuItemIndexControlAttributes(Menu menu, CustomizationControl customizationControl)
        {
            int selectedIndex = 0;

            for (int itemIndex = 0; itemIndex < menu.Items.Count; itemIndex++)
            {
                var currentButton = menu.Items.GetItemAt(itemIndex) as Button;
                if (currentButton != null && currentButton.IsChecked.HasValue && currentButton.IsChecked.Value)
                {
                    selectedIndex = itemIndex;
                    break;
                }
            }

            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.SelectedMenuItemIndex, selectedIndex.ToString()));
        }

        /// <summary>
        /// Stores IsChecked as text for ProcessCheckBoxSettings, which reads it back with
        /// bool.Parse.
        /// </summary>
        private static void CreateCheckBoxControlAttributes(CheckBox checkBox, CustomizationControl customizationControl)
        {
            customizationControl.AttributeValueCollection.Add(new CustomizationAttributeValue(Guid.NewGuid(), CustomizationAttributeValue.AttributeType.IsChecked, checkBox.IsChecked.ToString()));
        }
        #endregion helper methods for loading/saving customization control settings
        #endregion private
    }
}
