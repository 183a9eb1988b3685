/*
 * Builds the tree of data providers for the formula builder from a DynamicPropertyManager. Each
 * display name of each property descriptor is split into segments. Every segment except the last
 * names a container in a nested path, created on first use and reused afterwards, and the last
 * segment becomes a DataProvider in the deepest container. The top-level list and each container
 * are sorted before the list is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  public static class PropertyTreeHelper
  {
    #region Static Methods

    public static IEnumerable<DataProviderContainer> BuildTree(DynamicPropertyManager manager)
    {
      if (manager == null)
        throw new ArgumentNullException(nameof(manager));

      var containers = new List<DataProviderContainer>();
      foreach (var propertyDescriptor in manager.PropertyDescriptors)
      {
        // A property can have several display names, so it may appear as a provider in more than
        // one container.
        foreach (var displayName in manager.GetDisplayNames(propertyDescriptor.Id))
        {
          DataProviderContainer parentContainer = null;
          var names = new Queue<string>(displayName.SplitName());
          while (names.Count > 0)
          {
            string name = names.Dequeue();
            // A segment with a successor still names a container; only the final segment is the
            // provider name.
            if (names.Count > 0)
            {
              if (parentContainer == null)
              {
                // Top-level containers are looked up in the result list by header, so names that
                // share a first segment share one root.
                parentContainer = containers.FirstOrDefault(c => c.Header.Equals(name));
                if (parentContainer == null)
                {
                  parentContainer = CreateContainer(name);
                  containers.Add(parentContainer);
                }
              }
              else
              {
                var container = parentContainer.SubContainers.FirstOrDefault(c => c.Header.Equals(name));
                if (container == null)
                {
                  container = CreateContainer(name);
                  parentContainer.AddSubContainer(container);
                }
                parentContainer = container;
              }
            }
            else if (parentContainer != null)
            {
              // A name with only one segment leaves parentContainer null, so its property is not
              // added anywhere. For example, if SplitName yields A, B, C, the property is listed
              // as C under container B inside root A.
              parentContainer.DataProviders.Add(new DataProvider(propertyDescriptor, name));
            }
          }
        }
      }
      Sort(containers);
      return containers;
    }

    private static DataProviderContainer CreateContainer(string header)
    {
      return new DataProviderContainer(header);
    }

    private static void Sort(List<DataProviderContainer> containers)
    {
      // Comparer.Default relies on DataProviderContainer implementing IComparable<T> or
      // IComparable; otherwise Sort throws InvalidOperationException once two items are compared.
      containers.Sort(Comparer<DataProviderContainer>.Default);

      containers.ForEach(
        delegate (DataProviderContainer container)
        {
          // Only top-level containers are visited here; the order inside each one, including any
          // sub-containers, is left to the container's own Sort.
          container.Sort();
        });
    }

    #endregion // Static Methods
  }
}
