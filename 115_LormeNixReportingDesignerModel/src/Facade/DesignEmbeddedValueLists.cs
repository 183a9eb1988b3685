using System.Text;
using RdlEngine = LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	/// <summary>
	/// The DesignEmbeddedValueLists class represents the set of embedded value lists in an
	/// RDL Report. The EmbeddedValueLists class extends the Report Definition Language (RDL).
	/// <note type="note">The current version of LormeNix.Reporting.DesignerModel does not support
	/// the use of embedded data providers. The interface is provided through the LormeNix.Reporting.DesignerModel
	/// only for interchanging the RDL files.</note>
	/// </summary>
	/// <remarks>
	/// <para>The DesignEmbeddedValueLists class is a design-time facade object that represents the
	/// set of embedded value lists in a Report. The Items property contains all the
	/// EmbeddedValueList objects in this Report. Only the .Items property should be used unless
	/// the report has a collection of data providers that can be accessed outside of the
	/// ReportParameter object.</para>
	/// <para>The EmbeddedValueList class extends the Report Definition Language defined in the
	/// <b>Report Definition Language Specification</b>, but has been extended to work with the
	/// LormeNix.Reporting.DesignerModel and integrate into the real-time interfaces of the report designer.</para>
	/// <para>There is a default value list on the supplied RDL report 'plain.rdl'.</para>
	/// <para>The following shows the XML specification for the EmbeddedValueLists.</para>
	///<example>
   /// <code>
   /// <![CDATA[
	///<xsd:complexType name="EmbeddedValueList">
	///   <xsd:attribute name="Name" use="required" />
	///   <xsd:element name="DataType" type="ConfigurationDataType" minOccurs="0" />
	///   <xsd:element name="ProviderLibrary" type="AssemblyReference" minOccurs="0" />
	///   <xsd:element name="ValueSelection" type="ValueSelection" minOccurs="0" />
	///   <xsd:element name="Values" type="Values" minOccurs="0" />
	///</xsd:complexType>
	///<xsd:complexType name="EmbeddedValueLists">
	///   <xsd:sequence>
	///      <xsd:element name="EmbeddedValueList" type="EmbeddedValueList" minOccurs="1" maxOccurs="unbounded" />
	///   </xsd:sequence>
	///</xsd:complexType>
   /// ]]>
   ///</code>
	///</example>
	/// </remarks>
	///<seealso cref="DesignReport"/>
	///<seealso cref="RdlEmbeddedValueLists"/>
	///<seealso cref="DesignEmbeddedValueList"/>
	///<seealso cref="RdlEmbeddedValueList"/>
	internal class DesignEmbeddedValueLists : ObservableFacadeCollection<DesignEmbeddedValueList, LormeNix.Reporting.ReportEngine.Core.EmbeddedValueList>
    {
		/// <summary>
		/// The base class gets the Items collection of this object, and CreateItem builds a facade
		/// for each item in it.
		/// </summary>
		private readonly RdlEngine.EmbeddedValueLists _rdlEmbeddedValueLists;
		// ----------------------------------------------------------------------------
		#region Class Constructors
		// ----------------------------------------------------------------------------

		/// <summary>
		/// Internal constructor for the DesignEmbeddedValueLists class.
		/// </summary>
		/// <remarks>
		/// <para>This class is the collection of embedded value lists that are contained
		/// within the report. The values inside of this collection are the complete
		/// set of embedded managed lists for DataProviders.</para>
		/// <para>This constructor is called internally by the DesignEmbeddedValueLists class object as it is
		/// constructed from the RdlReportFacade object.
		/// By the time this object is available for external access all the embedded managed list
		/// value objects have been constructed and added to this object.</para>
		/// </remarks>
		/// <param name="parent">The ReportItem that is the parent of this class.  Always a Report object.</param>
		/// <param name="rdlEmbeddedValueLists">The actual DesignerModel object representing this
		/// facade object.</param>
		/// <seealso cref="RdlEmbeddedValueLists"/>
		/// <seealso cref="RdlEmbeddedValueListsManager"/>
		internal DesignEmbeddedValueLists (BaseDesignItem parent, RdlEngine.EmbeddedValueLists rdlEmbeddedValueLists) : base("EmbeddedValueLists", parent, rdlEmbeddedValueLists.Items)
		{
			_rdlEmbeddedValueLists = rdlEmbeddedValueLists;
		}
		#endregion

		/// <summary>
		/// Called by the base collection to wrap each RDL embedded value list in its design-time
		/// facade.
		/// </summary>
		protected internal override DesignEmbeddedValueList CreateItem(BaseDesignItem parent, RdlEngine.EmbeddedValueList rdlItem)
		{
			return new DesignEmbeddedValueList(parent, rdlItem);
		}

		/// <summary>
		/// Gives the list names joined with ", ", for example "A, B" for two lists named A and B,
		/// inside the "lists defined" resource text.
		/// </summary>
		public override string ToString()
      {
         StringBuilder names = new StringBuilder();

         foreach (var list in Items)
         {
            if (names.Length > 0)
               names.Append(", ");
            names.Append(list.Name);
         }

         // Checks the built text, not the item count, so lists whose names are all empty also
         // produce the "no lists defined" text.
         if (names.Length == 0)
            return ReportingResourceHelper.GetResourceString ("DesignerModel_DesignEmbeddedValueLists_NoListsDefined");

         return string.Format(ReportingResourceHelper.GetResourceString ("DesignerModel_DesignEmbeddedValueLists_ListsDefined"), names.ToString ());
      }

   }
}
