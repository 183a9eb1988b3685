using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.View.FrameImage;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    /// <summary>
    /// An helper class that finds and loads the frame selectors.
    /// </summary>
    public class FrameSelectionHelper
    {
        /// <summary>
        /// Orders descriptors by assembly name, then display name, then description, all compared
        /// case-insensitively, so the chooser list is stable across runs.
        /// </summary>
        private class DescriptorComparer : IComparer<FrameSelectorDescriptor>
        {
            public static readonly DescriptorComparer Instance = new DescriptorComparer();

            public int Compare(FrameSelectorDescriptor lhs, FrameSelectorDescriptor rhs)
            {
                int result = String.Compare(lhs.AssemblyPath, rhs.AssemblyPath, true);
                if (result == 0)
                {
                    // Both instances are assumed non-null; the constructor only adds descriptors
                    // whose instance was created.
                    IFrameSelector lhsInstance = lhs.SelectorInstance;
                    IFrameSelector rhsInstance = rhs.SelectorInstance;

                    result = String.Compare(lhsInstance.DisplayName, rhsInstance.DisplayName, true);
                    if (result == 0)
                    {
                        result = String.Compare(lhsInstance.Description, rhsInstance.Description, true);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Singleton access
        /// </summary>
        public static readonly FrameSelectionHelper Instance = new FrameSelectionHelper();

        private List<FrameSelectorDescriptor> _selectors;

        /// <summary>
        /// Gets whether there are any registered frame selectors.
        /// </summary>
        public bool HasSelectors
        {
            get { return _selectors.Count > 0; }
        }

        /// <summary>
        /// Ctor.
        /// Search for dll assemblies containing IFrameSelectors and cache their descriptors.
        /// </summary>
        private FrameSelectionHelper()
        {
            // The list is never null, so HasSelectors and SelectFrame are usable even when no
            // plug-in loads.
            _selectors = new List<FrameSelectorDescriptor>();

            Type selectorType = typeof (IFrameSelector);
            // Plug-in assemblies are looked up only next to this assembly, whatever path the
            // region mapping names.
            string thisPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            foreach (DataProviderHelper.DataProviderRegionMapping region in DataProviderHelper.RegionMappings)
            {
                // Invalid region mappings are skipped without logging.
                if (region.IsValid == false)
                {
                    continue;
                }
                try
                {
                    string assemblyPath = Path.Combine(thisPath, region.AssemblyName);
                    // A missing file is not treated as an error; only load or instantiation
                    // failures are traced.
                    if (File.Exists(assemblyPath) == false)
                    {
                        continue;
                    }
                    Assembly assembly = Assembly.LoadFrom(assemblyPath);

                    foreach (Type t in assembly.GetExportedTypes())
                    {
                        // Interfaces and abstract types are skipped; a type that cannot be
                        // instantiated is traced and skipped, so the rest of that assembly still loads.
                        if (selectorType.IsAssignableFrom(t) == false || t.IsAbstract)
                        {
                            continue;
                        }
                        IFrameSelector instance;
                        try
                        {
                            instance = assembly.CreateInstance(t.FullName) as IFrameSelector;
                        }
                        catch (Exception exception)
                        {
                            Trace.WriteLine("Loading Frame Selector assembly: " + exception.Message);
                            continue;
                        }
                        if (instance == null)
                        {
                            continue;
                        }
                        // One assembly may contribute several selectors, one descriptor per
                        // exported type.
                        _selectors.Add(new FrameSelectorDescriptor(region.AssemblyName, instance));
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine("Loading Frame Selector assembly: " + exception.Message);
                }
            }
            // Sorting keeps the chooser order independent of region and type enumeration order.
            _selectors.Sort(DescriptorComparer.Instance);
        }

        /// <summary>
        /// User's selection of a frame dimension.
        /// A window for choosing a frame selector will appear if multiple frame selectors were found.
        /// On successful completion, the current scale will be set to match the selected frame.
        /// </summary>
        /// <param name="owner">Owner window (to control the window's placement).</param>
        /// <param name="nativeUnitsSet">Gets the GUID of the imperial/metric set of units corresponding to the chosen frame.</param>
        /// <returns>The frame dimensions of the selected frame. May be null.</returns>
        public IFrameDimensionInfo SelectFrame(Window owner, out Guid nativeUnitsSet)
        {
            IFrameDimensionInfo result = null;

            FrameSelectorDescriptor selector = null;
            // Stays Guid.Empty whenever no frame is selected, including on cancel or error.
            nativeUnitsSet = Guid.Empty;
            if (_selectors.Count > 0)
            {
                // The chooser window is only shown when there is a real choice; a single selector
                // is used directly.
                if (_selectors.Count > 1)
                {
                    var viewModel = new ChooseFrameSelectorViewModel(_selectors);
                    // The owner argument is not applied to the chooser window, only passed on to
                    // the selector itself.
                    ChooseFrameSelectorWindow window = new ChooseFrameSelectorWindow
                    {
                        DataContext = viewModel
                    };
                    // ShowDialog returns a nullable bool, so only an explicit true counts as
                    // confirmation.
                    if (window.ShowDialog() == true)
                    {
                        selector = viewModel.SelectedItem;
                    }
                }
                else
                {
                    selector = _selectors[0];
                }
            }

            if (selector != null)
            {
                try
                {
                    result = selector.SelectorInstance.SelectFrame(owner);
                    // Read only after SelectFrame returns, so a throwing selector leaves the units
                    // set at Guid.Empty.
                    nativeUnitsSet = selector.SelectorInstance.NativeUnitsSetId;
                }
                catch (Exception exception)
                {
                    Trace.WriteLine("Selecting Frame: " + exception.Message);
                    result = null;
                }
            }
            return result;
        }
    }
}
