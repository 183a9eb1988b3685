/*
 * Wraps an existing text options object. On every get and set, word wrap and horizontal alignment
 * are translated between this library's enums and DevExpress enums through the converter classes;
 * nothing is cached.
 */
using DevExpress.Utils;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExTextOptions
	{
		private TextOptions _wrappedTextOptions;
		internal TextOptions WrappedTextOptions { get { return _wrappedTextOptions; } }

        public LormeNixDevExWordWrap WordWrap { get { return WordWrapEnumConverter.ConvertFromDevExpress(_wrappedTextOptions.WordWrap); } set { _wrappedTextOptions.WordWrap = WordWrapEnumConverter.ConvertFromLormeNix(value); } }

        public LormeNixDevExTextOptions(TextOptions options)
		{
			_wrappedTextOptions = options;
		}

		public LormeNixDevExHorzAlignment HAlignment { get { return HorzAlignmentConverter.ConvertFromDevExpress( _wrappedTextOptions.HAlignment); } set { _wrappedTextOptions.HAlignment = HorzAlignmentConverter.ConvertFromLormeNix(value); } }
	}
}
