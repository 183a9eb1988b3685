/*
 * Looks up a member of an engine enum in the hanger assembly loaded at run time, by enum type name
 * and member name.
 */
using System;
using System.Reflection;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	internal static class EnumPlatformHelper
	{
		public static Enum GetEnumValue(string enumTypeName, string enumValueName)
		{
			try
			{
				Type enumType = ConnectorEnginePlatformHelper.DaltatoHangerAssembly.GetType(DaltatoStrings.DaltatoEngineNameSpace + enumTypeName);
				FieldInfo field = enumType.GetField(enumValueName);
				// Enum members are static fields, so GetValue ignores the object passed to it.
				Enum enumValue = (Enum)field.GetValue(enumType);
				return enumValue;
			}
			catch (Exception ex)
			{
				// Any failure (missing assembly, type or member) is reported to the caller.
				throw new InvalidOperationException("Engine enum value not found: " + enumTypeName + "." + enumValueName, ex);
			}
		}
	}
}
