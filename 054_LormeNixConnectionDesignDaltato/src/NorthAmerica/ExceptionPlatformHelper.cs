/*
 * Classifies exceptions by comparing their run-time types with engine exception types, which are
 * fetched by name from the loaded assembly on every call.
 */
using System;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class ExceptionPlatformHelper
    {
        private static Type JoistExceptionType
        {
            get
            {
                return ConnectorEnginePlatformHelper.DaltatoHangerAssembly.GetType(DaltatoStrings.DaltatoEngineNameSpace + "JoistException");
            }
        }

        private static Type HeaderExceptionType
        {
            get
            {
                return ConnectorEnginePlatformHelper.DaltatoHangerAssembly.GetType(DaltatoStrings.DaltatoEngineNameSpace + "HeaderException");
            }
        }

        private static Type HangerExceptionType
        {
            get
            {
                return ConnectorEnginePlatformHelper.DaltatoHangerAssembly.GetType(DaltatoStrings.DaltatoEngineNameSpace + "HangerException");
            }
        }

        public static bool IsJoistException(Exception e)
        {
            // This is an exact type match, so a subclass of the engine's JoistException returns
            // false, and a missing type gives a null lookup and false.
            return e.GetType() == JoistExceptionType ? true : false;
        }

        public static bool IsHeaderException(Exception e)
        {
            return e.GetType() == HeaderExceptionType ? true : false;
        }

        public static bool IsGenericHangerException(Exception e)
        {
            // Unlike the two checks above, derived types also match here; a missing
            // HangerException type makes this throw.
            return HangerExceptionType.IsAssignableFrom(e.GetType()) ? true : false;
        }
    }
}
