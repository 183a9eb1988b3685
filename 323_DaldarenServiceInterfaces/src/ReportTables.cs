using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// One table of a job's report data (a wall's member table, a material cost table): each public
    /// property is a column. A marker: its callers test and enumerate tables by it.
    /// </summary>
    public interface IReportTable
    {
    }

    /// <summary>
    /// The name of the exported table that a report table class writes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ReportTableNameAttribute : Attribute
    {
        public ReportTableNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// The exported column name of a report table property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReportFieldNameAttribute : Attribute
    {
        public ReportFieldNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// The unit a report table property's value is given in (part 204's wall member table gives
    /// lengths in inches and volumes in cubic feet).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReportFieldUnitTypeAttribute : Attribute
    {
        /// <summary>The units a report column is given in.</summary>
        public enum Type
        {
            IN,
            CUFT
        }

        public ReportFieldUnitTypeAttribute(Type unitType)
        {
            UnitType = unitType;
        }

        public Type UnitType { get; }
    }

    /// <summary>
    /// The exported column width (in characters) of a report table property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReportFieldWidthAttribute : Attribute
    {
        public ReportFieldWidthAttribute(int width)
        {
            Width = width;
        }

        public int Width { get; }
    }
}
