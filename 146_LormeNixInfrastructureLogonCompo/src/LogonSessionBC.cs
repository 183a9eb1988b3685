/*
 * Manages logon sessions through a LogonSessionDAC: creating, checking, ending and kicking
 * sessions, and listing logged-in users and session data. Most operations are reachable only
 * through ExecuteNonEntityBCMethod, which checks the argument types and forwards the call to
 * private wrappers; IsUserLoggedOn is also public. The DAC is rebuilt whenever DataContext is set,
 * so every call uses the current context. CheckStatus is the only wrapper with logic of its own: a
 * status of zero also records activity for the session.
 */
using System;
using System.Collections.Generic;
using System.Net;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.LogonComponent
{
    [NonEntityBC]
    public sealed class LogonSessionBC : BaseNonEntityBC
    {
        /// <summary>
        /// Replaced by ResetDAC at construction and on every DataContext assignment.
        /// </summary>
        private LogonSessionDAC _dac;

        #region Constructors

        public LogonSessionBC()
        {
            // Builds the DAC from the inherited DataContext as it is at construction.
            ResetDAC();
        }

        #endregion

        #region Overriden methods

        private void ResetDAC()
        {
            _dac = new LogonSessionDAC(DataContext);
        }

        public override IDataContext DataContext
        {
            set
            {
                // The base is assigned first so that ResetDAC picks up the new context.
                base.DataContext = value;
                ResetDAC();
            }
        }

        private void CreateSession(Guid sessionId, Guid userId, string machineName, IPAddress ipAddress, byte processId)
        {
            _dac.CreateSession(sessionId, userId, machineName, ipAddress, processId);
        }

        /// <summary>
        /// Reads the status first. Only a status of 0 triggers Tick with the caller's address, so
        /// any other status returns without touching the session. The status byte is returned
        /// unchanged.
        /// </summary>
        private byte CheckStatus(Guid sessionId, IPAddress ipAddress)
        {
            var checkStatus = _dac.CheckStatus(sessionId);
            if (checkStatus == 0)
            {
                _dac.Tick(sessionId, ipAddress);
            }
            return checkStatus;
        }

        private void EndSession(Guid sessionId)
        {
            _dac.EndSession(sessionId);
        }

        /// <summary>
        /// Check whether the specified user is currently in the UserSession table
        /// </summary>
        public bool IsUserLoggedOn(Guid userId)
        {
           return _dac.IsUserLoggedOn(userId);
        }

        /// <summary>
        /// Returns the DAC's list of user ids unchanged.
        /// </summary>
        private List<Guid> GetLoggingUsers()
        {
            return _dac.GetLoggingUsers();
        }

        private void KickOtherSession(Guid userId)
        {
            _dac.KickOtherSession(userId);
        }


        private IEnumerable<LogonSessionData> GetNonMaintenanceLoggedInUsers()
        {
            return _dac.GetNonMaintenanceLoggedInUsers();
        }

        private IEnumerable<LogonSessionData> GetSessionDataForMachine(string domain, string machineName)
        {
            return _dac.GetSessionDataForMachine(domain, machineName);
        }

        private IEnumerable<LogonSessionData> GetSessionDataForUser(Guid userId)
        {
            return _dac.GetSessionDataForUser(userId);
        }

        /// <summary>
        /// Call other non entity BC functions
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects enum types other than CustomFunction before the cast below.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            var command = (CustomFunction)customFunction;
            object retVal = null;
            switch (command)
            {
                // Returns the session status byte, boxed.
                case CustomFunction.LogonSession_CheckSessionStatus:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, IPAddress>(command, parameters);
                    retVal = CheckStatus((Guid) parameters[0], (IPAddress) parameters[1]);
                    break;
                case CustomFunction.LogonSession_CreateSession:
                    // The five parameter types are given as a Type list rather than as generic
                    // arguments. Nothing is returned.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction>(command, parameters, typeof(Guid), typeof(Guid), typeof(string), typeof(IPAddress), typeof(byte));
                    CreateSession((Guid)parameters[0], (Guid) parameters[1], (string) parameters[2], (IPAddress)parameters[3], (byte)parameters[4]);
                    break;
                case CustomFunction.LogonSession_EndSession:
                    // End, kick and create are void, so retVal stays null for them.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(command, parameters);
                    EndSession((Guid)parameters[0]);
                    break;
                case CustomFunction.LogonSession_GetLoggingUsers:
                    // Takes no arguments and returns the list of user ids.
                    ParameterVerifier.VerifyNoParameters(command, parameters);
                    retVal = GetLoggingUsers();
                    break;
                case CustomFunction.LogonSession_IsUserLoggedOn:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(command, parameters);
                    retVal = IsUserLoggedOn((Guid)parameters[0]);
                    break;
                case CustomFunction.LogonSession_KickOtherSession:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(command, parameters);
                    KickOtherSession((Guid) parameters[0]);
                    break;
                case CustomFunction.GetNonMaintenanceLoggedInUsers:
                    ParameterVerifier.VerifyNoParameters(command, parameters);
                    retVal = GetNonMaintenanceLoggedInUsers();
                    break;
                case CustomFunction.GetSessionDataForMachine:
                    // Domain comes first and machine name second.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, string, string>(command, parameters);
                    retVal = GetSessionDataForMachine((string) parameters[0], (string) parameters[1]);
                    break;
                case CustomFunction.GetSessionDataForUser:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(command, parameters);
                    retVal = GetSessionDataForUser((Guid) parameters[0]);
                    break;

                default:
                    // Unlisted enum values end here, with retVal still null.
                    ParameterVerifier.VerifyNotImplementedFunction(command, this);
                    break;
            }

            return retVal;
        }

        #endregion

        /// <summary>
        /// Values are fixed explicitly, and the dispatcher accepts only members of this enum.
        /// </summary>
        public enum CustomFunction
        {
            LogonSession_CheckSessionStatus = 0,
            LogonSession_CreateSession = 1,
            LogonSession_EndSession = 2,
            LogonSession_GetLoggingUsers = 3,
            LogonSession_IsUserLoggedOn = 4,
            LogonSession_KickOtherSession = 5,
            GetNonMaintenanceLoggedInUsers = 6,
            GetSessionDataForMachine = 7,
            GetSessionDataForUser = 8,
        }
    }
}
