/*
 * Base for editable text properties. ITextProperty.Value is routed through the ObjectValue string,
 * which each subclass converts to its own type.
 */
#region Using Directives

using System;
using System.Windows.Controls;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public abstract class TextProperty : ModifiableProperty, ITextProperty
	{
		private Orientation _orientation;
		private bool _isReadOnly;
		private int _maxLines;

		protected TextProperty(int? id) : base(id)
		{
		}

		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set { Set(ref _isReadOnly, value); }
		}

		public Orientation Orientation
		{
			get { return _orientation; }
			set { Set(ref _orientation, value); }
		}

		public int MaxLines
		{
			get { return _maxLines; }
			// Zero or negative values become 1; for example, -3 stores 1.
			set { Set(ref _maxLines, value > 0 ? value : 1); }
		}

		/// <summary>
		/// Explicit implementation, so the string form is reachable only through an ITextProperty
		/// reference.
		/// </summary>
		string ITextProperty.Value
		{
			get { return ObjectValue; }
			set { ObjectValue = value; }
		}

		public abstract Type PropertyType { get; }

		protected abstract string ObjectValue { get; set; }

		protected override void DoCopyFrom(IProperty p)
		{
			var p2 = (TextProperty)p;
			base.DoCopyFrom(p2);
			Orientation = p2.Orientation;
			IsReadOnly = p2.IsReadOnly;
			MaxLines = p2.MaxLines;
		}

		protected override void Init()
		{
			base.Init();

			// Passing 0 through the setter stores 1, so MaxLines starts at one line.
			MaxLines = 0;
			Orientation = Orientation.Horizontal;
		}
	}
}
