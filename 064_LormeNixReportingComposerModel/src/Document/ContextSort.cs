#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

using LormeNix.Reporting;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.ComposerModel.Properties;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Designer;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities;

#endregion

namespace LormeNix.Reporting.ComposerModel.Document
{
	/// <summary>
	/// Represents a sorting applied to a <see cref="ReportBlockContainer"/>.
	/// </summary>
	/// <remarks>
	/// 	<content>
	/// <para>
	/// Includes a parameterless constructor for design-time support. Do not use this constructor.
	/// </para>
	/// </content>
	/// </remarks>
	public class ContextSort : ComposerItem
	{
		#region CONSTANTS

		internal const String _sortTag = "Sort";
		private const String _idAttribute = "Id";
		private const String _isAscendingTag = "IsAscending";
		private const String _configurationTag = "Configuration";

		#endregion
		#region FIELDS

		private Guid _sortId;
		private Boolean _isAscending;
		private String _sortConfiguration;
		private IContextManager _contextManager;
		private DataSort _sort;

		#endregion
		#region PROPERTIES

		/// <summary>
		/// Gets a <see cref="Guid"/> that uniquely identifies the sort to which this object refers.
		/// </summary>
		public Guid Id
		{
			get
			{
				return _sortId;
			}
		}


		/// <summary>
		/// Gets or sets a <see cref="Boolean"/> value that indicates whether the sort should be ascending.
		/// </summary>
		public Boolean IsAscending
		{
			get
			{
				return _isAscending;
			}

			set
			{
				if(_isAscending != value)
				{
					_isAscending = value;
					OnPropertyChanged(ContextSort._isAscendingTag);
				}
			}
		}


		/// <summary>
		/// Gets or sets the configuration string for the sort.
		/// </summary>
		/// <value>
		/// Defaults to <see cref="String.Empty"/>.
		/// </value>
		public String Configuration
		{
			get
			{
				return _sortConfiguration;
			}

			set
			{
				if(_sortConfiguration != value)
				{
					_sortConfiguration = value;
					OnPropertyChanged(_configurationTag);
				}
			}
		}


		/// <summary>
		/// Gets the <see cref="DataSort"/> to which this object refers, looking it up through the primary
		/// <see cref="IContextManager"/> of the containing report when it is not yet known.
		/// </summary>
		public DataSort Sort
		{
			get
			{
				// The lookup is done once, on first access. After a context manager is set it is
				// never repeated, even when no matching sort was found. An empty Guid means no
				// sort id was read, so no lookup happens.
				if((_contextManager == null) && (_sortId != Guid.Empty))
				{
					ComposedReport report = ComposedReport.GetReport(this);
					// GetReport is dereferenced without a check, so this getter requires the item
					// to be attached to a report whenever the id is not empty.
					_contextManager = report.PrimaryContextManager;
					if(_contextManager != null)
					{
						List<Guid> sortIds = new List<Guid>(1);
						sortIds.Add(_sortId);
						ReadOnlyCollection<DataSort> sorts = _contextManager.GetSorts(sortIds.AsReadOnly());
						if(sorts != null)
						{
							// The returned list is searched by id instead of being assumed to hold
							// exactly the requested sort in first place.
							foreach(DataSort candidate in sorts)
							{
								if(candidate.Id == _sortId)
								{
									_sort = candidate;
									break;
								}
							}
						}
					}
				}

				return _sort;
			}
		}

		#endregion
		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextSort"/> class.
		/// </summary>
		/// <param name="parent">The <see cref="ComposerItem"/> that owns this object.</param>
		/// <param name="contextManager">The <see cref="IContextManager"/> that supplies data to this object.</param>
		/// <param name="sort">The <see cref="DataSort"/> that defines this context sort.</param>
		public ContextSort(ComposerItem parent, IContextManager contextManager, DataSort sort) : base(parent)
		{
			_contextManager = contextManager;
			_sort = sort;
			_sortId = sort.Id;
			_sortConfiguration = string.Empty;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ContextSort"/> class.
		/// </summary>
		/// <param name="parent">The <see cref="ComposerItem"/> that owns this object.</param>
		/// <param name="reader">The <see cref="XmlReader"/> to parse.</param>
		public ContextSort(ComposerItem parent, XmlReader reader) : base(parent)
		{
			// The Id attribute is read before the element's content. MoveToElement returns the
			// reader to the element, so that IsEmptyElement and Read below work on the element and
			// not on the attribute.
			if(reader.MoveToAttribute(_idAttribute))
			{
				// The Guid constructor throws on an Id value that is not a well-formed Guid, so
				// such a file fails to load.
				_sortId = new Guid(reader.Value);
				reader.MoveToElement();
			}
			else
			{
				_sortId = Guid.Empty;
			}

			if(reader.IsEmptyElement)
			{
				_sortConfiguration = string.Empty;
				return;
			}

			while(reader.Read() && (reader.NodeType != XmlNodeType.EndElement))
			{
				if(reader.NodeType == XmlNodeType.Element)
				{
					switch(reader.LocalName)
					{
					case _isAscendingTag:
						// If the boolean cannot be read, IsAscending keeps its default of false,
						// which means descending.
						if(XmlInputHelper.TryReadBoolean(reader, out Boolean value))
						{
							_isAscending = value;
						}

						break;
					case _configurationTag:
						_sortConfiguration = XmlInputHelper.ReadElementAsText(reader);
						break;

					default:
						XmlInputHelper.SkipXmlElement(reader);
						break;
					}
				}
			}
		}


		#endregion
		#region METHODS

		/// <summary>
		/// Gets a string representation of this object.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents this object.</returns>
		/// <remarks>
		/// <para>
		/// This override returns the name of the sort, or its identifier when the sort cannot be found, formatted
		/// with the "Ascending or Descending" indicator.
		/// </para>
		/// </remarks>
		public override string ToString()
		{
			// The Sort getter is called first so that the lazy lookup fills _sort before
			// _sort.Name is read.
			string sortName = (Sort == null) ? _sortId.ToString() : _sort.Name;
			string descriptionFormat = ReportingResourceHelper.GetResourceString(_isAscending ?
				"Composer_ContextSort_AscendingFormat" : "Composer_ContextSort_DescendingFormat");

			return String.Format(CultureInfo.CurrentUICulture, descriptionFormat, sortName);
		}


		/// <summary>
		/// Writes the object as XML to the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to receive the generated XML.</param>
		public override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement(_sortTag);
			writer.WriteAttributeString(_idAttribute, _sortId.ToString());
			writer.WriteElementString(_isAscendingTag, _isAscending.ToString());

			// An empty configuration writes nothing, and reading a sort without a Configuration
			// element sets an empty string, so the value round-trips.
			if(!string.IsNullOrEmpty(_sortConfiguration))
			{
				writer.WriteElementString(_configurationTag, _sortConfiguration);
			}

			writer.WriteEndElement();
		}


		/// <summary>
		/// Cleans up the base object state. Does nothing if already cleaned up.
		/// </summary>
		protected override void DoCleanUp()
		{
			base.DoCleanUp();
		}

		#endregion
	}
}
