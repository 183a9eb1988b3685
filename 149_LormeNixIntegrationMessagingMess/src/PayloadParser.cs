using System;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Use the Message Type id to parse a message payload into an object
	/// </summary>
	public class PayloadParser : IPayloadParser
	{
		#region Constructor

		/// <summary>
		/// The mapping is kept as given, so entries added to it later are still used.
		/// </summary>
		public PayloadParser(IDictionary<Guid, Func<byte[], IPayloadData>> parseMapping) 
		{
			_parseMapping = parseMapping;
		}

		#endregion

		/// <summary>
		/// Parse a message into an Object that can be processed
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>The Payload Object</returns>
		public IPayloadData Parse(IIntegrationMessage message)
		{
			// A type id with no mapping yields null instead of throwing; callers must check for
			// null.
			if (!_parseMapping.TryGetValue(message.MessageTypeId, out Func<Byte[], IPayloadData> parseFunction))
			{
				return null;
			}
			// The mapped function receives Data as it stands, even when it is null or empty.
			return parseFunction.Invoke(message.Data);
		}

		#region Private Members
		private IDictionary<Guid, Func<Byte[], IPayloadData>> _parseMapping;
		#endregion
	}
}
