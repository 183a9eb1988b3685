/*
 * Holds member and joint labeling choices and three integer label template numbers for wood, metal
 * web and turbo web members. Construction and InitializeDefaultValues share Initialize, Clone
 * makes a shallow copy, and Copy overwrites an existing instance in place.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Utilities;

namespace LormeNix.Defaults
{
	[Serializable]
	[PersistentlySerializable]
	public class MemberJointLabelingSettings : PropertiesBase, ICloneable
	{
		private MemberLabelingType _labelType;
		private MemberLabelingOptions _labelOption;
		private JointLabelOptions _jointLabelOption;
		/// <summary>
		/// The template numbers are plain integers with no range check here; Initialize sets each
		/// one to 2.
		/// </summary>
		private int _woodMemberLabelTemplate;
		private int _metalWebMemberLabelTemplate;
		private int _turboWebMemberLabelTemplate;

		/// <summary>Determines how members should be labeled</summary>
		public MemberLabelingType LabelType { get { return _labelType; } set { _labelType = value; } }
		/// <summary>Determines if members label should be with our without size</summary>
		public MemberLabelingOptions LabelOption { get { return _labelOption; } set { _labelOption = value; } }
		/// <summary>Determines if joints labels should be with numbers or letters or none</summary>
		public JointLabelOptions JointLabelOption { get { return _jointLabelOption; } set { _jointLabelOption = value; } }
		public int WoodMemberLabelTemplate 
		{ 
			get { return _woodMemberLabelTemplate; }  
			set { _woodMemberLabelTemplate = value; } 
		}
		public int MetalWebMemberLabelTemplate 
		{ 
			get { return _metalWebMemberLabelTemplate; }  
			set { _metalWebMemberLabelTemplate = value; } 
		}
		public int TurboWebMemberLabelTemplate 
		{ 
			get { return _turboWebMemberLabelTemplate; }  
			set { _turboWebMemberLabelTemplate = value; } 
		}

		public MemberJointLabelingSettings()
		{
			Initialize();
		}

		/// <summary>
		/// Defaults are LABEL_DUPLICATES_L_TO_R, labels without size, numbered joints, and a value
		/// of 2 for each template. The method is public, so a caller can reset an existing
		/// instance.
		/// </summary>
		public void Initialize()
		{
			LabelType = MemberLabelingType.LABEL_DUPLICATES_L_TO_R;
			LabelOption = MemberLabelingOptions.LABEL_WITHOUT_SIZE;
			JointLabelOption = JointLabelOptions.Numbers;
			WoodMemberLabelTemplate = 2;
			MetalWebMemberLabelTemplate = 2;
			TurboWebMemberLabelTemplate = 2;
		}

		/// <summary>
		/// Shallow copy made with MemberwiseClone; later assignments to the clone's properties do
		/// not change the source.
		/// </summary>
		public override object Clone()
		{
			return (MemberJointLabelingSettings)this.MemberwiseClone();
		}

		/// <summary>
		/// A null or same-instance source returns without changes, so Copy(null) keeps the current
		/// labels; every value is set through its property.
		/// </summary>
		public virtual void Copy(MemberJointLabelingSettings from)
		{
			if (from == null || this == from)
			{
				return;
			}

			LabelType = from.LabelType;
			LabelOption = from.LabelOption;
			JointLabelOption = from.JointLabelOption;
			WoodMemberLabelTemplate = from.WoodMemberLabelTemplate;
			MetalWebMemberLabelTemplate = from.MetalWebMemberLabelTemplate;
			TurboWebMemberLabelTemplate = from.TurboWebMemberLabelTemplate;
		}

		public override void InitializeDefaultValues()
		{
			Initialize();
		}
	}
}
