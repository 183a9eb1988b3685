using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Wraps an instance of a UITypeEditor, to provide additional validation support.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ValidatingUITypeEditorWrapper<T> : ValidatingUITypeEditor<T>
	{
		private readonly UITypeEditor _originalEditor;
		/// <summary>
		/// Forwards every editor member to the wrapped editor and adds only copying and validation
		/// around EditValue.
		/// </summary>
		public ValidatingUITypeEditorWrapper(UITypeEditor editor)
		{
			if (editor == null) { throw new ArgumentNullException("editor"); }

			_originalEditor = editor;
		}

		public override bool IsDropDownResizable
		{
			get
			{
				return _originalEditor.IsDropDownResizable;
			}
		}

		protected override object Clone(object value)
		{
			// Null is returned as is.
			var returnValue = value;
			if (value != null)
			{
				//check to see if the value implements IClonable
				var cloneable = value as ICloneable;
				if (cloneable != null)
				{
					//if so, make a clone
					returnValue = cloneable.Clone();
				}
				else
				{
					//perform a deep copy (i.e. serialize then deserialize) on all objects which are serializable
					if (value.GetType().IsSerializable)
					{
						// A serialize-then-deserialize round trip gives a deep copy. The cast to T
						// means a serializable value of another type throws here.
						var formatter = new BinaryFormatter();
						using (var stream = new MemoryStream())
						{
							formatter.Serialize(stream, value);
							// Rewind so deserialization reads from the start of what was just
							// written.
							stream.Seek(0, SeekOrigin.Begin);
							returnValue = (T)formatter.Deserialize(stream);
						}

					}
				}   
			}
			//non cloneable/serializable values will be used as is, although there's no guarantee the UITypeEditor won't side effect it.
			return returnValue;
		}

		protected override object DoEditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return _originalEditor.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return _originalEditor.GetEditStyle(context);
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return _originalEditor.GetPaintValueSupported(context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			_originalEditor.PaintValue(e);
		}

		/// <summary>
		/// Equality and hashing delegate to the wrapped editor, so a wrapper compares the same as
		/// the editor it wraps.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj)) { return true; }
			return _originalEditor.Equals(obj);
		}

		public override int GetHashCode()
		{
			return _originalEditor.GetHashCode();
		}

		public override string ToString()
		{
			return _originalEditor.ToString();
		}
	}
}
