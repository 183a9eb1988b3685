/*
 * Adapts a System.Diagnostics.Process to IProcess. Each send asks the factory for a new client
 * channel to the process, uses it once and disposes it, turning any failure into ProcessException.
 * Two wrappers are equal when their process id, machine name and process name match, so wrappers
 * around separate Process objects for the same running process compare equal.
 */
using System;
using System.Diagnostics;

namespace LormeNix.Infrastructure.Integration
{
   internal sealed class ProcessWrapper : IProcess
   {
      #region Private Fields

      private readonly Process _process;
      private readonly IClientChannelFactory<Process> _channelFactory;

      #endregion

      #region Construction

      public ProcessWrapper(Process process, IClientChannelFactory<Process> channelFactory)
      {
         if (process == null)
         {
            throw new ArgumentNullException("process");
         }

         if (channelFactory == null)
         {
            throw new ArgumentNullException("channelFactory");
         }

         _process = process;
         _channelFactory = channelFactory;
      }

      #endregion

      #region IProcess Members

      public void SendAsynchronousMessage(object message)
      {
         try
         {
            using (IClientChannel channel = CreateClientChannel())
            {
               channel.SendAsynchronousMessage(message);
            }
         }
         catch (Exception exception)
         {
            // Every failure, including connection timeouts and channel creation errors, becomes a
            // ProcessException with the original as its inner exception.
            throw new ProcessException("An error occurred while attempting to send an asynchronous message.  See the inner exception for details.", exception);
         }
      }

      public object SendSynchronousMessage(object message)
      {
         try
         {
            using (IClientChannel channel = CreateClientChannel())
            {
               // Returning inside the using still disposes the channel, after the reply has been
               // read.
               return channel.SendSynchronousMessage(message);
            }
         }
         catch (Exception exception)
         {
            throw new ProcessException("An error occurred while attempting to send a synchronous message.  See the inner exception for details.", exception);
         }
      }

      #endregion

      #region IEquatable<IProcess> Members

      public bool Equals(IProcess other)
      {
         // The == here compares references, so a wrapper always equals itself before any process
         // property is read.
         if (other == this)
         {
            return true;
         }

         if (other == null)
         {
            return false;
         }

         // The exact runtime type must match, so other IProcess implementations never equal a
         // wrapper.
         if (!GetType().Equals(other.GetType()))
         {
            return false;
         }

         var otherProcess = (ProcessWrapper) other;

         if (!Process.Id.Equals(otherProcess.Process.Id))
         {
            return false;
         }

         // Machine names are compared case-sensitively, so two spellings of the same machine's
         // name count as different.
         if (!Process.MachineName.Equals(otherProcess.Process.MachineName))
         {
            return false;
         }

         if (!Process.ProcessName.Equals(otherProcess.Process.ProcessName))
         {
            return false;
         }

         return true;
      }

      #endregion

      #region Public Methods

      public override bool Equals(object other)
      {
         return Equals(other as IProcess);
      }

      #endregion

      #region Public Methods

      public override int GetHashCode()
      {
         // Every field used here also takes part in Equals, so equal wrappers produce the same
         // hash.
         return Process.Id ^ Process.ProcessName.GetHashCode();   // Don't use MachineName in the hash code because all of the instances should be on the same machine.
      }

      #endregion

      #region Private Methods

      private IClientChannel CreateClientChannel()
      {
         // The factory derives the machine name and pipe name from the wrapped Process itself.
         return _channelFactory.CreateClientChannel(Process);
      }

      #endregion

      #region Private Properties

      private Process Process
      {
         get { return _process; }
      }

      #endregion
   }
}
