/*
 * Holds one option, whether plate labels show galvanization, which is true from both the field
 * initializer and Initialize. Clone gives a shallow copy, and Copy takes the flag from another
 * instance, ignoring null and self.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	[PersistentlySerializable]
	public class PlateLabelingSettings : PropertiesBase, ICloneable
	{
		public bool ShowGalvanization
		{
			get { return _showGalvanization; }
			set { _showGalvanization = value; }
		}
		private bool _showGalvanization = true;

		public PlateLabelingSettings()
		{
			Initialize();
		}

		private void Initialize()
		{
			_showGalvanization = true;
		}

		public override object Clone()
		{
			return (PlateLabelingSettings)this.MemberwiseClone();
		}

		public virtual void Copy(PlateLabelingSettings from)
		{
			if (from == null || this == from)
			{
				return;
			}

			this._showGalvanization = from.ShowGalvanization;
		}

		public override void InitializeDefaultValues()
		{
			Initialize();
		}
	}
}
