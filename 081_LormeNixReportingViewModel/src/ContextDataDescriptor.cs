/*
 * Tracks the data context a report runs against. It holds a primary part, an optional list of
 * secondary parts, clone snapshots of the parts the user first supplied, the parameter output
 * context looked up from the primary part, and run-time input values. Flags record whether the
 * secondary context, parameters, data and display text are resolved, and every change to the parts
 * clears the display flag, so BuildContextDisplayData rebuilds the label and description on its
 * next call. The static factories derive new descriptors from an existing one: they reuse its
 * primary part or take a converted one, look up the parameter context again, and carry over the
 * original user snapshots.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel
{
	internal class ContextDataDescriptor
	{
		private DataContextPart _primaryContext;

		/// <summary>
		/// Null means no secondary list at all. An empty enumerable passed to
		/// UpdateSecondaryContext leaves an empty list instead, and FullContext treats both alike.
		/// </summary>
		private List<DataContextPart> _secondaryContext;

		/// <summary>
		/// Becomes true once secondary parts have been assigned, even when they were assigned as
		/// null.
		/// </summary>
		private bool _secondaryContextResolved;

		private RunTimeInputDictionary _runTimeInputValues = new RunTimeInputDictionary();

		private bool _parametersResolved;

		private bool _contextDisplayDataResolved;

		private bool _isDataResolved;

		private string _contextLabel;

		private string _contextDescription;

		/// <summary>
		/// Snapshots taken through Clone, so later changes to the live parts do not alter them.
		/// Factories share these snapshot objects by reference between descriptors.
		/// </summary>
		private DataContextPart _originalUserPrimaryDataContext;

		private List<DataContextPart> _originalUserSecondaryDataContext;

		private Context _parameterContext;

		internal DataContextPart PrimaryContext => _primaryContext;

		/// <summary>
		/// Wraps the live list, so a wrapper obtained earlier reflects later updates made through
		/// UpdateSecondaryContext. It returns null when there is no list.
		/// </summary>
		internal ReadOnlyCollection<DataContextPart> SecondaryContext
		{
			get
			{
				if (_secondaryContext != null)
				{
					return _secondaryContext.AsReadOnly();
				}
				return null;
			}
		}

		internal bool IsSecondaryContextResolved => _secondaryContextResolved;

		/// <summary>
		/// The primary part comes first, then the secondary parts in order. For example, a primary
		/// part with two secondary parts gives three items. It returns null whenever the primary
		/// part is null, even if secondary parts exist.
		/// </summary>
		internal ReadOnlyCollection<DataContextPart> FullContext
		{
			get
			{
				int num = 0;
				if (_primaryContext != null)
				{
					num = 1;
					if (_secondaryContext != null)
					{
						num += _secondaryContext.Count;
					}
				}
				if (num > 0)
				{
					List<DataContextPart> list = new List<DataContextPart>(num);
					list.Add(_primaryContext);
					if (_secondaryContext != null)
					{
						list.AddRange(_secondaryContext);
					}
					return list.AsReadOnly();
				}
				return null;
			}
		}

		/// <summary>
		/// Same shape as FullContext, built from the snapshots rather than the live parts.
		/// </summary>
		internal ReadOnlyCollection<DataContextPart> OriginalUserContext
		{
			get
			{
				int num = 0;
				if (_originalUserPrimaryDataContext != null)
				{
					num = 1;
					if (_originalUserSecondaryDataContext != null)
					{
						num += _originalUserSecondaryDataContext.Count;
					}
				}
				if (num > 0)
				{
					List<DataContextPart> list = new List<DataContextPart>(num);
					list.Add(_originalUserPrimaryDataContext);
					if (_originalUserSecondaryDataContext != null)
					{
						list.AddRange(_originalUserSecondaryDataContext);
					}
					return list.AsReadOnly();
				}
				return null;
			}
		}

		internal Context ParameterOutputContext => _parameterContext;

		internal bool AreParametersResolved
		{
			get
			{
				return _parametersResolved;
			}
			set
			{
				_parametersResolved = value;
			}
		}

		public RunTimeInputDictionary RunTimeInputValues => _runTimeInputValues;

		public string ContextLabel => _contextLabel;

		public string ContextDescription => _contextDescription;

		internal bool IsDataResolved
		{
			get
			{
				return _isDataResolved;
			}
			set
			{
				_isDataResolved = value;
			}
		}

		/// <summary>
		/// Only the primary part is set here. The parameter context and the snapshots stay empty
		/// until the Initialize methods are called.
		/// </summary>
		internal ContextDataDescriptor(DataContextPart primaryContext)
		{
			_primaryContext = primaryContext;
			_secondaryContextResolved = false;
			_contextDisplayDataResolved = false;
		}

		internal void InitializeSecondaryDataContext(List<DataContextPart> secondaryContextParts)
		{
			_secondaryContext = secondaryContextParts;
			_secondaryContextResolved = true;
			_contextDisplayDataResolved = false;
		}

		/// <summary>
		/// Builds a context string from the primary part and asks ContextManagerBC for the matching
		/// Context. It does not set AreParametersResolved.
		/// </summary>
		internal void InitializeParameterContext()
		{
			string text = DataContextHelper.MakePrimaryContextPart(_primaryContext);
			_parameterContext = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>().GetByContextString(text);
		}

		/// <summary>
		/// The order matters: the primary snapshot call resets the secondary snapshot to null, so
		/// the secondary snapshot has to be taken after it.
		/// </summary>
		internal void ReplacePrimaryContext(DataContextPart newContext)
		{
			_primaryContext = newContext;
			_contextDisplayDataResolved = false;
			InitializeParameterContext();
			InitializeOriginalUserPrimaryDataContext();
			InitializeOriginalUserSecondaryDataContext();
		}

		/// <summary>
		/// Unlike UpdateSecondaryContext, this also records the new parts as the user's original
		/// secondary snapshot.
		/// </summary>
		internal void ReplaceSecondaryContext(IEnumerable<DataContextPart> newSecondaryContext)
		{
			UpdateSecondaryContext(newSecondaryContext);
			InitializeOriginalUserSecondaryDataContext();
		}

		/// <summary>
		/// An existing list is cleared and refilled rather than replaced, which keeps earlier
		/// read-only wrappers in step with it. A null argument drops the list instead.
		/// </summary>
		internal void UpdateSecondaryContext(IEnumerable<DataContextPart> newSecondaryContext)
		{
			_contextDisplayDataResolved = false;
			if (newSecondaryContext == null)
			{
				_secondaryContext = null;
			}
			else
			{
				if (_secondaryContext == null)
				{
					_secondaryContext = new List<DataContextPart>();
				}
				else
				{
					_secondaryContext.Clear();
				}
				_secondaryContext.AddRange(newSecondaryContext);
			}
			_secondaryContextResolved = true;
		}

		/// <summary>
		/// Unlike InitializeParameterContext, this assigns the context directly and marks the
		/// parameters as resolved.
		/// </summary>
		internal void ReplaceParameterOutputContext(Context parameterContext)
		{
			_parameterContext = parameterContext;
			_parametersResolved = true;
		}

		internal void InitializeOriginalUserPrimaryDataContext()
		{
			_originalUserPrimaryDataContext = _primaryContext?.Clone();
			// Clearing this here forces callers to re-snapshot the secondary parts after a new
			// primary snapshot.
			_originalUserSecondaryDataContext = null;
		}

		internal void InitializeOriginalUserSecondaryDataContext()
		{
			// An empty or missing secondary list is snapshotted as null rather than as an empty
			// list.
			if (_secondaryContext != null && _secondaryContext.Count > 0)
			{
				_originalUserSecondaryDataContext = new List<DataContextPart>(_secondaryContext.Count);
				foreach (DataContextPart item in _secondaryContext)
				{
					_originalUserSecondaryDataContext.Add(item.Clone());
				}
			}
			else
			{
				_originalUserSecondaryDataContext = null;
			}
		}

		/// <summary>
		/// The result is cached until a context change clears the flag. A null primary part yields
		/// empty strings and counts as resolved. A null manager also yields empty strings but stays
		/// unresolved, so a later call that has a manager fills in the text.
		/// </summary>
		internal void BuildContextDisplayData(IContextManager contextManager)
		{
			if (_contextDisplayDataResolved)
			{
				return;
			}
			if (PrimaryContext == null)
			{
				_contextLabel = string.Empty;
				_contextDescription = string.Empty;
				_contextDisplayDataResolved = true;
			}
			else if (contextManager == null)
			{
				_contextLabel = string.Empty;
				_contextDescription = string.Empty;
				_contextDisplayDataResolved = false;
			}
			else
			{
				_contextLabel = FormatContextLabel(contextManager, PrimaryContext);
				_contextDescription = FormatContextDescription(contextManager, this);
				_contextDisplayDataResolved = true;
			}
		}

		/// <summary>
		/// The new descriptor shares the same primary part instance and has a null secondary list
		/// that is marked resolved. Both original snapshots are shared by reference with the source
		/// descriptor.
		/// </summary>
		internal static ContextDataDescriptor CreateFromPrimaryContext(ContextDataDescriptor originalDescriptor)
		{
			ContextDataDescriptor contextDataDescriptor = new ContextDataDescriptor(originalDescriptor.PrimaryContext);
			contextDataDescriptor.InitializeParameterContext();
			contextDataDescriptor._originalUserPrimaryDataContext = originalDescriptor._originalUserPrimaryDataContext;
			contextDataDescriptor.UpdateSecondaryContext(null);
			contextDataDescriptor._originalUserSecondaryDataContext = originalDescriptor._originalUserSecondaryDataContext;
			return contextDataDescriptor;
		}

		/// <summary>
		/// The primary part and its original snapshot come from the source descriptor; the
		/// secondary handling depends on userSuppliedSecondaryContext.
		/// </summary>
		internal static ContextDataDescriptor CreateFrom(ContextDataDescriptor originalDescriptor, IEnumerable<DataContextPart> newSecondaryContext, bool userSuppliedSecondaryContext)
		{
			ContextDataDescriptor contextDataDescriptor = new ContextDataDescriptor(originalDescriptor.PrimaryContext);
			contextDataDescriptor.InitializeParameterContext();
			contextDataDescriptor._originalUserPrimaryDataContext = originalDescriptor._originalUserPrimaryDataContext;
			CreateSecondaryContext(originalDescriptor, contextDataDescriptor, newSecondaryContext, userSuppliedSecondaryContext);
			return contextDataDescriptor;
		}

		/// <summary>
		/// The converted part becomes the live primary part, while the primary snapshot still comes
		/// from the source descriptor.
		/// </summary>
		internal static ContextDataDescriptor CreateFrom(ContextDataDescriptor originalDescriptor, DataContextPart convertedPrimaryPart, IEnumerable<DataContextPart> newSecondaryContext, bool userSuppliedSecondaryContext)
		{
			ContextDataDescriptor contextDataDescriptor = new ContextDataDescriptor(convertedPrimaryPart);
			contextDataDescriptor.InitializeParameterContext();
			contextDataDescriptor._originalUserPrimaryDataContext = originalDescriptor._originalUserPrimaryDataContext;
			CreateSecondaryContext(originalDescriptor, contextDataDescriptor, newSecondaryContext, userSuppliedSecondaryContext);
			return contextDataDescriptor;
		}

		/// <summary>
		/// Snapshots are taken from the given parts. The primary snapshot is taken before
		/// ReplaceSecondaryContext, because it resets the secondary snapshot.
		/// </summary>
		internal static ContextDataDescriptor CreateTemporary(DataContextPart primaryContext, ReadOnlyCollection<DataContextPart> secondaryContext)
		{
			ContextDataDescriptor contextDataDescriptor = new ContextDataDescriptor(primaryContext);
			contextDataDescriptor.InitializeOriginalUserPrimaryDataContext();
			contextDataDescriptor.InitializeParameterContext();
			contextDataDescriptor.ReplaceSecondaryContext(secondaryContext);
			return contextDataDescriptor;
		}

		/// <summary>
		/// With a null newSecondaryContext, the new descriptor keeps no secondary list, stays
		/// unresolved and has no secondary snapshot. User-supplied parts become the new snapshot;
		/// any other parts keep the source descriptor's snapshot.
		/// </summary>
		private static void CreateSecondaryContext(ContextDataDescriptor originalDescriptor, ContextDataDescriptor newDescriptor, IEnumerable<DataContextPart> newSecondaryContext, bool userSuppliedSecondaryContext)
		{
			if (newSecondaryContext != null)
			{
				if (userSuppliedSecondaryContext)
				{
					newDescriptor.ReplaceSecondaryContext(newSecondaryContext);
					return;
				}
				newDescriptor.UpdateSecondaryContext(newSecondaryContext);
				newDescriptor._originalUserSecondaryDataContext = originalDescriptor._originalUserSecondaryDataContext;
			}
		}

		internal static string FormatContextLabel(IContextManager contextManager, DataContextPart primaryPart)
		{
			return FormatContextLabel(contextManager, primaryPart, isPrimary: true);
		}

		internal static string FormatSecondaryContextLabel(IContextManager contextManager, DataContextPart secondaryPart)
		{
			return FormatContextLabel(contextManager, secondaryPart, isPrimary: false);
		}

		private static string FormatContextLabel(IContextManager contextManager, DataContextPart contextPart, bool isPrimary)
		{
			if (contextManager is ISupportContextDescription supportContextDescription)
			{
				// The call to the manager runs inside a monitored UI progress task labelled from a
				// resource string.
				using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("ContextDescriptor_RequestingContextDisplayName")))
				{
					return supportContextDescription.GetContextDisplayName(contextPart, isPrimary);
				}
			}
			// Fallback when the manager cannot describe contexts, with isPrimary unused: a
			// localized type name "X" and value 42 give "X: 42".
			return string.Format(CultureInfo.InvariantCulture, "{0}: {1}", ContextTypeConverter.LookupLocalizedName(contextPart.ContextType), contextPart.ContextValue);
		}

		internal static string FormatContextDescription(IContextManager contextManager, ContextDataDescriptor descriptor)
		{
			if (contextManager is ISupportContextDescription supportContextDescription)
			{
				using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("ContextDescriptor_RequestingContextDescription")))
				{
					return supportContextDescription.GetContextDescription(descriptor.FullContext);
				}
			}
			// Fallback text: the primary part's "type: value" line first, then one line for each
			// secondary part, separated by line breaks.
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", ContextTypeConverter.LookupLocalizedName(descriptor.PrimaryContext.ContextType), descriptor.PrimaryContext.ContextValue));
			if (descriptor.SecondaryContext != null)
			{
				foreach (DataContextPart secondaryContextPart in descriptor.SecondaryContext)
				{
					stringBuilder.AppendLine();
					stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", ContextTypeConverter.LookupLocalizedName(secondaryContextPart.ContextType), secondaryContextPart.ContextValue));
				}
				return stringBuilder.ToString();
			}
			return stringBuilder.ToString();
		}
	}
}
