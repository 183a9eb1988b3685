/*
 * Model-side list of transfer beam loading property sets, serialized through SerializeHelper by
 * the ISerializable constructor and GetObjectData. The copy constructor adds each item of the
 * source in order.
 */
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.ServiceManager.TrussDesignEngine.Properties
{
	[System.Serializable]
	public class TransferBeamLoadingPropertiesCollection : PropertiesBase, IPersist, ISerializable
	{
		internal TransferBeamLoadingPropertiesCollection()
		{
		}

		internal TransferBeamLoadingPropertiesCollection(TransferBeamLoadingPropertiesCollection source)
		{
			base.Clear();
			foreach (PropertiesBase item in source)
			{
				Add(item);
			}
		}

		/// <summary>
		/// No defaults are added, so a new list starts with no loadings.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		private TransferBeamLoadingPropertiesCollection(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
	}
}
