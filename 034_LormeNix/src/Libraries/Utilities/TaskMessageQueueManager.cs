using System.Messaging;

namespace LormeNix.Libraries.Utilities
{
	/// <summary>Opens the message queues through which other programs tell the library that a task is done.</summary>
	public class TaskMessageQueueManager
	{
		/// <summary>The queue at the given path, made when it does not exist yet.</summary>
		public MessageQueue getQueue(string path)
		{
			return MessageQueue.Exists(path) ? new MessageQueue(path) : MessageQueue.Create(path);
		}
	}
}
