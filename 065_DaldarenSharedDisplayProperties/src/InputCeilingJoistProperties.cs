/*
 * Input properties for ceiling joists, built on roof solid inputs but holding RoofJoistProperties
 * as their entity properties, created in CreateEntityProps. Each instance carries its own scheme
 * Guid. CreateCopy clones through a private copy constructor, and CreateDisplayProps wraps the
 * instance for display. It also serves as a named template, and SetProperties pulls the joist
 * material from a PropertiesRoof.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Utilities;
using LormeNix.DisplayProperties;
using Daldaren.Materials.Ar_LibraryService;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Input properties for ceiling joists
	/// </summary>
	[Serializable]
	public class InputCeilingJoistProperties : InputRoofSolidProperties, ISetRoofProperties, IPropertiesTemplate
	{
		/// <summary>
		/// The initializer runs in every constructor, so each new, copied or deserialized instance
		/// first gets a fresh Guid. In the copy constructor nothing here copies the source's value.
		/// </summary>
		private Guid	schemeID	= Guid.NewGuid();
		#region Public Properties
		
		public Guid SchemeID
		{
			get { return schemeID; }
			set	{ schemeID = value; }
		}
		#endregion

		#region Display Specific Properties

		public new RoofJoistProperties EntityProps
		{
			// This cast holds because CreateEntityProps supplies RoofJoistProperties. Any other
			// type in base.EntityProps throws InvalidCastException.
			get{return (RoofJoistProperties)base.EntityProps; }
		}

		protected override RoofSolidProperties CreateEntityProps()
		{
			return new RoofJoistProperties( );
		}
		#endregion

		#region Heiarchial Property Access
		
		public InputCeilingJoistProperties()
		{
		}
		private InputCeilingJoistProperties( InputCeilingJoistProperties src )
			: base( src )
		{
		}
		/// <summary>
		/// The copy's template name starts null, since the copy constructor does not carry
		/// _templateName.
		/// </summary>
		public override InputRoofSolidProperties CreateCopy()
		{
			return new InputCeilingJoistProperties( this );
		}
		public override DisplayInputRoofSolidProperties CreateDisplayProps()
		{
			return new DisplayInputCeilingJoistProperties( this );
		}
		#endregion

		#region Templates

		string IPropertiesTemplate.ContainerName
		{
			get { return Strings.Text(Strings.ID.RoofJoistCategoryDisplayName); }
		}

		/// <summary>
		/// Marked NonSerialized, so a deserialized instance starts with a null template name.
		/// </summary>
		[NonSerialized]
		private string _templateName;
		string IPropertiesTemplate.Name
		{
			get { return _templateName; }
			set { _templateName = value; }
		}

		#endregion

		#region Serialization
		private InputCeilingJoistProperties(  SerializationInfo info, StreamingContext context ) 
		{
			// State is filled through SerializeHelper.DataIn rather than a base serialization
			// constructor.
			SerializeHelper.DataIn( this, info, context );
		}
		#endregion

	    #region Properties To Properties conversion

	    public 
		LormeNix.DisplayProperties.PropertiesBase SetProperties(PropertiesRoof propertiesRoof)
		{
			// Only the joist material is taken from the roof properties. Returning this lets
			// callers use the result as PropertiesBase directly.
			EntityProps.Material		= propertiesRoof.JoistMaterial;
			return this;
		}
		#endregion
	}
}
