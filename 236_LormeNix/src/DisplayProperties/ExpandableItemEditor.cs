/*
 * Lets a property grid edit a whole ExpandableItemsPicker<T> with whichever UI editor is
 * registered for T. Each member looks up that editor, then builds an item context for the first
 * item of the first selected picker through ExpandableItemsConverter<T>.GetDefaultItemContext, and
 * forwards the call there. When no editor or no context is found, it falls back to base
 * UITypeEditor behavior. A finished edit writes the chosen value into every item of every selected
 * picker.
 */
using LormeNix.Infrastructure.Resources.Strings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace LormeNix.DisplayProperties
{
	internal class ExpandableItemEditor<T> : UITypeEditor where T : IEquatable<T>
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			UITypeEditor editor;
			ITypeDescriptorContext itemContext;
			T item;
			// Both lookups must succeed, and the first item's display value seeds the T editor, so
			// every edit starts from that item.
			if (GetEditor(out editor) && ExpandableItemsConverter<T>.GetDefaultItemContext(context, out itemContext, out item))
			{
				object result = editor.EditValue(itemContext, provider, item);
				// A result that is not a T is discarded, and the base editor handles the original
				// value instead.
				if (result is T)
				{
                    IList<ExpandableItemsPicker<T>> pickersList = ExpandableItemsConverter<T>.GetPickersFromContext(context);
                    foreach (ExpandableItemsPicker<T> p in pickersList)
					{
						var pickers = p.ExpandableItems;
						foreach (ExpandablePickerItem<T> pickeritem in pickers)
						{
							pickeritem.DisplayItem = (T)result;
						}
					}

					// The pickers were changed in place, so the first one is handed back as the
					// property's new value.
					return pickersList[0];
				}
			}

			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			UITypeEditor editor;
			if (GetEditor(out editor))
			{
				// With no context there is no picker to inspect, so the T editor is asked without
				// one.
				if (context == null)
				{
					return editor.GetEditStyle(null);
				}
				ITypeDescriptorContext itemContext;
				if (ExpandableItemsConverter<T>.GetDefaultItemContext(context, out itemContext))
				{
					return editor.GetEditStyle(itemContext);
				}
			}

			return base.GetEditStyle(context);
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			UITypeEditor editor;
			if (GetEditor(out editor))
			{
				if (context == null)
				{
					return editor.GetPaintValueSupported(null);
				}
				ITypeDescriptorContext itemContext;
				if (ExpandableItemsConverter<T>.GetDefaultItemContext(context, out itemContext))
				{
					return editor.GetPaintValueSupported(itemContext);
				}
			}

			return base.GetPaintValueSupported(context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			UITypeEditor editor;
			if (GetEditor(out editor))
			{
				ITypeDescriptorContext itemContext;
				T item;
				// When an editor exists but no item context is found, nothing is painted.
				if (ExpandableItemsConverter<T>.GetDefaultItemContext(e.Context, out itemContext, out item))
				{
					// Rebuilds the paint arguments so the T editor sees the item context and a T
					// value rather than the picker.
					e = new PaintValueEventArgs(itemContext, item, e.Graphics, e.Bounds);
					editor.PaintValue(e);
				}
			}
			else
			{
				base.PaintValue(e);
			}
		}

		public override bool IsDropDownResizable
		{
			get
			{
				UITypeEditor editor;
				if (GetEditor(out editor))
				{
					return editor.IsDropDownResizable;
				}

				return base.IsDropDownResizable;
			}
		}

		private bool GetEditor(out UITypeEditor editor)
		{
			// Returns false when T has no registered UITypeEditor, which sends every caller to the
			// base behavior.
			editor = TypeDescriptor.GetEditor(typeof(T), typeof(UITypeEditor)) as UITypeEditor;
			return (editor != null);
		}
	}
}
