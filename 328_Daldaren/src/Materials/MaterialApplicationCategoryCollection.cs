/*
 * Stores a set of application categories as bits in a fixed array of 64-bit words. Add, remove,
 * union, membership, count and ordered enumeration all work directly on those words, with category
 * value v kept at word v / 64, bit v % 64. Changes raise an IsModified flag unless they are made
 * between BeginInit and EndInit. The same words are written both by .NET serialization under the
 * key "bt" and by the binary Write and reader constructor. The binary form carries a word count,
 * so data with a different word count still loads.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Materials.DAL;

namespace Daldaren.Materials
{
	#region MaterialApplicationCategoryCollection
	/// <summary>
	/// A set of application categories stored as a 256-bit mask over CatArrayCount longs, with one
	/// bit per enum value.
	/// </summary>
	[Serializable]
	public sealed class MaterialApplicationCategoryCollection : ICollection, IStatedCollection, IPersist, ISerializable
	{
		/// <summary>
		/// Both flags are left out of serialization, so a deserialized collection starts unmodified
		/// and not initializing.
		/// </summary>
		[NonSerialized]
		bool isModified = false;
		public bool IsModified
		{
			get { return isModified; }
		}
		/// <summary>
		/// Suppressed while initializing, so loading contents through IStatedCollection does not
		/// count as a change.
		/// </summary>
		void Modified()
		{
			if ( !initializing )
			{
				isModified = true;
			}
		}
		[NonSerialized]
		bool initializing = false;
		long[] bt = new long[MatCatHelper.CatArrayCount];

		#region Constructors

		#region Constructors
		public MaterialApplicationCategoryCollection()
		{
		}
		/// <summary>
		/// Keeps the caller's array rather than copying it, so later changes made through either
		/// reference show in both.
		/// </summary>
		public MaterialApplicationCategoryCollection( long[] uses )
		{
			Uses = uses;
		}
		public MaterialApplicationCategoryCollection( params MaterialApplicationCategory[] items )
		{
			for ( int i = 0; i < items.Length; i++ )
			{
				this.Add( items[i] );
			}
		}

		/// <summary>
		/// Returns the live word array, not a copy.
		/// </summary>
		internal long[] AppCatMask()
		{
			return Uses;
		}

		#endregion
		#endregion
		#region Utility
		/// <summary>
		/// Equal only when the word counts and every word match; the order in which members were
		/// added plays no part.
		/// </summary>
		internal bool IsSame( MaterialApplicationCategoryCollection appCats )
		{
			bool isSame = ( Uses.Length == appCats.Uses.Length );
			if ( isSame )
			{
				for ( int i = 0; i < Uses.Length; i++ )
				{
					if ( Uses[i] != appCats.Uses[i] )
					{
						isSame = false;
						break;
					}
				}
			}
			return isSame;
		}

		#region IStatedCollection Members

		void IStatedCollection.BeginInit()
		{
			initializing = true;
		}

		void IStatedCollection.EndInit()
		{
			initializing = false;
		}

		#endregion


		#endregion

		#region Operations
		private long[] Uses
		{
			get { return bt; }
			set { bt = value; }
		}


		public void Clear()
		{
			for ( int i = 0; i < MatCatHelper.CatArrayCount; i++ ) bt[i] = 0;
			Modified();
		}

		public void Add( MaterialApplicationCategory cat )
		{
			setBit( cat, true );
			Modified();
		}

		public void Remove( MaterialApplicationCategory cat )
		{
			setBit( cat, false );
			Modified();
		}

		/// <summary>
		/// Unions the two sets word by word; range must have at least CatArrayCount words.
		/// </summary>
		public void AddRange( MaterialApplicationCategoryCollection range )
		{
			for ( int i = 0; i < MatCatHelper.CatArrayCount; i++ )
			{
				Uses[i] |= range.Uses[i];
			}
			Modified();
		}

		public bool Contains( MaterialApplicationCategory cat )
		{
			return getBit( cat );
		}
		#endregion

		#region Bit Manips
		/// <summary>
		/// Clears the target bit and then ORs in the new value, so Add and Remove are idempotent. A
		/// category value of 256 or more would index past the array.
		/// </summary>
		private void setBit( MaterialApplicationCategory cat, bool on )
		{

			int index = (int)cat;
			int arrayIndex = index / 64;
			index = index - (arrayIndex * 64);

			// Example: cat 70 gives word 1, bit 6, so m is 64; that bit is cleared and then set
			// again only when on is true.
			long v = ( on ? (long)1 : (long)0 ) << index;
			long m = (long)1 << index;
			long o = Uses[arrayIndex];
			o &= ~m;
			o |= v;
			Uses[arrayIndex] = o;
		}

		private bool getBit( MaterialApplicationCategory cat )
		{
			int index = (int)cat;
			int arrayIndex = index / 64;
			index = index - (arrayIndex * 64);

			long v = Uses[arrayIndex] >> index & 1;
			return ( v == 1 );
		}
		#endregion

		#region ICollection Members

		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Counts the set bits by testing all 64 positions of each word.
		/// </summary>
		public int Count
		{
			get
			{
				int result = 0;
				foreach ( long val in bt )
				{


					for ( int i = 0; i < 64; i++ )
					{
						long v = ( val >> i ) & 1;
						if ( v == 1 )
						{
							result += 1;
						}
					}
				}
				return result;
			}
		}

		public void CopyTo( Array array, int index )
		{
		}

		public object SyncRoot
		{
			get { return this; }
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new MaterialApplicationCategoryCollectionEnumerator( this );
		}

		private class MaterialApplicationCategoryCollectionEnumerator : IEnumerator
		{
			MaterialApplicationCategory[] mc = null;
			int position = -1;

			/// <summary>
			/// Takes a snapshot of the members in ascending value order when created, so changes
			/// made afterwards are not seen by this enumerator.
			/// </summary>
			public MaterialApplicationCategoryCollectionEnumerator( MaterialApplicationCategoryCollection collection )
			{
				mc = new MaterialApplicationCategory[collection.Count];
				int i = 0;
				for ( int j = 0; j < MatCatHelper.MAX_APP_CATS; j++ )
				{
					int arrayIndex = j / 64;
					// C# uses only the low six bits of a shift count on a long, so shifting by j
					// here equals shifting by j % 64.
					long v = collection.Uses[arrayIndex] >> j & 1;
					if ( v == 1 )
					{
						mc[i] = (MaterialApplicationCategory)j;
						i++;
					}
				}
			}

			#region IEnumerator Members
			public void Reset()
			{
				position = -1;
			}

			public object Current
			{
				get { return mc[position]; }
			}

			public bool MoveNext()
			{
				position++;
				return ( position < mc.Length );
			}
			#endregion
		}
		#endregion

		#region Custom Serialization
		MaterialApplicationCategoryCollection( SerializationInfo info, StreamingContext context )
		{
			// Without a "bt" entry, the collection stays empty with its default four words.
			if ( info.Contains( "bt" ) )
			{
				bt = (long[])info.GetValue( "bt", typeof( long[] ) );
			}
		}

		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AddValue( "bt", bt );
		}
		#endregion

		static System.Type typeMaterialApplicationCategoryCollection = typeof( MaterialApplicationCategoryCollection );

		#region IPersist Members

		public MaterialApplicationCategoryCollection( PrimitiveTypeReader reader )
		{
			// Reads the word count written by Write, then that many words. Only the first
			// CatArrayCount words are kept and any missing words stay zero, so a count of 2 fills
			// words 0 and 1.
			byte EncodedArraySize = reader.ReadByte();
			long[] temp = new long[EncodedArraySize];
			for ( int i = 0; i < EncodedArraySize; i++ )
			{
				temp[i] = reader.ReadInt64();
			}
			bt = new long[MatCatHelper.CatArrayCount];
			for ( int i = 0; i < Math.Min( (int)EncodedArraySize, MatCatHelper.CatArrayCount ); i++ )
			{
				bt[i] = temp[i];
			}
		}

		public void Write( PrimitiveTypeWriter writer )
		{
			writer.Write( (byte)bt.Length );
			for ( int i = 0; i < bt.Length; i++ )
			{
				writer.Write( bt[i] );
			}
		}
		#endregion


	}
	#endregion

}
