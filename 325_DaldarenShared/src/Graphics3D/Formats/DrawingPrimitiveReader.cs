using System;
using System.IO;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared.Graphics3D.Formats
{
	/// <summary>
	/// A common base class for the readers of 3d drawings.
	/// </summary>
	public abstract class DrawingPrimitiveReader : IDisposable
	{
		#region Abstract Methods

		/// <summary>
		/// Reads the primitives from the input stream/source file.
		/// </summary>
		/// <returns></returns>
		public abstract PrimitiveBuffer ReadPrimitives();

		#endregion

		/// <summary>
		/// The current input/base stream for this reader.
		/// </summary>
		/// <value>The input/base stream.</value>
		public Stream BaseStream
		{
			// Either the caller's stream or the file stream opened by the path constructor; Close
			// closes it in both cases.
			get { return inputStream; }
		}

		/// <summary>
		/// The current base path (if any) for this reader.
		/// </summary>
		/// <value>The input path.</value>
		public string BasePath
		{
			// Null whenever the reader was built from a non-file stream.
			get
			{
				FileStream fileStream = inputStream as FileStream;
				if (fileStream != null)
				{
					return fileStream.Name;
				}

				return null;
			}
		}

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the DrawingPrimitiveReader class using
		/// the specified stream to read the drawing primitives from.
		/// </summary>
		/// <param name="stream">Stream to read drawing primitives from.</param>
		/// <exception cref="ArgumentNullException">Thrown if the 'stream' argument is null.</exception>
		protected DrawingPrimitiveReader(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream", "Must specify valid stream");
			}
			inputStream = stream;
		}

		/// <summary>
		/// Initializes a new instance of the DrawingPrimitiveReader class, given
		/// a specified path.
		/// </summary>
		/// <param name="path">The path of the file to read the drawing primitives from.</param>
		/// <exception cref="ArgumentNullException">Thrown if the 'path' argument is null.</exception>
		/// <exception cref="FileNotFoundException">Thrown if the 'path' does not exist on the file system.</exception>
		protected DrawingPrimitiveReader(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path", "Must specify non-null path.");
			}
			// The existence check gives a clear FileNotFoundException; the file can still vanish
			// before it is opened on the next line.
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("The file name/path was not found.", path);
			}

			// Opened read-only and owned by this reader; it stays open until Close or Dispose.
			FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
			inputStream = fileStream;
		}

		#endregion Constructors

		#region IDisposable implementation

		/// <summary>
		/// Closes the current input stream and releases the resources associated with the current reader.
		/// </summary>
		public void Close()
		{
			// First close the underlying stream.
			inputStream.Close();
		}

		/// <summary>
		/// Clean up and dispose of all resources this class holds.
		/// </summary>
		public virtual void Dispose()
		{
			Close();
		}
		#endregion


		#region Fields

		/// <summary>
		/// Store off the specific base (typically input) stream.
		/// </summary>
		private Stream inputStream = null;

		#endregion Fields
	}
}
namespace Daldaren.Shared.Graphics3D.Formats
{
	using System;
	using System.IO;
	using Daldaren.Shared.DrawingPrimitives;

	/// <summary>
	/// A common base class for the exporters of 3d drawings.
	/// </summary>
	public abstract class DrawingPrimitiveWriter : IDisposable
	{
		#region Abstract Methods

		/// <summary>
		/// Writes the primitives to the output stream.
		/// </summary>
		/// <param name="primitives">The primitives.</param>
		public abstract void WritePrimitives(PrimitiveBuffer primitives);

		#endregion

		/// <summary>
		/// The current output stream for this writer.
		/// </summary>
		/// <value>The output/base stream.</value>
		public Stream BaseStream
		{
			// Closing the writer disposes this stream, including one supplied by the caller.
			get { return outputStream; }
		}

		/// <summary>
		/// The current base path (if any) for this writer.
		/// </summary>
		/// <value>The output path.</value>
		public string BasePath
		{
			get
			{
				FileStream fileStream = outputStream as FileStream;
				if (fileStream != null)
				{
					return fileStream.Name;
				}

				return null;
			}
		}

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the DrawingPrimitiveWriter class using
		/// the specified stream to write the drawing primitives to.
		/// </summary>
		/// <param name="stream">Stream to write the drawing primitives to.</param>
		/// <exception cref="ArgumentNullException">Thrown if the 'stream' argument is null.</exception>
		protected DrawingPrimitiveWriter(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream", "Must specify valid stream");
			}
			outputStream = stream;
		}

		/// <summary>
		/// Initializes a new instance of the DrawingPrimitiveWriter class, given
		/// a specified path.  If a file currently exists by the path specified
		/// it will be overwritten.
		/// </summary>
		/// <param name="path">The full path to save the drawing file to.</param>
		/// <exception cref="ArgumentNullException">Thrown if the 'path' argument is null.</exception>
		protected DrawingPrimitiveWriter(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path", "Must specify non-null path.");
			}
			// FileMode.Create truncates an existing file, so a failed export leaves the old
			// drawing lost.
			FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
			outputStream = fileStream;
		}

		#endregion Constructors

		#region IDisposable implementation

		/// <summary>
		/// Closes the current output stream and releases the resources associated with the current writer.
		/// </summary>
		public void Close()
		{
			// First dispose of the underlying stream.
			outputStream.Dispose();
		}

		/// <summary>
		/// Clean up and dispose of all resources this class holds.
		/// </summary>
		public virtual void Dispose()
		{
			Close();
		}
		#endregion

		#region Fields

		/// <summary>
		/// Store off the specific base (typically output) stream.
		/// </summary>
		private Stream outputStream = null;
		#endregion Fields
	}
}
