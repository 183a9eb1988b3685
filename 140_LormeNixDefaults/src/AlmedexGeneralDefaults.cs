/*
 * Holds one set of general defaults made of five settings objects, whose concrete types a derived
 * class chooses through the generic parameters. The typed properties store and return the objects
 * as they are, and the explicit IGeneralDefaults members expose them, or values read from the
 * general settings, through interface types. Construction clears every slot through Initialize, so
 * the settings must be assigned before the interface members or Copy are used. Clone gives the
 * copy its own settings objects, while Copy merges only the general settings and the connection
 * options collection into this object.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public abstract class AlmedexGeneralDefaults<TGeneralSettings, TDesignInfo, TBuildingCodeSettings, TEndInformation, TExternalConnectionOptionsCollection, TWebOptimisationOptions> : IGeneralDefaults
		where TGeneralSettings : AlmedexGeneralSettings
		where TDesignInfo : IAlmedexDesignInfo
		where TBuildingCodeSettings : IBuildingCodeSettings
		where TExternalConnectionOptionsCollection : ExternalConnectionOptionsCollection
		where TWebOptimisationOptions : AlmedexWebOptimisationOptions
	{
		private TGeneralSettings						_generalSettings;
		private TDesignInfo								_designInfo;
		private TExternalConnectionOptionsCollection	_externalConnectionOptionsCollection;
		private TBuildingCodeSettings					_buildingCodeSettings;
		private TWebOptimisationOptions					_webOptimisationOptions;

		public TGeneralSettings GeneralSettings
		{
			get
			{
				return _generalSettings;
			}
			set
			{
				_generalSettings = value;
			}
		}

		public TDesignInfo DesignInfo
		{
			get
			{
				return _designInfo;
			}
			set
			{
				_designInfo = value;
			}
		}

		public TExternalConnectionOptionsCollection ExternalConnectionOptionsCollection
		{
			get
			{
				return _externalConnectionOptionsCollection;
			}
			set
			{
				_externalConnectionOptionsCollection = value;
			}
		}

		public TBuildingCodeSettings BuildingCodeSettings
		{
			get
			{
				return _buildingCodeSettings;
			}
			set
			{
				_buildingCodeSettings = value;
			}
		}

		public TWebOptimisationOptions WebOptimisationOptions
		{
			get
			{
				return _webOptimisationOptions;
			}
			set
			{
				_webOptimisationOptions = value;
			}
		}

		#region Interface Properties

		/// <summary>
		/// This reads through GeneralSettings, so it throws a NullReferenceException while
		/// GeneralSettings is still null, as it is straight after construction.
		/// </summary>
		TrussApplicationType IGeneralDefaults.TrussApplicationType
		{
			get
			{
				return this.GeneralSettings.TrussApplicationType;
			}
		}

		bool IGeneralDefaults.IsUninhabitableAttic
		{
			get
			{
				return this.GeneralSettings.IsUninhabitableAttic;
			}
		}

		IDesignInfo IGeneralDefaults.DesignInfo
		{
			get
			{
				return _designInfo;
			}
		}

		IExternalConnectionOptionsCollection IGeneralDefaults.ExternalConnectionOptionsCollection
		{
			get
			{
				return _externalConnectionOptionsCollection;
			}
		}

		IBuildingCodeSettings IGeneralDefaults.BuildingCodeSettings
		{
			get
			{
				return BuildingCodeSettings;
			}
		}

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public AlmedexGeneralDefaults()
		{
			// Initialize is virtual, so an override in a derived class runs here, before that
			// class's own constructor body.
			Initialize();
		}

		/// <summary>
		/// Serialization Constructor
		/// </summary>
		protected AlmedexGeneralDefaults(SerializationInfo info, StreamingContext context) 
		{
			// Fields come only from SerializationHelper.SetFields, because unlike the public
			// constructor this one does not call Initialize first.
			SerializationHelper.SetFields(this, info, context);
		}

		public virtual void Initialize()
		{
			this.GeneralSettings					= null;
			// The two slots whose type parameters are constrained only to interfaces take default,
			// because null cannot be assigned to such a type parameter; for a reference type the
			// result is still null.
			this.DesignInfo							= default(TDesignInfo);
			this.ExternalConnectionOptionsCollection= null;
			this.BuildingCodeSettings				= default(TBuildingCodeSettings);
			this.WebOptimisationOptions				= null;
		}

		/// <summary>
		/// The settings this object owns are cloned as well, so the copy and the source never
		/// share them; derived defaults clone their own options after this.
		/// </summary>
		public virtual object Clone()
		{
			// MemberwiseClone keeps the runtime type of this object, so a derived class gets a
			// clone of its own type, and the cast only views it as this base.
			var clone = (AlmedexGeneralDefaults<TGeneralSettings, TDesignInfo, TBuildingCodeSettings, TEndInformation, TExternalConnectionOptionsCollection, TWebOptimisationOptions>)MemberwiseClone();
			// A null slot stays null in the clone; each Clone result is cast back to its type
			// parameter, which throws InvalidCastException if a settings object's Clone returns
			// another type.
			clone.GeneralSettings = _generalSettings == null ? null : (TGeneralSettings)_generalSettings.Clone();
			clone.DesignInfo = _designInfo == null ? default(TDesignInfo) : (TDesignInfo)_designInfo.Clone();
			clone.ExternalConnectionOptionsCollection = _externalConnectionOptionsCollection == null ? null : (TExternalConnectionOptionsCollection)_externalConnectionOptionsCollection.Clone();
			clone.BuildingCodeSettings = _buildingCodeSettings == null ? default(TBuildingCodeSettings) : (TBuildingCodeSettings)_buildingCodeSettings.Clone();
			clone.WebOptimisationOptions = _webOptimisationOptions == null ? null : (TWebOptimisationOptions)_webOptimisationOptions.Clone();
			return clone;
		}

		/// <summary>
		/// GeneralSettings is updated in place by its own Copy, and the connection options
		/// collection is matched to the source; DesignInfo, BuildingCodeSettings and
		/// WebOptimisationOptions are left unchanged.
		/// </summary>
		public virtual void Copy(AlmedexGeneralDefaults<TGeneralSettings, TDesignInfo, TBuildingCodeSettings, TEndInformation, TExternalConnectionOptionsCollection, TWebOptimisationOptions> from)
		{
			// A null source, or copying onto itself, changes nothing.
			if(from == null || this == from)
			{
				return;
			}

			// this.GeneralSettings must be non-null, since Copy is called on it directly;
			// from.GeneralSettings is passed as it is, even when null.
			this.GeneralSettings.Copy(from.GeneralSettings);

			// There are three cases: a null source collection clears ours, a missing one here is
			// replaced by a clone of the source, and otherwise the existing collection object is
			// kept and its own Copy is applied.
			if (from.ExternalConnectionOptionsCollection == null)
			{
				this.ExternalConnectionOptionsCollection = null;
			}
			else if (this.ExternalConnectionOptionsCollection == null)
			{
				// Cloning rather than assigning keeps this object from sharing the source's
				// collection.
				this.ExternalConnectionOptionsCollection = (TExternalConnectionOptionsCollection)from.ExternalConnectionOptionsCollection.Clone();
			}
			else
			{
				this.ExternalConnectionOptionsCollection.Copy(from.ExternalConnectionOptionsCollection);
			}
		}
	}
}
