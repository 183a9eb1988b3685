using System;
using Daldaren.Serialization;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Summary description for WallElevationSettings.
	/// </summary>
	[Serializable]
	public class WallElevationSettings : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
	{
		#region Fields
		private bool showBottomPlateView;
		#endregion

		#region Constructors
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="source"></param>
		public WallElevationSettings( WallElevationSettings source )
		{
			// The source must not be null; its value is read through the property.
			showBottomPlateView = source.ShowBottomPlateView;
		}
		
		public WallElevationSettings()
		{
			// The bottom plate is shown by default, matching InitializeDefaultValues.
			showBottomPlateView = true;
		}
		#endregion

		#region Serialization

		/// <summary>
		/// De-serialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private WallElevationSettings( SerializationInfo info, StreamingContext context )
		{
			// Unlike the public constructor, this path does not set showBottomPlateView to true,
			// so its value comes only from the stream.
			SerializeHelper.DataIn( this, info, context );
		}

		/// <summary>
		/// Implements ISerializable
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataOut( this, info, context );
		}
		#endregion
		/// <summary>
		/// Initializes default values.
		/// </summary>
		/// <remarks>
		///  Overridden from PropertiesBase
		/// </remarks>
		public override void InitializeDefaultValues()
		{
			showBottomPlateView = true;
		}

		/// <summary>
		/// Hidden from the grid here; the display class exposes it as DisplayShowBottomPlateView
		/// instead.
		/// </summary>
		[System.ComponentModel.Browsable( false ) ]
		public bool ShowBottomPlateView
		{
			get
			{
				return showBottomPlateView;
			}
			set
			{
				showBottomPlateView = value;
			}
		}
	}
}
