/*
 * Stores image settings as a protobuf-net message: a path, a file name, a percentage and a size
 * choice, each a plain get/set wrapper over a field. Each field's initializer equals its
 * [DefaultValue], so a fresh instance writes nothing. An empty message reads back as empty
 * strings, 0 and Full. The nested size enum defines the stored numbers for that choice.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AlveRen
{
    [global::System.Serializable, ProtoContract(Name = @"ConstructionDetails")]
    public class ConstructionDetails : global::ProtoBuf.IExtensible
    {
        private string _imagePath = "";
        [ProtoMember(1, IsRequired = false, Name = @"imagePath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string imagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; }
        }

        /// <summary>
        /// imagePath and imageFileName are kept as two separate strings, and nothing in this class
        /// combines them.
        /// </summary>
        private string _imageFileName = "";
        [ProtoMember(2, IsRequired = false, Name = @"imageFileName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string imageFileName
        {
            get { return _imageFileName; }
            set { _imageFileName = value; }
        }

        private int _imagePercentage = default(int);
        [ProtoMember(3, IsRequired = false, Name = @"imagePercentage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int imagePercentage
        {
            get { return _imagePercentage; }
            set { _imagePercentage = value; }
        }

        /// <summary>
        /// Full is value 0, and it is both the initializer and the [DefaultValue], so Full is never
        /// written. Choosing Small stores 1, and choosing Custom stores 2.
        /// </summary>
        private CDImageSizeEnum _imageSizeEnum = CDImageSizeEnum.Full;
        [ProtoMember(4, IsRequired = false, Name = @"imageSizeEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(CDImageSizeEnum.Full)]
        public CDImageSizeEnum imageSizeEnum
        {
            get { return _imageSizeEnum; }
            set { _imageSizeEnum = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Stored as the numbers 0 to 2, so existing members must keep their values. A new size
        /// needs an unused number.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"CDImageSizeEnum")]
        public enum CDImageSizeEnum
        {

            [global::ProtoBuf.ProtoEnum(Name = @"Full", Value = 0)]
            Full = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"Small", Value = 1)]
            Small = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"Custom", Value = 2)]
            Custom = 2
        }

    }

}
