using LormeNix.Integration.Utilities;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Interfaces;
using System;
using System.Collections.Generic;

namespace LormeNix.Libraries.BusinessLogic
{
	/// <summary>
	/// This class is used to track all the truss objects used in business logic
	/// </summary>
	internal static class TrussTracker
	{
		/// <summary>
		/// This method returns the Truss Object
		/// </summary>
		/// <param name="trussID">ID of the truss</param>
		/// <param name="readTrussIfNotFound">Will attempt to read the truss and return the truss</param>
		/// <returns>Returns the truss object</returns>
		internal static ITruss GetTrussObject(Guid trussID, bool readTrussIfNotFound)
		{
			// Bounded caches of truss objects and byte streams keyed by truss ID. Not thread-safe:
			// the dictionaries are shared static state with no locking.
			ITruss trussObject;
			trussTrackingList.TryGetValue(trussID, out trussObject);

			if (trussObject == null && readTrussIfNotFound)
			{
				TLPersist tlPersist;
				TrussObjectUtils.ReadTrussObject(trussID, out tlPersist);
				// Returns null if the read yields no record, since tlPersist
				// stays null.
				if (tlPersist == null)
					return null;
				trussObject = tlPersist.Truss;
				AddTrussObject(trussID, trussObject);
			}
			return trussObject;
		}

		/// <summary>
		/// Gets the truss object from tracking list
		/// </summary>
		public static ITruss GetTrussObject(Guid trussID)
		{
			return GetTrussObject(trussID, true);
		}

		/// <summary>
		/// Gets the truss stream from tracking list
		/// </summary>
		public static byte[] GetTrussStream(Guid trussID)
		{
			byte[] trussStream;
			streamTrackingList.TryGetValue(trussID, out trussStream);

			if (trussStream == null)
			{
				// A failed read leaves the stream null; AddTrussStream then stores null, so the
				// next call reads again.
				TrussAPI.Instance.Read(trussID, ref trussStream);
				AddTrussStream(trussID, trussStream);
			}
			return trussStream;
		}

		/// <summary>
		/// This method will track the given truss object
		/// </summary>
		/// <param name="trussID">ID of the truss</param>
		/// <param name="trussObject">Truss Object</param>
		/// <param name="treStream">byte stream of the truss</param>
		public static void TrackTruss(Guid trussID, ITruss trussObject, byte[] treStream)
		{
			if (trussObject != null)
			{
				AddTrussObject(trussID, trussObject);
			}
			
			if (treStream != null)
			{
				AddTrussStream(trussID, treStream);
			}
		}

		private static void AddTrussObject(Guid trussID, ITruss trussObject)
		{
			// When full, the whole cache is dropped rather than evicting one entry, so at most 100
			// entries are kept and all earlier trusses are read again afterwards.
			if (trussTrackingList.Count == maxTrackingCount)
				trussTrackingList = new Dictionary<Guid, ITruss>();

			// In case the same ID shows up again, just track the newest truss corresponding to that ID
			if (trussTrackingList.ContainsKey(trussID))
				trussTrackingList[trussID] = trussObject;
			else
				trussTrackingList.Add(trussID, trussObject);
		}

		private static void AddTrussStream(Guid trussID, byte[] treStream)
		{
			// Same clear-all-when-full rule as for truss objects, applied independently to
			// streams.
			if (streamTrackingList.Count == maxTrackingCount)
				streamTrackingList = new Dictionary<Guid, byte[]>();

			// In case the same ID shows up again, just track the newest truss corresponding to that ID
			if (streamTrackingList.ContainsKey(trussID))
				streamTrackingList[trussID] = treStream;
			else
				streamTrackingList.Add(trussID, treStream);
		}

		private static readonly int maxTrackingCount = 100;
		private static Dictionary<Guid, ITruss> trussTrackingList = new Dictionary<Guid, ITruss>();
		private static Dictionary<Guid, byte[]> streamTrackingList = new Dictionary<Guid, byte[]>();
	}
}
