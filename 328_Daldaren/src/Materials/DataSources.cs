/*
 * Holds the material data sources and finds them by ID with linear scans. It also reads and writes
 * a legacy binary layout: a 32-bit count followed by that many MaterialSource records, so the
 * reader constructor and Write must stay in step. Make never returns null; for an unknown ID it
 * builds a placeholder source instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Materials.DAL;
using Daldaren.Materials.External;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Settings;
using Daldaren.SuiteHelpers;

namespace Daldaren.Materials
{
	/// <summary>
	/// Container for material data sources.
	/// </summary>
	[Serializable]
	public class DataSources : IEnumerable<IMaterialSource>
	{		
		private MaterialSource[] _dataSourceArray;

		internal DataSources( MaterialSource[] dataSourceArray )
		{
			_dataSourceArray = dataSourceArray;
		}
		#region Legacy Serialization Support

		public DataSources(PrimitiveTypeReader reader)
		{
			// A negative count makes the array allocation throw, and a count larger than the
			// stored records makes a later read fail.
			int count = reader.ReadInt32();
			_dataSourceArray = new MaterialSource[count];

			for (int i = 0; i < count; i++)
				_dataSourceArray[i] = new MaterialSource(reader);
		}

		public void Write(PrimitiveTypeWriter writer)
		{
			int count = _dataSourceArray.Length;
			writer.Write(count);

			// Each record writes itself, so the layout after the count is whatever
			// MaterialSource.Write produces.
			for (int i = 0; i < count; i++)
				_dataSourceArray[i].Write(writer);
		}

		#endregion

		/// <summary>
		/// The placeholder is named "missing", keeps the requested ID and is not added to the
		/// array, so each call for that ID makes a new object and Contains still returns false.
		/// </summary>
		internal MaterialSource Make(Guid id)
		{
            MaterialSource found = this[id];
			if( found != null )
				return found;

			// if it's not found use unknown place holder
			return new MaterialSource(id, "missing", "", MaterialSourceStatus.Active, Repository.Now, ConsumptionMethod.Lender, new Version(1,0,0,0), "1.0.0.0", Repository.Now);
		}

		public bool Contains( Guid id )
		{
			foreach( MaterialSource ds in _dataSourceArray )
			{
				if( ds.ID == id )
					return true;
			}

			return false;
		}

		internal MaterialSource this [Guid id]
		{
			get
			{
				foreach( MaterialSource ds in _dataSourceArray )
				{
					if( ds.ID == id )
						return ds;
				}

				return null;
			}
		}

		#region IEnumerable<MaterialSource> Members

		/// <summary>
		/// Hands out the stored sources through the IMaterialSource interface, in array order.
		/// </summary>
		public System.Collections.Generic.IEnumerator<IMaterialSource> GetEnumerator() 
		{ 
			for (int i = 0; i < _dataSourceArray.Length; i++)
				yield return _dataSourceArray[i]; 
		}

		#endregion IEnumerable<MaterialSource> Members

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
		    return GetEnumerator();
		}
		#endregion IEnumerable Members
	}
}
