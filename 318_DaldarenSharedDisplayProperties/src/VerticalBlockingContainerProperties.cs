using System;
using System.Runtime.Serialization;
using System.Security;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Holds information required for determining VBL to go on a truss.
	/// </summary>
	[Serializable()]
	public class VerticalBlockingContainerProperties : PropertiesBase, IPersist, ISerializable
	{
		/// <summary>
		/// The underlying byte values follow declaration order: OutsideIn 0, Forward 1, Reverse 2.
		/// Reordering the members changes the value held for a given choice.
		/// </summary>
		public enum PatternDirection : byte
		{
			[LocDisplayName(Strings.ID.PATTERN_DIRECTION_OPTION_STR_OUTSIDE_IN)]
			OutsideIn,
			[LocDisplayName(Strings.ID.PATTERN_DIRECTION_OPTION_FORWARD_STR)]
			Forward,
			[LocDisplayName(Strings.ID.PATTERN_DIRECTION_OPTION_REVERSE_STR)]
			Reverse,
		};


		/// <summary>
		/// Initializes a new instance of the <see cref="VerticalBlockingContainerProperties"/> class.
		/// </summary>
		public VerticalBlockingContainerProperties()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VerticalBlockingContainerProperties"/> class with the specified base properties.
		/// </summary>
		public VerticalBlockingContainerProperties(VerticalBlockingContainerProperties vbcpToCopy)
		{
			// The copy reads all seven byte settings through their properties. A new field has to
			// be added here, or copies will lose it.
			this.supporterStartPosition = vbcpToCopy.SupporterStartPosition;
			this.supporterSkipInterval = vbcpToCopy.SupporterSkipInterval;
			this.supportedStartPosition = vbcpToCopy.SupportedStartPosition;
			this.supportedSkipInterval = vbcpToCopy.SupportedSkipInterval;
			this.patternDirectionType = vbcpToCopy.PatternDirectionType;
			this.extensionStartPosition = vbcpToCopy.ExtensionStartPosition;
			this.extensionSkipInterval = vbcpToCopy.ExtensionSkipInterval;
		}
		/// <summary>
		/// Begins the creation of a copy of this <see cref="VerticalBlockingContainerProperties"/> object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public VerticalBlockingContainerProperties CreateCopy()
		{
			return new VerticalBlockingContainerProperties(this);
		}


		/// <summary>
		/// Gets and sets the SupporterStartPosition
		/// </summary>
		public byte SupporterStartPosition
		{
			get { return supporterStartPosition; }
			set { supporterStartPosition = value; }
		}
		/// <summary>
		/// Gets and sets the SupporterSkipInterval
		/// </summary>
		public byte SupporterSkipInterval
		{
			get { return supporterSkipInterval; }
			set { supporterSkipInterval = value; }
		}
		/// <summary>
		/// Gets and sets the SupportedStartPosition
		/// </summary>
		public byte SupportedStartPosition
		{
			get { return supportedStartPosition; }
			set { supportedStartPosition = value; }
		}
		/// <summary>
		/// Gets and sets the SupportedSkipInterval
		/// </summary>
		public byte SupportedSkipInterval
		{
			get { return supportedSkipInterval; }
			set { supportedSkipInterval = value; }
		}
		/// <summary>
		/// Gets and sets the PatternDirectionType
		/// </summary>
		public VerticalBlockingContainerProperties.PatternDirection PatternDirectionType
		{
			get { return patternDirectionType; }
			set { patternDirectionType = value; }
		}
		/// <summary>
		/// Gets and sets the ExtensionStartPosition
		/// </summary>
		public byte ExtensionStartPosition
		{
			get { return extensionStartPosition; }
			set { extensionStartPosition = value; }
		}
		/// <summary>
		/// Gets and sets the ExtensionSkipInterval
		/// </summary>
		public byte ExtensionSkipInterval
		{
			get { return extensionSkipInterval; }
			set { extensionSkipInterval = value; }
		}


		/// <summary>
		/// Start positions default to 1. The supporter skip interval defaults to 0, and the
		/// supported and extension skip intervals default to 1. The display wrapper offers 1 to 99
		/// for start positions and 0 to 99 for skip intervals.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			supporterStartPosition = 1;
			supporterSkipInterval = 0;
			supportedStartPosition = 1;
			supportedSkipInterval = 1;
			patternDirectionType = PatternDirection.OutsideIn;
			extensionStartPosition = 1;
			extensionSkipInterval = 1;
		}




		/// <summary>
		/// Deserialization constructor. SerializeHelper fills the fields.
		/// </summary>
		private VerticalBlockingContainerProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}




		#region Data
		private Byte supporterStartPosition;
		private Byte supporterSkipInterval;
		private Byte supportedStartPosition;
		private Byte supportedSkipInterval;
		private PatternDirection patternDirectionType;
		private Byte extensionStartPosition;
		private Byte extensionSkipInterval; 
		#endregion Data
	}
}
