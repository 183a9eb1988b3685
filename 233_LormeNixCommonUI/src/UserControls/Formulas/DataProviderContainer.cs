/*
 * Builds a tree of named containers for grouping data providers, where each node holds its
 * providers, its child nodes and an observable selection flag. A node's path starts as its own
 * header, and AddSubContainer prefixes the parent's path segments onto the child. Sort orders a
 * node and, recursively, all its descendants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Common.UI.UserControls.Formulas
{
	public class DataProviderContainer : ObservableObject, IComparable<DataProviderContainer>
	{
		#region Instance Fields

		private bool _isSelected;
		private readonly List<DataProviderContainer> _subContainers;
		private readonly List<string> _fullPathNodes;
		private readonly List<DataProvider> _dataProviders;
		#endregion

		public string Header
		{
			get
			{
				return _fullPathNodes.Last();
			}
		}

		public string Image { get; set; }

		public IEnumerable<DataProviderContainer> SubContainers
		{
			get { return _subContainers; }
		}

		public IList<DataProvider> DataProviders
		{
			get { return _dataProviders; }
		}

		public string FullPath
		{
			get
			{
				return String.Join(
					".",
					_fullPathNodes
				);
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set { Set(ref _isSelected, value, nameof(IsSelected)); }
		}

		public DataProviderContainer(string header)
		{
			if (String.IsNullOrWhiteSpace(header))
			{
				throw new ArgumentNullOrWhiteSpaceException(nameof(header));
			}

			// Every new container starts out selected.
			_isSelected = true;
			_subContainers = new List<DataProviderContainer>();
			_fullPathNodes = new List<string>();
			_dataProviders = new List<DataProvider>();

			_fullPathNodes.Add(header);
		}

		/// <summary>
		/// Inserts each parent segment just before the child's own header, which is always last.
		/// Example: parent path A.B with child C gives A,C and then A,B,C, so FullPath is "A.B.C".
		/// Only the given container's path is rewritten, not the paths of its own subcontainers.
		/// </summary>
		public void AddSubContainer(DataProviderContainer container)
		{
			foreach (var path in this._fullPathNodes)
			{
				container._fullPathNodes.Insert(container._fullPathNodes.Count - 1, path);
			}

			this._subContainers.Add(container);
		}

		/// <summary>
		/// Providers are ordered by Name and child containers by Header, and then each child sorts
		/// its own subtree.
		/// </summary>
		public void Sort()
		{
			_dataProviders.Sort((DataProvider l, DataProvider r) => l.Name.CompareTo(r.Name));
			_subContainers.Sort();
			_subContainers.ForEach(container => container.Sort());
		}

		#region IComparable<DataProviderContainer> Members

		/// <summary>
		/// A null container sorts before any other container; otherwise the order follows the
		/// culture-sensitive comparison of the headers.
		/// </summary>
		public int CompareTo(DataProviderContainer other)
		{
			if (other == null)
			{
				return 1;
			}

			return this.Header.CompareTo(other.Header);
		}

		#endregion
	}
}
