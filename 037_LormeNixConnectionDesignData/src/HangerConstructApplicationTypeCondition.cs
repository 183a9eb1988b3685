/*
 * Defines a hanger condition that lists the allowed application types in IncludedSupporterTypes
 * and IncludedSupportedTypes. The parameter constructor reads each list from a '+'-separated
 * string at parameters[1] and parameters[2]. Each token is matched case-insensitively against
 * ApplicationType names; an unmatched token shows a message box and is skipped. A list stays null
 * when its text is empty or none of its tokens match. RunCheck reports whether either list has
 * entries, and DataEquals compares the lists regardless of order.
 */
using LormeNix.ConnectionDesign.Objects;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LormeNix.ConnectionDesign.Data
{
	public class HangerConstructApplicationTypeCondition : HangerCondition
	{
		#region Private Variables

		/// <summary>
		/// Null stands for "no list given"; the parsing path never stores an empty list, because
		/// GetApplicationTypes returns null when no token matches.
		/// </summary>
		private List<ApplicationType> _includedSupporterTypes;
		private List<ApplicationType> _includedSupportedTypes;

		#endregion Private Variables

		#region Public Methods

		public List<ApplicationType> IncludedSupporterTypes
		{
			get
			{
				return _includedSupporterTypes;
			}
			set
			{
				_includedSupporterTypes = value;
			}
		}

		public List<ApplicationType> IncludedSupportedTypes
		{
			get
			{
				return _includedSupportedTypes;
			}
			set
			{
				_includedSupportedTypes = value;
			}
		}

		public HangerConstructApplicationTypeCondition()
		{
			_includedSupporterTypes = null;
			_includedSupportedTypes = null;
		}

		internal HangerConstructApplicationTypeCondition(HangerConditionUsageType hangerConditionUsageType) : this()
		{
			this.ConditionUsageType = hangerConditionUsageType;
		}

		internal HangerConstructApplicationTypeCondition(string name, HangerConditionUsageType hangerConditionUsageType)
			: this(hangerConditionUsageType)
		{
			this.Name = name;
		}

		/// <summary>
		/// parameters[0] is not read. For example, {"n", "Old+Bad", ""} gives a supporter list of
		/// {Old} after one message for "Bad", and leaves the supported list null.
		/// </summary>
		internal HangerConstructApplicationTypeCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
			: this(name, hangerConditionUsageType)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			// Only this constructor sets ConditionType; the shorter constructors leave it as set
			// elsewhere.
			this.ConditionType = HangerConditionType.ConstructApplicationType;
			_includedSupporterTypes = null;
			_includedSupportedTypes = null;

			string supporterTypesStr = parameters.Length > 1 ? parameters[1].Trim() : string.Empty;
			if (!string.IsNullOrEmpty(supporterTypesStr))
			{
				_includedSupporterTypes = GetApplicationTypes(supporterTypesStr);
			}

			string supportedTypesStr = parameters.Length > 2 ? parameters[2].Trim() : string.Empty;
			if (!string.IsNullOrEmpty(supportedTypesStr))
			{
				_includedSupportedTypes = GetApplicationTypes(supportedTypesStr);
			}
		}

		/// <summary>
		/// Returns true when at least one of the two lists exists and has an entry.
		/// </summary>
		public bool RunCheck()
		{
			if ((_includedSupporterTypes != null && _includedSupporterTypes.Count > 0) ||
				(_includedSupportedTypes != null && _includedSupportedTypes.Count > 0))
			{
				return true;
			}
			return false;
		}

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

			HangerConstructApplicationTypeCondition objCompared = (HangerConstructApplicationTypeCondition)obj;

			if (!AreSameApplicationTypeLists(_includedSupporterTypes, objCompared._includedSupporterTypes)) return false;
			if (!AreSameApplicationTypeLists(_includedSupportedTypes, objCompared._includedSupportedTypes)) return false;

			return true;
		}

		private bool IsValid(string typeString, out ApplicationType outValue)
		{
			bool isValid = false;
			// Old is only a placeholder paired with a false return; GetApplicationTypes uses
			// outValue only when the result is true.
			outValue = ApplicationType.Old;
			if (!string.IsNullOrEmpty(typeString))
			{
				foreach (ApplicationType existingApplicationType in Enum.GetValues(typeof(ApplicationType)))
				{
					// Both sides are lowercased and the token is trimmed, so " old " matches Old.
					if (typeString.Trim().ToLower() == existingApplicationType.ToString().ToLower())
					{
						isValid = true;
						outValue = existingApplicationType;
						break;
					}
				}
				if (!isValid)
				{
					// A modal dialog appears during parsing, once per unmatched token.
					MessageBox.Show(string.Format("Invalid parameter entry has been found: {0}", typeString), "Construct Application Type Condition");
				}
			}

			return isValid;
		}

		private List<ApplicationType> GetApplicationTypes(string typesParameterString)
		{
			List<ApplicationType> outList = null;

			if (!string.IsNullOrEmpty(typesParameterString))
			{
				List<ApplicationType> typesList = new List<ApplicationType>();

				char[] splitter = { '+' };
				// RemoveEmptyEntries drops the empty piece in text like "Old++Old". Duplicates are
				// kept, so "Old+old" yields {Old, Old}.
				foreach (string typeString in typesParameterString.Split(splitter, StringSplitOptions.RemoveEmptyEntries))
				{
					ApplicationType applicationType;
					if (IsValid(typeString, out applicationType))
					{
						typesList.Add(applicationType);
					}
				}

				if (typesList.Count > 0)
				{
					outList = new List<ApplicationType>(typesList);
				}
			}
			return outList;
		}

		/// <summary>
		/// Compares the lists as multisets. Each pass removes one matching occurrence per element
		/// from a copy of the other list, and the lists are equal only if both copies end empty.
		/// For example, {Old, Old} against {Old} leaves one Old in the first copy, so the result is
		/// false. Two null lists count as equal.
		/// </summary>
		private bool AreSameApplicationTypeLists(List<ApplicationType> list1, List<ApplicationType> list2)
		{
			bool areSame = true;
			if ((list1 == null && list2 != null) ||
				(list1 != null && list2 == null))
			{
				areSame = false;
			}
			else if (list1 != null && list2 != null)
			{
				List<ApplicationType> firstList = new List<ApplicationType>(list1);
				List<ApplicationType> secondList = new List<ApplicationType>(list2);
				foreach (ApplicationType type in list1)
				{
					if (secondList.Contains(type))
					{
						secondList.Remove(type);
					}
				}
				foreach (ApplicationType type in list2)
				{
					if (firstList.Contains(type))
					{
						firstList.Remove(type);
					}
				}
				if (firstList.Count > 0 || secondList.Count > 0)
				{
					areSame = false;
				}
			}
			return areSame;
		}

		#endregion Public Methods
	}
}
