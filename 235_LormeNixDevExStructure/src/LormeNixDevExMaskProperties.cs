/*
 * Wraps an editor's input-mask settings. The mask text and the display flag pass straight through,
 * and the mask type is translated between the enums with MaskTypeEnumConverter.
 */
using LormeNix.DevEx.Structure.Enums;
using DevExpress.XtraEditors.Mask;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExMaskProperties
	{
		private MaskProperties _wrappedMaskProperties;

		internal MaskProperties WrappedMaskProperties => _wrappedMaskProperties;

		public LormeNixDevExMaskProperties(MaskProperties props)
		{
			_wrappedMaskProperties = props;
		}

		public LormeNixDevExMaskType MaskType
		{
			get => MaskTypeEnumConverter.ConvertFromDevExpress(_wrappedMaskProperties.MaskType);
			set => _wrappedMaskProperties.MaskType = MaskTypeEnumConverter.ConvertFromLormeNix(value);
		}

		/// <summary>
		/// Kept as the raw DevExpress mask string; how it is read depends on MaskType.
		/// </summary>
		public string EditMask
		{
			get => _wrappedMaskProperties.EditMask;
			set => _wrappedMaskProperties.EditMask = value;
		}

		public bool UseMaskAsDisplayFormat
		{
			get => _wrappedMaskProperties.UseMaskAsDisplayFormat;
			set => _wrappedMaskProperties.UseMaskAsDisplayFormat = value;
		}

	}
}
