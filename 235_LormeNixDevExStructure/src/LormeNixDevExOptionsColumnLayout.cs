/*
 * Wraps a DevExpress column layout options object and passes its StoreAllOptions flag straight
 * through for reads and writes.
 */
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExOptionsColumnLayout
	{
		private OptionsColumnLayout _wrappedOptionsColumnLayout;

		public LormeNixDevExOptionsColumnLayout(OptionsColumnLayout layout)
		{
			_wrappedOptionsColumnLayout = layout;
		}

		public bool StoreAllOptions
		{
			get
			{
				return _wrappedOptionsColumnLayout.StoreAllOptions;
			}

			set
			{
				_wrappedOptionsColumnLayout.StoreAllOptions = value;
			}
		}
	}
}
