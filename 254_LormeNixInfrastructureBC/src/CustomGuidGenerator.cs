using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// This class generates guids based on the enum values..
	/// The generation is based on the policy that it has to retain the type value in the Enum.
	/// </summary>
	public class CustomGuidGenerator
	{
		private static CustomGuidGenerator _instance = new CustomGuidGenerator();

		/// <summary>
		/// Returns an instance of the CustomGuidGenerator
		/// </summary>
		public static CustomGuidGenerator Instance
		{
			get { return _instance; }
		}

		#region Custom Guid generation

		/// <summary>
		/// Generates custom guids for a given entity type.
		/// </summary>
		/// <param name="oneEnum"></param>
		/// <returns></returns>
		public Guid GenerateCustomGuid<TEnum>(TEnum oneEnum)
		{
			// inherit is true, but enums cannot derive from each other, so only the enum's own
			// attribute is ever found.
			var attributes = typeof(TEnum).GetCustomAttributes(typeof(CustomGuidAttribute), true);
			// An enum without CustomGuidAttribute has no base guid to build from, so it is
			// rejected.
			if (attributes.Length == 0)
			{
				throw new ArgumentException(string.Format("Type {0} has no CustomGuidAttribute to it", typeof(TEnum).Name));
			}
			var guidAttribute = (CustomGuidAttribute)attributes[0];
			return CreateCustomGuid(oneEnum, guidAttribute.CustomGuid);
		}

		/// <summary>
		/// Generates custom guids based on a particular base guid.
		/// </summary>
		/// <typeparam name="TEnum"></typeparam>
		/// <param name="oneEnum"></param>
		/// <param name="baseGuid"></param>
		/// <returns></returns>
		public Guid GenerateCustomGuid<TEnum>(TEnum oneEnum, Guid baseGuid)
		{
			// Only this overload and the dictionary overload check IsEnum. The attribute-based
			// overloads depend on the attribute being allowed only on enums.
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("Parameter passed has to be an enum");
			}

			return CreateCustomGuid(oneEnum, baseGuid);
		}

		/// <summary>
		/// Generates a dictionary of Enum values and corresponding custom guids.
		/// </summary>
		/// <returns></returns>
		public IDictionary<TEnum, Guid> GenerateCustomGuid<TEnum>()
		{
			var attributes = typeof(TEnum).GetCustomAttributes(typeof(CustomGuidAttribute), true);
			if (attributes.Length == 0)
			{
				throw new ArgumentException(string.Format("Type {0} has no CustomGuidAttribute to it", new object[] { typeof(TEnum).Name }));
			}
			var guidAttribute = (CustomGuidAttribute)attributes[0];
			return GenerateCustomGuid<TEnum>(guidAttribute.CustomGuid);
		}

		/// <summary>
		/// Generates dictionary of Enum Values and custom guids based on a base guid:
		/// </summary>
		/// <typeparam name="TEnum"></typeparam>
		/// <returns></returns>
		public IDictionary<TEnum, Guid> GenerateCustomGuid<TEnum>(Guid baseGuid)
		{
			Type genericType = typeof(TEnum);
			if (!genericType.IsEnum)
			{
				throw new ArgumentException("Generic Type passed has to be an enum");
			}

			string basicCustomGuid = baseGuid.ToString();
			// Keeps the first 24 characters of the "D" format, hyphens included, e.g.
			// "12345678-1234-1234-1234-". The last 12 hex digits are replaced by the enum value.
			basicCustomGuid = basicCustomGuid.Substring(0, basicCustomGuid.Length - 12);

			Dictionary<TEnum, Guid> enumValuesMap = new Dictionary<TEnum, Guid>();

			// Enum.GetValues returns duplicates when two members share a value, and Add then
			// throws ArgumentException.
			foreach (TEnum singleEnumValue in Enum.GetValues(genericType))
			{
				enumValuesMap.Add(singleEnumValue, CreateCustomGuid(singleEnumValue, basicCustomGuid));
			}

			return enumValuesMap;
		}

		private Guid CreateCustomGuid<TEnum>(TEnum oneEnum, Guid baseGuid)
		{
			string baseGuidString = baseGuid.ToString();
			baseGuidString = baseGuidString.Substring(0, baseGuidString.Length - 12);
			return CreateCustomGuid(oneEnum, baseGuidString);
		}

		/// <summary>
		/// The value is padded to 12 decimal digits, e.g. value 5 gives "...-000000000005". A
		/// negative value makes a 13-character tail, and new Guid throws FormatException on it.
		/// </summary>
		private Guid CreateCustomGuid<TEnum>(TEnum oneEnum, string baseGuid)
		{
			// Convert.ToInt32 throws OverflowException for a value outside Int32, for example a
			// large long or uint member.
			return new Guid(string.Format("{0}{1:000000000000}", baseGuid, Convert.ToInt32(oneEnum)));
		}

		#endregion Custom Guid generation
	}
}
