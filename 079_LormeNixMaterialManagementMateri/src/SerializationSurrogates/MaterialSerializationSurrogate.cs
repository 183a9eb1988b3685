using System;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Infrastructure.BC;

namespace LormeNix.MaterialManagement.MaterialsAPI.SerializationSurrogates
{
	/// <summary>
	/// Provides serialization of IMaterial referenced in classes.  Works with most elements associated with the stock in use.
	/// </summary>
	internal sealed class MaterialSerializationSurrogate : ISerializationSurrogate
	{
		public void GetObjectData(Object obj, SerializationInfo info, StreamingContext context)
		{
			// Only the id is written. A null material becomes Guid.Empty.
			IMaterial material = (IMaterial)obj;

			//serialize the material
			Guid id = Guid.Empty;
			if (material != null)
			{
				id = material.Id;
			}

			//add the material id as the only required item.
			info.AddValue("materialID", id);
		}

		public object SetObjectData(Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			Guid materialId = Guid.Empty;

			try
			{
				// A missing or malformed value is ignored and the id stays Guid.Empty.
				materialId = new Guid(info.GetString("materialID"));
			}
			catch
			{
				;
			}

			IMaterial material = null;

			//if able--try to find the material represented by the id.
            if (context.State == StreamingContextStates.All)
            {
                // An empty id skips the lookup. A lookup that fails or finds nothing falls back to
                // the shared NullMaterial, so the result is never null.
                if (materialId != Guid.Empty)
                {
                    try
                    {
                        material = MaterialApi.Definitions.FindMaterial(materialId);
                    }
                    catch
                    {
                        material = null;
                    }
                }

                if (material == null)
                {
                    // Every unresolved reference under a full context becomes the same shared
                    // instance, and the stored id is lost.
                    material = MaterialApi.NullMaterial;
                }
            }
            else
            {
                //provide a working instance until the true object can be provided.
                NullMaterial nullMaterial = new LormeNix.MaterialManagement.BusinessEntities.NullMaterial();

                //set the id for the outstanding object to be resolved.
				BCHelper.SetId(nullMaterial, materialId);
                material = nullMaterial;
            }

			return material;
		}
	}
}
