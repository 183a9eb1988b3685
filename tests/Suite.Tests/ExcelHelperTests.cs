using System;
using System.Data;
using System.IO;
using System.Linq;
using LormeNix.OfficeHelpers.ExcelHelper;
using Xunit;

namespace Suite.Tests
{
    // The Excel helper (LormeNix.OfficeHelpers.ExcelHelper) as the admin screens' matrix export and
    // import (part 135) use it: one worksheet per matrix layer, written without a header row and read
    // back as the rows stand.
    public sealed class ExcelHelperTests
    {
        private static DataTable Layer(string name, params object[][] rows)
        {
            var table = new DataTable(name);
            for (int c = 0; c < rows[0].Length; c++)
                table.Columns.Add(new DataColumn());
            foreach (var row in rows)
                table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void AMatrixWrittenAsWorksheetsReadsBackLayerByLayer()
        {
            string file = Path.Combine(Path.GetTempPath(), "matrix" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                using (var helper = new LormeNixExcelHelper())
                {
                    helper.SaveDataTables(file, new[]
                    {
                        Layer("Pine", new object[] { "", "2x4", "2x6" }, new object[] { "8 ft", 1.5m, 2.25m }),
                        Layer("Fir", new object[] { "", "2x4", "2x6" }, new object[] { "8 ft", 3, DBNull.Value }),
                    }, false);

                    var read = helper.GetDataTables(file, null).ToList();

                    Assert.Equal(new[] { "Pine", "Fir" }, read.Select(t => t.TableName));
                    Assert.Equal(2, read[0].Rows.Count);
                    Assert.Equal("2x6", read[0].Rows[0][2].ToString());
                    Assert.Equal("8 ft", read[0].Rows[1][0].ToString());
                    Assert.Equal(2.25, Convert.ToDouble(read[0].Rows[1][2], System.Globalization.CultureInfo.InvariantCulture));
                    Assert.Equal(3.0, Convert.ToDouble(read[1].Rows[1][1], System.Globalization.CultureInfo.InvariantCulture));
                    Assert.True(read[1].Rows[1].IsNull(2));

                    var fir = helper.GetDataTables(file, new[] { "fir" }).Single();
                    Assert.Equal("Fir", fir.TableName);
                    Assert.Throws<ArgumentException>(() => helper.GetDataTables(file, new[] { "Oak" }).ToList());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
