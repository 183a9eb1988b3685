/*
 * Walks a tree of display properties to push a library settings accessor or a job application
 * style into every consumer, to ask whether any node consumes one, to run an action on each node,
 * or to set read-only throughout. A node's children come from two collections: CompositeProperties
 * on a CompositeDisplayProperties and the indexed items of a DisplayPropertiesBase. Each walk
 * handles the node itself first, then its composite children, then its base items. A null node
 * ends that branch. The setters skip composite children that implement IDynamicDisplayProperties,
 * but the checks and the base-item loops do not.
 */
using System;
using System.ComponentModel;
using LormeNix.Settings;

namespace LormeNix.DisplayProperties
{
	public static class DisplayPropertiesBaseUtilities
	{
		/// <summary>
		/// Sets the accessor on the node if it consumes one, then recurses. Composite children that
		/// are null or IDynamicDisplayProperties are left untouched, together with their whole
		/// subtree.
		/// </summary>
		public static void SetLibraryAccessorRecursively(this IDisplayProperties properties, ILibrarySettingsAccessor accessor)
		{
			if (properties != null)
			{
				ILibrarySettingsAccessorConsumer accessorConsumer = properties as ILibrarySettingsAccessorConsumer;
				if (accessorConsumer != null)
				{
					accessorConsumer.LibrarySettingsAccessor = accessor;
				}

				CompositeDisplayProperties compositeProperties = properties as CompositeDisplayProperties;
				if (compositeProperties != null)
				{
					for (int i = 0; i < compositeProperties.CompositeProperties.Count; i++)
					{
						if (compositeProperties.CompositeProperties[i] != null)
						{
							IDisplayProperties compositePropertiesItem = compositeProperties.CompositeProperties[i];
							if (!(compositePropertiesItem is IDynamicDisplayProperties))
							{
								accessorConsumer = compositePropertiesItem as ILibrarySettingsAccessorConsumer;
								if (accessorConsumer != null)
								{
									accessorConsumer.LibrarySettingsAccessor = accessor;
								}

								SetLibraryAccessorRecursively(compositePropertiesItem, accessor);
							}
						}
					}
				}

				DisplayPropertiesBase base_properties = properties as DisplayPropertiesBase;
				if (base_properties != null)
				{
					for (int i = 0; i < base_properties.Count; i++)
					{
						// Base items that are not DisplayPropertiesBase become null here, so the
						// recursive call below returns at once and their subtrees are never
						// visited.
						DisplayPropertiesBase item = base_properties[i] as DisplayPropertiesBase;

						if (item != null)
						{
							accessorConsumer = item as ILibrarySettingsAccessorConsumer;
							if (accessorConsumer != null)
							{
								accessorConsumer.LibrarySettingsAccessor = accessor;
							}
						}

						SetLibraryAccessorRecursively(item, accessor);
					}
				}
			}
		}

