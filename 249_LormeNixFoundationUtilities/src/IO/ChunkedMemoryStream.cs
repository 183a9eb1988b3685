using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Memory stream that keeps its contents in chunks of at most 1 MB instead of one large array,
	/// so large data stays off the large object heap; the counterpart of <see cref="MemoryBlob"/>.
	/// </summary>
	public class ChunkedMemoryStream : Stream
	{
		/// <summary>The size of the chunks allocated while writing, the same as a blob's chunks.</summary>
		private const int ChunkSize = 1048576;

		private readonly List<byte[]> _chunks = new List<byte[]>();
		private readonly bool _writable;
		private long _length;
		private long _position;

		/// <summary>Initializes a new, empty and writable stream.</summary>
		public ChunkedMemoryStream()
		{
			_writable = true;
		}

		/// <summary>Initializes a read-only stream over the chunks of the blob, without copying them.</summary>
		/// <param name="blob">The blob whose contents are read.</param>
		public ChunkedMemoryStream(MemoryBlob blob)
		{
			if (blob == null)
				throw new ArgumentNullException("blob");

			if (blob.Value != null)
				_chunks.AddRange(blob.Value);
			_length = _chunks.Sum(chunk => (long) chunk.Length);
		}

		public override bool CanRead => true;

		public override bool CanSeek => true;

		public override bool CanWrite => _writable;

		public override long Length => _length;

		public override long Position
		{
			get { return _position; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				_position = value;
			}
		}

		/// <summary>Copies the whole contents of the stream, whatever its position, into a new blob.</summary>
		/// <returns>A blob holding the bytes of the stream in chunks of at most 1 MB.</returns>
		public MemoryBlob ToBlob()
		{
			var value = new List<byte[]>();
			long remaining = _length;

			foreach (var chunk in _chunks)
			{
				if (remaining <= 0)
					break;

				var copy = new byte[Math.Min(chunk.Length, remaining)];
				Array.Copy(chunk, copy, copy.Length);
				value.Add(copy);
				remaining -= copy.Length;
			}

			return new MemoryBlob { Value = value.Count > 0 ? value.ToArray() : null };
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			if (offset < 0 || count < 0 || buffer.Length - offset < count)
				throw new ArgumentOutOfRangeException("count");

			int total = 0;
			while (total < count && _position < _length)
			{
				var chunk = Locate(_position, out int chunkOffset);
				int size = (int) Math.Min(Math.Min(count - total, chunk.Length - chunkOffset), _length - _position);

				Array.Copy(chunk, chunkOffset, buffer, offset + total, size);
				total += size;
				_position += size;
			}

			return total;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (!_writable)
				throw new NotSupportedException("The stream over a memory blob is read-only.");
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			if (offset < 0 || count < 0 || buffer.Length - offset < count)
				throw new ArgumentOutOfRangeException("count");

			EnsureCapacity(_position + count);

			int written = 0;
			while (written < count)
			{
				var chunk = Locate(_position, out int chunkOffset);
				int size = Math.Min(count - written, chunk.Length - chunkOffset);

				Array.Copy(buffer, offset + written, chunk, chunkOffset, size);
				written += size;
				_position += size;
			}

			_length = Math.Max(_length, _position);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;
				case SeekOrigin.Current:
					Position = _position + offset;
					break;
				default:
					Position = _length + offset;
					break;
			}

			return _position;
		}

		public override void SetLength(long value)
		{
			if (!_writable)
				throw new NotSupportedException("The stream over a memory blob is read-only.");
			if (value < 0)
				throw new ArgumentOutOfRangeException("value");

			if (value < _length)
			{
				// Keep the chunks that reach the new length and clear the cut-off bytes of the last
				// one, so a later growth reads zeros, as a memory stream does.
				long kept = 0;
				int count = 0;
				while (kept < value)
					kept += _chunks[count++].Length;
				_chunks.RemoveRange(count, _chunks.Count - count);

				if (kept > value)
				{
					var last = _chunks[count - 1];
					Array.Clear(last, (int) (last.Length - (kept - value)), (int) (kept - value));
				}
			}
			else
			{
				EnsureCapacity(value);
			}

			_length = value;
		}

		public override void Flush()
		{
		}

		/// <summary>Finds the chunk holding the byte at the position and the offset of the byte in it.</summary>
		private byte[] Locate(long position, out int chunkOffset)
		{
			foreach (var chunk in _chunks)
			{
				if (position < chunk.Length)
				{
					chunkOffset = (int) position;
					return chunk;
				}

				position -= chunk.Length;
			}

			throw new ArgumentOutOfRangeException("position");
		}

		private void EnsureCapacity(long capacity)
		{
			long current = _chunks.Sum(chunk => (long) chunk.Length);
			while (current < capacity)
			{
				_chunks.Add(new byte[ChunkSize]);
				current += ChunkSize;
			}
		}
	}
}
