using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.DataAccess.SystemConfiguration;

using LormeNix.Common;
using LormeNix.Common.Collections;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;

using LormeNix.Common.BusinessEntities.SystemConfiguration;

using LormeNix.Common.Exceptions;

using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// Business component for numbering systems
    /// </summary>
    [LormeNix.Infrastructure.BC.DomainBehavior(BusinessEntityName = "LormeNix.Administration.BusinessEntities.SystemConfiguration.NumberingSystem")]
    [LormeNix.Infrastructure.Resources.Resource("LormeNix.Administration.BusinessEntities.SystemConfiguration.NumberingSystem")]
    public class NumberingSystemBC : RootEntityBC<NumberingSystem>
    {
        #region CustomFunction

        /// <summary>
        /// Enumeration for numbering system custom methods
        /// </summary>
        [LormeNix.Infrastructure.BC.CustomMethodBehavior()]
        public enum CustomFunction
        {
            #region SequenceNumber
            /// <summary>
            /// Custom Function for getting the sequence number
            /// </summary>
            GetSequencenumber,
            /// <summary>
            /// Custom function to Assign reference number
            /// </summary>
            SaveUniqueReferenceNumber,
            /// <summary>
            /// Custom function to delete the sequence
            /// </summary>
            DeleteSequenceCounter,
            /// <summary>
            /// Custom function to save the sequence
            /// </summary>
            SaveSequenceCounterCurrentAlpha,
            /// <summary>
            /// Custom function to return the sequence
            /// </summary>
            GetSequenceCounter,
            /// <summary>
            /// Custom function to save the unused sequence number
            /// </summary>
            AddSequenceToUnusedPool,
            /// <summary>
            /// custom function to delete un-used sequence number
            /// </summary>
            DeleteUnusedSequences,
            /// <summary>
            /// custom function to delete used reference number
            /// </summary>
            DeleteUsedReferenceNumber,
            /// <summary>
            /// custom function to get the generated sequence number by Owner Id
            /// </summary>
            GetGeneratedSequenceNumberByOwnerId,
            /// <summary>
            /// custom function to get Previous Status Reference Number By Owner Id
            /// </summary>
            GetPreviousStatusReferenceNumberByOwnerId,
            /// <summary>
            /// custom function to get Used References Owner
            /// </summary>
            SaveUsedReferencesOwner,
            /// <summary>
            /// Custom function to GetSourceSequenceNo
            /// </summary>
            GetSourceSequenceNo,
            /// <summary>
            /// Custom function to get unused sequences
            /// </summary>
            GetUnusedSequences

            #endregion
        }
        #endregion
        private const string NumberStringFormat = "00";
        #region Overriden Methods

        /// <summary>
        /// OverRiden Method to ExecuteCustomFunction a custom function.
        /// </summary>
        /// <param name="customFunction">Function to be executed.</param>
        /// <param name="parameters">Parameters requierd for custom function</param>
        /// <returns></returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Method to ExecuteCustomFunction a custome function.
        /// </summary>
        /// <param name="customFunction">Function to be executed.</param>
        /// <param name="parameters">Parameters requierd for custom function</param>
        /// <returns></returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            // Arguments are positional and must match the type arrays checked by VerifyParameters.
            // Functions with no result, such as SaveUsedReferencesOwner, return null.
            object returnValue = null;

            switch (customFunction)
            {
                case CustomFunction.GetSequencenumber:
                    VerifyParameters<Guid, Guid, bool>(customFunction, parameters);
                    returnValue = GetSequenceNumber((Guid)parameters[0], (Guid)parameters[1], (bool)parameters[2]);
                    break;
                case CustomFunction.SaveUniqueReferenceNumber:
                    VerifyParameters(customFunction, parameters, new Type[]
			{typeof (Guid), typeof (long), typeof(string), typeof(string), typeof(CategoryType), typeof(Guid)});
                    // A nullable cast of a boxed long or Guid gives a value that is never null.
                    // ToString() throws if the string argument is null.
                    returnValue = SaveUniqueReferenceNumber((Guid)parameters[0], (long?)parameters[1], parameters[2].ToString(), parameters[3].ToString(), (CategoryType)parameters[4], (Guid?)parameters[5]);
                    break;
                case CustomFunction.DeleteSequenceCounter:
                    VerifyParameters<Guid>(customFunction, parameters);
                    returnValue = DeleteSequenceCounter((Guid)parameters[0]);
                    break;
                case CustomFunction.SaveSequenceCounterCurrentAlpha:
                    VerifyParameters(customFunction, parameters, new Type[]
			{typeof (Guid), typeof (byte)});
                    returnValue = SaveSequenceCounterCurrentAlpha((Guid)parameters[0], (byte)parameters[1]);
                    break;
                case CustomFunction.GetSequenceCounter:
                    VerifyParameters<Guid>(customFunction, parameters);
                    returnValue = GetSequenceCounter((Guid)parameters[0]);
                    break;
                case CustomFunction.AddSequenceToUnusedPool:
                    VerifyParameters(customFunction, parameters, new Type[]
			{typeof (Guid),typeof(long),typeof(Guid),typeof(string),typeof(string),typeof(Guid), typeof(Guid), typeof(CategoryType)});
                    returnValue = AddSequenceNumberToUnusedPool((Guid)parameters[0], (long?)parameters[1], (Guid)parameters[2], parameters[3].ToString(), parameters[4].ToString(), (Guid?)parameters[5], (Guid)parameters[6], (CategoryType)parameters[7]);
                    break;
                case CustomFunction.DeleteUnusedSequences:
                    VerifyParameters<Guid>(customFunction, parameters);
                    returnValue = DeleteUnusedSequences((Guid)parameters[0]);
                    break;
                case CustomFunction.DeleteUsedReferenceNumber:
                    VerifyParameters(customFunction, parameters, new Type[] { typeof(Guid), typeof(Guid), typeof(string), typeof(CategoryType) });
                    returnValue = DeleteUsedReferenceNumber((Guid)parameters[0], (Guid?)parameters[1], parameters[2].ToString(), (CategoryType)parameters[3]);
                    break;
                case CustomFunction.GetPreviousStatusReferenceNumberByOwnerId:
                    VerifyParameters<long, Guid>(customFunction, parameters);
                    returnValue = GetPreviousStatusReference((long)parameters[0], (Guid)parameters[1]);
                    break;
                case CustomFunction.GetGeneratedSequenceNumberByOwnerId:
                    VerifyParameters<long, Guid>(customFunction, parameters);
                    returnValue = GetGeneratedSequence((long)parameters[0], (Guid)parameters[1]);
                    break;
                case CustomFunction.SaveUsedReferencesOwner:
                    VerifyParameters(customFunction, parameters, new Type[] { typeof(Guid), typeof(long), typeof(CategoryType), typeof(string), typeof(Guid) });
                    SaveUsedReferencesOwner((Guid)parameters[0], (long)parameters[1], (CategoryType)parameters[2], (string)parameters[3], (Guid?)parameters[4]);
                    break;
                case CustomFunction.GetSourceSequenceNo:
                    VerifyParameters(customFunction, parameters, new Type[] { typeof(Guid), typeof(CategoryType), typeof(string) });
                    returnValue = GetSourceSequenceNo((Guid)parameters[0], (CategoryType)parameters[1], (string)parameters[2]);
                    break;
                case CustomFunction.GetUnusedSequences:
                    VerifyParameters(customFunction, parameters, new Type[] { typeof(Guid), typeof(Guid) });
                    returnValue = GetUnusedSequences((Guid)parameters[0],(Guid)parameters[1]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Create a default NumberingSystem object with SelectedReferenceItem 'Sequence Number'.
        /// </summary>
        /// <param name="block">Configuration block the document sequence is attached to</param>
        /// <param name="type">Document Sequence Type</param>
        /// <param name="sequenceNumberRef">The Sequence Number Reference</param>
        /// <param name="isCreateNewReferenceScheme">True if we want to create document sequence with "Reference Scheme", False if create "Sequence Scheme"</param>
        public static NumberingSystem CreateDefaultNumberingSystem(IConfigurationBlock block, CategoryType type, ReferenceItem sequenceNumberRef, bool isCreateNewReferenceScheme)
        {
            // The new scheme uses a two-digit numeric part starting at 1, one alpha letter
            // starting at "A", and a threshold of 0.9. The block must be a concrete
            // ConfigurationBlock, or the cast throws.
            NumberingSystem numberingSystem = new NumberingSystem
            {
                SchemeType = isCreateNewReferenceScheme ? NumberingScheme.CreateNewReference : NumberingScheme.Sequence
                , Threshold = 0.9m
                , NumeringSystemSequenceType = NumberingSystemSequenceType.Sequence
                , AlphaLength = 1
                , StartFromAlpha = "A"
                , SequenceLength = 2
                , StartFromNumeric = 1
                , IsCalendarYear = false
                , IdCharacterValue = ""
                , ConfigurationBlock = (LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)block
                , ConfigurationBlockId = block.Id
                , CategoryType = type
            };

            // The sequence number item is placed at order 0, so it comes first in built
            // references.
            SelectedReferenceItem selectedSequenceNumberKeyReferenceItem = SelectedReferenceItemBC.CreateSelectedReferenceItem(sequenceNumberRef, 0);
            numberingSystem.GetSelectedReferenceItems().Add(selectedSequenceNumberKeyReferenceItem);

            return numberingSystem;
        }

        /// <summary>
        /// Adds a Reference to the numbering system.
        /// </summary>
        /// <param name="numberingSystem">The specified object</param>
        /// <param name="referenceItem">The specified object</param>
        /// <param name="itemOrder">The Item Order number representing Which part of document sequence to add to (Starting at 0)</param>
        public void AddSelectedReferenceItem(NumberingSystem numberingSystem, ReferenceItem referenceItem, int itemOrder)
        {
            // A null system or item is ignored. The same name is not added twice, unless
            // ReferenceItemBC.IsProjectReferenceItem reports the new item as a Seperator type, so
            // repeated separators are allowed.
            if (numberingSystem != null && referenceItem != null)
            {
                bool isExistReference = false;
                EntityCollection<SelectedReferenceItem> serverSelcetedItems = numberingSystem.GetSelectedReferenceItems();
                if (serverSelcetedItems.Count > 0)
                {
                    foreach (SelectedReferenceItem refItem in serverSelcetedItems)
                    {
                        if (!ReferenceItemBC.IsProjectReferenceItem(referenceItem, ApplicationSelectionListItemType.Seperator) &&
                            refItem.ReferenceItem.Name.Value == referenceItem.Name.Value)
                        {
                            isExistReference = true;
                            break;
                        }
                    }
                }
                if (isExistReference == false)
                {
                    SelectedReferenceItem selectedReferenceItem = SelectedReferenceItemBC.CreateSelectedReferenceItem(referenceItem, itemOrder);
                    serverSelcetedItems.Add(selectedReferenceItem);
                }
            }
        }

        /// <summary>
        /// Removes a Reference to the numbering system.
        /// </summary>
        /// <param name="numberingSystem">The specified object</param>
        /// <param name="selectedReferenceItem"></param>
        public static void RemoveSelectedReferenceItem(NumberingSystem numberingSystem, SelectedReferenceItem selectedReferenceItem)
        {
            if (numberingSystem != null && selectedReferenceItem != null)
            {
                LormeNix.Infrastructure.BC.BCHelper.RemoveEntityFromCollection(
                    numberingSystem.GetSelectedReferenceItems(),
                    selectedReferenceItem);
            }
        }

        /// <summary>
        /// Routine deciding whether to deactivate an already defined sequence
        /// </summary>
        /// <param name="sequenceNumber">sequenceNumber being assigned</param>
        /// <param name="numberingSystem">NumberingSystem</param>
        /// <returns>True if can deactivate the existing sequence</returns>
        public static bool CheckSequenceNumberThreshold(string sequenceNumber, NumberingSystem numberingSystem)
        {
            decimal sequenceEexhaustionThreshold = numberingSystem.Threshold;

            if (numberingSystem.NumeringSystemSequenceType == NumberingSystemSequenceType.Numeric)
            {
                if (string.IsNullOrEmpty(sequenceNumber))
                {
                    sequenceNumber = null;
                }
                double exhaustedNumericSequence = (Convert.ToDouble(sequenceNumber) / Convert.ToDouble(numberingSystem.MaxNumber));

                return (decimal)exhaustedNumericSequence >= sequenceEexhaustionThreshold;
            }
            else
            {
                double exhaustedSequence = GetPermutationOfAlphaNumericSequence(sequenceNumber);
                // With the default AlphaLength 1 and SequenceLength 2, the total is 26 * 10^2 =
                // 2600 possible values.
                double totalPossibleSequence = GetTotalPermutationsOfSequence(numberingSystem.AlphaLength.Value, numberingSystem.SequenceLength);
                return (decimal)(exhaustedSequence / totalPossibleSequence) >= sequenceEexhaustionThreshold;
            }
        }

        /// <summary>
        /// Finds the current permutation number of a sequence. For example, if the alpha-numeric sequence is A3 we should get 27, since B1 is the 26th and A3 is the 27th.
        /// The calculation is on the form (S(n-1)*p(n)) + (S(n-2)*p(n-1))..., where S = The symbol number, n = string length, p = the size of the symbol space (digit, alpha).
        /// </summary>
        /// <param name="sequence">The sequence for which to calculate the permutation number</param>
        /// <returns>A double value indicating the number</returns>
        public static double GetPermutationOfAlphaNumericSequence(string sequence)
        {
            char[] symbols = sequence.ToCharArray();
            double aggregatedSum = 0;
            double powFactor = 1; // p(1)/p(0) = 1
            int reverseIndex = symbols.Length - 1;

            // The reason for traversing the string reverse is that it is easier to calculate the powFactor p from right to left, since we always know it for p(1).
            for (int i = reverseIndex; i >= 0; i--)
            {
                // A position's weight is the weight of the symbol to its right multiplied by that
                // right-hand symbol's radix: 10 when it is a digit, 26 when it is a letter. The
                // rightmost symbol always has weight 1.
                if (i < reverseIndex)
                {
                    powFactor *= Char.IsDigit(symbols[i + 1]) ? 10 : 26;
                }

                // If alpha, calculate char-code - char-code(A), else parse.
                int symbolValue = Char.IsLetter(symbols[i]) ? Convert.ToInt32(symbols[i]) - 65 : Convert.ToInt32(symbols[i].ToString());

                // Example: "B12" gives 2*1 + 1*10 + 1*100 = 112, and the final +1 makes it 113.
                aggregatedSum += symbolValue * powFactor;
            }

            return aggregatedSum + 1;
        }

        /// <summary>
        /// Calculates the total number of possible sequences for a given permutation of alpha and numeric length.
        /// </summary>
        /// <param name="alphaLength"></param>
        /// <param name="numericLength"></param>
        /// <returns></returns>
        public static double GetTotalPermutationsOfSequence(byte alphaLength, byte numericLength)
        {
            return Math.Pow(26, alphaLength) * Math.Pow(10, numericLength);
        }

        /// <summary>
        /// Handles incrementing sequence number based on previous number. If there exists no previous reference, a new one will be started.
        /// </summary>
        /// <param name="sequenceCounter">Array to use as ref if we need to do some modification</param>
        /// <param name="numericLength">Length of the numeric part of the sequence</param>
        /// <param name="alphaLength">Length of the alpha part of the sequence</param>
        /// <param name="hasUnusedSequnce">Indicating if we have any unused sequences. If so, the value should not be incremented.</param>
        /// <returns></returns>
        public static bool GetNextSequence(ref object[] sequenceCounter, byte numericLength, byte? alphaLength, bool hasUnusedSequnce)
        {
            int RESET_NUMERIC_COUNTER = 1;
            bool hasCalculatedNextSequence = false; // Mark if we need to increment the alpha part or not

            // With numericLength 2, the largest numeric value is 10^2 - 1 = 99.
            decimal maxNumericValue = numericLength > 0 ? (decimal)(Math.Pow(10, numericLength) - 1) : decimal.Zero;
            // Unboxing to decimal? accepts only a boxed decimal or null. Any other boxed number,
            // such as an int, throws InvalidCastException.
            decimal? currentNumericValue = (decimal?)sequenceCounter[1];

            if (currentNumericValue.HasValue && numericLength > 0)
            {
                // Below the maximum, only the numeric part changes and the alpha part stays as it
                // is. Example: 98 becomes 99.
                if (currentNumericValue.Value < maxNumericValue)
                {
                    if (!hasUnusedSequnce)
                    {
                        // When unused sequences exist, the counter is held back so that a pooled
                        // number can be reused instead of taking a new one.
                        currentNumericValue++;
                    }
                    sequenceCounter[1] = currentNumericValue;
                    return hasCalculatedNextSequence;
                }

                // At the maximum, the numeric part restarts at 1 rather than 0, and the alpha part
                // is advanced below. Example: "A" and 99 become "B" and 1.
                currentNumericValue = (decimal)RESET_NUMERIC_COUNTER;
                sequenceCounter[1] = currentNumericValue;

                hasCalculatedNextSequence = true;
            }

            // Generate next alpha
            if (sequenceCounter[0] != null)
            {
                sequenceCounter[0] = GetNextAlphaSequence((string)sequenceCounter[0], alphaLength.GetValueOrDefault(), hasUnusedSequnce);
            }

            return hasCalculatedNextSequence;
        }

        /// <summary>
        /// Provided the key of the numbering system the method tries to find the proceeding sequence.
        /// </summary>
        /// <param name="currentAlphaString"></param>
        /// <param name="alphaLength"></param>
        /// <returns></returns>
        private static string GetNextAlphaSequence(string currentAlphaString, byte alphaLength, bool hasUnusedSequnce)
        {
            string alphaNumResult = string.Empty;
            int length = 26; // Twenty-six alpha characters
            int abringNumber = 65; //A
            int remainder, number = 0;

            // Loop to get int
            foreach (char bookmark in currentAlphaString.ToUpperInvariant().ToCharArray())
            {
                // This loop builds the bijective value. Example: "AZ" = 1*26 + 26 = 52.
                number *= length; // 26 since alpha has length 26
                number += bookmark - abringNumber + 1;
            }

            // When unused sequences exist, the value is not advanced, so the same letters are
            // written back, upper-cased and trimmed.
            if (!hasUnusedSequnce)
            {
                number++;
            }

            // Loop to get string result
            while (number > 0)
            {
                // Subtracting 1 before the modulo maps 1..26 onto 'A'..'Z', because the system has
                // no zero digit. Example: 53 gives 'A', then 2 gives 'B', so the result is "BA".
                remainder = (number - 1) % length; // 26 since alpha has length 26
                alphaNumResult = Convert.ToChar(abringNumber + remainder) + alphaNumResult;
                number = (number - remainder) / length; // 26 since alpha has length 26
            }

            return alphaNumResult.Substring(alphaNumResult.Length - Math.Min(alphaNumResult.Length, alphaLength));
        }
        /// <summary>
        /// Determines whether [is scheme] [the specified numbering system].
        /// </summary>
        /// <param name="numberingSystem">The numbering system.</param>
        /// <param name="numberingSystemSchemeType">Type of the numbering system scheme.</param>
        /// <returns>
        ///   <c>true</c> if [is scheme] [the specified numbering system]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsScheme(NumberingSystem numberingSystem, NumberingScheme numberingSystemSchemeType)
        {
            return numberingSystem != null && numberingSystem.SchemeType == numberingSystemSchemeType;
        }

        /// <summary>
        /// Determines whether [is use new reference] [the specified numbering system].
        /// </summary>
        /// <param name="numberingSystem">The numbering system.</param>
        /// <returns>
        ///   <c>true</c> if [is use new reference] [the specified numbering system]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsUseNewReference(NumberingSystem numberingSystem)
        {
            // Every scheme other than Sequence and DateSequence counts as a new reference. This
            // includes a null numbering system.
            return (!IsScheme(numberingSystem, NumberingScheme.Sequence)
                    && !IsScheme(numberingSystem, NumberingScheme.DateSequence));
        }

        /// <summary>
        /// Save the used reference number for the particular owner
        /// </summary>
        /// <param name="numberingSystemsDictionary">The dictionary of NumberingSystem for the request configuration block Ids</param>
        /// <param name="databaseId">specified DatabaseId</param>
        /// <param name="categoryType">specified CategoryType</param>
        /// <param name="reference">specified reference</param>
        /// <param name="transactionStatusesId">select TransactionStatusesId</param>
        /// <param name="facilityId">select FacilityId </param>
        /// <param name="projectId">select ProjectId</param>
        /// <param name="otId">select OtId</param>
        /// <param name="structureId">select StructureId</param>
        public void UpdateReferenceOwner(GenericBlockDictionary<NumberingSystem> numberingSystemsDictionary, long databaseId, CategoryType categoryType,
                                string reference, Guid? transactionStatusesId, Guid facilityId, Guid projectId, Guid otId, Guid structureId = default(Guid))
        {
            // References are tracked only for facilities that have a Numbering configuration
            // block. When there is none, nothing is recorded.
            Guid numbSystemConfigBlockId =
            (BCMapper.Instance.GetBC(DataContext, typeof(LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock).Name) as ConfigurationBlockBC)
            .GetBlockId(facilityId, Common.ConfigurationBlockTypeIds.Numbering);

            if (numbSystemConfigBlockId != Guid.Empty)
            {
                IList<NumberingSystem> numberSystemList = numberingSystemsDictionary[numbSystemConfigBlockId];

                if (numberSystemList != null && numberSystemList.Any())
                {
                    // Only the first numbering system with a matching category is used.
                    NumberingSystem numberingSystem = numberSystemList.FirstOrDefault(ns => ns.CategoryType == categoryType);

                    if (numberingSystem != null)
                    {
                        // Based on the selection of the Numbering System Configuration Options, save a new DMSequence by a key.
                        Guid uniqueLevelId = Guid.Empty;
                        // The uniqueness level decides which id scopes the reference. Any level
                        // not listed here leaves the id empty, and then nothing is saved.
                        switch (numberingSystem.UniquenessLevel)
                        {
                            case NumberingSystemUniquenessLevel.ConfigurationBlock:
                                uniqueLevelId = numberingSystem.ConfigurationBlockId;
                                break;
                            case NumberingSystemUniquenessLevel.Project:
                                uniqueLevelId = (Guid)projectId;
                                break;
                            case NumberingSystemUniquenessLevel.OT:
                                uniqueLevelId = (Guid)otId;
                                break;
                            case NumberingSystemUniquenessLevel.Structure:
                                uniqueLevelId = (Guid)structureId;
                                break;
                        }

                        // Finally save the docRefNo usedRefOwner for the particular owner
                        if (uniqueLevelId != Guid.Empty)
                        {
                            SaveUsedReferencesOwner((Guid)uniqueLevelId, databaseId, categoryType, reference, (Guid?)transactionStatusesId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the NumberingSystem List by specific configuration block.
        /// </summary>
        /// <param name="blockId">ConfigurationBlock Id.</param>
        /// <returns></returns>
        internal List<NumberingSystem> GetNumberingSystemsByConfigurationBlock(Guid blockId)
        {
            // Returns null when blockId is empty or when the helper BC or DAC cannot be resolved.
            // Otherwise each system is loaded with its selected reference items.
            List<NumberingSystem> numberingSystemCollection = null;
            SelectedReferenceItemBC selectedReferenceItemBC
                = BCMapper.Instance.GetBC(DataContext, typeof(SelectedReferenceItem).Name) as SelectedReferenceItemBC;
            NumberingSystemDAC numberingSystemDac = this.DAC as NumberingSystemDAC;
            if (blockId != Guid.Empty && selectedReferenceItemBC != null && numberingSystemDac != null)
            {
                numberingSystemCollection = numberingSystemDac.GetNumberingSystemsByConfigurationBlock(blockId);
                if (numberingSystemCollection != null)
                {
                    foreach (NumberingSystem numberingSystem in numberingSystemCollection)
                    {
                        SelectedReferenceItem[] selectedReferenceItem =
                            (SelectedReferenceItem[])selectedReferenceItemBC.GetByParent(numberingSystem.GetType(), numberingSystem.Id);
                        numberingSystem.GetSelectedReferenceItems().AddRange(selectedReferenceItem);
                    }
                }
            }
            return numberingSystemCollection;
        }

        /// <summary>
        /// Insert the Numbering System along with Selected Reference Items.
        /// </summary>
        /// <param name="numberingSystem"></param>
        /// <returns></returns>
        internal List<BrokenRule> InsertForConfigurationBlock(NumberingSystem numberingSystem)
        {
            List<BrokenRule> brokenRules = null;
            if (numberingSystem != null)
            {
                brokenRules = Insert(numberingSystem);
                // Child items are inserted only when the parent insert returned null, or returned
                // no rules and the system has items. Each item gets a fresh Id before it is
                // inserted.
                if (brokenRules == null ||
                    (brokenRules.Count == 0 && numberingSystem.SelectedReferenceItems != null &&
                     numberingSystem.SelectedReferenceItems.Count > 0))
                {
                    SelectedReferenceItemBC selectedReferenceItemBC
                        = BCMapper.Instance.GetBC(DataContext, typeof(SelectedReferenceItem).Name) as SelectedReferenceItemBC;
                    if (selectedReferenceItemBC != null)
                    {
                        foreach (SelectedReferenceItem selectedReferenceItem in numberingSystem.SelectedReferenceItems)
                        {
                            selectedReferenceItem.Id = Guid.NewGuid();
                            brokenRules = selectedReferenceItemBC.Insert(selectedReferenceItem, numberingSystem.GetType(), numberingSystem.Id);
                            if (brokenRules != null && brokenRules.Count > 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return brokenRules;
        }

        #endregion

        #region " data acess methods "

        /// <summary>
        /// The method calling the data access for getting the Sequence Number
        /// </summary>
        /// <param name="numberingSystemsId"></param>
        /// <param name="ownerId"></param>
        /// <param name="isStructureGroup"></param>
        /// <returns></returns>
        private object GetSequenceNumber(Guid numberingSystemsId, Guid ownerId, bool isStructureGroup)
        {
            try
            {
                return ((NumberingSystemDAC)this.DAC).GetSequenceNumber(numberingSystemsId, ownerId, isStructureGroup);
            }
            catch (ApplicationDatabaseException ex)
            {
                List<BrokenRule> brokenrules = new List<BrokenRule>();
                BrokenRule brokenRule = new BrokenRule(ex);
                brokenrules.Add(brokenRule);
                return brokenrules;
            }
        }

        /// <summary>
        ///Saves reference number with unique reference for the use with the particular owner.
        /// </summary>
        /// <param name="uniquenessLevelId">Id of the uniqueness Level</param>
        /// <param name="ownerId">Owner Id</param>
        ///<param name="referenceNumber">referenceNumber Number</param>
        ///<param name="sequenceNumber">sequenceNumber Number</param>
        /// <param name="categoryType">Category Type</param>
        /// <param name="transactionStatusesId">TransactionStatusesId</param>
        /// <returns>true or false.</returns>
        private bool SaveUniqueReferenceNumber(Guid uniquenessLevelId, long? ownerId, string referenceNumber, string sequenceNumber, CategoryType categoryType, Guid? transactionStatusesId)
        {
            return ((NumberingSystemDAC)this.DAC).SaveUniqueReference(uniquenessLevelId, ownerId, referenceNumber, sequenceNumber, categoryType, transactionStatusesId);
        }

        /// <summary>
        /// Saves the sequence for a future owner
        /// </summary>
        /// <param name="uniquenessLevelId">Id of the uniqueness Level</param>
        /// <param name="ownerId">Owner Id</param>
        /// <param name="categoryType">Category Type</param>
        /// <param name="reference">Reference Number of Database</param>
        /// <param name="transactionStatusesId">Transaction Statuses Id</param>
        private void SaveUsedReferencesOwner(Guid uniquenessLevelId, long ownerId, CategoryType categoryType, string reference, Guid? transactionStatusesId)
        {
            ((NumberingSystemDAC)this.DAC).SaveUsedReferencesOwner(uniquenessLevelId, ownerId, categoryType, reference, transactionStatusesId);
        }


        /// <summary>
        /// deletes the sequence counter
        /// </summary>
        /// <param name="numberingSystemId"></param>
        /// <returns></returns>
        private IList<BrokenRule> DeleteSequenceCounter(Guid numberingSystemId)
        {
            // Exceptions are turned into broken rules rather than rethrown, so an empty list means
            // the call succeeded. If HandleException returns null, the failure produces no rule.
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                ((NumberingSystemDAC)this.DAC).DeleteSequenceCounter(numberingSystemId);
            }
            catch (Exception ex)
            {
                BrokenRule brokenRule = HandleException(ex);
                if (brokenRule != null)
                {
                    brokenRules.Add(brokenRule);
                }
            }

            return brokenRules;
        }

        /// <summary>
        ///  Saves the current Alpha
        /// </summary>
        /// <param name="numberingSystemId">The numbering system id.</param>
        /// <param name="alphaLength">Length of the alpha.</param>
        /// <returns></returns>
        private IList<BrokenRule> SaveSequenceCounterCurrentAlpha(Guid numberingSystemId, byte alphaLength)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                ((NumberingSystemDAC)this.DAC).SaveSequenceCounterCurrentAlpha(numberingSystemId, alphaLength);
            }
            catch (Exception ex)
            {
                BrokenRule brokenRule = HandleException(ex);
                if (brokenRule != null)
                {
                    brokenRules.Add(brokenRule);
                }
            }

            return brokenRules;
        }

        /// <summary>
        ///  Gets the sequence counter
        /// </summary>
        /// <param name="numberingSystemsId">The numbering systems id.</param>
        /// <returns></returns>
        private object GetSequenceCounter(Guid numberingSystemsId)
        {
            return ((NumberingSystemDAC)this.DAC).GetSequenceCounter(numberingSystemsId);
        }

        /// <summary>
        /// Gets the source sequence no.
        /// </summary>
        /// <param name="uniquenessLevelId">The uniqueness level id.</param>
        /// <param name="categoryType">Type of the category.</param>
        /// <param name="reference">The reference.</param>
        /// <returns></returns>
        private object GetSourceSequenceNo(Guid uniquenessLevelId, CategoryType categoryType, string reference)
        {
            return ((NumberingSystemDAC)this.DAC).GetSourceSequenceNo(uniquenessLevelId, categoryType, reference);
        }

        /// <summary>
        /// Gets the unused sequences.
        /// </summary>
        /// <param name="numberSystemsId">The number systems id.</param>
        /// <param name="configurationBlockId">The configuration block id.</param>
        /// <returns></returns>
        private object GetUnusedSequences(Guid numberSystemsId, Guid configurationBlockId)
        {
            return ((NumberingSystemDAC)this.DAC).GetUnusedSequences(numberSystemsId, configurationBlockId);
        }

        /// <summary>
        /// Adds the sequence number to unused pool.
        /// </summary>
        /// <param name="numberingSystemsId">The numbering systems id.</param>
        /// <param name="entityId">The Entity Id</param>
        /// <param name="cyclingFrequencyOwnerId">The cycling frequency owner id.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        /// <param name="referenceNumber">The reference number.</param>
        /// <param name="transactionStatusesID">The transaction statuses ID.</param>        
        /// <param name="uniqueLevelId">The unique level id.</param>
        /// <param name="categoryType">Type of the category.</param>
        /// <returns></returns>
        public IList<BrokenRule> AddSequenceNumberToUnusedPool(Guid numberingSystemsId, long? entityId, Guid cyclingFrequencyOwnerId, string sequenceNumber, string referenceNumber, Guid? transactionStatusesID, Guid uniqueLevelId, CategoryType categoryType)
        {
            // Failures are reported in the returned list rather than thrown, following the same
            // pattern as the other delete and save helpers.
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                ((NumberingSystemDAC)this.DAC).AddSequenceNumberToUnusedPool(numberingSystemsId, entityId, cyclingFrequencyOwnerId, sequenceNumber, referenceNumber, transactionStatusesID, uniqueLevelId, categoryType);
            }
            catch (Exception ex)
            {
                BrokenRule brokenRule = HandleException(ex);
                if (brokenRule != null)
                {
                    brokenRules.Add(brokenRule);
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Deletes the used reference number.
        /// </summary>
        /// <param name="uniquenessLevelId">The uniqueness level id.</param>
        /// <param name="transactionStatusesID">The transaction statuses ID.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="categoryType">Type of the category.</param>
        /// <returns></returns>
        private IList<BrokenRule> DeleteUsedReferenceNumber(Guid uniquenessLevelId, Guid? transactionStatusesID, string reference, CategoryType categoryType)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                ((NumberingSystemDAC)this.DAC).DeleteUsedReference(uniquenessLevelId, transactionStatusesID, reference, categoryType);
            }
            catch (Exception ex)
            {
                BrokenRule brokenRule = HandleException(ex);
                if (brokenRule != null)
                {
                    brokenRules.Add(brokenRule);
                }
            }

            return brokenRules;
        }


        /// <summary>
        /// Deletes the Unused Sequences.
        /// </summary>
        /// <param name="numberingSystemsId">The numbering systems id.</param>
        /// <returns></returns>
        private IList<BrokenRule> DeleteUnusedSequences(Guid numberingSystemsId)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                ((NumberingSystemDAC)this.DAC).DeleteUnusedSequences(numberingSystemsId);
            }
            catch (Exception ex)
            {
                BrokenRule brokenRule = HandleException(ex);
                if (brokenRule != null)
                {
                    brokenRules.Add(brokenRule);
                }
            }

            return brokenRules;
        }
        /// <summary>
        /// The method calling the data access for getting the GetPreviousStatusReference
        /// </summary>
        /// <param name="ownerId"></param>
        /// <param name="transactionStatusesId"></param>
        /// <returns></returns>
        private string GetPreviousStatusReference(long ownerId, Guid transactionStatusesId)
        {
            return ((NumberingSystemDAC)this.DAC).GetPreviousStatusReference(ownerId, transactionStatusesId);
        }

        /// <summary>
        /// The method calling the data access for getting the GetGeneratedSequence
        /// </summary>
        /// <param name="ownerId"></param>
        /// <param name="transactionStatusesId"></param>
        /// <returns></returns>
        private string GetGeneratedSequence(long ownerId, Guid transactionStatusesId)
        {
            return ((NumberingSystemDAC)this.DAC).GetGeneratedSequence(ownerId, transactionStatusesId);
        }
        #endregion

        /// <summary>
        /// Builds the reference.
        /// </summary>
        /// <param name="numberingSystem">The numbering system.</param>
        /// <param name="operatingCompanyId">The operating company id.</param>
        /// <param name="businessId">The business id.</param>
        /// <param name="facilityId">The facility id.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="projectReference">The project reference.</param>
        /// <param name="orderTransactionReference">The order transaction reference.</param>
        /// <param name="structureReference">The structure reference.</param>
        /// <param name="structureCategoryAlias">The structure category alias.</param>
        /// <param name="salesPersonAlias">The sales person alias.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        /// <param name="referenceNumberDate">The reference number date.</param>
        public static string BuildReference(NumberingSystem numberingSystem, string operatingCompanyId, string businessId,
            string facilityId, string customerId, string projectReference, string orderTransactionReference, string structureReference, string structureCategoryAlias, string salesPersonAlias, string sequenceNumber, DateTime? referenceNumberDate = null)
        {
            string reference = string.Empty;

            // A missing date or DateTime.MinValue falls back to today. Round-tripping through
            // ToShortDateString drops the time of day.
            if (!referenceNumberDate.HasValue || referenceNumberDate.Value == DateTime.MinValue)
            {
                referenceNumberDate = Convert.ToDateTime(DateTime.Now.ToShortDateString());
            }
            // Parts are appended in ItemOrder, and any unhandled item type adds nothing.
            foreach (SelectedReferenceItem selectedRef in numberingSystem.GetSelectedReferenceItems().OrderBy(sr => sr.ItemOrder))
            {
                switch (selectedRef.ReferenceItem.Name.ApplicationSelectionListItemType)
                {
                    case ApplicationSelectionListItemType.BusinessId:
                        reference += businessId;
                        break;
                    case ApplicationSelectionListItemType.Customer:
                        reference += customerId;
                        break;
                    case ApplicationSelectionListItemType.Dash:
                        reference += "-";
                        break;
                    case ApplicationSelectionListItemType.Day:
                        // The "00" format pads the day to two digits, so the 7th gives "07".
                        reference += referenceNumberDate.Value.Day.ToString(NumberStringFormat);
                        break;
                    case ApplicationSelectionListItemType.FacilityId:
                        reference += facilityId;
                        break;
                    case ApplicationSelectionListItemType.TextValue:
                        reference += selectedRef.ItemValue;
                        break;
                    case ApplicationSelectionListItemType.Last2DigitsOfYear:
                        string yearWith2Digits = referenceNumberDate.Value.Year.ToString();
                        // Keeps the last two digits of the year, so 2024 gives "24".
                        reference += yearWith2Digits.Substring(yearWith2Digits.Length - 2, 2);
                        break;
                    case ApplicationSelectionListItemType.LastDigitOfYear:
                        string yearDigit = referenceNumberDate.Value.Year.ToString();
                        // Keeps only the last digit of the year, so 2024 gives "4".
                        reference += yearDigit.Substring(yearDigit.Length - 1, 1);
                        break;
                    case ApplicationSelectionListItemType.Month:
                        reference += referenceNumberDate.Value.Month.ToString(NumberStringFormat);
                        break;
                    case ApplicationSelectionListItemType.QuarterNumber:
                        // Integer division maps months 1-3 to quarter 1, 4-6 to 2, and so on.
                        // Example: May gives (5+2)/3 = 2.
                        reference += (((referenceNumberDate.Value.Month + 2) / 3)).ToString();
                        break;
                    case ApplicationSelectionListItemType.ProjectReference:
                        reference += projectReference;
                        break;
                    case ApplicationSelectionListItemType.SalesPersonAlias:
                        reference += salesPersonAlias;
                        break;
                    case ApplicationSelectionListItemType.SequenceNumber:
                        reference += sequenceNumber;
                        break;
                    case ApplicationSelectionListItemType.OperatingCompanyId:
                        reference += operatingCompanyId.ToString();
                        break;
                    case ApplicationSelectionListItemType.Seperator:
                        reference += selectedRef.ItemValue;
                        break;
                    case ApplicationSelectionListItemType.OrderTransactionReference:
                        reference += orderTransactionReference;
                        break;
                    case ApplicationSelectionListItemType.StructureReference:
                        reference += structureReference;
                        break;
                    case ApplicationSelectionListItemType.StructureCategoryAlias:
                        reference += structureCategoryAlias;
                        break;
                    default:
                        break;
                }
            }
            return reference;
        }

        /// <summary>
        /// Determines whether this instancecan generate reference.
        /// </summary>
        /// <param name="numberingSystem">The fundamentals.</param>
        /// <param name="facility">The facility.</param>
        /// <param name="customer">The customer.</param>
        /// <param name="salesPerson">The sales person.</param>
        /// <param name="projectReference">The project reference.</param>
        /// <param name="orderTransactionReference">The order transaction reference.</param>
        /// <param name="structureReference">The structure reference.</param>
        /// <param name="structureCategoryAlias">The structure category alias.</param>
        /// <returns></returns>
        public static bool CanGenerateReference(NumberingSystem numberingSystem, Facility facility, CompanyProfile customer, Employee salesPerson, string projectReference, string orderTransactionReference = null, string structureReference = null, string structureCategoryAlias = null)
        {
            // Returns false at the first configured part whose input is missing, so references are
            // never built with a blank part. StructureCategoryAlias is rejected only when it is
            // null, which means an empty alias is accepted.
            IEnumerable<ApplicationSelectionListItemType> numberingTypesList = numberingSystem.GetSelectedReferenceItems().Select(sr => sr.ReferenceItem.Name.ApplicationSelectionListItemType);

            if (numberingTypesList.Contains(ApplicationSelectionListItemType.FacilityId)
                    && facility == null)
            {
                return false;
            }
            else if (numberingTypesList.Contains(ApplicationSelectionListItemType.Customer)
                    && customer == null)
            {
                return false;
            }
            else if (numberingTypesList.Contains(ApplicationSelectionListItemType.SalesPersonAlias)
                    && salesPerson == null)
            {
                return false;
            }
            else if (numberingTypesList.Contains(ApplicationSelectionListItemType.ProjectReference)
                    && string.IsNullOrWhiteSpace(projectReference))
            {
                return false;
            }
            else if (numberingTypesList.Contains(ApplicationSelectionListItemType.OrderTransactionReference)
                    && string.IsNullOrWhiteSpace(orderTransactionReference))
            {

                return false;
            }
            else if (numberingTypesList.Contains(ApplicationSelectionListItemType.StructureReference)
                    && string.IsNullOrWhiteSpace(structureReference))
            {
                return false;
            }
            else if (numberingTypesList.Contains(ApplicationSelectionListItemType.StructureCategoryAlias)
                    && structureCategoryAlias == null)
            {
                return false;
            }

            return true;
        }

    }
}
