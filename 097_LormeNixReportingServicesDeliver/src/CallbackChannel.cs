using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Services.DeliveryServiceCallback;
using LormeNix.Reporting.Services.PageProcessingService;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;

namespace LormeNix.Reporting.Services.DeliveryService
{
	/// <summary>
	/// Wraps the <see cref="IDeliveryServiceCallback"/> communication between the Delivery Service and a client.
	/// </summary>
	public class CallbackChannel : IDeliveryServiceCallback, IQueueManager
	{
		/// <summary>
		/// 585000 ms is 9 minutes 45 seconds.
		/// </summary>
		private const int _keepAliveMessageInterval = 585000; // 9:45 min keep alive message interval
		private System.Guid _sessionId;
		private string _clientBaseAddress;
		private bool _isQueueManager;
		private IDeliveryServiceCallback _callback;
		private IClientChannel _channel;
		private QueueManagerClient _queueManager;
		private Timer _keepAliveTimer;

		#region Constructors
		/// <summary>
		/// Creates a new instance of <see cref="CallbackChannel"/>, that wraps communication to the PrintJobCallback.
		/// </summary>
		/// <param name="clientBaseAddress">The client's service base address.</param>
		/// <param name="callback">The client's callback.</param>
		/// <param name="isQueueManager">Whether the client is in charge of the queue.</param>
		public CallbackChannel(string clientBaseAddress, IDeliveryServiceCallback callback, bool isQueueManager)
		{
			// A fresh Guid per instance, so a client that reconnects gets a different SessionId.
			_sessionId = System.Guid.NewGuid();
			_clientBaseAddress = clientBaseAddress;
			_isQueueManager = isQueueManager;
			_callback = callback;
			// Null when the callback does not implement IClientChannel; State, IsReady,
			// NeedsCleanup and Cleanup all dereference it.
			_channel = ((callback as IClientChannel));
			if (_isQueueManager)
			{
				_queueManager = QueueManagerClient.ConfigureQueueManagerConnection(clientBaseAddress);
				// Only queue-manager instances own a timer; ResetKeepAliveTimer, and so the three
				// queue-manager methods, assume it exists.
				_keepAliveTimer = new Timer(OnKeepAliveTick, null, _keepAliveMessageInterval, _keepAliveMessageInterval);
			}
		}
		#endregion

		#region Internal Declarations
		/// <summary>
		/// Allows <see cref="CallbackChannelManager"/> to get notified when the channel is closed.  The normal <see cref="Closed"/> event breaks the encapsulation of the class.
		/// </summary>
		private event EventHandler _internalClosed;
		#endregion

		#region Events

