namespace LormeNix.Foundation.UI.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Gets Child for a certain type
	/// </summary>
	public sealed class GetVisualChildAndObjectByTypeHelper
	{
		/// <summary>
		/// Recursively gets a child visual of the desired type from a given parent.
		/// </summary>
		/// <typeparam name="T">The desired type of child visual requested.</typeparam>
		/// <param name="parent">The parent visual to get the child visual from.</param>
		/// <returns>
		/// The child visual of the specified given type if found; otherwise null.
		/// </returns>
		/// <example>
		/// <code>
		/// ComboBox comboBox = GetVisualChild&lt;ComboBox&gt;(this);
		/// TextBoxHost textBoxHost = GetVisualChild&lt;TextBoxHost&gt;(comboBox);
		/// </code>
		/// </example>
		public static T GetVisualChild<T>(Visual parent) where T : Visual
		{
			T child = default;
			// The search is depth-first and stops at the first match. A match deep under an early
			// child wins over a direct child that comes later.
			int childCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childCount; i++)
			{
				Visual visualChild = VisualTreeHelper.GetChild(parent, i) as Visual;
				if (visualChild == null)
				{
					continue;
				}

				child = visualChild as T;
				if (child == null)
				{
					// Only the visual tree is searched. Logical-only content, such as collapsed
					// template parts that are not yet generated, is not found.
					child = GetVisualChild<T>(visualChild);
				}

				if (child != null)
				{
					break;
				}
			}

			return child;
		}

		/// <summary>
		/// Gets all the visual and logical children.
		/// </summary>
		/// <typeparam name="T">The desired type of child visual requested.</typeparam>
		/// <param name="parent">The parent visual to get the child visual from.</param>
		/// <returns>All the visual and logical children.</returns>
		public static IEnumerable<T> GetChildren<T>(DependencyObject parent) where T : DependencyObject
		{
			// Matches are collected in stack order rather than document order. The parent itself
			// is never included, even if it is a T.
			List<T> children = new List<T>();
			Stack<DependencyObject> stack = new Stack<DependencyObject>();

			stack.Push(parent);
			while (stack.Count > 0)
			{
				DependencyObject dP = stack.Pop();
				// Visual and 3D nodes expand through their visual children. Other nodes fall back
				// to logical children, so content elements such as Run and Paragraph are reached.
				if ((dP is Visual) || (dP is System.Windows.Media.Media3D.Visual3D))
				{
					int count = VisualTreeHelper.GetChildrenCount(dP);
					for (int i = 0; i < count; i++)
					{
						DependencyObject child = VisualTreeHelper.GetChild(dP, i);

						if (child is T childT)
						{
							children.Add(childT);
						}

						// Every child is pushed, whether or not it matched, so nested matches are
						// also returned.
						stack.Push(child);
					}
				}
				else if (dP is ContentElement || dP is FrameworkElement)
				{
					foreach (object obj in LogicalTreeHelper.GetChildren(dP))
					{
						DependencyObject child = obj as DependencyObject;
						if (child != null)
						{
							if (child is T childT)
							{
								children.Add(childT);
							}

							stack.Push(child);
						}
					}
				}
			}

			return children;
		}

		/// <summary>
		/// Recursively gets a child visual of the desired type by the name property from a given parent.
		/// </summary>
		/// <typeparam name="T">The desired type of child visual requested.</typeparam>
		/// <param name="parent">The parent visual to get the child visual from.</param>
		/// <param name="name">The name to be searched.</param>
		/// <returns>
		/// The child visual of the specified given type if found; otherwise null.
		/// </returns>
		/// <example>
		/// <code>
		/// Grid ParameterGrid = GetChildByName&lt;Grid&gt;(this, "ParameterGrid");
		/// </code>
		/// </example>
		public static T GetChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
		{
			// The linked list is used as a FIFO queue, so this is a breadth-first search. The
			// shallowest named element wins.
			LinkedList<DependencyObject> stack = new LinkedList<DependencyObject>();

			stack.AddLast(parent);
			while (stack.Count > 0)
			{
				// The head node is only read here and is removed at the bottom of the loop. Any
				// early return inside leaves the list undrained, which is harmless because it is
				// local.
				DependencyObject dP = stack.First.Value;
				if ((dP is Visual) || (dP is System.Windows.Media.Media3D.Visual3D))
				{
					int count = VisualTreeHelper.GetChildrenCount(dP);
					for (int i = 0; i < count; i++)
					{
						DependencyObject child = VisualTreeHelper.GetChild(dP, i);
						// The parent itself is never compared against the name.
						// Non-FrameworkElement children return null for NameProperty and never
						// match unless name is null.
						if (name == child.GetValue(FrameworkElement.NameProperty) as string)
						{
							// The name match decides the result. If the named element is not a T,
							// this returns null instead of continuing the search.
							return child as T;
						}

						stack.AddLast(child);
					}
				}
				else if (dP is ContentElement || dP is FrameworkElement)
				{
					foreach (object obj in LogicalTreeHelper.GetChildren(dP))
					{
						DependencyObject child = obj as DependencyObject;
						if (child != null)
						{
							if (name == child.GetValue(FrameworkElement.NameProperty) as string)
							{
								return child as T;
							}

							stack.AddLast(child);
						}
					}
				}
				stack.RemoveFirst();
			}

			return default(T);
		}

		/// <summary>
		/// Recursively gets an object of the desired type from a given type.
		/// </summary>
		/// <param name="currentObject">The desired instance.</param>
		/// <param name="type">The desired type of the object.</param>
		/// <returns>
		/// The object of the specified given type if found; otherwise null.
		/// </returns>
		/// <example>
		/// <code>
		/// BindableMultiGridViewControl wvc1 = ((PageVM)this.Context).AssociatedMainView;
		/// TabControl tc1 = GetObjectByType(wvc1, typeof(TabControl)) as TabControl;
		/// </code>
		/// </example>
		public static object GetObjectByType(object currentObject, Type type)
		{
			// The object itself is tested first, so passing an instance of the type returns it
			// unchanged.
			if (type.IsInstanceOfType(currentObject))
			{
				return currentObject;
			}

			DependencyObject dP = currentObject as DependencyObject;
			if (dP != null)
			{
				if ((dP is Visual) || (dP is System.Windows.Media.Media3D.Visual3D))
				{
					int count = VisualTreeHelper.GetChildrenCount(dP);
					for (int i = 0; i < count; i++)
					{
						object requiredElement = GetObjectByType(VisualTreeHelper.GetChild(dP, i), type);
						if (requiredElement != null)
						{
							return requiredElement;
						}
					}
				}

				// Visual children are tried first. Logical children of the same node are then
				// searched too, so one subtree can be walked twice. The first hit in that order is
				// returned.
				foreach (object obj in LogicalTreeHelper.GetChildren(dP))
				{
					object requiredElement = GetObjectByType(obj, type);
					if (requiredElement != null)
					{
						return requiredElement;
					}
				}
			}

			return null;
		}
	}
}
