/*
 * Describes one computed column of a saved query: its expression, optional alias, data type and
 * position. FieldName and TypeOfDataType work out the display name and the CLR type from those
 * stored values without touching the database.
 */
using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataType = LormeNix.Common.BusinessEntities.DataType;

namespace LormeNix.Management.Projects.EntityFramework.Models.Query
{
	[Table("BusinessMgmt.CalculatedValues")]
	public class CalculatedValueModel : ICalculatedValue
	{
		[Key]
		[Column("CalculatedValues_Id")]
		public long CalculatedValuesId { get; set; }

		[Column("CalculatedValuesId")]
		public Guid Id { get; set; }

		public Guid QueriesId { get; set; }
		public string? Expression { get; set; }
		public string? Alias { get; set; }

		[NotMapped]
		public string FieldName
		{
			get
			{
				// A non-empty Alias wins, and a null or empty alias falls back to the expression.
				// For example, Alias "Total" gives "Total", while Alias "" with Expression "A+B"
				// gives "A+B".
				if (string.IsNullOrEmpty(Alias))
				{
					return Expression!;
				}
				else
				{
					return Alias!;
				}
			}
		}

		public bool IsSelected { get; set; }

		[NotMapped]
		public DataType DataType => (DataType) DataTypeByte;

		[Column("DataType")]
		public byte DataTypeByte { get; set; }
		public byte DecimalPlaces { get; set; }
		public short ItemOrderInQuery { get; set; }

		public Type TypeOfDataType
		{
			get
			{
                var returnValue = typeof(object);
                // Int maps to decimal along with Numeric and both percentage kinds, so all four
                // share one CLR type. Any other value, including a byte outside the enum, keeps
                // typeof(object).
                switch (DataType)
                {
                    case DataType.Boolean:
                        returnValue = typeof(bool);
                        break;
                    case DataType.Date:
                        returnValue = typeof(DateTime);
                        break;
                    case DataType.Numeric:
                    case DataType.Int:
                    case DataType.Percentage:
                    case DataType.WholeNumberPercent:
                        returnValue = typeof(decimal);
                        break;
                    case DataType.Text:
                        returnValue = typeof(string);
                        break;
                   default:
                        break;
                }

                return returnValue;
            }
		}
	}
}