		/// <summary>
		/// An event that is triggered when the channel is closed.
		/// </summary>
		public event EventHandler Closed
		{
			add
			{
				if (_internalClosed == null)
				{
					// Subscribe to the WCF channel events only when the first external handler
					// arrives, so the channels are hooked once no matter how many handlers are
					// added.
					_channel.Closed += new EventHandler(OnClientChannelClosed);
					if (_queueManager != null)
					{
						_queueManager.InnerChannel.Closed += new EventHandler(OnClientChannelClosed);
					}
				}
				_internalClosed += value;
			}
			remove
			{
				_internalClosed -= value;
				// Unhook from the WCF channels only once the last handler is removed; a new
				// EventHandler over the same method removes the earlier subscription because
				// delegates compare by target and method.
				if (_internalClosed == null)
				{
					_channel.Closed -= new EventHandler(OnClientChannelClosed);
					if (_queueManager != null)
					{
						_queueManager.InnerChannel.Closed -= new EventHandler(OnClientChannelClosed);
					}
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the path to the client's service base address
		/// </summary>
		public string ClientBaseAddress
		{
			get { return _clientBaseAddress; }
		}

		/// <summary>
		/// Gets the unique session id for this connection.
		/// </summary>
		public System.Guid SessionId
		{
			get { return _sessionId; }
		}

		/// <summary>
		/// Gets whether the Callback is in charge of the Queue
		/// </summary>		
		public bool IsQueueManager
		{
			get { return _isQueueManager; }
		}

		/// <summary>
		/// Gets the current state of the <see cref="ICommunicationObject"/>.
		/// </summary>
		public CommunicationState State
		{
			get { return _channel.State; }
		}

		/// <summary>
		/// Gets the current state of the <see cref="ICommunicationObject"/>
		/// </summary>
		public CommunicationState QueueManagerState
		{
			// A client that is not the queue manager reports Closed here, because it has no queue
			// manager connection.
			get { return _queueManager == null ? CommunicationState.Closed : _queueManager.State; }
		}

		/// <summary>
		/// Gets whether this object is in a state where it can receive calls.
		/// </summary>		
		public bool IsReady
		{
			get
			{
				bool isReady = _channel.State == CommunicationState.Opened;
				// A queue manager is ready only when both the callback channel and the queue
				// manager connection are Opened.
				if(isReady && _isQueueManager)
				{
					isReady = isReady && _queueManager.State == CommunicationState.Opened;
				}
				return isReady;
			}
		}

		/// <summary>
		/// Gets whether Cleanup needs to be called.
		/// </summary>		
		public bool NeedsCleanup
		{
			get
			{
				bool needsCleanup = _channel.State == CommunicationState.Faulted ||
									_channel.State == CommunicationState.Closing ||
									_channel.State == CommunicationState.Closed;
				// The queue manager connection is checked only when the callback channel itself
				// still looks usable.
				if(!needsCleanup && _isQueueManager)
				{
					needsCleanup = _queueManager.State == CommunicationState.Faulted ||
								_queueManager.State == CommunicationState.Closing ||
								_queueManager.State == CommunicationState.Closed;
				}
				return needsCleanup;
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// Calls <see cref="OnDeliveryStatusChanged"/> on the client side on callback.
		/// </summary>
		public void OnDeliveryStatusChanged(DeliveryJob job, DeliveryStatus status)
		{
			_callback.OnDeliveryStatusChanged(job, status);
		}

		/// <summary>
		/// Calls <see cref="OnProcessingQueueChanged"/> on the client side on callback.
		/// </summary>
		public void OnProcessingQueueChanged(DeliveryServiceStatus status,
												bool hasFailedJobs,
												List<DeliveryJob> jobList)
		{
			_callback.OnProcessingQueueChanged(status, hasFailedJobs, jobList);
		}

		/// <summary>
		/// Calls <see cref="OnKeepAlive"/> on the client side on callback.
		/// </summary>
		public void OnKeepAlive()
		{
			_callback.OnKeepAlive();
		}

		/// <summary>
		/// Calls <see cref="QueueManagerClient.ExecutePostProcessingCommand"/> on the Queue Manager
		/// </summary>
		public bool ExecutePostProcessingCommand(PostProcessCommandInfo commandInfo)
		{
			// Any call to the queue manager counts as traffic, so the next keep-alive is pushed a
			// full interval later.
			ResetKeepAliveTimer();
			return _queueManager.ExecutePostProcessingCommand(commandInfo);
		}

		/// <summary>
		/// Calls <see cref="QueueManagerClient.ExecuteStagingAreaCommand"/> on the Queue Manager
		/// </summary>
		public void ExecuteStagingAreaCommand(ref StagingAreaCommandInfo commandInfo)
		{
			ResetKeepAliveTimer();
			_queueManager.ExecuteStagingAreaCommand(ref commandInfo);
		}

		/// <summary>
		/// Calls <see cref="QueueManagerClient.KeepAlive"/> on the Queue Manager
		/// </summary>
		public void KeepAlive()
		{
			ResetKeepAliveTimer();
			_queueManager.KeepAlive();
		}

		/// <summary>
		/// Close down the underlying client channel.  We need to do this so that we can call back to the client.
		/// </summary>
		public void Cleanup()
		{
			// Dispose the timer first so no tick can fire while the channels are being torn down.
			if (_keepAliveTimer != null)
			{
				_keepAliveTimer.Dispose();
			}
			try
			{
				// A faulted channel cannot be closed gracefully and must be aborted; Close on a
				// faulted channel throws.
				if(State == CommunicationState.Faulted)
				{
					_channel.Abort();
				}
				else if (State != CommunicationState.Closed)
				{
					_channel.Close();
				}
			}
			catch (System.Exception)
			{
				// Close can throw on timeout or communication errors; Abort then releases the
				// channel without waiting.
				if (State != CommunicationState.Closed)
				{
					_channel.Abort();
				}
			}
			finally
			{
				// Clear the references even when Close or Abort throws, so a later call to Cleanup
				// never touches the same channel again.
				_channel = null;
				_callback = null;
			}
			if(_queueManager != null)
			{
				try
				{
					// Same close-or-abort order as for the callback channel, applied to the queue
					// manager connection.
					if (QueueManagerState == CommunicationState.Faulted)
					{
						_queueManager.Abort();
					}
					else if (QueueManagerState != CommunicationState.Closed)
					{
						_queueManager.Close();
					}
				}
				catch (System.Exception)
				{
					if (QueueManagerState != CommunicationState.Closed)
					{
						_queueManager.Abort();
					}
				}
				finally
				{
					// Once this is null, QueueManagerState reports Closed.
					_queueManager = null;
				}
			}			
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Called when the callback channel to the client is closed.
		/// </summary>
		private void OnClientChannelClosed(object sender, EventArgs e)
		{
			if (_internalClosed != null)
			{
				_internalClosed(this, e);
			}
			else
			{
				// With no listener left, detach from both channels so this object stops receiving
				// their Closed events.
				_channel.Closed -= new EventHandler(OnClientChannelClosed);
				if (_queueManager != null) _queueManager.InnerChannel.Closed -= new EventHandler(OnClientChannelClosed);
			}
		}

		/// <summary>
		/// Sends a message to the client if the ket alive interval has elapsed
		/// </summary>
		private void OnKeepAliveTick(object state)
		{
			try
			{
				if (IsReady)
					KeepAlive();
				else
					_keepAliveTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
			}
			catch (System.Exception)
			{
				// Runs on a timer thread, so nothing may escape; the channel state is checked
				// again on the next tick.
			}
		}

		/// <summary>
		/// Resets the keep alive timer because a messages has been sent
		/// </summary>
		private void ResetKeepAliveTimer()
		{
			_keepAliveTimer.Change(_keepAliveMessageInterval, _keepAliveMessageInterval);
		}

		#endregion

	}
}
