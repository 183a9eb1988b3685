using System;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using LormeNix.Settings;

namespace Daldaren.Entity 
{
	/// <summary>
	/// Basic Mini-CAD interface exposed for CAD Interface.
	/// </summary>
	public interface ICADInterface : Daldaren.ServiceInterfaces.IEntity, ICloneable, ISupportedModes, IEntityID
	{
		/// <summary>
		/// Used to populate an instance of this object.
		/// </summary>
		bool Create();

		/// <summary>
		/// The properties of the CAD Interface.
		/// </summary>
		CADInterfaceProperties Properties
		{
			// Implementations may return null until a value is assigned; the entity's default
			// constructor leaves it unset.
			get;
			set;
		}
	}
}
