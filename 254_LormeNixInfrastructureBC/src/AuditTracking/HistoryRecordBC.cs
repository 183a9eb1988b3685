/*
 * Exposes two history-record queries through the generic custom-function entry point. A caller
 * passes a CustomFunction value and an object array, ParameterVerifier checks the enum and the
 * argument types, and the matching HistoryRecordDAC query runs with the unboxed arguments.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DataAccess.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.BC.AuditTracking
{
	public class HistoryRecordBC : RootEntityBC<HistoryRecord>
	{
		/// <summary>
		/// Typed view of the base DAC; the cast throws InvalidCastException if the base holds a
		/// different DAC type.
		/// </summary>
		private HistoryRecordDAC HistoryRecordDAC { get { return (HistoryRecordDAC)DAC; } }

		#region Custom Functions

		public enum CustomFunction
		{
			GetByChangedEntity,
			GetAllByOwnerIds,
		}

		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
			var enumFunction = (CustomFunction)customFunction;

			object result = null;
			switch (enumFunction)
			{
				case CustomFunction.GetByChangedEntity:
					{ //long ChangedEntityClassId, Guid ChangedEntityKey
						// A null element passes this check, since the verifier skips nulls, but
						// unboxing it to long or Guid on the next line then throws
						// NullReferenceException.
						ParameterVerifier.VerifyParametersEnum<CustomFunction, long, Guid>(enumFunction, parameters);
						result = HistoryRecordDAC.GetByChangedEntity((long)parameters[0], (Guid)parameters[1]);
						break;
					}
				case CustomFunction.GetAllByOwnerIds:
					{ //IEnumerable<KeyValuePair<Guid, long>> keyValues,  IEnumerable<KeyValuePair<long, int>> classVersions
						ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<KeyValuePair<Guid, long>>, IEnumerable<KeyValuePair<long, int>>>(enumFunction, parameters);

						// Null sequences pass verification and reach the DAC unchanged.
						result = HistoryRecordDAC.GetAllByOwnerIds((IEnumerable<KeyValuePair<Guid, long>>)parameters[0], (IEnumerable<KeyValuePair<long, int>>)parameters[1]);
						break;
					}
				// VerifyEnumType rejects undefined values and both constants have cases, so this
				// branch runs only for a constant added without a case; it then throws
				// NotImplementedException.
				default:
					ParameterVerifier.VerifyNotImplementedFunction(enumFunction, this);
					break;
			}

			return result;
		}

		#endregion
	}
}
