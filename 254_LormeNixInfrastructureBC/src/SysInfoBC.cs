/*
 * Runs system-information reads, compatibility checks and updates by dispatching CustomFunction
 * values to a SysInfoDAC built from the current data context. The DAC is created in the
 * constructor and rebuilt whenever DataContext is set, so calls made after a context change reach
 * the new context.
 */
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.Infrastructure.BC
{
	[NonEntityBC]
	public sealed class SysInfoBC : BaseNonEntityBC
	{
		private SysInfoDAC _dac;

		public SysInfoBC()
		{
			ResetDAC();
		}

		/// <summary>
		/// Only the setter is overridden; the getter is inherited.
		/// </summary>
		public override IDataContext DataContext
		{
			set
			{
				// Must run before ResetDAC, which reads DataContext to build the new DAC.
				base.DataContext = value;
				ResetDAC();
			}
		}

		public enum CustomFunction
		{
			GetSysInfo,
			IsDatasetCompatible,
			UpdateSysInfo
		}

		public override object ExecuteNonEntityBCMethod(System.Enum customFunction, params object[] parameters)
		{
			ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
			var enumFunction = (CustomFunction)customFunction;

			object result = null;
			switch (enumFunction)
			{
				case CustomFunction.GetSysInfo:
					ParameterVerifier.VerifyNoParameters(enumFunction, parameters);
					result = _dac.GetSysInfo();
					break;
				case CustomFunction.IsDatasetCompatible:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, SchemaVersion, DatasetType>(enumFunction, parameters);
					result = _dac.IsDatasetCompatible((SchemaVersion)parameters[0], (DatasetType)parameters[1]);
					break;
				// An update produces no value, so the method returns null for it.
				case CustomFunction.UpdateSysInfo:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, SysInfo.Updates>(enumFunction, parameters);
					_dac.UpdateSysInfo((SysInfo.Updates)parameters[0]);
					break;
				default:
					// Every defined constant has a case, so this throws only for a constant added
					// without one.
					ParameterVerifier.VerifyNotImplementedFunction(enumFunction, this);
					break;
			}
			return result;
		}

		private void ResetDAC()
		{
			_dac = new SysInfoDAC(DataContext);
		}
	}
}
