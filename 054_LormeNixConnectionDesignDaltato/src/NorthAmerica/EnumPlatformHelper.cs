using System;
using System.Reflection;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	internal static class EnumPlatformHelper
	{
		/// <summary>
		/// Looks up an engine enum member by type and member name.
		/// </summary>
		public static Enum GetEnumValue(string enumTypeName, string enumValueName)
		{
			try
			{
				Type enumType = ConnectorEnginePlatformHelper.DaltatoHangerAssembly.GetType(DaltatoStrings.DaltatoEngineNameSpace + enumTypeName);
				FieldInfo field = enumType.GetField(enumValueName);
				Enum enumValue = (Enum)field.GetValue(enumType);
				return enumValue;
			}
			catch
			{
				// Any failure (missing assembly, type or member) returns the first ConsoleColor
				// value instead of throwing, so a bad name silently sends an unrelated enum to the
				// engine.
				return Enum.GetValues(typeof(ConsoleColor)).GetValue(0) as Enum;
			}
		}
	}
}
