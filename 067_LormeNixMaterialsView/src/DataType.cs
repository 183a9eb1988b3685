/*
 * Maps each DataTypeEnum value to one shared, localized DataType object. The static constructor
 * builds five private subclasses once. Each subclass fixes its Type and takes its Name from a
 * resource string. The constructor stores them in fields and in a list sorted by that name. Create
 * returns those same instances, so two calls with one value give one reference, and callers can
 * compare data types by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Substitution;

namespace LormeNix.Materials.View
{
	public abstract class DataType
	{
		public abstract DataTypeEnum Type { get; }
		private readonly string _name;

		private static readonly NumericType _numeric;
		private static readonly TextType _text;
		private static readonly DateType _date;
		private static readonly EnumType _enum;
		private static readonly BooleanType _boolean;
		/// <summary>
		/// Sorted by localized Name when the type is initialized, so the order follows the resource
		/// strings of the culture in force at that moment.
		/// </summary>
		private static readonly DataType[] _list;

		public string Name { get { return _name; } }

		protected DataType(string name)
		{
			_name = name;
		}

		public static IEnumerable<DataType> List { get { return _list; } }

		/// <summary>
		/// Returns the shared instance rather than a new one; any enum value outside the five
		/// handled ones throws ArgumentOutOfRangeException.
		/// </summary>
		public static DataType Create(DataTypeEnum type)
		{
			switch (type) {
				case DataTypeEnum.Numeric:
					return _numeric;
				case DataTypeEnum.Text:
					return _text;
				case DataTypeEnum.Date:
					return _date;
				case DataTypeEnum.Enum:
					return _enum;
				case DataTypeEnum.Boolean:
					return _boolean;
				default:
					throw new ArgumentOutOfRangeException(string.Format("Unhandled data type {0}", type));
			}
		}

		static DataType()
		{
			_numeric = new NumericType();
			_text = new TextType();
			_date = new DateType();
			_enum = new EnumType();
			_boolean = new BooleanType();
			// OrderBy is stable, so two types whose localized names match keep the order written
			// here.
			_list = new DataType[] { _numeric, _text, _date, _enum, _boolean }
				.OrderBy(l => l.Name).ToArray();
		}

		private class NumericType : DataType
		{
			public override DataTypeEnum Type { get { return DataTypeEnum.Numeric; } }
			public NumericType()
				: base(MaterialManagementUIHelpers.GetResourceString("DataType_Numeric")) { }
		}

		private class TextType : DataType
		{
			public override DataTypeEnum Type { get { return DataTypeEnum.Text; } }
			public TextType()
				: base(MaterialManagementUIHelpers.GetResourceString("DataType_Text")) { }
		}

		private class DateType : DataType
		{
			public override DataTypeEnum Type { get { return DataTypeEnum.Date; } }
			public DateType()
				: base(MaterialManagementUIHelpers.GetResourceString("DataType_Date")) { }
		}

		private class EnumType : DataType
		{
			public override DataTypeEnum Type { get { return DataTypeEnum.Enum; } }
			public EnumType()
				: base(MaterialManagementUIHelpers.GetResourceString("DataType_Enum")) { }
		}

		private class BooleanType : DataType
		{
			public override DataTypeEnum Type { get { return DataTypeEnum.Boolean; } }
			public BooleanType()
				: base(MaterialManagementUIHelpers.GetResourceString("DataType_Boolean")) { }
		}
	}
}
