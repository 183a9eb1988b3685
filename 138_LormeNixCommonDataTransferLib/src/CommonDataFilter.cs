/*
 * Pairs a filter over setting Guids with a filter over provider filters; Reset clears both, and
 * IncludeAny is true when either of them includes anything.
 */
namespace LormeNix.Common.DataTransferLib
{
	public class CommonDataFilter
	{
		public void Reset()
		{
			_settings.Reset();
			_providers.Reset();
		}

		public ItemFilter<System.Guid> Settings
		{
			get { return _settings; }
		}
		ItemFilter<System.Guid> _settings = new ItemFilter<System.Guid>();

		public ItemFilter<ProviderIdFilter> Providers
		{
			get { return _providers; }
		}
		ItemFilter<ProviderIdFilter> _providers = new ItemFilter<ProviderIdFilter>();

		public bool IncludeAny
		{
			get { return _settings.IncludeAny || _providers.IncludeAny; }
		}
	}
}
