/*
 * WCF message contracts for sending a seals job. The request puts the Scheme settings in a header
 * and streams the job data as the message body, and the response returns its tracking numbers as a
 * header.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;

namespace LormeNix.TransferCenter.SharedTypes
{
    [MessageContract]
    [Serializable]
    public sealed class SendSealsJobRequest : PluginMessageRequest
    {
        private Scheme _settings;
        private Stream _dataStream;

        [MessageHeader]
        public Scheme Settings
        {
            get { return _settings; }
            set { SetObject(ref _settings, value); }
        }

        /// <summary>
        /// WCF requires a Stream body to be the only body member, which is why Settings travels as
        /// a header. Unlike the other setters here, this one accepts null.
        /// </summary>
        [MessageBodyMember]
        public Stream DataStream
        {
            get { return _dataStream; }
            set { SetObject(ref _dataStream, value); }
        }
    }

    [MessageContract]
    [Serializable]
    public sealed class SendSealsJobResponse : MessageResponseBase
    {
        private string[] _trackingNumbers;

        /// <summary>The tracking numbers that the server returned from sending the Seal job(s).</summary>
        [MessageHeader]
        public string[] TrackingNumbers
        {
            get { return _trackingNumbers; }
            // ToArray makes a new array, so later changes to the caller's array do not reach this
            // message; null becomes an empty array.
            set { Set(ref _trackingNumbers, (value ?? new String[0]).ToArray()); }
        }

        protected override void Init()
        {
            base.Init();
            TrackingNumbers = null;
        }
    }
}
