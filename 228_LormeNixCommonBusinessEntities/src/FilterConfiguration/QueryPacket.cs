/*
 * Keeps a packet's query properties and filter conditions in two observable collections that are
 * created once in the constructor and only exposed through getters, so callers change their
 * contents rather than replace them. BuildXML walks the properties, collecting each property's
 * select, aggregate, group-by and sort fragments in separate builders, then serializes every
 * filter through QueryFilter.ToXml and wraps the non-empty sections in a QueryContent element.
 * BuildFilterXml serializes only the filters. Filters and QueryFilters return the same collection.
 */
namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using LormeNix.Infrastructure.Entity;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;

    /// <summary>
    ///  Query packet class
    /// </summary>
    public class QueryPacket : PacketBase, IConditionsPacket
    {
        #region Fields

        /// <summary>
        /// A value which represents the Query Properties
        /// </summary>
        private ObservableCollection<QueryProperty> _queryProperties;

        /// <summary>
        /// A value which represents the query filters
        /// </summary>
        private ObservableCollection<IConditionFilter> _queryFilters;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the query properties
        /// </summary>
        public override ObservableCollection<QueryProperty> QueryProperties
        {
            get
            {
                return this._queryProperties;
            }
        }

        /// <summary>
        /// Gets the query filters
        /// </summary>
        public ObservableCollection<IConditionFilter> QueryFilters
        {
            get
            {
                return this._queryFilters;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the QueryPacket class
        /// </summary>
        public QueryPacket()
        {
            this._queryProperties = new ObservableCollection<QueryProperty>();
            this._queryFilters = new ObservableCollection<IConditionFilter>();
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Build xml string
        /// </summary>
        /// <param name="saveQueryFilterVariableValue">Decide whether save query filter's variable value or not</param>
        /// <param name="queryFilterValueReplacement">The variable value replacement</param>
        /// <param name="buildAlternateXML">Decide whether using alternate xml or not</param>
        /// <returns>xml string</returns>
        public string BuildXML(bool saveQueryFilterVariableValue = false, string queryFilterValueReplacement = null, bool buildAlternateXML = false)
        {
            StringBuilder sbXML = new StringBuilder();
            StringBuilder selectXML = new StringBuilder();
            StringBuilder aggregateXML = new StringBuilder();
            StringBuilder groupByXML = new StringBuilder();
            StringBuilder sortByXML = new StringBuilder();
            StringBuilder filterXML = new StringBuilder();

            // Properties whose BusinessProperty is not a BusinessPropertyMetadata add nothing to
            // any section.
            foreach (var queryProperty in this._queryProperties.Where(x => x.BusinessProperty is BusinessPropertyMetadata))
            {
                string selectXMLString = queryProperty.ToSelectXml();
                selectXML.Append(selectXMLString);

                BusinessPropertyMetadata businessProperty = queryProperty.BusinessProperty as BusinessPropertyMetadata;

                // With buildAlternateXML set, a tracking-point IsCompleted property gets a second
                // select entry unless the packet already selects the tracking-point Date property
                // of the same business object and dynamic id. For example, selecting only
                // IsCompleted yields two select fragments, the second with the IsCompleted id text
                // replaced by the Date id.
                if (buildAlternateXML && businessProperty.Id == Metadata.TrackingPointBusinessPropertyIsCompleted && !this._queryProperties.Any(qp => qp.BusinessProperty is BusinessPropertyMetadata && (qp.BusinessProperty as BusinessPropertyMetadata).BusinessObjectMetadataId == businessProperty.BusinessObjectMetadataId && qp.BusinessProperty.Id == Metadata.TrackingPointBusinessPropertyDate && (qp.BusinessProperty as BusinessPropertyMetadata).DynamicId == businessProperty.DynamicId))
                {
                    selectXML.Append(selectXMLString.Replace(Metadata.TrackingPointBusinessPropertyIsCompleted.ToString(), Metadata.TrackingPointBusinessPropertyDate.ToString()));
                }

                aggregateXML.Append(queryProperty.ToAggregateXml());
                groupByXML.Append(queryProperty.ToGroupByXml());
                sortByXML.Append(queryProperty.ToSortByXml());
            }

            // Each IConditionFilter is cast to QueryFilter here, so any other implementation in
            // the collection throws InvalidCastException.
            foreach (QueryFilter queryFilter in this._queryFilters)
            {
                // ToXml returns an empty string for a filter without a business property, so such
                // filters leave no trace in the output.
                filterXML.Append(queryFilter.ToXml(saveQueryFilterVariableValue, queryFilterValueReplacement));
            }

            // Sections are written in the fixed order Select, Aggregate, GroupBy, Sort, Filters,
            // and each one only when it has content. An empty packet gives just
            // "<QueryContent></QueryContent>".
            sbXML.Append("<QueryContent>");
            if (this._queryProperties.Any())
            {
                if (selectXML.Length > 0)
                {
                    sbXML.Append("<Select>" + selectXML + "</Select>");
                }

                if (aggregateXML.Length > 0)
                {
                    sbXML.Append("<Aggregate>" + aggregateXML + "</Aggregate>");
                }

                if (groupByXML.Length > 0)
                {
                    sbXML.Append("<GroupBy>" + groupByXML + "</GroupBy>");
                }

                if (sortByXML.Length > 0)
                {
                    sbXML.Append("<Sort>" + sortByXML + "</Sort>");
                }
            }

            // If every filter serialized to an empty string, no Filters element is written even
            // though the collection is not empty.
            if (this._queryFilters.Any())
            {
                if (filterXML.Length > 0)
                {
                    sbXML.Append("<Filters>" + filterXML + "</Filters>");
                }
            }

            sbXML.Append("</QueryContent>");

            return sbXML.ToString();
        }

        /// <summary>
        /// Build xml string for filters
        /// </summary>
        /// <returns>xml string</returns>
        public string BuildFilterXml()
        {
            // Unlike BuildXML, this always writes the Filters element, even with no filters.
            // Passing false and null makes a variable filter write its stored value, which is
            // empty when it was built from the placeholder value, instead of the placeholder
            // itself.
            StringBuilder sbXML = new StringBuilder("<FilterContent><Filters>");

            foreach (QueryFilter queryFilter in this._queryFilters)
            {
                sbXML.Append(queryFilter.ToXml(false, null));
            }

            sbXML.Append("</Filters></FilterContent>");
            return sbXML.ToString();
        }        
        
        /// <summary>
        /// Gets the list of filters
        /// </summary>
        public ObservableCollection<IConditionFilter> Filters
        {
            // Same instance as QueryFilters, so a change made through either property is seen
            // through the other.
            get
            {
                return this._queryFilters;
            }
        }

        #endregion Methods
    }
}