		/// <summary>
		/// Returns true as soon as any node in the tree implements
		/// ILibrarySettingsAccessorConsumer, dynamic composite children included. A null root or a
		/// tree with no consumer gives false.
		/// </summary>
		public static bool IsLibrarySettingsAccessorConsumer(this IDisplayProperties properties)
		{
			if (properties != null)
			{
				ILibrarySettingsAccessorConsumer accessor = properties as ILibrarySettingsAccessorConsumer;
				if (accessor != null)
				{
					return true;
				}

				CompositeDisplayProperties compositeProperties = properties as CompositeDisplayProperties;
				if (compositeProperties != null)
				{
					for (int i = 0; i < compositeProperties.CompositeProperties.Count; i++)
					{
						if (IsLibrarySettingsAccessorConsumer(compositeProperties.CompositeProperties[i]))
						{
							return true;
						}
					}
				}

				DisplayPropertiesBase base_properties = properties as DisplayPropertiesBase;
				if (base_properties != null)
				{
					for (int i = 0; i < base_properties.Count; i++)
					{
						if (IsLibrarySettingsAccessorConsumer(base_properties[i]))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Visits in pre-order: the action runs on a node before its children, and composite
		/// children before base items. A node that is both a CompositeDisplayProperties and a
		/// DisplayPropertiesBase has both collections walked. Null children stop at the guard
		/// above. Unlike the setters, this visits dynamic children.
		/// </summary>
		public static void ExecuteRecursiveAction(IDisplayProperties displayProperties, EventArgs actionData, Action<IDisplayProperties, EventArgs> displayPropertiesAction)
		{
			if (displayProperties == null)
			{
				return;
			}

			displayPropertiesAction(displayProperties, actionData);

			if (displayProperties is CompositeDisplayProperties)
			{
				foreach (IDisplayProperties item in (displayProperties as CompositeDisplayProperties).CompositeProperties)
				{
					ExecuteRecursiveAction(item, actionData, displayPropertiesAction);
				}
			}


			if (displayProperties is DisplayPropertiesBase)
			{
				foreach (IDisplayProperties item in (displayProperties as DisplayPropertiesBase))
				{
					ExecuteRecursiveAction(item, actionData, displayPropertiesAction);
				}
			}
		}

		/// <summary>
		/// Same walk as SetLibraryAccessorRecursively, assigning JobApplicationStyle to each
		/// IJobApplicationStyleDisplayConsumer outside dynamic composite subtrees.
		/// </summary>
		public static void SetJobApplicationStyleDisplayAccessorRecursively(IDisplayProperties properties, JobApplicationStyle jobApplicationStyle)
		{
			if (properties != null)
			{
				IJobApplicationStyleDisplayConsumer accessorConsumer = properties as IJobApplicationStyleDisplayConsumer;
				if (accessorConsumer != null)
				{
					accessorConsumer.JobApplicationStyle = jobApplicationStyle;
				}

				CompositeDisplayProperties compositeProperties = properties as CompositeDisplayProperties;
				if (compositeProperties != null)
				{
					for (int i = 0; i < compositeProperties.CompositeProperties.Count; i++)
					{
						if (compositeProperties.CompositeProperties[i] != null)
						{
							IDisplayProperties compositePropertiesItem = compositeProperties.CompositeProperties[i];
							if (!(compositePropertiesItem is IDynamicDisplayProperties))
							{
								accessorConsumer = compositePropertiesItem as IJobApplicationStyleDisplayConsumer;
								if (accessorConsumer != null)
								{
									accessorConsumer.JobApplicationStyle = jobApplicationStyle;
								}

								SetJobApplicationStyleDisplayAccessorRecursively(compositePropertiesItem, jobApplicationStyle);
							}
						}
					}
				}

				DisplayPropertiesBase base_properties = properties as DisplayPropertiesBase;
				if (base_properties != null)
				{
					for (int i = 0; i < base_properties.Count; i++)
					{
						// Items that are not DisplayPropertiesBase turn into null, so the
						// recursion returns without visiting them.
						DisplayPropertiesBase item = base_properties[i] as DisplayPropertiesBase;
						if (item != null)
						{
							accessorConsumer = item as IJobApplicationStyleDisplayConsumer;
							if (accessorConsumer != null)
							{
								accessorConsumer.JobApplicationStyle = jobApplicationStyle;
							}
						}

						SetJobApplicationStyleDisplayAccessorRecursively(item, jobApplicationStyle);
					}
				}
			}
		}
		/// <summary>
		/// Stops at the first node in the tree that implements IJobApplicationStyleDisplayConsumer,
		/// dynamic ones included.
		/// </summary>
		public static bool IsJobApplicationStyleDisplayAccessor(IDisplayProperties properties)
		{
			if (properties != null)
			{
				IJobApplicationStyleDisplayConsumer accessor = properties as IJobApplicationStyleDisplayConsumer;
				if (accessor != null)
				{
					return true;
				}

				CompositeDisplayProperties compositeProperties = properties as CompositeDisplayProperties;
				if (compositeProperties != null)
				{
					for (int i = 0; i < compositeProperties.CompositeProperties.Count; i++)
					{
						if (IsJobApplicationStyleDisplayAccessor(compositeProperties.CompositeProperties[i]))
						{
							return true;
						}
					}
				}

				DisplayPropertiesBase base_properties = properties as DisplayPropertiesBase;
				if (base_properties != null)
				{
					for (int i = 0; i < base_properties.Count; i++)
					{
						if (IsJobApplicationStyleDisplayAccessor(base_properties[i]))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// properties must not be null, because it is dereferenced at once. The flag is set on this
		/// node and on every DisplayPropertiesBase below it. With removeChildActions, each
		/// descendant's Actions list and ItemMoved handler are cleared, but the root keeps its own.
		/// Children that are not DisplayPropertiesBase are left alone, and so are their subtrees.
		/// </summary>
		public static void SetPropertyReadOnly(DisplayPropertiesBase properties, bool readOnly, bool removeChildActions)
		{
			properties.ReadOnly = readOnly;

			foreach (IDisplayProperties child in properties)
			{
				if (child is DisplayPropertiesBase)
				{
					DisplayPropertiesBase childBase = (DisplayPropertiesBase)child;
					if (removeChildActions)
					{
						childBase.Actions.Clear();
						childBase.ItemMoved = null;
					}
					SetPropertyReadOnly(childBase, readOnly, removeChildActions);
				}
			}

			// A composite's extra children get the same treatment, after its base items.
			if (properties is CompositeDisplayProperties)
			{
				foreach (IDisplayProperties child in (properties as CompositeDisplayProperties).CompositeProperties)
				{
					if (child is DisplayPropertiesBase)
					{
						DisplayPropertiesBase childBase = (DisplayPropertiesBase)child;
						if (removeChildActions)
						{
							childBase.Actions.Clear();
							childBase.ItemMoved = null;
						}
						SetPropertyReadOnly(childBase, readOnly, removeChildActions);
					}
				}
			}
		}
	}
}
