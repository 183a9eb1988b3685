using LormeNix.ConnectionDesign.Interfaces;
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Objects
{
	/// <summary>
	/// Serializeable object that defines the log of IStandardConnections in which 
	/// the connection has failed due to an interaction with another (less) restrictive 
	/// IStandardConnection and the loading condition failed the check.
	/// </summary>
	[Serializable]
	public class StandardConnectionLog : IStandardConnectionLog, ICloneable
	{
		#region IStandardConnectionLog
		/// <summary>
		/// Initializes a new instance of the <see cref="StandardConnectionLog"/> class.
		/// </summary>
		public StandardConnectionLog() { }

		/// <summary>
		/// Gets or Sets the loading condition ID for these failures.
		/// </summary>
		public Guid LoadingConditionID { get => _loadingConditionID; set => _loadingConditionID = value; }

		/// <summary>
		/// Gets or Sets the standard connection ID for these failures.
		/// </summary>
		public Guid StandardConnectionID { get => _standardConnectionID; set => _standardConnectionID = value; }

		/// <summary>
		/// Gets the list of standard connection check failures.
		/// </summary>
		public List<StandardConnectionCheckStatus> StandardConnectionFailures { get => _standardConnectionFailures; }

		/// <summary>
		/// Gets the number of standard connection check failures in this instance.
		/// </summary>
		public int Count { get => _standardConnectionFailures.Count; }

		/// <summary>
		/// Created at construction and only exposed through a getter, so the list reference is
		/// never null on instances built here.
		/// </summary>
		private List<StandardConnectionCheckStatus> _standardConnectionFailures = new List<StandardConnectionCheckStatus>();
		private Guid _loadingConditionID = Guid.Empty;
		private Guid _standardConnectionID = Guid.Empty;
		#endregion

		#region ICloneable
		/// <summary>
		/// A shallow copy of this instance.
		/// </summary>
		/// <returns>The copied log.</returns>
		public object Clone()
		{
			// Shallow copy: the clone shares the same failure list, so adding or removing failures
			// on either instance shows in both.
			return this.MemberwiseClone();
		}
		#endregion

	}
}
