using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LormeNix.Reporting.ReportingDatabaseTool.Runtime
{
	internal enum OutputDestination
	{
		None,
		Console,
		Debugger,
	}

	/// <summary>
	/// Single shared writer for all program output. Each message goes to the chosen destination
	/// and, once logging is set up, to the log writer as well.
	/// </summary>
	internal class TextOutput
	{
		public static readonly TextOutput Instance = new TextOutput();

		/// <summary>
		/// Determines the destination for text this user interface is writing.
		/// </summary>
		public OutputDestination Destination
		{
			get
			{
				return _destination;
			}

			set
			{
				_destination = value;
			}
		}

		/// <summary>
		/// When a debugger is attached at startup, output goes to the trace listeners instead of
		/// the console; setting Destination overrides this choice.
		/// </summary>
		private TextOutput()
		{
			// Choose console or debugger destination automatically. Without kernel32 (Mono off
			// Windows) the managed debugger flag answers instead.
			bool debuggerPresent;
			try
			{
				debuggerPresent = IsDebuggerPresent() != 0;
			}
			catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
			{
				debuggerPresent = Debugger.IsAttached;
			}

			if (debuggerPresent)
			{
				_destination = OutputDestination.Debugger;
			}
			else
			{
				_destination = OutputDestination.Console;
			}
		}

		/// <summary>
		/// Directs a message to the standard output stream.
		/// </summary>
		/// <param name="text">The message to write.</param>
		public void Write(string text)
		{
			// Null and empty text write nothing to either the destination or the log.
			if (string.IsNullOrEmpty(text))
			{
				return;
			}

			switch (_destination)
			{
				case OutputDestination.Console:
					Console.Out.Write(text);
					break;

				case OutputDestination.Debugger:
					Trace.Write(text);
					break;

				case OutputDestination.None:
					// Do nothing
					break;
			}

			// The log receives text even when Destination is None, so quiet runs can still log.
			if (_output != null)
			{
				_output.Write(text);
			}
		}
		
		/// <summary>
		/// Writes formatted text to the output.
		/// </summary>
		/// <param name="format">The formatting string and text.</param>
		/// <param name="args">Arguments supporting the formatting string.</param>
		public void Write(string format, params object[] args)
		{
			Write(string.Format(format, args));
		}

		/// <summary>
		/// Writes text to the output, adding a line ending.
		/// </summary>
		/// <param name="text">The text.</param>
		public void WriteLine(string text)
		{
			Write(text + Environment.NewLine);
		}

		/// <summary>
		/// Writes text to the output, adding a line ending.
		/// </summary>
		/// <param name="format">The formatting string and text.</param>
		/// <param name="args">Arguments supporting the formatting string.</param>
		public void WriteLine(string format, params object[] args)
		{
			// Formats with the current culture, in the same way as the other Write overload.
			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat(format, args);
			buffer.Append(Environment.NewLine);
			Write(buffer.ToString());
		}

		/// <summary>
		/// Instructs this output to also log text to a TextWriter.
		/// </summary>
		/// <param name="writer">The writer that also receives the output's text.</param>
		public void InitialiseLogging(TextWriter writer)
		{
			// Replaces any earlier writer and does not dispose it; passing null stops logging.
			_output = writer;
		}

		[DllImport("kernel32.dll")]
		static extern int IsDebuggerPresent();
		public override string ToString()
		{
			return _destination.ToString();
		}

		private OutputDestination _destination;
		private TextWriter _output;
	}
}
