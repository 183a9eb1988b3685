#region USING DIRECTIVES

using System;
using System.Globalization;
using System.Xml;

using LormeNix.Reporting;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;

#endregion

namespace LormeNix.Reporting.ComposerModel.Document
{
	/// <summary>
	/// Represents an inclusion/exclusion filter.
	/// </summary>
	/// <remarks>
	/// This class defines the functionality required to configure a dynamic inclusion or exclusion filter in the report composer.
	/// </remarks>
	public abstract class InclusionFilter : ComposerItem
	{
		#region CONSTANTS

		private const string _isInclusiveTag = "IsInclusive";

		#endregion

		#region FIELDS	

		private Boolean _isInclusive;

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Gets a <see cref="Guid"/> that uniquely identifies the filter to which this object refers.
		/// </summary>
		public abstract Guid Id { get; }

		/// <summary>
		/// Gets the <see cref="DataFilter"/> represented by this dynamic filter.
		/// </summary>
		public abstract DataFilter Filter { get; }

		/// <summary>
		/// Gets or sets a <see cref="String"/> representing the configuration for the filter.
		/// </summary>
		public abstract String Configuration { get; set; }
		
		/// <summary>
		/// Gets or sets a <see cref="Boolean"/> value that indicates whether this is an inclusion filter.
		/// </summary>
		public Boolean IsInclusive
		{
			get
			{
				return _isInclusive;
			}

			set
			{
				if(_isInclusive != value)
				{
					_isInclusive = value;
					OnPropertyChanged(_isInclusiveTag);
				}
			}
		}

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="InclusionFilter"/> class.
		/// </summary>
		/// <param name="parent">A <see cref="ComposerItem"/> to use as the parent for this object.</param>
		/// <param name="isInclusive">Specifies whether this is an inclusion filter.</param>
		public InclusionFilter(ComposerItem parent, Boolean isInclusive) : base(parent)
		{
			_isInclusive = isInclusive;
		}

		#endregion

		#region METHODS

		
		/// <summary>
		/// Gets the expression that determines whether a report part should be included.
		/// </summary>
		/// <value>The included/excluded condition.</value>
		internal abstract string IncludeCondition { get; }
		
		/// <summary>
		/// Gets the expression that determines whether a report part should be excluded.
		/// </summary>
		/// <value>The excluded/included condition.</value>
		internal string ExcludeCondition
		{
			get
			{
				// The exclusion is the negation of the include expression. "(X)" becomes "((X) =
				// False)". The invariant culture keeps the text the same in every locale.
				return String.Format(CultureInfo.InvariantCulture, "({0} = False)", IncludeCondition);
			}
		}

		internal void ReadInclusionFilterElement(XmlReader reader)
		{
			switch(reader.LocalName)
			{
				case _isInclusiveTag:
					if(XmlInputHelper.TryReadBoolean(reader, out Boolean value))
					{
						// If the boolean cannot be read, the value already given by the
						// constructor is kept.
						_isInclusive = value;
					}
					break;
				default:
					XmlInputHelper.SkipXmlElement(reader);
					break;
			}
		}

		internal void WriteInclusionFilterProperties(XmlWriter writer)
		{
			writer.WriteElementString(_isInclusiveTag, _isInclusive.ToString());
		}

		protected override void DoCleanUp()
		{
			base.DoCleanUp();
		}

		/// <summary>
		/// Creates an instance of <see cref="InclusionFilter"/> from a given <see cref="DisplayFilter"/> and other parameters.
		/// </summary>
		/// <param name="filterItem"><see cref="DisplayFilter"/> to be used as the core of the created object.</param>
		/// <param name="parent"><see cref="ComposerItem"/> to be used as the parent of a created object.</param>
		/// <param name="contextManager"><see cref="IContextManager"/> to be used within a created object.</param>
		/// <param name="isInclusive"><see cref="Boolean"/> that specifies whether to create an inclusion or exclusion filter.</param>
		/// <returns>An subclass of <see cref="InclusionFilter"/> representing the same filter as the source <see cref="DisplayFilter"/>.</returns>
		public static InclusionFilter CreateFilter(DisplayFilter filterItem, ComposerItem parent, 
			IContextManager contextManager, Boolean isInclusive)
		{
			InclusionFilter filter;
			// The shared first-page filter gets its own wrapper type. Every other data filter
			// becomes a ContextFilter.
			if(filterItem.Filter is FirstPageDataFilter)
			{
				filter = new FirstPageFilter(parent);
			}
			else
			{
				filter = new ContextFilter(parent, contextManager, filterItem.Filter);
			}
			filter.IsInclusive = isInclusive;
			filter.Configuration = filterItem.ConfiguredValue;
			return filter;
		}
			
		/// <summary>
		/// Reads XML and adds subclasses of <see cref="InclusionFilter"/> to a given <see cref="ComposerCollection" />.
		/// </summary>
		/// <param name="reader"><see cref="XmlReader"/> to be used for parsing.</param>
		/// <param name="parent">Prospective parent for parsed <see cref="InclusionFilter"/>s.</param>
		/// <param name="filters">Collection to receive the parsed <see cref="InclusionFilter"/>s.</param>
		internal static void ParseInclusionFilters(XmlReader reader, ComposerItem parent, ComposerCollection<InclusionFilter> filters)
		{
			if(!reader.IsEmptyElement)
			{
				while(reader.Read())
				{
					if(reader.NodeType == XmlNodeType.Element)
					{
						// Children are told apart by element name. Each built filter reads its own
						// element fully before the loop goes on, and the first end tag at this
						// level stops parsing.
						switch(reader.Name)
						{
						case "Filter":
							filters.Add(new ContextFilter(parent, reader));
							break;
						case FirstPageFilter._filterTag:
							filters.Add(new FirstPageFilter (parent, reader));
							break;
						default:
							XmlInputHelper.SkipXmlElement(reader);
							break;
						}
					}
					else if(reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
				}
			}
		}
		#endregion
	}
}
