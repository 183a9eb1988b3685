/*
 * Static helpers for the business entities: a cached list of enum types marked with
 * ApplicableToEnumTypePropertyAttribute, a holder for legacy material identifiers, and two key
 * generators. The enum list is built once by the static constructor, and a failure there, such as
 * an assembly that cannot be loaded, surfaces as a TypeInitializationException on any later use of
 * Util.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Security.Cryptography;
using System.Reflection;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal static class Util
	{
        private static Type[] _enumTypesAssignableForMaterialProperties;

        static Util()
        {
            IEnumerable<Type> allTypesDefined = Enumerable.Empty<Type>();

            var assemblies = new[] 
            {
                Assembly.Load("LormeNix.MaterialManagement.BusinessInterfaces"),
                Assembly.Load("LormeNix.MaterialManagement.BusinessEntities")
            };

            foreach (var assembly in assemblies)
            {
                allTypesDefined = allTypesDefined.Concat(assembly.GetExportedTypes());
            }

            var enumTypePropertyAttribute = typeof(ApplicableToEnumTypePropertyAttribute);

            // Only public enums of the two assemblies qualify, and the attribute must sit on the
            // enum itself because inherit is false.
            _enumTypesAssignableForMaterialProperties = allTypesDefined.Where(type => type.IsEnum && type.GetCustomAttributes(enumTypePropertyAttribute, inherit: false).Any()).ToArray();
        }

		[Serializable]
		public class LegacyMaterialInfo
		{
			private string _legacyId;
			public string LegacyId
			{
				get { return _legacyId; }
				set { _legacyId = value; }
			}

			private byte _materialType;
			public byte MaterialType
			{
				get { return _materialType; }
				set { _materialType = value; }
			}

            private Guid _id;
            public Guid Id
            {
                get { return _id; }
                set { _id = value; }
            }
		}

        internal static IEnumerable<Type> EnumTypesAssignableForMaterialProperties
        {
            get { return _enumTypesAssignableForMaterialProperties; }
        }

		public static Guid GenerateGuid(string input)
		{
			//use MD5 hash to get a 16-byte hash of the string
			MD5 md5 = MD5.Create();
			byte[] inputBytes = Encoding.Default.GetBytes(input);
			byte[] hashBytes = md5.ComputeHash(inputBytes);

			// convert the byte array to hexadecimal string
			var sb = new StringBuilder();
			for (var i = 0; i < hashBytes.Length; i++)
			{
				sb.Append(hashBytes[i].ToString("x2"));
			}
			// The 16 hash bytes give 32 hex digits, which the Guid constructor parses in the N
			// format, so the Guid's N text equals the lowercase hex digest; the same string gives
			// the same Guid wherever Encoding.Default yields the same bytes.
			return new Guid(sb.ToString());
		}

		public static string GenerateEngineeringMaterialsMappingKey(MATERIAL_TYPE matType, string v2Id)
		{
			// For a matType whose name is Xy and v2Id "ab1" the key is "XY@AB1"; a value with no
			// enum name, or a null v2Id, throws NullReferenceException.
			return String.Format("{0}@{1}", Enum.GetName(typeof(MATERIAL_TYPE), matType).ToUpper(), v2Id.ToUpper());
		}
	}
}
