using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	/// <summary>
	/// Base of every configurable property: an optional id, a display name, visibility and the ids
	/// of the properties it depends on. Copies go through DoCopyFrom, which subclasses extend.
	/// </summary>
	[Serializable]
	public abstract class Property : Observable, IProperty
	{
		private readonly int? _id;
		private string _name;
		private bool _isVisible;
		private ObservableCollection<int> _dependencyIds;

		protected Property(int? id)
		{
			_id = id;
		}

		public int? Id => _id;

		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value ?? string.Empty); }
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set { Set(ref _isVisible, value); }
		}

		public ObservableCollection<int> DependencyIds
		{
			get { return _dependencyIds; }
			set { SetObject(ref _dependencyIds, value ?? new ObservableCollection<int>()); }
		}

		IEnumerable<int> IProperty.DependencyIds => _dependencyIds;

		/// <summary>
		/// Copies only from a property of the same type; anything else is refused with false.
		/// </summary>
		public bool CopyFrom(IProperty copy)
		{
			if (copy == null || copy.GetType() != GetType())
				return false;

			if (!ReferenceEquals(copy, this))
				DoCopyFrom(copy);
			return true;
		}

		/// <summary>
		/// A new property of the same type and id, with everything else copied from this one.
		/// </summary>
		public object Clone()
		{
			var clone = (Property)Activator.CreateInstance(GetType(), _id);
			clone.DoCopyFrom(this);
			return clone;
		}

		protected virtual void DoCopyFrom(IProperty p)
		{
			var p2 = (Property)p;
			Name = p2.Name;
			IsVisible = p2.IsVisible;
			DependencyIds = new ObservableCollection<int>(p2.DependencyIds);
		}

		protected override void Init()
		{
			base.Init();

			Name = null;
			IsVisible = true;
			DependencyIds = null;
		}
	}
}
