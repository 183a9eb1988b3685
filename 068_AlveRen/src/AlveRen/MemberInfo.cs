/*
 * Carries four text values for one member (design tag, label, level and selected product name) as
 * a protobuf-net message with tags 1 to 4. Each starts as an empty string, which matches its
 * DefaultValue and so is left out when written. Tags it does not define are kept in
 * extensionObject and written back.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AlveRen {
	[Serializable]
	[ProtoContract(Name = @"MemberInfo")]
	public class MemberInfo : global::ProtoBuf.IExtensible {
		public MemberInfo() {}

		private string _DesignTag = "";
		[ProtoMember(1, IsRequired = false, Name=@"DesignTag", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string DesignTag {
			get { return _DesignTag; }
			set { _DesignTag = value; }
		}

		private string _Label = "";
		[ProtoMember(2, IsRequired = false, Name=@"Label", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string Label {
			get { return _Label; }
			set { _Label = value; }
		}

		private string _Level = "";
		[ProtoMember(3, IsRequired = false, Name=@"Level", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string Level {
			get { return _Level; }
			set { _Level = value; }
		}

		private string _SelectedproductName = "";
		[ProtoMember(4, IsRequired = false, Name=@"SelectedproductName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string SelectedproductName {
			get { return _SelectedproductName; }
			set { _SelectedproductName = value; }
		}

		/// <summary>
		/// The serializer creates this store only on demand, so it is null until an unknown tag is
		/// read or an extension is requested.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
