using System;
using System.Data;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using Xunit;

namespace Suite.Tests
{
    // The query builder's statements (LormeNix.Common.BusinessManagers, for part 233): the filter
    // values go to the query controller as typed parameters of the statement, not in its text.
    public sealed class QueryStatementTests
    {
        private static BusinessPropertyMetadata AddProperty(BusinessObjectMetadata owner, string name, Type dataType)
        {
            var property = new BusinessPropertyMetadata(Guid.NewGuid(), owner.Id, name, name, null, null, dataType, false, false, false, null, false,
                Guid.Empty, Guid.Empty, null, null, null, null, Guid.Empty, string.Empty, null, null, null, null, false, null, false, false, false, false,
                false, false, false, false, false, false, false, false, false, null, false, false, null, false, false, false, false, false, Guid.Empty);
            owner.Properties.Add(property);
            return property;
        }

        [Fact]
        public void FilterValuesComeAsTypedParametersNotInTheStatement()
        {
            var orders = new BusinessObjectMetadata(Guid.NewGuid(), "Order", "Orders", "LormeNix.Orders", true, null, null, null, false, false);
            var customer = AddProperty(orders, "Customer", typeof(string));
            var quantity = AddProperty(orders, "Quantity", typeof(int));
            Metadata.Instance.Entities.Add(orders);
            var packet = new QueryPacket();
            packet.QueryProperties.Add(new QueryProperty(customer, true));
            packet.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.None, customer, QueryFilterCriterion.Contains, "O'Brien",
                QueryFilterCloseParenthesis.None, QueryFilterOperand.And, false, false));
            packet.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.None, quantity, QueryFilterCriterion.GreaterThan, "5",
                QueryFilterCloseParenthesis.None, QueryFilterOperand.None, false, false));

            string sql = MetadataParser.ParseXML(packet.BuildXML(), orders, false, out ParseXmlOutParameters outParameters);

            Assert.Equal("SELECT [T0].[Customer] AS [Customer] FROM [LormeNix].[Orders] AS [T0] WHERE [T0].[Customer] LIKE @p0 AND [T0].[Quantity] > @p1", sql);
            Assert.Equal(new object[] { "@p0", DbType.String, "%O'Brien%", "@p1", DbType.Decimal, 5m },
                outParameters.SqlParameters.SelectMany(p => new object[] { p.ParameterName, p.DbType, p.Value }));
        }
    }
}
