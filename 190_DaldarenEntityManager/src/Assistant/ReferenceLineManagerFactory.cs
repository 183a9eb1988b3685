/*
 * Supplies reference line managers: NewInstance asks the job portal for its instance and returns
 * null when no portal is given, while CreateInstance builds a ReferenceLineManager directly.
 */
using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.ItemRepository;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.InputService;

namespace Daldaren.EntityManager.Assistant
{
	public class ReferenceLineManagerFactory
	{
		#region IReferenceLineManagerServices Members

		public static IReferenceLineManager NewInstance( IJobPortalEx jobPortal )
		{
			IReferenceLineManager ret = null;

			if ( jobPortal != null )
			{
				ret = jobPortal.GetReferenceLineManagerInstance();
			}

			return ret;
		}

		/// <summary>
		///	!!! Do not call this method.
		/// </summary>
		/// <param name="jobPortal"></param>
		/// <returns></returns>
		[Obsolete("To be used internally only")]
		public IReferenceLineManager CreateInstance( IJobPortalEx jobPortal )
		{
			// Each call constructs a new manager for the given portal instead of asking the portal
			// for one.
			return new ReferenceLineManager( jobPortal );
		}

		#endregion
	}
}
