/*
 * Debug-only checks on serializable members and runtime types. Because of the Conditional
 * attribute, builds without the DEBUG symbol drop every call to these methods, along with the
 * evaluation of their arguments.
 */
using System;
using System.Reflection ;
using System.Runtime.Serialization;
using System.Diagnostics ;
using Daldaren.LocalizedStrings ;
using Daldaren.Utilities ;


namespace Daldaren.Interfaces
{	
	public static class UndoRedoMementoDEBUG
	{
		[Conditional("DEBUG")]
        public static void DEBUG_ValidateAgainstObjectFields(Type t, int numObjectFieldsAdjustment, object[] stateData)
		{
			// Gets the members the formatter would persist for t, so their count can be set beside
			// the number of saved state values.
			MemberInfo[] fields = FormatterServices.GetSerializableMembers(t, new StreamingContext(StreamingContextStates.Persistence)) ;

			int countSerializedObjectFields = fields.Length ;
			int countSavedFields = stateData.Length ;
		}

        [Conditional("DEBUG")]
        public static void DEBUG_ValidateLastCountSerializedFields(Type t, int lastKnownCount)
        {
            MemberInfo[] fields = FormatterServices.GetSerializableMembers(t, new StreamingContext(StreamingContextStates.Persistence));
        }

        [Conditional("DEBUG")]
        public static void DEBUG_ValidateAgainstKnownDerivedTypes(object o, Type baseType, params Type[] types)
        {
            Type t = o.GetType();

            bool baseTypeCheck = t == baseType;

            // Looks for the exact runtime type among the listed types and stops at the first
            // match; a subclass of a listed type does not match.
            foreach (Type T in types)
            {
                if (T == t)
                {
                    break;
                }
            }
        }
	}
}
