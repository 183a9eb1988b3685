using System;
using System.Collections.Generic;

using LormeNix.ConnectionDesign.Objects;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.ConnectionDesign.Engine
{
	/// <summary>
	/// Class that holds the data which is used to update the HangerEditorForm and its
	/// visibility engine during editing hangers.
	/// </summary>
	public class HangerEditorData
	{
		/// <summary>
		/// The original copies are filled at construction and are the source for ResetConnection,
		/// so they must be taken before any edit reaches the live lists.
		/// </summary>
		private List<EditedConnectionInfo> _originalConnectionInfoListCopy = null;
		private List<EditedConnectionInfo> _connectionInfoList = null;
		private List<HangerDesignRecord> _originalRecordsCopy = null;
		private List<HangerDesignRecord> _results = null;

		/// <summary>
		/// Constructor for the class used when there is only one hanger record.
		/// </summary>
		/// <param name="record">within the record list.</param>
		public HangerEditorData(HangerDesignRecord record)
		{
			// Set up the selected hanger design record data
			if (record != null)
			{
				// A single record is wrapped in a list so it shares InitializeRecords with the
				// list constructor, and that is the only place the originals copy is made.
				List<HangerDesignRecord> records = new List<HangerDesignRecord>();
				// Make a list of records to be passed in to the InitializeRecords method.
					records.Add(record);
				// When the record is null nothing is initialised, so Results stays null and every
				// index check later falls through.
				InitializeRecords(records);
			}
		}

		/// <summary>
		/// Constructor for the class used when the connection info and record.
		/// </summary>
		/// <param name="records">within the record list.</param>
		public HangerEditorData(List<HangerDesignRecord> records)
		{
			// Set up the selected hanger design record data
			if (records != null)
			{
				InitializeRecords(records);
			}
		}

		/// <summary>
		/// Constructor for the class used when there is one connection info and hanger record.
		/// </summary>
		/// <param name="connInfo">within the cnnInfo list.</param>
		/// <param name="record">within the record list.</param>
		public HangerEditorData(EditedConnectionInfo connInfo, HangerDesignRecord record)
			: this(record)
		{
			// Set up the selected connection info data.
			if (connInfo != null)
			{
				// The base constructor has run by now, so the records are set up before the
				// connection info, the same order as with one item each.
				List<EditedConnectionInfo> connInfoConnInfoList = new List<EditedConnectionInfo>();
				connInfoConnInfoList.Add(connInfo);
				InitializeConnections(connInfoConnInfoList);
			}
		}

		/// <summary>
		/// Constructor for the class used for multiple connections and multiple records.
		/// </summary>
		/// <param name="connectionInfoList">The connection info list.</param>
		/// <param name="records">within the record list.</param>
		public HangerEditorData(List<EditedConnectionInfo> connectionInfoList, List<HangerDesignRecord> records)
		{
			// Set up the selected connection info data.
			InitializeConnections(connectionInfoList);

			// Set up the selected hanger design record data
			InitializeRecords(records);
		}

		/// <summary>
		/// Initializes the properties connection info data from the passed in data.
		/// </summary>
		/// <param name="connectionInfoList">The connection info list.</param>
		private void InitializeConnections(List<EditedConnectionInfo> connectionInfoList)
		{
			// The live list is the caller's own instance, so edits made here show up in the
			// caller's list and the caller's edits show up here.
			_connectionInfoList = connectionInfoList;
			if (connectionInfoList != null)
			{
				// Make a hard copy of the connection info list
				_originalConnectionInfoListCopy = new List<EditedConnectionInfo>();
				foreach (EditedConnectionInfo eci in connectionInfoList)
				{
					// Each entry is rebuilt and then copied, so resetting does not depend on the
					// live object that the editor changes.
					EditedConnectionInfo workingEci = new EditedConnectionInfo(eci.ExternalConnectionInfo, eci.Material, eci.SelectedHanger);
					workingEci.Copy(eci);
					_originalConnectionInfoListCopy.Add(workingEci);
				}
			}
		}

		/// <summary>
		/// Initializes the properties for the hanger design record data from the passed in data.
		/// </summary>
		/// <param name="records">within the record list.</param>
		private void InitializeRecords(List<HangerDesignRecord> records)
		{
			// Results holds the caller's list itself; only the originals are cloned one record at
			// a time.
			_results = records;
			if (records != null)
			{
				// Make a hard copy of the records list.
				_originalRecordsCopy = new List<HangerDesignRecord>();
				foreach (HangerDesignRecord record in records)
				{
					// A record whose Clone does not return a HangerDesignRecord is stored as null,
					// and resetting that index would then throw.
					_originalRecordsCopy.Add(record.Clone() as HangerDesignRecord);
				}
			}
		}

		/// <summary>
		/// Gets the results.
		/// </summary>
		/// <value>The results.</value>
		public List<HangerDesignRecord> Results
		{
			get { return _results; }
		}

		/// <summary>
		/// Resets the connection hanger record for the data at a specific index.
		/// </summary>
		/// <param name="index">Specifies the position of the connection record.</param>
		public void ResetConnection(int index)
		{
			// Is the index value valid?
			if ((_connectionInfoList != null) && (0 <= index && index < _connectionInfoList.Count))
			{
				// Copy the data from the original data copy into the properties.
				_connectionInfoList[index].Copy(_originalConnectionInfoListCopy[index]);
			}

			// Is the record data valid?
			if (_results != null && (0 <= index && index < _results.Count))
			{
				// Copy the record data back into the hanger result list.
				_results[index] = (_originalRecordsCopy[index].Clone() as HangerDesignRecord);
			}
		}

		/// <summary>
		/// Resets all of the connections.
		/// </summary>
		public void ResetAllConnections()
		{
			// Get the count.
			int connectionCount = (_connectionInfoList != null ? _connectionInfoList.Count : (_results != null ? _results.Count : 0));

			// For each connection...
			for (int i = 0; i < connectionCount; i++)
			{
				// Restore the original connection info.
				ResetConnection(i);
			}
		}

		/// <summary>
		/// Updates the connection at the specified index.
		/// </summary>
		/// <param name="index">Specifies the position of the connection record.</param>
		public void UpdateConnection(int index)
		{
			// Is the index valid for the connection info.
			if (_connectionInfoList != null && 0 <= index && index < _connectionInfoList.Count &&
					_results != null && index < _results.Count)
			{
				// Update our selection
				EditedConnectionInfo eci = _connectionInfoList[index];
				// The index has been checked against both the connection list and Results.
				if (_results[index].SelectedMaterial != null)
				{
					// A chosen material wins over the mapped one, and only the chosen branch also
					// carries the fixing title across.
					eci.Material = this._results[index].SelectedMaterial;
					eci.SelectedHanger = this._results[index].SelectedMaterialName;
					// store selected connection record name into connection info
					eci.SelectedFixingTitle = this._results[index].SelectedFixingTitle;
				}
				else if (_results[index].MappedMaterial != null)
				{
					eci.Material = this._results[index].MappedMaterial;
					eci.SelectedHanger = this._results[index].SelectedMaterialName;
				}
			}
		}

		/// <summary>
		/// Updates the connection after delete.
		/// </summary>
		/// <param name="index">The index.</param>
		public void UpdateConnectionAfterDelete(int index)
		{
			// Is the index valid?
			if ((_connectionInfoList != null) && (0 <= index && index < _connectionInfoList.Count) &&
					(_results != null) && (index < _results.Count))
			{
				// Both lists are cut at the same index so position i keeps pairing a record with
				// its connection. The originals copies are cut the same way, so any higher
				// index still resets from its own original.
				_results.RemoveAt(index);
				_connectionInfoList.RemoveAt(index);
				_originalRecordsCopy.RemoveAt(index);
				_originalConnectionInfoListCopy.RemoveAt(index);
			}
		}

		/// <summary>
		/// Gets the connection info.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>a connection info of the connection at the specified index</returns>
		public EditedConnectionInfo GetConnectionInfo(int index)
		{
			EditedConnectionInfo eci = null;
			// Is the connection info valid?
			if (_connectionInfoList != null &&
					(0 <= index && index < _connectionInfoList.Count))
			{
				eci = _connectionInfoList[index];
			}
			return eci;
		}

		/// <summary>
		/// Gets the index of the closest connection.
		/// </summary>
		/// <param name="loc">The loc.</param>
		/// <returns></returns>
		public int GetClosestConnectionIndex(Point2D loc)
		{
			// The loop keeps the first connection at the smallest distance; on a tie the lower
			// index wins. An empty or null list gives -1.
			float fMax = float.MaxValue;
			int idx = -1;
			for (var i = 0; _connectionInfoList != null && i < _connectionInfoList.Count; i++)
			{
				var dist = Point2DUtils.GetDistPointPoint(loc, _connectionInfoList[i].ExternalConnectionInfo.Location);
				if (dist < fMax)
				{
					fMax = dist;
					idx = i;
				}
			}
			return idx;
		}
	}
}
