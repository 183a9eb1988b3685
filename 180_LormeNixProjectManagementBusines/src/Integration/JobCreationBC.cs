/*
 * Serves job-creation lookups through a single dispatch entry point. The caller passes a
 * CustomFunction value and an object array; each case hands the expected argument types to
 * ParameterVerifier, casts the arguments in that order, forwards them to JobCreationDAC and
 * returns the result as object. The DAC is created whenever DataContext is set. DataContext must
 * therefore be assigned before ExecuteNonEntityBCMethod is called, or _dac is still null when a
 * case uses it.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Queries;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.BC;

using LormeNix.Administration.BusinessLogic;
using LormeNix.Administration.BusinessEntities.SystemValue;
using LormeNix.Common.BusinessLogic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.DataAccess.Integration;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Structure = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure;
using LormeNix.Geometry;

using BusinessEntities = LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.Common.BusinessLogic.SystemConfiguration;
using LormeNix.ProjectManagement.BusinessLogic.Workflow;

namespace LormeNix.ProjectManagement.BusinessLogic.Integration
{
  [NonEntityBC]
  public class JobCreationBC : BaseNonEntityBC
  {
    /// <summary>
    /// Replaced by ResetDAC on every DataContext assignment and null until the first one.
    /// </summary>
    private JobCreationDAC _dac;

    /// <summary>
    /// These are the values callers pass to ExecuteNonEntityBCMethod. Each value needs a matching
    /// case, and its parameters must be given in the order that case lists.
    /// </summary>
    public enum CustomFunction
    {
      GetJobPrototypeByFacilityId,
      GetJobPrototypeByTransactionId,
      GetAttachmentPathByOwnerId,
      GetCompanyProfileDataByCompanyName,
      GetSubdivisionByName,
      GetSubdivisions
    }       

    public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
    {
      ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
      CustomFunction customFunctionType = (CustomFunction)customFunction;
      object returnValue = null;
      switch (customFunctionType)
      {
        case CustomFunction.GetJobPrototypeByFacilityId:
          // Expects four arguments in this order: three nullable Guids, any of which may be null,
          // then a string.
          ParameterVerifier.VerifyParametersEnum(customFunctionType, parameters, typeof(Nullable<Guid>), typeof(Nullable<Guid>), typeof(Nullable<Guid>), typeof(string));
          returnValue = _dac.GetJobPrototypeByFacilityId((Nullable<Guid>)parameters[0], (Nullable<Guid>)parameters[1], (Nullable<Guid>)parameters[2], (string)parameters[3]);
          break;

        case CustomFunction.GetJobPrototypeByTransactionId:
          // The generic overload requires a single Int64. An int boxed by the caller would fail
          // the unboxing cast to long.
          ParameterVerifier.VerifyParametersEnum<CustomFunction, Int64>(customFunctionType, parameters);
          returnValue = _dac.GetJobPrototypeByTransactionId((long)parameters[0]);
          break;

        case CustomFunction.GetAttachmentPathByOwnerId:
          // The owner type comes first and the Int64 owner id second, matching the order of the
          // DAC call.
          ParameterVerifier.VerifyParametersEnum(customFunctionType, parameters, typeof(AttachmentOwnerType), typeof(Int64));
          returnValue = _dac.GetAttachmentPathByOwnerId((AttachmentOwnerType)parameters[0], (Int64)parameters[1]);
          break;

        case CustomFunction.GetCompanyProfileDataByCompanyName:
          ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunctionType, parameters, typeof(Nullable<Guid>), typeof(string), typeof(string));
          returnValue = _dac.GetCompanyProfileDataByCompanyName((Nullable<Guid>)parameters[0], (string)parameters[1], (string)parameters[2]);
          break;

        case CustomFunction.GetSubdivisionByName:
          ParameterVerifier.VerifyParametersEnum<CustomFunction>(customFunctionType, parameters, typeof(string));
          // GetSubdivisionByName is served by the DAC's GetSiteByName; the enum name and the DAC
          // name differ.
          returnValue = _dac.GetSiteByName((string)parameters[0]);
          break;

        case CustomFunction.GetSubdivisions:
          // This case takes no parameters and skips verification, so any arguments passed are
          // ignored.
          returnValue = _dac.GetSitesDictionary();
          break;

        default:
          // This is reached only for a CustomFunction value without a case, such as a newly added
          // member. returnValue stays null unless the verifier throws.
          ParameterVerifier.VerifyNotImplementedFunction<CustomFunction>(customFunctionType, this);
          break;
      }

      return returnValue;
    }

    public override IDataContext DataContext
    {
      set
      {
        // The base context must be stored first because ResetDAC builds the new DAC from
        // base.DataContext.
        base.DataContext = value;
        ResetDAC();
      }
    }

    private void ResetDAC()
    {
      _dac = new JobCreationDAC(base.DataContext);
    }
  }
}
