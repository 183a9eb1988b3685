using System;
using System.Collections.Generic;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel
{
    /// <summary>
    /// Tracks the layout item names used in one namespace, and checks linked namespaces for clashes
    /// with data regions.
    /// </summary>
    [Serializable]
    public class LayoutItemNames : IBaseNamespace
    {
        /// <summary>
        /// Turns the suspension flag on while it is alive and off again when it is disposed.
        /// </summary>
        private class NameRestrictionSuppressor : BaseDisposable
        {
            private readonly LayoutItemNames _parentNamespace;

            public NameRestrictionSuppressor(LayoutItemNames parentNamespace)
            {
                _parentNamespace = parentNamespace;
                _parentNamespace.AreNameRestrictionsSuspended = true;
            }

            protected override void DisposeOfManagedResources()
            {
                _parentNamespace.AreNameRestrictionsSuspended = false;
            }
        }

        private readonly Dictionary<string, LayoutDesignItem> _names;
        private readonly List<IBaseNamespace> _linkedNamespaces = new List<IBaseNamespace>();
        private bool _areNameRestrictionsSuspended;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LayoutItemNames()
        {
            _names = new Dictionary<string, LayoutDesignItem>();
            // Replaces the list already created by the field initializer.
            _linkedNamespaces = new List<IBaseNamespace>();
        }

        /// <summary>
        /// Returns true if the name is already defined within the namespace.
        /// </summary>
        /// <remarks>This method checks within the local namespace, in the parent design report namespace and
        /// within the external data region namespace if applicable.</remarks>
        /// <param name="name">The name to check for.</param>
        /// <param name="isDataRegion">Whether the name relates to a data region.</param>
        /// <returns>True if the name is already defined in any namepace.</returns>
        public bool ContainsName(string name, bool isDataRegion)
        {
            // While restrictions are suspended, every name is reported as free.
            if (AreNameRestrictionsSuspended)
            {
                return false;
            }

            if (_names.ContainsKey(name))
            {
                return true;
            }

            // We need to prevent user added layout items from using names that clash with data regions.
            // Datasets are defined at design report scope and there is no point in adding the same
            // name twice. Furthermore, data sets may be bound to data controls using the bound name, so
            // data sets cannot duplicate any element within the visual model.
            if (isDataRegion && ContainedInLinkedNamespaces(name))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Add a new layout item with the given name.
        /// </summary>
        /// <param name="layoutItem">The layout item to add to the collection.</param>
        public void Add(LayoutDesignItem layoutItem)
        {
            if (AreNameRestrictionsSuspended)
            {
                return;
            }

            string name = layoutItem.Name;
            bool isDataRegion = typeof(DesignDataRegion).IsInstanceOfType(layoutItem);
            // A name that is already taken is not registered and no error is raised, so the first
            // owner keeps the name.
            if (!ContainsName(name, isDataRegion))
            {
                _names.Add(layoutItem.Name, layoutItem);
            }
        }

        public bool Remove(string name)
        {
            if (AreNameRestrictionsSuspended)
            {
                return false;
            }

            return _names.Remove(name);
        }

        private bool ContainedInLinkedNamespaces(string name)
        {
            if (AreNameRestrictionsSuspended)
            {
                return false;
            }

            foreach (IBaseNamespace myNamespace in _linkedNamespaces)
            {
                if (myNamespace.ContainsInternal(name))
                {
                    return true;
                }
            }

            return false;
        }

        public bool TryReplace(string name, string newName, bool isDataRegion)
        {
            if (AreNameRestrictionsSuspended)
            {
                return true;
            }

            if (_names.TryGetValue(name, out LayoutDesignItem layoutItem))
            {
                // The rename fails when newName is already used locally or, for a data region, by
                // a data region in a linked namespace.
                if (!_names.TryGetValue(newName, out LayoutDesignItem existingLayoutItem) && (!isDataRegion || !ContainedInLinkedNamespaces(newName)))
                {
                    _names.Remove(name);
                    _names.Add(newName, layoutItem);
                    return true;
                }
            }
            else
            {
                // Didn't have a name in the first place - so just let it go through.
                return true;
            }

            return false;
        }

        public LayoutDesignItem Find(string name)
        {
            if (!_names.TryGetValue(name, out LayoutDesignItem returnValue))
            {
                return null;
            }

            return returnValue;
        }

        /// <summary>
        /// Generate a name starting with the given suffix and continuing with a numeric value.
        /// </summary>
        /// <remarks>This method cannot be called when name restrictions are suspended.</remarks>
        /// <param name="suffix">The prefix for the generated name.</param>
        /// <param name="isDataRegion">Whether the name relates to a data region.</param>
        /// <returns>The name generated from the suffix and the next available index.</returns>
        public string GenerateName(string suffix, bool isDataRegion)
        {
            if (AreNameRestrictionsSuspended)
            {
                throw new InvalidOperationException(@"GenerateName() should not be called when name restrictions are suspended.");
            }

            // Numbering starts at 1 and takes the first free value; for example, with Name1 and
            // Name2 taken, the result is Name3.
            int i = 0;
            string returnName;
            do
            {
                i++;
                returnName = string.Format(@"{0}{1}", suffix, i);
            }
            while (ContainsName(returnName, isDataRegion));

            return returnName;
        }

        /// <summary>
        /// Generate a name starting with the given suffix with no appended index if not already used.
        /// </summary>
        /// <remarks>This method cannot be called when name restrictions are suspended.</remarks>
        /// <param name="suffix">The prefix for the generated name.</param>
        /// <param name="isDataRegion">Whether the name relates to a data region.</param>
        /// <returns>The name generated from the suffix and the next available index.</returns>
        public string GenerateNameNoIndex(string suffix, bool isDataRegion)
        {
            if (AreNameRestrictionsSuspended)
            {
                throw new InvalidOperationException(@"GenerateNameNoIndex() should not be called when name restrictions are suspended.");
            }

            if (ContainsName(suffix, isDataRegion))
            {
                return GenerateName(suffix, isDataRegion);
            }

            return suffix;
        }

        /// <summary>
        /// Generate a name starting with the given suffix and continuing with a numeric value ensuring not clashing with either the namespace or local mapping used names.        
        /// </summary>
        /// <remarks>This method cannot be called when name restrictions are suspended.</remarks>
        /// <param name="suffixName">The prefix for the generated name.</param>
        /// <param name="isDataRegion">Whether the name relates to a data region.</param>
        /// <param name="usedNames">The names currently used in the containing document.</param>
        /// <returns>The name generated from the suffix and the next available index.</returns>
        public string GenerateVirtualName(string suffixName, bool isDataRegion, HashSet<string> usedNames)
        {
            if (AreNameRestrictionsSuspended)
            {
                throw new InvalidOperationException(@"GenerateVirtualName() should not be called when name restrictions are suspended.");
            }

            int i = 0;
            string returnName;
            do
            {
                i++;
                returnName = string.Format(@"{0}{1}", suffixName, i);
            }
            while (ContainsName(returnName, isDataRegion) || usedNames.Contains(returnName));

            return returnName;
        }

        /// <summary>
        /// Generate a name starting with the given suffix with no appended index if not already used.
        /// </summary>
        /// <remarks>This method cannot be called when name restrictions are suspended.</remarks>
        /// <param name="suffixName">The prefix for the generated name.</param>
        /// <param name="isDataRegion">Whether the name relates to a data region.</param>
        /// <param name="usedNames">The names currently used in the containing document.</param>
        /// <returns>The name generated from the suffix and the next available index.</returns>
        public string GenerateVirtualNameNoIndex(string suffixName, bool isDataRegion, HashSet<string> usedNames)
        {
            if (AreNameRestrictionsSuspended)
            {
                throw new InvalidOperationException(@"GenerateVirtualNameNoIndex() should not be called when name restrictions are suspended.");
            }

            // The bare name is returned only when it is free both here and in the batch.
            if (ContainsName(suffixName, isDataRegion) || usedNames.Contains(suffixName))
            {
                return GenerateVirtualName(suffixName, isDataRegion, usedNames);
            }

            return suffixName;
        }

        /// <summary>
        /// Recurse through the given XML report items element updating names.
        /// </summary>
        /// <param name="xmlReportItems">The element to re-name within.</param>
        public void RenameItemHierarchy(XmlElement xmlReportItems)
        {
            if (AreNameRestrictionsSuspended)
            {
                return;
            }

            // Shared across the whole fragment so that two pasted items never get the same name,
            // even before either is registered.
            HashSet<string> usedNames = new HashSet<string>();

            // Direct children are handled first, then every nested ReportItems element, at any
            // depth.
            foreach (XmlNode xmlChild in xmlReportItems.ChildNodes)
            {
                if (xmlChild is XmlElement childElement)
                {
                    RenameItemRdlItem(childElement, usedNames);
                }
            }

            // GetElementsByTagName only finds descendants, so the root element is not visited
            // twice.
            XmlNodeList rdlControlLists = xmlReportItems.GetElementsByTagName(@"ReportItems");
            foreach (XmlNode listNode in rdlControlLists)
            {
                if (listNode is XmlElement listElement)
                {
                    foreach (XmlNode xmlChild in listElement.ChildNodes)
                    {
                        if (xmlChild is XmlElement childElement)
                        {
                            RenameItemRdlItem(childElement, usedNames);
                        }
                    }
                }
            }
        }

        private void RenameItemRdlItem(XmlElement xmlReportItem, HashSet<string> usedNames)
        {
            // Work out what sort of item the rdl fragment is for.
            string itemName;
            bool isDataRegion = false;

            switch (xmlReportItem.LocalName)
            {
                case @"Rectangle":
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignRectangle_DefaultName");
                    break;
                case @"Line":
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignLine_DefaultName");
                    break;
                case @"Textbox":
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignTextBox_DefaultName");
                    break;
                case @"Image":
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignImage_DefaultName");
                    break;
                case @"Subreport":
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignSubreport_DefaultName");
                    break;
                case @"List":
                    isDataRegion = true;
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignList_DefaultName");
                    break;
                case @"FlowList":
                    isDataRegion = true;
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignFlowList_DefaultName");
                    break;
                case @"Table":
                case @"Grid":
                    isDataRegion = true;
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignTable_DefaultName");
                    break;
                case @"Matrix":
                    isDataRegion = true;
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignMatrix_DefaultName");
                    break;
                case @"Chart":
                    isDataRegion = true;
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignChart_DefaultName");
                    break;
                case @"CustomReportItem":
                    isDataRegion = true;
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignCustomReportItem_DefaultName");
                    break;
                case @"LormeNixExPanel":
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignScalingPanel_DefaultName");
                    break;
                case @"FlowPanel":
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignStackPanel_DefaultName");
                    break;
                // Unknown element types are treated as data regions, which makes their names clash
                // with linked data regions.
                default:
                    isDataRegion = true;
                    itemName = ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignItem_DefaultName");
                    break;
            }

            bool requiresRename = true;
            if (xmlReportItem.HasAttribute(@"Name"))
            {
                string currentName = xmlReportItem.GetAttribute(@"Name");

                // An existing name is kept only when it is not empty and is free both in the
                // namespace and in this batch.
                if (!string.IsNullOrEmpty(currentName) && !ContainsName(currentName, isDataRegion) && !usedNames.Contains(currentName))
                {
                    requiresRename = false;
                    usedNames.Add(currentName);
                }
            }

            if (requiresRename)
            {
                // Name the RDL item.
                string newItemName = GenerateVirtualName(itemName, isDataRegion, usedNames);
                xmlReportItem.SetAttribute(@"Name", newItemName);
                usedNames.Add(newItemName);
            }
        }

        /// <summary>
        /// All the known names in the current namespace.
        /// </summary>
        public IEnumerable<string> Names => _names.Keys;

        /// <summary>
        /// Controls whether name restrictions are suspended.
        /// </summary>
        /// <remarks>When name restrictions are suspended, adding new names has no effect, removing
        /// names has no effect, and replacing a name is always successful.</remarks>
        public bool AreNameRestrictionsSuspended
        {
            get { return _areNameRestrictionsSuspended; }
            set { _areNameRestrictionsSuspended = value; }
        }

        public bool ContainsInternal(string name)
        {
            // Other namespaces see only the names that belong to data regions.
            return _names.TryGetValue(name, out LayoutDesignItem item) && item is DesignDataRegion;
        }

        public void AddLinkedNamespace(IBaseNamespace linkedNamespace)
        {
            _linkedNamespaces.Add(linkedNamespace);
        }

        /// <summary>
        /// Coordinate the suspension of name restrictions for nested restricted namespaces with IDisposable.
        /// </summary>
        /// <remarks>This mechanism should only be used by code that knows what it is doing, and always only
        /// within the bounds of a try/finally block.  Otherwise, code that uses names will get unpredictable
        /// results.</remarks>
        /// <returns>An IDisposable instance that will restore name restrictions on LayoutItemNames upon disposal.</returns>
        public IDisposable SuspendNamespaceRestrictions()
        {
            // Returns null when restrictions are already suspended, so only the outermost caller
            // lifts the suspension. A using statement accepts the null.
            IDisposable returnDisposable = null;

            if (!AreNameRestrictionsSuspended)
            {
                returnDisposable = new NameRestrictionSuppressor(this);
            }

            return returnDisposable;
        }
    }
}
