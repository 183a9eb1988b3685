using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LormeNix.EngineeringProperties.NorthAmerica.BackwardsCompatibility
{
#if BC
#pragma warning disable CA1812 // avoid uncalled internal classes
	[Serializable]
	internal abstract class SimplePropertiesUpgrader<TOldPropertyType, TNewPropertyType> : LormeNix.Foundation.Utilities.Serialization.IBinaryFormatterFactory
		where TNewPropertyType : new()
	{
		private class SerializationSurrogate : ISerializationSurrogate
		{
            #region Fields

			private readonly SimplePropertiesUpgrader<TOldPropertyType, TNewPropertyType> _parent;

            #endregion

			public SerializationSurrogate(SimplePropertiesUpgrader<TOldPropertyType, TNewPropertyType> parent)
			{
				_parent = parent;
			}

			public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
			{
				throw new NotSupportedException();
			}

			public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
			{
				return _parent.SetObjectData(new TNewPropertyType(), info, context, selector);
			}
		}

		protected abstract object SetObjectData(TNewPropertyType obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector);

		public BinaryFormatter CreateFormatter(params SerializationBinder[] binders)
		{
			var result = new BinaryFormatter();
			var selector = new SurrogateSelector();
			selector.AddSurrogate(typeof(TOldPropertyType), new StreamingContext(StreamingContextStates.All), new SerializationSurrogate(this));
			result.SurrogateSelector = selector;
			result.Binder = LormeNix.Foundation.Utilities.Serialization.BinaryFormatterFactory.Instance.CreateCompositeBinder(binders);
			return result;
		}
	}
#pragma warning restore CA1812 // avoid uncalled internal classes
#endif
}
