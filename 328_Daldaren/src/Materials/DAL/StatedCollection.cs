using System;
using System.Collections;

namespace Daldaren.Materials.DAL
{
	/// <summary>
	/// initializing is not serialized, so a deserialized collection always starts with
	/// notifications on.
	/// </summary>
	[Serializable]
	class StatedCollection : CollectionBase, IStatedCollection
	{
		[NonSerialized]    
		protected bool initializing;

		/// <summary>
		/// Gets the value at the specified index
		/// </summary>
		public new object this[int index] 
		{
			get{ return InnerList[index]; }
			set 
			{
				// The change is announced before the value is stored, so subscribers still see the
				// old value in the list.
				this.OnSetComplete(index, InnerList[index], value);
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Copies the elements of the BMData list to a new array.
		/// </summary>
		/// <returns></returns>
		public new Array ToArray()
		{
			return InnerList.ToArray();
		}

		/// <summary>
		/// Copies the elements of the BMData list of the specified type to a new array.
		/// </summary>
		/// <param name="type">Element type</param>
		/// <returns></returns>
		public new Array ToArray(Type type)
		{
			return InnerList.ToArray(type);
		}

		/// <summary>
		/// Changes the state of the Collection: begins to ignore state updates
		/// </summary>
		public void BeginInit() 
		{
			this.initializing = true;
		}

		/// <summary>
		/// Changes the state of the Collection: begins to send state updates
		/// </summary>
		public void EndInit() 
		{
			this.initializing = false;
		}

		/// <summary>
		/// Implements the state change event, called when the state of the collection has changed
		/// </summary>
		/// <param name="args"></param>
		protected void OnChange( StateChangeEventArgs args )
		{
			// While initializing, changes are dropped rather than queued; nothing is resent at
			// EndInit.
			if ( !this.initializing )
				StateChangeDistributor.DistributeChange (this, args );
		}

		protected override void OnClearComplete() 
		{
			base.OnClearComplete ();
			this.OnChange( new StateChangeEventArgs( null, null, ChangeType.Clear ));
		}

		protected override void OnInsertComplete( int index, object value ) 
		{
			base.OnInsertComplete (index, value);
			this.OnChange( new StateChangeEventArgs( null, value, ChangeType.Insert ));
		}

		protected override void OnRemoveComplete( int index, object value ) 
		{
			base.OnRemoveComplete (index, value);
			this.OnChange( new StateChangeEventArgs( value, null, ChangeType.Remove));
		}

		protected override void OnSetComplete( int index, object oldValue, object newValue ) 
		{
			base.OnSetComplete (index, oldValue, newValue);
			// Setting an equal value raises no event; replacing null always does.
			if ( oldValue == null || !oldValue.Equals(newValue) )
				this.OnChange( new StateChangeEventArgs( oldValue, newValue, ChangeType.Set));
		}

		public StatedCollection() {}

		public StatedCollection( int capacity )
		{
			InnerList.Capacity = capacity;
			// Padding the list with nulls is wrapped in init mode, though adding to InnerList
			// directly raises no events anyway.
			BeginInit ();
			for ( int i =0; i < capacity; i++ )
				InnerList.Add (null);
			EndInit ();
		}

		public StatedCollection( IList list )
		{
			InnerList.Capacity = list.Count;
			// AddRange on InnerList skips the insert hooks, so no change events are raised for the
			// initial items.
			InnerList.AddRange( list);

		}
	}
}
