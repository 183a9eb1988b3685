#region USING DIRECTIVES

using System;
using System.Xml;

using LormeNix.Reporting;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.ComposerModel.Properties;
using LormeNix.Reporting.ReportEngine.CompositionComponents;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities;

#endregion

namespace LormeNix.Reporting.ComposerModel.Document
{
	/// <summary>
	/// Represents a grouping of zero or more <see cref="ContextFilter"/>s and <see cref="ContextSort"/>s, and zero or
	/// more report parts.
	/// </summary>
	/// <remarks>
	/// 	<content>
	/// <para>
	/// Includes a parameterless constructor for design-time support. Do not use this constructor.
	/// </para>
	/// </content>
	/// </remarks>
	public class ContextGroup : ComposerItem
	{
		#region CONSTANTS

		internal const String _contextGroupTag = "ContextGroup";
		private const String _filtersTag = "Filters";
		private const String _sortsTag = "Sorts";

		#endregion
		#region FIELDS

		private ComposerCollection < ContextFilter > _filters;
		private ComposerCollection < ContextSort > _sorts;

		#endregion
		#region PROPERTIES

		/// <summary>
		/// Gets the <see cref="ContextFilter"/>s for this group.
		/// </summary>
		public ComposerCollection < ContextFilter > Filters
		{
			get
			{
				return _filters;
			}
		}


		/// <summary>
		/// Gets the <see cref="ContextSort"/>s for this group.
		/// </summary>
		public ComposerCollection < ContextSort > Sorts
		{
			get
			{
				return _sorts;
			}
		}

		#endregion
		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextGroup"/> class.
		/// </summary>
		/// <param name="parentContainer">
		/// The <see cref="ReportBlockContainer"/> that contains this <see cref="ContextGroup"/>.
		/// </param>
		public ContextGroup(ReportBlockContainer parentContainer) : base(parentContainer)
		{
			_filters = new ComposerCollection < ContextFilter >(this);
			_sorts = new ComposerCollection < ContextSort >(this);
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ContextGroup"/> class.
		/// </summary>
		/// <param name="parentContainer">
		/// The <see cref="ReportBlockContainer"/> that contains this <see cref="ContextGroup"/>.
		/// </param>
		/// <param name="reader">The <see cref="XmlReader"/> to parse.</param>
		public ContextGroup(ReportBlockContainer parentContainer, XmlReader reader) :
			this(parentContainer)
		{
			// An empty ContextGroup element has no children and no end tag, so reading is skipped
			// and both collections stay empty.
			if(!reader.IsEmptyElement)
			{
				while(reader.Read())
				{
					// Stops at the first end tag at this depth, which is the ContextGroup's own
					// close, so sibling elements are left for the caller.
					if(reader.NodeType == XmlNodeType.EndElement) break;
					// Empty Filters or Sorts elements are passed over here, because there are no
					// child Filter or Sort elements to look for.
					if((reader.NodeType == XmlNodeType.Element) && !reader.IsEmptyElement)
					{
						switch(reader.LocalName)
						{
						case _filtersTag:
							// Each ContextFilter is built from the reader positioned on its Filter
							// element and reads through to that element's end.
							while(XmlInputHelper.GetNextNamedElement(reader, "Filter"))
							{
								ContextFilter filter = new ContextFilter(this, reader);
								_filters.Add(filter);
							}
							break;

						case _sortsTag:
							while(XmlInputHelper.GetNextNamedElement(reader, "Sort"))
							{
								ContextSort sort = new ContextSort(this, reader);
								_sorts.Add(sort);
							}
							break;

						default:
							// Unknown child elements are skipped whole, so newer content does not
							// break loading.
							XmlInputHelper.SkipXmlElement(reader);
							break;
						}
					}
				}
			}
		}


		#endregion
		#region METHODS

		/// <summary>
		/// Given a <see cref="ComposerItem"/> that lives in a <see cref="ContextGroup"/>, gets the
		/// <see cref="ContextManager"/> for that item.
		/// </summary>
		/// <param name="item">An item embedded within a <see cref="ContextGroup"/>.</param>
		/// <returns>
		/// The <see cref="IContextManager"/> for the specified <paramref name="item"/>, or a null reference if
		/// it could not be obtained.
		/// </returns>
		public static IContextManager GetContextManager(ComposerItem item)
		{
			ComposedReport report = ComposedReport.GetReport(item);

			return ((report != null) ? report.PrimaryContextManager : null);
		}


		/// <summary>
		/// Writes the object as XML to the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to receive the generated XML.</param>
		public override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement(_contextGroupTag);

			// Empty collections write no wrapper element; on reading, a missing element leaves the
			// same empty collection.
			if(_filters.Count > 0)
			{
				writer.WriteStartElement(_filtersTag);
				foreach(ContextFilter filter in _filters) filter.ToXml(writer);
				writer.WriteEndElement();
			}

			if(_sorts.Count > 0)
			{
				writer.WriteStartElement(_sortsTag);
				foreach(ContextSort sort in _sorts) sort.ToXml(writer);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}


		/// <summary>
		/// Cleans up the base object state. Does nothing if already cleaned up.
		/// </summary>
		protected override void DoCleanUp()
		{
			base.DoCleanUp();

			// The null checks keep cleanup from failing when the base type's cleanup runs before
			// the constructor has assigned these fields.
			if(_filters != null) _filters.CleanUp();
			if(_sorts != null) _sorts.CleanUp();
		}

		#endregion
	}


}
