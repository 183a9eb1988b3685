/*
 * Holds project-level report data as a protobuf-net message. It has twelve text fields for the
 * project and its people and place, a text GUID, and an optional nested MemberInfo message under
 * tag 14. The strings start empty, and like the nested member they are omitted from the stream
 * while they equal their DefaultValue. Callers read and set the properties directly. Nothing here
 * formats, validates or links the values, so any text, including empty, is accepted as it stands.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AlveRen {
	[Serializable]
	[ProtoContract(Name=@"ReportInformation")]
	public class ReportInformation : global::ProtoBuf.IExtensible {
		/// <summary>
		/// Backs memberInfo (tag 14). It has no initializer, so it stays null unless a caller sets
		/// it or a stream supplies it, and code reaching into it must check for null first.
		/// </summary>
		private MemberInfo _memberInfo;
		public ReportInformation() {}

		private string _strProjectFilelocation = "";
		[ProtoMember(1, IsRequired = false, Name=@"strProjectFilelocation", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strProjectFilelocation {
			get { return _strProjectFilelocation; }
			set { _strProjectFilelocation = value; }
		}

		private string _strProjectFileName = "";
		[ProtoMember(2, IsRequired = false, Name=@"strProjectFileName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strProjectFileName {
			get { return _strProjectFileName; }
			set { _strProjectFileName = value; }
		}

		private string _strProjectName = "";
		[ProtoMember(3, IsRequired = false, Name=@"strProjectName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strProjectName {
			get { return _strProjectName; }
			set { _strProjectName = value; }
		}

		private string _strAddress = "";
		[ProtoMember(4, IsRequired = false, Name=@"strAddress", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strAddress {
			get { return _strAddress; }
			set { _strAddress = value; }
		}

		private string _strSpecifier = "";
		[ProtoMember(5, IsRequired = false, Name=@"strSpecifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strSpecifier {
			get { return _strSpecifier; }
			set { _strSpecifier = value; }
		}

		private string _strCity = "";
		[ProtoMember(6, IsRequired = false, Name=@"strCity", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strCity {
			get { return _strCity; }
			set { _strCity = value; }
		}

		private string _strState = "";
		[ProtoMember(7, IsRequired = false, Name=@"strState", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strState {
			get { return _strState; }
			set { _strState = value; }
		}

		/// <summary>
		/// The zip is kept as a string, so leading zeros survive a round trip.
		/// </summary>
		private string _strZip = "";
		[ProtoMember(8, IsRequired = false, Name=@"strZip", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strZip {
			get { return _strZip; }
			set { _strZip = value; }
		}

		private string _strDesigner = "";
		[ProtoMember(9, IsRequired = false, Name=@"strDesigner", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strDesigner {
			get { return _strDesigner; }
			set { _strDesigner = value; }
		}

		private string _strCustomer = "";
		[ProtoMember(10, IsRequired = false, Name=@"strCustomer", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strCustomer {
			get { return _strCustomer; }
			set { _strCustomer = value; }
		}

		private string _strCompany = "";
		[ProtoMember(11, IsRequired = false, Name=@"strCompany", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strCompany {
			get { return _strCompany; }
			set { _strCompany = value; }
		}

		private string _strMisc = "";
		[ProtoMember(12, IsRequired = false, Name=@"strMisc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string strMisc {
			get { return _strMisc; }
			set { _strMisc = value; }
		}

		/// <summary>
		/// Here the GUID is text, unlike the byte array in ConnectorInformation. The empty default
		/// is not written, and a reader with no tag 13 keeps "".
		/// </summary>
		private string _GUID = "";
		[ProtoMember(13, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string GUID {
			get { return _GUID; }
			set { _GUID = value; }
		}

		/// <summary>
		/// The member is written as a length-delimited nested MemberInfo. A null value writes
		/// nothing for tag 14, so reading such a stream leaves memberInfo null.
		/// </summary>
		[ProtoMember(14, IsRequired = false, Name = @"memberInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public global::AlveRen.MemberInfo memberInfo {
			get { return _memberInfo; }
			set { _memberInfo = value; }
		}

		/// <summary>
		/// This is the same store for unknown tags as in the other message classes, null until the
		/// serializer first needs it.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}
}
