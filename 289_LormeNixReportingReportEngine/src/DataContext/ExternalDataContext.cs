/*
 * Pairs a primary part with its secondary parts, as produced by
 * DataContextHelper.TryParseContextString. The secondaries are copied into a private list, and
 * null becomes an empty one. As a result, HasSecondaryContext is false for both null and empty
 * input, and later changes to the caller's collection are not seen. SecondaryContext hands out a
 * read-only view of that list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.Utilities;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
	public class ExternalDataContext
	{
		public ExternalDataContext(DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext)
		{
			_primaryContext = primaryContext;
			if (secondaryContext != null)
			{
				_secondaryContext = new List<DataContextPart>(secondaryContext);
			}
			else
			{
				_secondaryContext = new List<DataContextPart>(0);
			}
		}

		public DataContextPart PrimaryContext
		{
			get
			{
				return _primaryContext;
			}
		}

		public ReadOnlyCollection<DataContextPart> SecondaryContext
		{
			get
			{
				return _secondaryContext.AsReadOnly();
			}
		}

		public bool HasSecondaryContext
		{
			get
			{
				return (_secondaryContext.Count > 0);
			}
		}

		private DataContextPart _primaryContext;
		private List<DataContextPart> _secondaryContext;
	}
}
