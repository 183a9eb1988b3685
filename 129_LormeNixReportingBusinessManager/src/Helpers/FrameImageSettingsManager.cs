/*
 * Holds frame and member image settings in process-wide fields that are filled on first read. Each
 * getter asks FrameImageSettingsHelper to load its slot when the slot is null. The internal
 * setters let successful saves replace a slot, and FlushCache empties both slots so the next read
 * reloads them from storage.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.FrameImageHelper;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	public static class FrameImageSettingsManager
	{
		private static FrameSettings _currentFrameSettings;
		private static MemberSettings _currentMemberSettings;

		public static FrameSettings FrameImageSettings
		{
			get
			{
				FrameImageSettingsHelper.EnsureFrameImageSettingsAreCurrent(ref _currentFrameSettings);
				return _currentFrameSettings;
			}
			internal set => _currentFrameSettings = value;
		}

		public static MemberSettings MemberImageSettings
		{
			get
			{
				FrameImageSettingsHelper.EnsureMemberImageSettingsAreCurrent(ref _currentMemberSettings);
				return _currentMemberSettings;
			}
			internal set => _currentMemberSettings = value;
		}

		public static void FlushCache()
		{
			_currentFrameSettings = null;
			_currentMemberSettings = null;
		}
	}
}
