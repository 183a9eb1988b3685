#region USING DIRECTIVES

using System;
using System.Globalization;
using System.Xml;

using LormeNix.Reporting;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.ComposerModel.Properties;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Designer;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Utilities;

#endregion

namespace LormeNix.Reporting.ComposerModel.Document
{
	/// <summary>
	/// Implements a <see cref="DataFilter"/> that selects only rows on the first page.
	/// </summary>
	public class FirstPageFilter : InclusionFilter
	{
		#region CONSTANTS

		internal const string _filterTag = "FirstPageFilter";

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="FirstPageFilter"/> class.
		/// </summary>
		/// <param name="parent">The parent <see cref="ComposerItem"/>.</param>
		public FirstPageFilter(ComposerItem parent) : base(parent, true)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="FirstPageFilter"/> class.
		/// </summary>
		/// <param name="parent">The parent <see cref="ComposerItem"/>.</param>
		/// <param name="reader">The <see cref="XmlReader"/> to parse.</param>
		public FirstPageFilter(ComposerItem parent, XmlReader reader) : base(parent, false)
		{
			if(!reader.IsEmptyElement)
			{
				while(reader.Read() && (reader.NodeType != XmlNodeType.EndElement))
				{
					if(reader.NodeType == XmlNodeType.Element)
					{
						ReadInclusionFilterElement(reader);
					}
				}
			}
		}

		#endregion

		#region PROPERTIES

		/// <inheritdoc />
		public override Guid Id
		{
			get
			{
				// Id and Filter always come from the single shared FirstPageDataFilter, so nothing
				// about the filter itself is stored in XML.
				return Filter.Id;
			}
		}


		/// <inheritdoc />
		public override DataFilter Filter
		{
			get
			{
				return FirstPageDataFilter.Instance;
			}
		}


		/// <inheritdoc />
		public override String Configuration
		{
			get
			{
				// This filter has no configuration. Writes are ignored and reads give null, so
				// CreateFilter's configuration assignment has no effect here.
				return null;
			}

			set
			{
				// Intentional - does nothing
			}
		}


		#endregion

		#region METHODS

		/// <inheritdoc />
		public override void ToXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement(_filterTag);
			WriteInclusionFilterProperties(writer);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Cleans up the base object state. Does nothing if already cleaned up.
		/// </summary>
		protected override void DoCleanUp()
		{
			base.DoCleanUp();
		}


		/// <inheritdoc />
		public override string ToString()
		{
			string name = FirstPageDataFilter.Instance.Name;

			if(IsInclusive)
			{
				return name;
			}

			string descriptionFormat = ReportingResourceHelper.GetResourceString("Composer_ContextFilter_ExclusiveFilterFormat");
			return String.Format(CultureInfo.CurrentCulture, descriptionFormat, name);
		}


		#endregion

		/// <summary>
		/// The expression is true only on the page whose index is 1. ExcludeCondition wraps it as
		/// "((Globals!PageIndex = 1) = False)".
		/// </summary>
		internal override string IncludeCondition => "(Globals!PageIndex = 1)";
	}
}
