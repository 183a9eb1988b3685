/*
 * Routes collection change notifications from a publishing collection to the handlers subscribed
 * to it. A static table maps each publisher to a route holding its handler list. Subscribe creates
 * the route on first use and skips a handler already present, UnSubscribe drops one, and
 * DistributeChange calls the publisher's handlers in list order with the same arguments. A
 * publisher with no route gets no calls. StateChangeEventArgs carries the old value, the new value
 * and the kind of change.
 */
using System;
using System.Collections;

namespace Daldaren.Materials.DAL
{
	/// <summary>
	/// Summary Description for StateChangeDistributor
	/// </summary>
	class StateChangeDistributor
	{
		/// <summary>
		/// One entry per publisher, added on its first Subscribe; nothing here removes an entry,
		/// even after its last handler is unsubscribed.
		/// </summary>
		protected static Hashtable registedRoutes;
		private StateChangeDistributor() {}
		static StateChangeDistributor()
		{
			registedRoutes = new Hashtable();
		}

		public static void DistributeChange( IStatedCollection publisher, StateChangeEventArgs args ) 
		{
            if (!(registedRoutes[publisher] is DistributionRoute Route))
                return;
            // Handlers are enumerated over a copy, so a handler that subscribes or unsubscribes
            // while being called does not alter the list being walked.
            foreach ( CollectionChangeHandler subscriber in new ArrayList ( Route.Subscribers ))
				subscriber ( args );
		}

		public static void Subscribe( IStatedCollection publisher, CollectionChangeHandler subscriber ) 
		{
			// Delegates compare by target and method, so subscribing the same handler twice leaves
			// one entry and it is called once per change.
			if ( !(registedRoutes[publisher] is DistributionRoute Route) )
				registedRoutes.Add ( publisher, new DistributionRoute ( publisher, subscriber ));
			else 
                if ( !Route.Subscribers.Contains ( subscriber ))
					Route.Subscribers.Add ( subscriber );
		}

		public static void UnSubscribe( IStatedCollection publisher, CollectionChangeHandler subscriber ) 
		{
			if ( registedRoutes[publisher] is DistributionRoute Route && Route.Subscribers.Contains(subscriber))
				Route.Subscribers.Remove(subscriber);
		}

		protected class DistributionRoute 
		{
			private IStatedCollection publisher;
            private CollectionChangeHandlerCollection subscribers;
			// hidden
			private DistributionRoute () {}
			public IStatedCollection Publisher { get { return this.publisher; }}

            public CollectionChangeHandlerCollection Subscribers => subscribers;

            public DistributionRoute ( IStatedCollection publisher, CollectionChangeHandler firstSubscriber ) 
			{
				this.subscribers = new CollectionChangeHandlerCollection ();
				this.subscribers.Add ( firstSubscriber );
				this.publisher = publisher;
			}
		}

		protected class CollectionChangeHandlerCollection : CollectionBase
		{
			public CollectionChangeHandler this[int index]
			{
				get	{ return (CollectionChangeHandler)List[index];}     
				set	{ List[index]= value;}
			}

			public int Add( CollectionChangeHandler value ) {return List.Add(value ); }
			public bool Contains( CollectionChangeHandler value) { return List.Contains (value);}
			/// <summary>
			/// Removing through InnerList bypasses the validation hooks; removing an absent handler
			/// does nothing.
			/// </summary>
			public void Remove( CollectionChangeHandler value) { InnerList.Remove (value);}
			protected override void OnInsert( int index , object value ) 
			{
				if (!(value is CollectionChangeHandler ))
					throw new ArgumentException("value must be of type CollectionChangeHandler.", "value");
			}
			protected override void OnSet ( int index, object oldValue, object newValue ) 
			{
				if (!(newValue is CollectionChangeHandler ))
					throw new ArgumentException("newValue must be of type CollectionChangeHandler.", "newValue");
			}
			protected override void OnValidate ( object value ) 
			{
				if (!(value is CollectionChangeHandler )) 
					throw new ArgumentException("value must be of type CollectionChangeHandler.");
			}
		}
	}

	/// <summary>
	/// Summary Description for StateChangeEventArgs
	/// </summary>
	class StateChangeEventArgs : EventArgs
	{
		protected ChangeType changeType;
		protected object oldValue;
		protected object newValue;
		public ChangeType ChangeType {get { return this.changeType;}}
		public object OldValue {get { return this.oldValue;}}
		public object NewValue {get { return this.newValue;}}
		/// <summary>
		/// For a Clear both values are null, for an Insert only the old value, and for a Remove
		/// only the new value.
		/// </summary>
		public StateChangeEventArgs ( object oldValue, object newValue, ChangeType changeType )
		{
			this.oldValue = oldValue;
			this.newValue = newValue;
			this.changeType = changeType;
		}
		
	}
}
