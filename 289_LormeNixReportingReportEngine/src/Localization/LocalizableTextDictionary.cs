using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.ReportEngine.Localization
{
	/// <summary>
	/// A serializable string-to-string map. The protected constructor lets binary deserialization
	/// rebuild its entries.
	/// </summary>
	[Serializable]
	public class LocalizableTextDictionary : Dictionary<string, string>
	{
		/// <summary>
		/// Serialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected LocalizableTextDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// Default constructor
		/// </summary>
		public LocalizableTextDictionary()
		{
		}
	}
}
