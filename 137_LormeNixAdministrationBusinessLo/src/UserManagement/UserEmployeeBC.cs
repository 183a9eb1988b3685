/*
 * Non-entity business component that serves user and employee lookups through one dispatch method
 * keyed by CustomFunction. Each case checks its parameters and then calls a UserEmployeeDAC. The
 * DAC is rebuilt whenever DataContext is set, so calls use the most recently set context.
 */
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.DataAccess.UserManagement;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;

namespace LormeNix.Administration.BusinessLogic.UserManagement
{
  [NonEntityBC]
  public class UserEmployeeBC : BaseNonEntityBC
  {
    public enum CustomFunction
    {
      /// <summary>
      /// Returns the <see cref="UserId"/> for the given <see cref="Employee"/>.
      /// </summary>
      GetUserIdByEmployeeId,
      GetDefaultUsersId,
      CopyCategorySettings,
    }

    #region Private attributes

    /// <summary>
    /// Bound to the DataContext in place when it was last created; ResetDAC replaces it rather than
    /// updating it.
    /// </summary>
    private UserEmployeeDAC _dac;

    #endregion

    #region Constructors

    public UserEmployeeBC()
    {
      ResetDAC();
    }

    #endregion

    #region Public methods

    public override IDataContext DataContext
    {
      set
      {
        base.DataContext = value;
        // Without this reset the DAC would keep using the previous context.
        ResetDAC();
      }
    }

    public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
    {
      #region Sanity checks

      // Rejects enums of other types before the cast below.
      ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
      var function = (CustomFunction)customFunction;

      #endregion

      object result = null;

      #region Function Implementation
      switch (function)
      {
        case CustomFunction.GetUserIdByEmployeeId:
          #region Sanity checks

          ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);

          #endregion

          result = GetUserIdByEmployeeId((Guid)parameters[0]);
          break;
        case CustomFunction.GetDefaultUsersId:
          // Takes no parameters, so none are checked.
          result = _dac.GetDefaultUsersId();
          break;
        case CustomFunction.CopyCategorySettings:
          #region Sanity checks

          // Expects an enum, a Guid and a Guid sequence, in that order, matching the casts below.
          ParameterVerifier.VerifyParametersEnum<CustomFunction, Enum, Guid, IEnumerable<Guid>>(function, parameters);
          #endregion

          _dac.CopyCategorySettings((UserSettingOptions)parameters[0], (Guid)parameters[1], (IEnumerable<Guid>)parameters[2]);
          break;
        default:
          ParameterVerifier.VerifyNotImplementedFunction(function, this);
          break;
      }
      #endregion

      // Null for CopyCategorySettings, which returns nothing.
      return result;
    }
    #endregion Public methods

    #region Private methods

    private Guid? GetUserIdByEmployeeId(Guid employeeId)
    {
      return _dac.GetUserIdByEmployeeId(employeeId);
    }

    private void ResetDAC()
    {
      _dac = new UserEmployeeDAC(DataContext);
    }

    #endregion
  }
}
