using System;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Infrastructure.BC;

namespace LormeNix.MaterialManagement.MaterialsAPI.SerializationSurrogates
{
	internal sealed class ConsiderListSerializationSurrogate : ISerializationSurrogate
	{
		public void GetObjectData(Object obj, SerializationInfo info, StreamingContext context)
		{
			// A null reference is written as Guid.Empty, so an empty id is how a missing list
			// travels.
			IConsiderList considerList = (IConsiderList)obj;

			//serialize the consider list
			Guid id = Guid.Empty;
			if (considerList != null)
			{
				id = considerList.Id;
			}

			//add the consider list id as the only required item.
			info.AddValue("considerListID", id);
		}

		public object SetObjectData(Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			Guid considerListId = Guid.Empty;

			try
			{
				// A missing or malformed value is swallowed and leaves the id as Guid.Empty.
				considerListId = new Guid(info.GetString("considerListID"));
			}
			catch
			{
				;
			}

			ConsiderList cd = null;

			//if able--try to find the consider list represented by the id.
			if (context.State == StreamingContextStates.All)
			{
				// With a full context, an empty id or a failed lookup gives a fresh ConsiderList,
				// never null.
				if (considerListId != Guid.Empty)
				{
					try
					{
						cd = MaterialApi.Instance.GetConsiderList(considerListId);
					}
					catch
					{
						cd = null;
					}
				}

				if (cd == null)
				{
					// The placeholder has no stored id, so the reference to the original list is
					// lost.
					cd = new ConsiderList();
				}
			}
			else
			{
				//provide a working instance until the true object can be provided.
				cd = new LormeNix.MaterialManagement.BusinessEntities.ConsiderList();

				//set the id for the outstanding object to be resolved.
				BCHelper.SetId(cd, considerListId);
			}

			return cd;
		}
	}
}
