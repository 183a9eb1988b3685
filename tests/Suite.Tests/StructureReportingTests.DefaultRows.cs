using System.Collections.Generic;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using Xunit;

namespace Suite.Tests
{
    public partial class StructureReportingTests
    {
        [Fact]
        public void DefaultRowsCopyAndHoldValuesOfTheirColumnTypes()
        {
            // The provider adds a default row for a report without data; its values give the
            // columns' types, and a query copies rows through their typed properties.
            var wrong = new List<string>();
            foreach (IReportingTable table in new IReportingTable[] { new AdditionalMaterialsTable(), new BillOfMaterialsTable(), new FEMFloorSystemTable(), new GlobalMaterialCostingTable(), new PlanViewMaterialListTable(), new LGCPerDiaphragmSeismicTable(), new LGCPerDiaphragmWindTable(), new LGCSiteWideWindTable(), new LGCSiteWideSeismicTable(), new MaterialInformationMasterTable() })
            {
                table.AddDefaultRow();
                try
                {
                    foreach (DataSetInternalField field in table.GetNewCopiedRow(table.GetRow(0)).DataFields)
                        if (field.Value != null && !field.FieldType.IsInstanceOfType(field.Value))
                            wrong.Add(table.GetType().Name + "." + field.FieldName);
                }
                catch (System.InvalidCastException)
                {
                    wrong.Add(table.GetType().Name);
                }
            }
            Assert.True(wrong.Count == 0, string.Join(" ", wrong));
        }
    }
}
