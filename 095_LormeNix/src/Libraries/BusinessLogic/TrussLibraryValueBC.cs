/*
 * Stores, deletes and queries truss library values keyed by a library field, a component file and
 * a blocks id, by forwarding to a TrussLibraryValueDAC bound to the current data context. The DAC
 * is created in the constructor and recreated whenever DataContext is assigned. Most methods are
 * one-line pass-throughs. FindAll adds its own matching: the DAC narrows rows by a hash of the
 * searched value, and the returned candidates are then compared by string form and by converted
 * value. ExecuteNonEntityBCMethod maps a CustomFunction value and an object array onto these typed
 * methods.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.DataAccess;
using LormeNix.TrussBase;

namespace LormeNix.Libraries.BusinessLogic
{
    [NonEntityBCAttribute]
    public class TrussLibraryValueBC : BaseNonEntityBC
    {

        public enum CustomFunction
        {
            PutAllTrussLibraryValues, // To add or update the list of TrussLibraryValue
            PutTrussLibraryValue,     // To Add or Update a TrussLibraryValue
            DeleteTrussLibraryValuesForComponentFile, // To delete all the TrussLibraryValues for a truss.
            DeleteTrussLibraryValue,   // To delete a TrussLibraryValue
            GetTrussLibraryValue,
            GetAllTrussLibraryValues,
            GetTrussLibraryValuesForSingleTruss,
            FindAllTrussLibraryValues,
            GetAllUniqueTrussLibraryNames,
            GetFilteredUniqueTrussLibraryNames,
            GetBlocksIdForLibrary
        }

        public TrussLibraryValueBC()
        {
            ResetDAC();
        }

        private void ResetDAC()
        {
            // Uses the context current at call time. The setter below calls this after changing
            // the context, so later calls do not go through a DAC built with the previous one.
            this.dac = new TrussLibraryValueDAC(this.DataContext);
        }

        public override IDataContext DataContext
        {
            get { return base.DataContext; }
            set
            {
                base.DataContext = value;
                ResetDAC();
            }
        }

        public IEnumerable<TrussLibraryValue> GetAll(Guid sourceBlockId)
        {
            return dac.GetAll(sourceBlockId);
        }

        public IEnumerable<TrussLibraryValue> GetTrussLibraryValuesForSingleTruss(Guid componentFileID, Guid sourceBlockId)
        {
            return dac.GetTrussLibraryValuesForSingleTruss(componentFileID, sourceBlockId);
        }

        public IEnumerable<string> GetAllUniqueTrussLibraryNames(Guid trussLibraryFieldID)
        {
            return dac.GetAllUniqueTrussLibraryNames(trussLibraryFieldID);
        }

        public Guid GetBlocksIdForLibrary(Guid trussLibraryFieldID, string libraryName)
        {
            return dac.GetBlocksIdForLibrary(trussLibraryFieldID, libraryName);
        }

        public IEnumerable<string> GetFilteredUniqueTrussLibraryNames(Guid trussLibraryFieldID, Guid blockIdFilter)
        {
            return dac.GetFilteredUniqueTrussLibraryNames(trussLibraryFieldID, blockIdFilter);
        }

        /// <summary>
        /// Works in two phases: a DAC query by field, blocks id and hash of the value, then an
        /// in-memory filter over those candidates. A row whose hash differs from the searched
        /// value's is never seen by the filter, so matching depends on equal values hashing equally
        /// in GenerateHashForValue. The result is a new list, and an empty candidate set gives an
        /// empty list.
        /// </summary>
        public IEnumerable<TrussLibraryValue> FindAll(Guid trussLibraryFieldID, object value, Guid blocksID)
        {
            string stringValue = TrussMetaDataAdapter.ConvertToString(value);
            int hashValue = TrussMetaDataAdapter.GenerateHashForValue(value);
            IEnumerable<TrussLibraryValue> trussLibraryValues = FindAllUsingHashValue(trussLibraryFieldID, hashValue, blocksID);
            List<TrussLibraryValue> results = new List<TrussLibraryValue>();
            // $IMPORTANT_NOTE:  This uses a complex method for comparisons.  If not for issues with 0.5 multiples vs non
            // strict 0.5 multiples (that are < 0.5), straight string comparison would be sufficient provided we're storing
            // values in a consistent string format.  Why not simplify this method?  When we're comparing one part to another
            // the truss must be migrated before the conversion to nominal 12-16ths to an actual value.  Nothing is wrong with this
            // conversion when we're dealing with 0.5 multiples, but non 0.5 multiples will present Loc and Redund issues.
            foreach (TrussLibraryValue trussLibraryValue in trussLibraryValues)
            {
                // A stored string form identical to the input's is a match without any conversion.
                if (trussLibraryValue.StringValue == stringValue)
                {
                    results.Add(trussLibraryValue);
                    continue;
                }
                // Convert the value back; instead of just back and forth comparison.
                PropertyTypes propertyType = (ExtensionMethods.GetPropertyNameType(trussLibraryFieldID)).GetPropertyType();
                object trussLibraryActualValue = TrussMetaDataAdapter.ConvertFromString<object>(trussLibraryValue.StringValue, propertyType);
                // This test compares the caller's original value with the stored string converted
                // back to a typed value. It catches matches whose string forms differ.
                if (TrussMetaDataAdapter.SameValues(value, trussLibraryActualValue))
                {
                    results.Add(trussLibraryValue);
                    continue;
                }

                // Not sure if we need this check, but let's do it to be safe.  Create the conversion of inputValue.
                object inputValueActual = TrussMetaDataAdapter.ConvertFromString<object>(stringValue, propertyType);
                if (TrussMetaDataAdapter.SameValues(inputValueActual, trussLibraryActualValue))
                {
                    results.Add(trussLibraryValue);
                }
            }

            return results;
        }

        /// <summary>
        /// The int hash is only a prefilter: equal hashes do not imply equal values, which is why
        /// FindAll still compares each returned row.
        /// </summary>
        private IEnumerable<TrussLibraryValue> FindAllUsingHashValue(Guid trussLibraryFieldID, int hashValue, Guid blocksID)
        {
            return dac.FindAll(trussLibraryFieldID, hashValue, blocksID);
        }

        /// <summary>
        /// The DAC receives the row's field id, component file id, blocks id and TimeStamp rather
        /// than the object itself, so those four properties must be populated on the value passed
        /// in.
        /// </summary>
        public void Delete(TrussLibraryValue trussLibraryValue)
        {
            dac.Delete(
                trussLibraryValue.TrussLibraryFieldsID,
                trussLibraryValue.ComponentFilesID,
                 trussLibraryValue.BlocksId,
                trussLibraryValue.TimeStamp
            );
        }

        /// <summary>
        /// Removes the values of one component file within one blocks id. The parameter order is
        /// component file first, then blocks id.
        /// </summary>
        public void DeleteByComponentFile(Guid componentFileID, Guid blocksID)
        {
            dac.DeleteByComponentFile(componentFileID, blocksID);
        }

        /// <summary>
        /// Writes the given value sequence through a single DAC PutAll call.
        /// </summary>
        public void PutAll(ITruss trussToInsert, byte[] trussStream, IEnumerable<TrussLibraryValue> trussLibraryValues)
        {
            dac.PutAll(trussLibraryValues);
        }

        public void Put(TrussLibraryValue trussLibraryValue)
        {
            dac.Put(trussLibraryValue);
        }

        /// <summary>
        /// Arguments follow the DAC's order: field id, component file id, blocks id. The
        /// dispatcher's GetTrussLibraryValue case passes the parameter array in this same order.
        /// </summary>
        public TrussLibraryValue GetValue(Guid trussLibraryFieldID, Guid componentFileID, Guid blocksID)
        {
            return dac.GetValue(trussLibraryFieldID, componentFileID, blocksID);
        }

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // An enum of any other type is rejected before the cast. Each case then checks the
            // parameter array against the types it unboxes, in order.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);

            CustomFunction function = (CustomFunction)customFunction;

            object returnObject = null;
            switch (function)
            {
                case CustomFunction.DeleteTrussLibraryValue:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, TrussLibraryValue>(function, parameters);
                    Delete((TrussLibraryValue)parameters[0]);
                    break;
                case CustomFunction.DeleteTrussLibraryValuesForComponentFile:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, Guid>(function, parameters);
                    DeleteByComponentFile((Guid)parameters[0], (Guid)parameters[1]);
                    break;
                case CustomFunction.GetTrussLibraryValue:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, Guid, Guid>(function, parameters);
                    returnObject = GetValue((Guid)parameters[0], (Guid)parameters[1], (Guid)parameters[2]);
                    break;
                case CustomFunction.GetAllTrussLibraryValues:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);
                    returnObject = GetAll((Guid)parameters[0]);
                    break;
                case CustomFunction.GetTrussLibraryValuesForSingleTruss:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, Guid>(function, parameters);
                    returnObject = GetTrussLibraryValuesForSingleTruss((Guid)parameters[0], (Guid)parameters[1]);
                    break;
                case CustomFunction.GetAllUniqueTrussLibraryNames:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);
                    returnObject = GetAllUniqueTrussLibraryNames((Guid)parameters[0]);
                    break;
                case CustomFunction.GetBlocksIdForLibrary:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, String>(function, parameters);
                    returnObject = GetBlocksIdForLibrary((Guid)parameters[0], (String)parameters[1]);
                    break;
                case CustomFunction.GetFilteredUniqueTrussLibraryNames:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, Guid>(function, parameters);
                    returnObject = GetFilteredUniqueTrussLibraryNames((Guid)parameters[0], (Guid)parameters[1]);
                    break;
                // The searched value is declared as Object and passed on uncast, leaving FindAll
                // to handle conversion and comparison for any type.
                case CustomFunction.FindAllTrussLibraryValues:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, Object, Guid>(function, parameters);
                    returnObject = FindAll((Guid)parameters[0], parameters[1], (Guid)parameters[2]);
                    break;
                case CustomFunction.PutAllTrussLibraryValues:
                    // Three parameters are verified in PutAll's order: truss, byte array, then
                    // value sequence.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, ITruss, Byte[], IEnumerable<TrussLibraryValue>>(function, parameters);
                    PutAll((ITruss)parameters[0], (Byte[])parameters[1], (IEnumerable<TrussLibraryValue>)parameters[2]);
                    break;
                case CustomFunction.PutTrussLibraryValue:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, TrussLibraryValue>(function, parameters);
                    Put((TrussLibraryValue)parameters[0]);
                    break;
                // All eleven named members have cases, so this branch is reached only for a value
                // outside the declared members.
                default:
                    ParameterVerifier.VerifyNotImplementedFunction<CustomFunction>(function, this);
                    break;
            }
            // The Delete and Put cases leave this null, while the Get, Find and name queries
            // return the DAC result.
            return returnObject;
        }

        private TrussLibraryValueDAC dac;

    }

}
