/*
 * Dispatches production integration calls by CustomFunction value to ProductionDAC. Each case
 * hands the expected argument types to ParameterVerifier, casts the object array in that order and
 * returns the DAC result as object. The calls cover reading available jobs, job details and
 * actuals, inserting third-party and production references, and setting production status. The DAC
 * is rebuilt from base.DataContext on each DataContext assignment, which must happen before any
 * dispatch or _dac is null.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.ManagementApp.Interfaces.Production;

using LormeNix.ProjectManagement.DataAccess.Integration;

namespace LormeNix.ProjectManagement.BusinessLogic.Integration
{
  [NonEntityBC]
  public class ProductionBC : BaseNonEntityBC
  {
    /// <summary>
    /// Replaced by ResetDAC on every DataContext assignment and null until the first one.
    /// </summary>
    private ProductionDAC _dac;

    public enum CustomFunction
    {
      GetAvailableProductionJobs,
      GetProductionJobDetails,
      InsertThirdPartyReference,
      GetThirdPartyReference,
      GetProductionJobActuals,
      InsertProductionReferences,
      SetProductionStatus,
    }

    public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
    {
      ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
      CustomFunction customFunctionType = (CustomFunction)customFunction;
      object returnValue = null;
      switch (customFunctionType)
      {
        case CustomFunction.GetAvailableProductionJobs:
          // The generic overload takes a string, a GroupType and a Boolean, in that order.
          ParameterVerifier.VerifyParametersEnum<CustomFunction, string, GroupType, Boolean>(customFunctionType, parameters);
          returnValue = _dac.GetAvailableProductionJobs((string)parameters[0], (GroupType)parameters[1], (bool)parameters[2]);
          break;

        case CustomFunction.GetProductionJobDetails:
          // Six arguments: a GroupType, a sequence of Int64 ids, three Booleans and an
          // ExportDataType. The Booleans are forwarded by position, so callers must keep their
          // order.
          ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunctionType, parameters, typeof(GroupType), typeof(IEnumerable<Int64>), typeof(Boolean), typeof(Boolean), typeof(Boolean), typeof(ExportDataType));
          returnValue = _dac.GetProductionJobDetails((GroupType)parameters[0], (IEnumerable<Int64>)parameters[1], (bool)parameters[2], (bool)parameters[3], (bool)parameters[4], (ExportDataType)parameters[5]);
          break;

        case CustomFunction.InsertThirdPartyReference:
          ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunctionType, parameters, typeof(Int64), typeof(string));
          // The Int64 comes first and the reference string second; a boxed int would fail the
          // unboxing cast.
          returnValue = _dac.InsertThirdPartyReference((Int64)parameters[0], (string)parameters[1]);
          break;

        case CustomFunction.GetThirdPartyReference:
          ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunctionType, parameters, typeof(Int64));
          returnValue = _dac.GetThirdPartyReference((Int64)parameters[0]);
          break;

        case CustomFunction.GetProductionJobActuals:
          // A GroupType followed by a sequence of Int64 ids, the same first two arguments as
          // GetProductionJobDetails.
          ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunctionType, parameters, typeof(GroupType), typeof(IEnumerable<Int64>));
          returnValue = _dac.GetProductionJobActuals((GroupType)parameters[0], (IEnumerable<Int64>)parameters[1]);
          break;

        case CustomFunction.InsertProductionReferences:
          // The declared Dictionary<long, string> is the same type as the Dictionary<Int64,
          // string> in the cast. The third argument is a nullable Int64 and may be null.
          ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunctionType, parameters, typeof(Dictionary<long, string>), typeof(string), typeof(Nullable<Int64>));
          returnValue = _dac.InsertProductionReferences((Dictionary<Int64, string>)parameters[0], (string)parameters[1], (Nullable<Int64>)parameters[2]);
          break;

        case CustomFunction.SetProductionStatus:
          // Takes a sequence of Int64 ids and a single ProductionStatus, in that order.
          ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunctionType, parameters, typeof(IEnumerable<Int64>), typeof(ProductionStatus));
          returnValue = _dac.SetProductionStatus((IEnumerable<Int64>)parameters[0], (ProductionStatus)parameters[1]);
          break;

        default:
          // This is reached only for a CustomFunction value without a case; returnValue stays null
          // unless the verifier throws.
          ParameterVerifier.VerifyNotImplementedFunction<CustomFunction>(customFunctionType, this);
          break;
      }

      return returnValue;   
    }

    public override IDataContext DataContext
    {
      set
      {
        // The base context must be stored before ResetDAC runs, because the new ProductionDAC is
        // built from base.DataContext.
        base.DataContext = value;
        ResetDAC();
      }
    }

    private void ResetDAC()
    {
      _dac = new ProductionDAC(base.DataContext);
    }
  }
}
