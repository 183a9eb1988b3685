using System;
using System.IO;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>Represents a potentially large block of memory.</summary>
	[PersistentlySerializable]
	[MigratedFrom("LormeNix.Infrastructure.Utilities", "LormeNix.Infrastructure.Utilities.MemoryBlob", "8.3.0")]
	[Serializable]
	public sealed class MemoryBlob : ICloneable
	{
		/// <summary>The default chunk size for the instance.</summary>
		/// <remarks>
		/// 1 MB is optimal.  Lets make sure we don't exceed the chunk size in a single byte[] since that is
		/// added to the large object heap, which makes garbage collection very poor.
		/// </remarks>
		private static int _defaultChunkSize = 1048576;

		/// <summary>The contents of the stream.</summary>
		/// <remarks>
		/// A structure with nested levels was chosen since this makes handling streams much easier.  The size of the outer byte[] will correspond to the number of outer elements which is determined by the number of chunks
		/// needed to represent the data.  Array elements can be recognized as their own memory stream since everything behaves as if the array were very large.  Additionally, this makes serialization much smaller
		/// since the types are all serializable by the BinaryFormatter and is supported in XamlServices.Save(...).
		/// </remarks>
		private byte[][] _value;

		/// <summary>The hash code for the instance, calculated on the fly and cached for subsequent calls.</summary>
		[NonSerialized]
		private int? _hashcode;

		/// <summary>Initializes a new instance of a <see cref="MemoryBlob"/>.</summary>
		public MemoryBlob()
		{
		}

		/// <summary>Initializes a new instance of a <see cref="MemoryBlob"/> with the specified data.</summary>
		/// <param name="array">The array of data to contain.</param>
		public MemoryBlob(byte[] array)
		{
			// A null array is rejected, while an empty array leaves the value null, which the rest
			// of the class treats as zero length.
			if (array == null)
				throw new ArgumentNullException("array");

			// Calculate the number of chunks that will be required to store 'value' and allocate
			int chunks = (int) Math.Ceiling((double) array.Length / _defaultChunkSize);
			// Zero chunks happens only for an empty array; skipping allocation keeps an empty blob
			// indistinguishable from a default-constructed one.
			if (chunks > 0)
			{
				_value = new byte[chunks][];

				// Optimized path if only one chunk is required.
				if (chunks == 1)
				{
					// The caller's array is stored without copying, so later changes to it show
					// through this blob and its cached hash code goes stale.
					_value[0] = array;
					return;
				}
				
				// Copy 'value' into our chunked structure
				long position = 0;
				// Example: 2,500,000 bytes at 1,048,576 per chunk gives chunks of 1,048,576,
				// 1,048,576 and 402,848.
				for (int c = 0; c < chunks; c++)
				{
					// Available number of bytes that hasn't been consumed is the minimum of the chunk size and what is left in the buffer since the last chunk may be smaller than the default chunk size
					int size = (int) Math.Min(array.Length - position, _defaultChunkSize);

					// Allocate the new chunk and populate its contents
					_value[c] = new byte[size];
					// The source offset is a long so arrays near the int limit still index
					// correctly.
					System.Array.Copy(array, position, _value[c], 0, size);
				
					// Advance the position to the next location in 'value'
					position += size;
				}
			}
		}
		
		/// <summary>Initializes a new instance of a <see cref="MemoryBlob"/> with the specified data.</summary>
		/// <param name="stream">The I/O stream containing the data.</param>
		public MemoryBlob(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			// Calculate the number of bytes available to read.
			long available = stream.Length - stream.Position;

			// Calculate the number of chunks that will be required to store 'value'
			int chunks = (int) Math.Ceiling((double) available / _defaultChunkSize);
			if (chunks > 0)
			{
				// Allocate the buffer of chunks
				_value = new byte[chunks][];

				// The read count is kept outside the chunk loop so a zero read in one chunk still
				// ends the loop of the next chunk immediately.
				int nchar = 0;
				for (int c = 0; c < chunks; c++)
				{
					// Calculate the number of bytes to read from the stream into the chunk.
					int size = (int) Math.Min(available, _defaultChunkSize);

					// Allocate the new chunk
					_value[c] = new byte[size];
					
					// Read the next chunk from the stream until it is full or its end is encountered.
					do
					{
						// The number of bytes read could be less then the number requested.
						nchar = stream.Read(_value[c], _value[c].Length - size, size);
						
						// The offset into the chunk is derived as length minus remaining size, so
						// decrementing size here is what advances the write position.
						size -= nchar;
						// Decremented per read rather than per chunk, so a short read at the end
						// of the stream leaves a positive remainder that triggers the exception
						// below.
						available -= nchar;
					}
					while ((size > 0) && (nchar > 0));				
				}
				
				// If bytes are still available after all chunks have been read then throw an exception.
				if (available > 0)
					throw new InvalidDataException("The contents of the data stream could not be completely read.");
			}
		}

		
		#region Properties
		/// <summary>Gets or sets the memory byte buffer.</summary>
		public byte[][] Value
		{
			get { return _value; }
			set
			{
				// Only a different array reference clears the hash; mutating bytes inside the
				// current array keeps the old cached hash until ResetHashCode is called.
				if (_value != value)
				{
					_value = value;

					// Invalidate the hash code since the contents have changed.
					_hashcode = null;
				}
			}
		}
		#endregion
		
		#region Methods
		/// <summary>Converts the value of the memory blob to a new readable data <see cref="Stream"/>.</summary>
		/// <returns>A <see cref="Stream"/> which allows the instance's byte[] to be read as it if were contained in a single <see cref="byte[]"/>.</returns>
		/// <remarks>
		/// The stream returned is a cheap wrapper which simulates the ability to read the contents of the memory blob as a single <see cref="byte[]"/>
		/// even though it may really be composed of many smaller <see cref="byte[]"/>.
		/// </remarks>
		public Stream ToStream()
		{
			// Throws before any stream is created if a chunk is null, so the stream never meets a
			// null chunk.
			ValidateState();

			// Allocate and return the stream
			return new ChunkedMemoryStream(this);
		}

		/// <summary>Converts the value of the memory blob to the equivalent <see cref="byte[]"/>.</summary>
		/// <returns>A new byte array.</returns>
		public byte[] ToArray()
		{
			// Run first so a null chunk surfaces as InvalidOperationException rather than a
			// NullReferenceException during copying.
			ValidateState();

			// Null should be considered an empty array.
			if (_value == null || _value.Length == 0)
				return new byte[0];

			// Optimized path if only one chunk is contained in _value
			if (_value.Length == 1)
				return (byte[]) _value[0].Clone();

			// The total buffer should include all the chunks
			byte[] buffer = new byte[Length()];

			// Copy the chunks into the final buffer
			long offset = 0;
			// Chunks may differ in size when Value was set directly, so each chunk's own length
			// advances the offset.
			foreach (var chunk in _value)
			{
				Array.Copy(chunk, 0, buffer, offset, chunk.Length);
				offset += chunk.Length;
			}
			return buffer;
		}

		/// <summary>Queries the length of this data in bytes.</summary>
		/// <returns>The length of this data in bytes.</returns>
		public long Length()
		{
			// Validation is repeated here because Length is public and the sum would otherwise
			// fail on a null chunk.
			ValidateState();

			if (_value != null)
				return _value.Sum(buffer => (long)buffer.Length);

			// This is okay to leave _value null because we don't want to unnecessarily allocate memory which could remain for a long time when we are expecting _value to be populated later, if at all.
			return 0;
		}

		/// <summary>Resets the cached hash code, forcing it to be recalculated the next time the hash code is requested.</summary>
		public void ResetHashCode()
		{
			// Needed after editing chunk contents in place, since the Value setter only notices a
			// new array reference.
			_hashcode = null;
		}
		#endregion
		#region Object Overrides
		/// <summary>Determines whether the specified <see cref="Object"/> is equal to the current instance.</summary>
		/// <param name="obj">The <see cref="Object"/> to compare with the current instance.</param>
		/// <returns><value>true</value> if the specified <see cref="Object"/> is equal to the current instance; otherwise, <value>false</value>.</returns>
		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			MemoryBlob other = obj as MemoryBlob;
			if (other == null)
				return false;

			// Ensure both instances are valid
			ValidateState();
			// Both sides are validated so the byte walk below never dereferences a null chunk in
			// either instance.
			other.ValidateState();

			// Test the length of this (long) in bytes.
			bool hasBuffer = (_value != null);
			bool otherHasBuffer = (other._value != null);
			// Lengths are summed as long so blobs over 2 GB compare correctly.
			long thisLength = (hasBuffer ? _value.Sum(buffer => (long) buffer.Length) : 0);
			long otherLength = (otherHasBuffer ? other._value.Sum(v => (long)v.Length) : 0);
			if (thisLength != otherLength)
				return false;
			// Equal zero length also covers a null value against an empty array, so the two count
			// as equal.
			if (thisLength == 0)
				return true;
		
			// Initialize length indices
			int thisArrayIndex = 0;
			int otherArrayIndex = 0;
			int thisChunkIndex = 0;
			int otherChunkIndex = 0;
		
			// Get the first chunks of bytes
			byte[] source = _value[thisArrayIndex];
			byte[] target = other._value[otherArrayIndex];
		
			// Test all the bytes in sequence for matches
			for (long i = 0; i < thisLength; i ++)
			{
				// The two blobs may chunk identically sized data differently, so each side keeps
				// its own chunk and offset.
				if (source[thisChunkIndex ++] != target[otherChunkIndex ++])
				{
					return false;
				}
	
				// Test this instance's current buffer for have consumed all of its data yet
				if (thisChunkIndex >= source.Length)
				{
					thisChunkIndex = 0;
					// On the final chunk the index stays put; the total length check above
					// guarantees no further read happens.
					if (_value.Length > (thisArrayIndex + 1))
					{
						source = _value[++ thisArrayIndex];
					}
				}

				// Test the other instance's current buffer for have consumed all of its data yet
				if (otherChunkIndex >= target.Length)
				{
					otherChunkIndex = 0;
					if (other._value.Length > (otherArrayIndex + 1))
					{
						target = other._value[++ otherArrayIndex];
					}
				}
			}

			return true;
		}

		/// <summary>Gets a hash code for the <see cref="Object"/> to which this method belongs.</summary>
		/// <returns>A hash code for the instance.</returns>
		/// <inheritdoc/>
		public override int GetHashCode()
		{
			// Check to see if the hash code has already been calculated.
			if (!_hashcode.HasValue)
			{
				ValidateState();

				int hashCode = 0;

				if (_value != null)
				{
					foreach (var chunk in _value)
					{
						foreach (var b in chunk)
						{
							// Avoid overflow exceptions.
							unchecked
							{
								// Shift-and-add over every byte in order, so identical content
								// split into different chunk sizes yields the same hash,
								// consistent with Equals.
								hashCode += (hashCode << 5) + hashCode ^ b;
							}
						}
					}
				}

				// Cached until the Value reference changes or ResetHashCode is called; it is not
				// serialized and is recomputed after deserialization.
				_hashcode = hashCode;
			}

			return _hashcode.Value;
		}

		/// <summary>Ensures that the instance is in a valid state such as to not contain any null chunks.</summary>
		/// <exception cref="InvalidOperationException">Thrown if the instance is in an invalid state.</exception>
		private void ValidateState()
		{
			if (_value != null)
			{
				if (_value.Any(item => item == null))
				{
					throw new InvalidOperationException("The Value property contains null elements");
				}
			}
		}
		#endregion
		#region ICloneable Members
		/// <summary>Clones this instance, creating a field-wise, deep copy.</summary>
		/// <returns>A new <see cref="MemoryBlob"/> which is deep copy, cloned from this instance.</returns>
		/// <inheritdoc/>
		public object Clone()
		{
			ValidateState();

			// Clone all the fields of this instance
			MemoryBlob cloned = new MemoryBlob();

			// Ensure the byte buffer, if it exists, is also cloned
			if (_value != null)
			{
				cloned._value = new byte[_value.Length][];
				for (int i = 0; i < _value.Length; i++)
				{
					cloned._value[i] = (byte[]) _value[i].Clone();
				}
			}

			return cloned;
		}
		#endregion
	}
}
