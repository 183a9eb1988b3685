/*
 * Editable property holding a path text, a path type, a file filter and an orientation.
 * ITextProperty sees it as string typed.
 */
#region Using Directives

using System;
using System.Windows.Controls;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public sealed class PathProperty : ModifiableProperty, ITextProperty
	{
		private PathType _pathType;
		private Orientation _orientation;
		private string _fileFilter;
		private string _value;

		public PathProperty(int? id = null) : base(id)
		{
		}

		public PathType PathType
		{
			get { return _pathType; }
			set { Set(ref _pathType, value); }
		}

		public string FileFilter
		{
			get { return _fileFilter; }
			set { Set(ref _fileFilter, value ?? string.Empty); }
		}

		public Orientation Orientation
		{
			get { return _orientation; }
			set { Set(ref _orientation, value); }
		}

		public string Value
		{
			get { return _value; }
			// Null becomes empty, so Value and FileFilter are never null once set.
			set { Set(ref _value, value ?? string.Empty); }
		}

		public Type PropertyType
		{
			get { return typeof(string); }
		}

		protected override void DoCopyFrom(IProperty p)
		{
			// Throws InvalidCastException when p is not a PathProperty.
			var p2 = (PathProperty)p;
			base.DoCopyFrom(p2);
			PathType = p2.PathType;
			Orientation = p2.Orientation;
			FileFilter = p2.FileFilter;
			Value = p2.Value;
		}

		protected override void Init()
		{
			base.Init();

			// Both reset to empty strings; PathType and Orientation keep their current values.
			FileFilter = null;
			Value = null;
		}
	}
}
