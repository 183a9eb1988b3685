/*
 * Holds the suppressed feature types under one fixed, shared settings id, and can produce copies
 * of itself.
 */
using System;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
	[Serializable]
	public class FeatureSuppressionSettings : ICloneable
	{
		[NonSerialized]
		private static Guid _settingsId = new Guid("DC230025-3208-46af-973D-59F80366718D");
		private FeatureSuppressionTypes _suppressionType;

		public static Guid SettingsId => _settingsId;

		public FeatureSuppressionTypes SuppressionTypes
		{
			get { return _suppressionType; }
			set
			{
				if (_suppressionType != value)
				{
					_suppressionType = value;
				}
			}
		}


		/// <summary>
		/// Starts from a shallow member copy, then hands both objects to CloningHelper.DeepCopy to
		/// fill in the copy.
		/// </summary>
		public object Clone()
		{
			object newObj = MemberwiseClone();
			CloningHelper.DeepCopy(this, ref newObj);
			return newObj;
		}
	}
}
