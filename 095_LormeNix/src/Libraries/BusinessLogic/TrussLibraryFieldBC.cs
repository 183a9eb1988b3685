/*
 * Provides add/update, delete and lookup of truss library field records, with each public method
 * forwarding to a TrussLibraryFieldDAC tied to the current data context. The DAC is built in the
 * constructor and rebuilt whenever DataContext is assigned, so calls made after a context change
 * go through the new context. ExecuteNonEntityBCMethod is the generic entry point: it maps a
 * CustomFunction value and a loosely typed parameter array onto the typed methods. Save adds a
 * length check on the property name before the DAC is reached.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.BC;
using LormeNix.Libraries.DataAccess;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;

namespace LormeNix.Libraries.BusinessLogic
{
    [NonEntityBCAttribute]
    public class TrussLibraryFieldBC : BaseNonEntityBC
    {

        public enum CustomFunction
        {
            GetTrussLibraryField,   // To retrieve a single TrussLibraryField
            SaveTrussLibraryField,  // To Add or Update a TrussLibraryField
            DeleteTrussLibraryField,   // To delete a TrussLibraryField
            GetAllTrussLibraryFields,
            GetAllTrussLibraryFieldsByContextType
        }

        public TrussLibraryFieldBC()
        {
            ResetDAC();
        }

        /// <summary>
        /// The DAC is constructed with the context current at that moment. Replacing the context
        /// without calling this would leave the old DAC object in use.
        /// </summary>
        private void ResetDAC()
        {
            this.dac = new TrussLibraryFieldDAC(this.DataContext);
        }

        public override IDataContext DataContext
        {
            set
            {
                // The base setter runs before ResetDAC, so the DAC is built only after the new
                // context has been handed to the base class.
                base.DataContext = value;
                ResetDAC();
            }
        }

        public TrussLibraryField Get(Guid trussLibraryFieldId)
        {
            return dac.Get(trussLibraryFieldId);
        }

        // Insert or update as necessary
        public void Save(Guid trussLibraryFieldsId, ContextTypes contextType, string propertyName,
                            PropertyTypes propertyDataType, bool isActive, bool userDefined)
        {
            // Names of exactly 50 characters pass, while 51 or more throw ArgumentException and
            // nothing is sent to the DAC.
            if (propertyName.Length > 50)
            {
                throw new System.ArgumentException(
                    "propertyName cannot be over 50 chars. ",
                    "propertyName");
            }
            dac.SaveTrussLibraryField(trussLibraryFieldsId, contextType, propertyName, propertyDataType, isActive, userDefined);
        }


        public void Delete(Guid trussLibraryFieldsId)
        {
            dac.DeleteTrussLibraryField(trussLibraryFieldsId);
        }

        public IEnumerable<TrussLibraryField> GetAll(bool isActive)
        {
            return dac.GetAllTrussLibraryFields(isActive);
        }

        public IEnumerable<TrussLibraryField> GetAllContextType(ContextTypes contextType, bool isActive)
        {
            return dac.GetAllTrussLibraryFieldsByContextType(contextType, isActive);
        }

        /// <summary>
        /// Indexer assignment rather than Add means a repeated TrussLibraryFieldsId does not throw,
        /// and the later field in the sequence replaces the earlier one. For example, two entries
        /// with the same id yield a one-entry dictionary holding the second. An empty sequence
        /// gives an empty dictionary.
        /// </summary>
        public static Dictionary<Guid, TrussLibraryField> CreateTrussLibraryFieldDictionary(IEnumerable<TrussLibraryField> trussLibraryFields)
        {
            Dictionary<Guid, TrussLibraryField> result = new Dictionary<Guid, TrussLibraryField>();
            foreach (TrussLibraryField trussLibraryField in trussLibraryFields)
            {
                result[trussLibraryField.TrussLibraryFieldsId] = trussLibraryField;
            }
            return result;
        }

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // The enum must be this class's CustomFunction before the cast below. Each case then
            // verifies the parameter array against the types it unboxes, in order.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);

            CustomFunction function = (CustomFunction)customFunction;
            object returnObject = null;

            switch (function)
            {
                case CustomFunction.GetTrussLibraryField:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);
                    returnObject = Get((Guid)parameters[0]);
                    break;
                case CustomFunction.GetAllTrussLibraryFields:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Boolean>(function, parameters);
                    returnObject = GetAll((Boolean)parameters[0]);
                    break;
                case CustomFunction.GetAllTrussLibraryFieldsByContextType:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, ContextTypes, Boolean>(function, parameters);
                    returnObject = GetAllContextType((ContextTypes)parameters[0], (Boolean)parameters[1]);
                    break;
                case CustomFunction.DeleteTrussLibraryField:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);
                    Delete((Guid)parameters[0]);
                    break;
                case CustomFunction.SaveTrussLibraryField:
                    // All six parameters are checked with the array overload, in the order Save
                    // takes them: id, context type, property name, property data type, isActive,
                    // userDefined.
                    Type[] parameterTypes = new Type[6] { typeof(Guid), typeof(ContextTypes), typeof(string),
                                                            typeof(PropertyTypes), typeof(Boolean), typeof(Boolean) };
                    ParameterVerifier.VerifyParametersEnum<CustomFunction>(function, parameters, parameterTypes);
                    Save((Guid)parameters[0], (ContextTypes)parameters[1], (string)parameters[2],
                               (PropertyTypes)parameters[3], (Boolean)parameters[4], (Boolean)parameters[5]);
                    break;
                // Every named CustomFunction member has a case, so this branch is reached only for
                // a value outside the declared members.
                default:
                    ParameterVerifier.VerifyNotImplementedFunction<CustomFunction>(function, this);
                    break;
            }
            // Delete and Save leave this null; only the three Get cases return a value.
            return returnObject;
        }

        private TrussLibraryFieldDAC dac;

    }

}
