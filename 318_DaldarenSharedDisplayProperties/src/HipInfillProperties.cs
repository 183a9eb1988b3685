/*
 * Holds the hip infill method and the truss setdown properties used with it. A default instance
 * uses GenericSetdown with freshly initialized setdown properties. The copy constructor gives the
 * copy its own TrussSetdownProperties, and serialization passes both directions through
 * SerializeHelper.
 */
using System;
using System.Runtime.Serialization; 

using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Security;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class HipInfillProperties : PropertiesBase, ISerializable, IPersist
	{
		private TrussSetdownProperties setdownProps;
		private InfillMethods infillMethod;

		public HipInfillProperties() : base()
		{
			InitializeDefaultValues();
		}

		public HipInfillProperties( HipInfillProperties src ) : base( src )
		{
			// With a null source, both fields stay at their language defaults, so setdownProps is
			// null.
			if ( src != null )
			{
				this.setdownProps = new TrussSetdownProperties(src.setdownProps);
				this.infillMethod = src.infillMethod;
			}
		}

		public HipInfillProperties( SerializationInfo info, StreamingContext context)
		{
			// Neither a base constructor with arguments nor InitializeDefaultValues runs here; the
			// fields get their values only from SerializeHelper.DataIn.
			SerializeHelper.DataIn( this, info, context );
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut( this, info, context );
		}

		public override void InitializeDefaultValues()
		{
			this.infillMethod = InfillMethods.GenericSetdown;
			this.setdownProps = new TrussSetdownProperties();
			this.setdownProps.InitializeDefaultValues();
		}
	
		public TrussSetdownProperties SetdownProps
		{
			get{ return this.setdownProps; }
			set{ this.setdownProps = value; }
		}

		public InfillMethods InfillMethod
		{
			get{ return this.infillMethod; }
			set{ this.infillMethod = value; }
		}

		public static bool IsLayinGableMethodEnabled
		{
			get 
			{  
				// False only in the TrussPV7 configuration when features under consideration are
				// hidden; in any other configuration it is true.
				return !ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPV7 )
					|| !SecurityChecker.HideFeaturesUnderConsideration;
			}
		}

		public HipInfillProperties Copy()
		{
			// Returns a copy with its own setdown properties, made through the copy constructor.
			return new HipInfillProperties(this);
		}
	}
}
