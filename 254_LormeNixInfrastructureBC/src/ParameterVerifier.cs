/*
 * Guards the custom-function dispatch used by BCs. Each check throws ArgumentException, or
 * NotImplementedException, instead of returning a status, so a caller runs the checks in order and
 * can cast its arguments once none has thrown. VerifyEnumType confirms that the Enum belongs to
 * the expected enumeration and is a defined constant. The VerifyParametersEnum overloads check the
 * exact argument count and the type of each non-null argument. VerifyNotImplementedFunction closes
 * a switch's default branch.
 */
using System;
using System.Globalization;

namespace LormeNix.Infrastructure.BC
{
	public static class ParameterVerifier
	{
		public static void VerifyEnumType<TEnum>(Enum customFunction)
		{
			// True for every concrete enum type; false for System.Enum itself.
			if (!typeof(TEnum).IsSubclassOf(typeof(Enum)))
				throw new ArgumentException("Type parameter 'TEnum' must be a type of enumeration.");

			// A constant from another enumeration fails here even when its numeric value matches.
			if (!(customFunction is TEnum))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Custom Function {0} is not of the expected type ({1}).", customFunction, typeof(TEnum).Name));

			// Rejects values cast from integers that name no constant, e.g. (CustomFunction)99.
			if (!Enum.IsDefined(typeof(TEnum), customFunction))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Custom Function {0} is not a valid {1} constant.", customFunction, typeof(TEnum).Name));
		}

		public static void VerifyNoParameters<TEnum>(TEnum enumFunction, object[] parameters)
		{
			if (!typeof(TEnum).IsEnum)
			{
				throw new ArgumentException("This method can only be used with enums as the first parameter!");
			}

			// A null array and an empty array both count as no parameters.
			if (parameters == null || parameters.Length == 0)
				return;
			
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} {1} does not accept any parameters!", typeof(TEnum).Name, enumFunction.ToString()));
		}

		public static void VerifyParametersEnum<TEnum, T>(TEnum enumFunction, object[] parameters)
		{
			if (parameters == null || parameters.Length != 1)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {1}.{0} has to be given 1 parameter", enumFunction, typeof(TEnum).Name));

			// A null argument skips the type test and is accepted for any T, value types included,
			// so the caller's cast must cope with it.
			if (parameters[0] != null && !(parameters[0] is T))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {2}.{0} parameter 1 has to be a {1}", enumFunction, typeof(T).Name, typeof(TEnum).Name));
		}
		
		public static void VerifyParametersEnum<TEnum, TOne, TTwo>(TEnum enumFunction, object[] parameters)
		{
			if (parameters == null || parameters.Length != 2)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {1}.{0} has to be given 2 parameters", enumFunction, typeof(TEnum).Name));

			// Each slot is tested independently with the same null rule, and the first mismatch
			// decides the message.
			if (parameters[0] != null && !(parameters[0] is TOne))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {2}.{0} parameter 1 has to be a {1}", enumFunction, typeof(TOne).Name, typeof(TEnum).Name));
			if (parameters[1] != null && !(parameters[1] is TTwo))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {2}.{0} parameter 2 has to be a {1}", enumFunction, typeof(TTwo).Name, typeof(TEnum).Name));
		}

		public static void VerifyParametersEnum<TEnum, TOne, TTwo, TThree>(TEnum enumFunction, object[] parameters)
		{
			if (parameters == null || parameters.Length != 3)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {1}.{0} has to be given 3 parameters", enumFunction, typeof(TEnum).Name));

			if (parameters[0] != null && !(parameters[0] is TOne))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {2}.{0} parameter 1 has to be a {1}", enumFunction, typeof(TOne).Name, typeof(TEnum).Name));
			if (parameters[1] != null && !(parameters[1] is TTwo))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {2}.{0} parameter 2 has to be a {1}", enumFunction, typeof(TTwo).Name, typeof(TEnum).Name));
			if (parameters[2] != null && !(parameters[2] is TThree))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "CustomFunction {2}.{0} parameter 3 has to be a {1}", enumFunction, typeof(TThree).Name, typeof(TEnum).Name));
		}

		/// <summary>
		/// Runtime-typed form for calls with more than three arguments; parameterTypes[i] describes
		/// parameters[i]. Unlike VerifyNoParameters, a null array throws here. Three types against
		/// a two-element array fail the length check before any type is inspected.
		/// </summary>
		public static void VerifyParametersEnum<TEnum>(TEnum enumFunction, object[] parameters, params Type[] parameterTypes)
		{
			if (parameters == null || parameterTypes == null || parameters.Length != parameterTypes.Length)
				throw new ArgumentException(string.Format("CustomFunction {1}.{0} is not valid since parameters do not equal parameter types in length", enumFunction, typeof(TEnum).Name));

			for (int i = 0; i < parameters.Length; i++)
			{
				object param = parameters[i];
				// The index in the message is zero-based, unlike the generic overloads, which
				// count from 1.
				if (param != null && !parameterTypes[i].IsInstanceOfType(param))
					throw new ArgumentException(string.Format("CustomFunction {3}.{0} parameter {1} has to be a {2}"
						, enumFunction, i, parameterTypes[i].Name, typeof(TEnum).Name));
			}
		}

		/// <summary>
		/// Always throws; a null implementer only changes the exception type, since its name is
		/// needed for the message.
		/// </summary>
		public static void VerifyNotImplementedFunction<TEnum>(TEnum enumFunction, object implementer)
		{
			if (implementer == null) throw new ArgumentException("Implementer can't be null!");

			throw new NotImplementedException(
				string.Format(CultureInfo.InvariantCulture, "Custom Function {2}.{0} not implemented by {1}"
					, enumFunction, implementer.GetType().Name, typeof(TEnum).Name));
		}
	}
}
