/*
 * Holds a hanger strap length condition: a strap length with a check type (maximum allowed or
 * minimum required), the supported and supporting construct types it applies to, and weighted
 * strap length codes. The parsing constructor walks the parameter array by position: first a
 * length, or a check type followed by its length, then two construct types, then code items such
 * as "2*GT" or "-TD". Each item is stored as a multiplier and a code at the same index of two
 * parallel lists. IsParameterListEquivalent compares per-code multiplier totals, while DataEquals
 * compares every field exactly.
 */
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.ConnectionDesign.Data
{
    public class HangerStrapLengthCondition : HangerCondition
    {
        private float _strapLength;
        /// <summary>
        /// Defaults to MaximumAllowed. Only the text "MinimumRequired", matched without regard to
        /// case or surrounding spaces, selects the other value.
        /// </summary>
        private StrapLengthCheckType _strapLengthCheckType;
        #region lists
        /// <summary>
        /// Filled in the constructor with each code from TT to TD inclusive, in enum order, with
        /// its text at the same index in _strapLengthDescriptions.
        /// </summary>
        private List<StrapLengthCode> _allStrapLengthCodes;

        private List<string> _strapLengthDescriptions;
        /// <summary>
        /// Parallel to _itemStrapLengthCodes: entry i is the multiplier for code i. The parsing
        /// constructor always adds to both lists together. Code that replaces either list through
        /// its setter must keep the counts equal, because IsParameterListEquivalent indexes the
        /// multiplier list using the code list's count.
        /// </summary>
        private List<float> _itemMultiplier;
        private List<StrapLengthCode> _itemStrapLengthCodes;
        /// <summary>
        /// Both construct types default to SingleMember and are replaced only when the parameter
        /// array reaches their positions.
        /// </summary>
        private ConnectedConstructType _applicableSupportedConstructType;
        private ConnectedConstructType _applicableSupportingConstructType;
        #endregion lists

        #region properties
        public StrapLengthCheckType StrapLengthCheckType
        {
            get { return _strapLengthCheckType; }
            set { _strapLengthCheckType = value; }
        }

        public float StrapLength
        {
            get { return _strapLength; }
            set { _strapLength = value; }
        }

        public List<float> ItemMultiplier
        {
            get { return _itemMultiplier; }
            set { _itemMultiplier = value; }
        }

        public List<StrapLengthCode> ItemStrapLengthCodes
        {
            get { return _itemStrapLengthCodes; }
            set { _itemStrapLengthCodes = value; }
        }

        public ConnectedConstructType ApplicableSupportedConstructType
        {
            get { return _applicableSupportedConstructType; }
            set { _applicableSupportedConstructType = value; }
        }

        public ConnectedConstructType ApplicableSupportingConstructType
        {
            get { return _applicableSupportingConstructType; }
            set { _applicableSupportingConstructType = value; }
        }
        #endregion properties

        #region constructors
        /// <summary>
        /// The default pairs MaximumAllowed with float.MaxValue and starts both item lists empty.
        /// </summary>
        public HangerStrapLengthCondition()
        {
            ConditionType = HangerConditionType.StrapLength;
            Name = HangerConditionType.StrapLength.ToString();
            _strapLengthCheckType = StrapLengthCheckType.MaximumAllowed;
            _strapLength = float.MaxValue;
            _itemMultiplier = new List<float>();
            _itemStrapLengthCodes = new List<StrapLengthCode>();

            _allStrapLengthCodes = new List<StrapLengthCode>();
            _strapLengthDescriptions = new List<string>();
            // Steps through the enum by numeric value from TT to TD, so every value between them
            // is included. A value with no case in GetStrapLengthCodeDescription gets an empty
            // description.
            for (StrapLengthCode strapLengthCode = StrapLengthCode.TT; strapLengthCode <= StrapLengthCode.TD; strapLengthCode++)
            {
                _allStrapLengthCodes.Add(strapLengthCode);
                _strapLengthDescriptions.Add(GetStrapLengthCodeDescription(strapLengthCode));
            }

            _applicableSupportedConstructType = ConnectedConstructType.SingleMember;
            _applicableSupportingConstructType = ConnectedConstructType.SingleMember;
        }

        internal HangerStrapLengthCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerStrapLengthCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            Name = name;
        }

        /// <summary>
        /// Reads parameters by position; index 0 is not read. Two layouts are accepted. In { name,
        /// "12", supported, supporting, items... }, the number at [1] is a maximum length. In {
        /// name, "MinimumRequired", "12", supported, supporting, items... }, the word at [1] is the
        /// check type and [2] holds the length. An array of length 1 keeps every default.
        /// </summary>
        internal HangerStrapLengthCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            if (parameters.Length > 1)
            {
                // These locals are reused: fValue holds the first length parse and is later
                // overwritten by multiplier parses, and strapLengthCode and multiplier are reset
                // for each item token.
                StrapLengthCode strapLengthCode = StrapLengthCode.NONE;
                float multiplier = 1.0f;
                float fValue = float.MaxValue;
                // Only try to parse as much as tokens as we have
                const int strapLengthIndex = 1;
                int index = strapLengthIndex;
                if (parameters.Length > index)
                {
                    string multiplierString;
                    string codeString;
                    string token = parameters[index];
                    token = token.Trim();
                    // The token is trimmed first, so " 12 " gives a length of 12 with
                    // MaximumAllowed, and "1,200" is accepted as 1200.
                    if (float.TryParse(token, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                    {
                        _strapLengthCheckType = StrapLengthCheckType.MaximumAllowed;
                        _strapLength = fValue;
                    }
                    else
                    {
                        // A non-numeric token is taken as the check type, so an unknown word such
                        // as "Max" selects MaximumAllowed. The next position is always used as the
                        // length slot, even if it does not parse; in that case _strapLength stays
                        // at float.MaxValue.
                        index++;
                        _strapLengthCheckType = GetStrapLengthCheckType(token);
                        // Reads parameters[2] only when it exists; a check type with no value
                        // after it keeps the default length.
                        token = parameters.Length > index ? parameters[index] : String.Empty;
                        if (float.TryParse(token, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                        {
                            _strapLength = fValue;
                        }
                    }
                    // Try for more details specific to each item. The first value is the strap length
                    // while the subsequent ones specify the multiplier and code
                    if (parameters.Length > (++index))
                    {
                        // index now points one past the length slot: position 2 in the numeric
                        // layout, position 3 in the check-type layout. Each deeper step runs only
                        // when the array reaches that position.
                        _applicableSupportedConstructType = HangerConditionUtilities.GetConnectedConstructType(parameters[index].Trim());
                        if (parameters.Length > (++index))
                        {
                            _applicableSupportingConstructType = HangerConditionUtilities.GetConnectedConstructType(parameters[index].Trim());
                            if (parameters.Length > (++index))
                            {
                                // Item tokens run from the next position up to index 99 at most,
                                // so elements past the 100th are ignored. Null or empty entries
                                // are skipped.
                                for (int i = index; i < Math.Min(parameters.Length, 100); i++)
                                {
                                    if (!String.IsNullOrEmpty(parameters[i]))
                                    {
                                        token = parameters[i];
                                        // Text from a ';' onward is dropped as a comment, so
                                        // "1.5*gd;note" becomes "1.5*gd". A ';' at position 0 is
                                        // not stripped; such a token then gives no valid code and
                                        // is skipped.
                                        int commentIndex = token.IndexOf(';');
                                        if (commentIndex > 0 && commentIndex < token.Length)
                                        {
                                            token = token.Remove(commentIndex);
                                        }
                                        multiplier = 1.0f;
                                        strapLengthCode = StrapLengthCode.NONE;
                                        token = token.Trim();
                                        int multiplierIndex = token.IndexOf('*');
                                        // A '*' after at least one character splits the token into
                                        // multiplier and code, so "2*GT" gives 2 and GT. A token
                                        // that starts with '*', such as "*GT", matches neither
                                        // branch, keeps NONE and is dropped.
                                        if (multiplierIndex > 0 && multiplierIndex < token.Length)
                                        {
                                            multiplierString = token.Substring(0, multiplierIndex);
                                            if (!float.TryParse(multiplierString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                                            {
                                                //attempt to clean up the multiplierString to contain the entire numerical value
                                                //removing any characters that break the type from being parsed
                                                for (int j = multiplierString.Length - 1; j >= 0; j--)
                                                {
                                                    // When the whole multiplier text does not parse,
                                                    // this pass walks it from the end and removes each
                                                    // character that is not a single digit, '.', '+' or
                                                    // '-'. So "x2" becomes "2" and "2.5m" becomes "2.5".
                                                    if (!float.TryParse(multiplierString[j].ToString(), out fValue))
                                                    {
                                                        if (!multiplierString[j].Equals('.') && !multiplierString[j].Equals('+') && !multiplierString[j].Equals('-'))
                                                        {
                                                            multiplierString = multiplierString.Remove(j, 1);
                                                        }
                                                    }
                                                }
                                            }
                                            // If the cleaned text still fails, the multiplier
                                            // stays 1.0. The code after '*' is read separately, so
                                            // "abc*TT" still adds TT with a multiplier of 1.
                                            if (float.TryParse(multiplierString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                                            {
                                                multiplier = fValue;
                                            }
                                            // GetStrapLengthCode trims and upper-cases the code
                                            // text, so "2* gt" also gives GT.
                                            strapLengthCode = GetStrapLengthCode(token.Substring(multiplierIndex + 1));
                                        }
                                        else if (multiplierIndex == -1 && token.Length > 0) //no multiplier found
                                        {
                                            codeString = token;
                                            // Without a '*', only a leading '-' sets the
                                            // multiplier to -1. Every '+' and '-' is then removed
                                            // from the whole token, so "-TD" gives -1 and TD, and
                                            // "+GT" gives 1 and GT.
                                            multiplierString = token.Substring(0, 1);
                                            //get the multiplier from the first character
                                            multiplier = multiplierString[0] == '-' ? -1.0f : 1.0f;

                                            //remove the sign from the multiplier
                                            codeString = codeString.Replace("+", "");
                                            codeString = codeString.Replace("-", "");
                                            strapLengthCode = GetStrapLengthCode(codeString);
                                        }
                                        // Only tokens that resolved to a known code are stored.
                                        // Unrecognized text stays NONE and is skipped, which keeps
                                        // both lists the same length.
                                        if (strapLengthCode > StrapLengthCode.NONE && strapLengthCode <= StrapLengthCode.TD)
                                        {
                                            _itemMultiplier.Add(multiplier);
                                            _itemStrapLengthCodes.Add(strapLengthCode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Maps a code to its two-letter text; any code outside the four cases, including NONE,
        /// gives an empty string.
        /// </summary>
        private static string GetStrapLengthCodeDescription(StrapLengthCode strapLengthCode)
        {
            string strapLengthCodeDescription = String.Empty;

            switch (strapLengthCode)
            {
                case StrapLengthCode.GT:
                    {
                        strapLengthCodeDescription = "GT";
                        break;
                    }
                case StrapLengthCode.GD:
                    {
                        strapLengthCodeDescription = "GD";
                        break;
                    }
                case StrapLengthCode.TT:
                    {
                        strapLengthCodeDescription = "TT";
                        break;
                    }
                case StrapLengthCode.TD:
                    {
                        strapLengthCodeDescription = "TD";
                        break;
                    }
            }

            return strapLengthCodeDescription;
        }

        /// <summary>
        /// The inverse of GetStrapLengthCodeDescription, ignoring case and surrounding spaces;
        /// null, empty or unrecognized text gives NONE.
        /// </summary>
        private static StrapLengthCode GetStrapLengthCode(string strapLengthCodeDescription)
        {
            StrapLengthCode returnStrapLengthCode = StrapLengthCode.NONE;
            if (!String.IsNullOrEmpty(strapLengthCodeDescription))
            {
                strapLengthCodeDescription = strapLengthCodeDescription.Trim();
                if (strapLengthCodeDescription.ToUpper().Equals("GT"))
                {
                    returnStrapLengthCode = StrapLengthCode.GT;
                }
                else if (strapLengthCodeDescription.ToUpper().Equals("GD"))
                {
                    returnStrapLengthCode = StrapLengthCode.GD;
                }
                else if (strapLengthCodeDescription.ToUpper().Equals("TT"))
                {
                    returnStrapLengthCode = StrapLengthCode.TT;
                }
                else if (strapLengthCodeDescription.ToUpper().Equals("TD"))
                {
                    returnStrapLengthCode = StrapLengthCode.TD;
                }
            }

            return returnStrapLengthCode;
        }

        /// <summary>
        /// Two conditions are equivalent when their strap lengths are exactly equal and, for each
        /// of GT, GD, TT and TD, their multiplier sums agree within Tolerance.IsNearEqual. Item
        /// order and splitting do not matter: { "2*GT" } matches { "GT", "GT" }, and { "GT", "-GT"
        /// } matches an empty list, since both total 0. Check type and construct types are not
        /// compared, and a null argument gives false.
        /// </summary>
        public bool IsParameterListEquivalent(HangerStrapLengthCondition hngSLCond)
        {
            bool equal = false;
            if (hngSLCond != null)
            {
                // So far, we need to split the lists into separate lists based on SL code, then sum up the multipliers
                float totalGT = 0.0f;
                float totalGD = 0.0f;
                float totalTT = 0.0f;
                float totalTD = 0.0f;
                for (int i = 0; i < _itemStrapLengthCodes.Count; i++)
                {
                    switch (_itemStrapLengthCodes[i])
                    {
                        case StrapLengthCode.GT:
                            totalGT += _itemMultiplier[i];
                            break;
                        case StrapLengthCode.GD:
                            totalGD += _itemMultiplier[i];
                            break;
                        case StrapLengthCode.TT:
                            totalTT += _itemMultiplier[i];
                            break;
                        case StrapLengthCode.TD:
                            totalTD += _itemMultiplier[i];
                            break;
                    }
                }

                float totalGTCL = 0.0f;
                float totalGDCL = 0.0f;
                float totalTTCL = 0.0f;
                float totalTDCL = 0.0f;
                for (int i = 0; i < hngSLCond.ItemStrapLengthCodes.Count; i++)
                {
                    switch (hngSLCond.ItemStrapLengthCodes[i])
                    {
                        case StrapLengthCode.GT:
                            totalGTCL += hngSLCond.ItemMultiplier[i];
                            break;
                        case StrapLengthCode.GD:
                            totalGDCL += hngSLCond.ItemMultiplier[i];
                            break;
                        case StrapLengthCode.TT:
                            totalTTCL += hngSLCond.ItemMultiplier[i];
                            break;
                        case StrapLengthCode.TD:
                            totalTDCL += hngSLCond.ItemMultiplier[i];
                            break;
                    }
                }

                // Strap length uses exact float equality while the totals use the tolerance test,
                // so float.MaxValue on both sides still compares equal.
                equal = (_strapLength == hngSLCond._strapLength) &&
                        (Tolerance.IsNearEqual(totalGT, totalGTCL)) &&
                        (Tolerance.IsNearEqual(totalGD, totalGDCL)) &&
                        (Tolerance.IsNearEqual(totalTT, totalTTCL)) &&
                        (Tolerance.IsNearEqual(totalTD, totalTDCL));
            }
            return equal;
        }

        /// <summary>
        /// Anything other than "MinimumRequired", compared after trimming and lower-casing both
        /// sides, falls back to MaximumAllowed. The argument must not be null, because it is
        /// trimmed directly.
        /// </summary>
        private StrapLengthCheckType GetStrapLengthCheckType(string strapLengthCheckTypeString)
        {
            StrapLengthCheckType checkType = StrapLengthCheckType.MaximumAllowed;
            if (strapLengthCheckTypeString.Trim().ToLower() == StrapLengthCheckType.MinimumRequired.ToString().ToLower())
            {
                checkType = StrapLengthCheckType.MinimumRequired;
            }
            return checkType;
        }

        /// <summary>
        /// Stricter than IsParameterListEquivalent: it requires exactly this type, the exact strap
        /// length, the same check type and construct types, and both item lists equal through
        /// CollectionComparer.ListEquals instead of by per-code totals.
        /// </summary>
        public override bool DataEquals(object obj)
        {
            if (this == null || obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }

            HangerStrapLengthCondition compareObj = (HangerStrapLengthCondition)obj;
            if (_strapLength.Equals(compareObj._strapLength) &&
                _strapLengthCheckType == compareObj._strapLengthCheckType &&
                _applicableSupportedConstructType == compareObj._applicableSupportedConstructType &&
                _applicableSupportingConstructType == compareObj._applicableSupportingConstructType &&
                CollectionComparer.ListEquals(ItemMultiplier, compareObj.ItemMultiplier) &&
                CollectionComparer.ListEquals(ItemStrapLengthCodes, compareObj.ItemStrapLengthCodes))
            {
                return true;
            }
            return false;
        }
        #endregion methods
    }
}
