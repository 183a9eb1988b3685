/*
 * Keeps editable joist box values, copied once from the provider in the constructor. Each setter
 * returns early when the value is unchanged and otherwise stores the value and raises a
 * notification.
 */
using System;
using LormeNix.Materials.Common;
using Model=LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class JoistBoxHandle : TypedMaterialHandle<Model.JoistBox>, Interface.IJoistBox
	{
		Guid _manufacturerId;
		float _height;
		float _length;
		string _series;
		float _width;

		public override MaterialType MaterialType
		{
			get { return MaterialType.JoistBox; }
		}

		public Guid ManufacturerId
		{
			get { return _manufacturerId; }
			set
			{
				// Guid equality compares values, so assigning an equal Guid raises nothing.
				if ( value == _manufacturerId )
				{
					return;
				}

				_manufacturerId = value;
				OnPropertyChanged( "ManufacturerId" );
			}
		}

		public float Height
		{
			get { return _height; }
			set
			{
				if ( value == _height )
				{
					return;
				}

				_height = value;
				OnPropertyChanged( "Height" );
			}
		}

		public float Length
		{
			get { return _length; }
			set
			{
				if ( value == _length )
				{
					return;
				}

				_length = value;
				OnPropertyChanged( "Length" );
			}
		}

		public string Series
		{
			get { return _series; }
			set
			{
				// String == compares text, so equal text or null replacing null is ignored.
				if ( value == _series )
				{
					return;
				}

				_series = value;
				OnPropertyChanged( "Series" );
			}
		}

		public float Width
		{
			get { return _width; }
			set
			{
				if ( value == _width )
				{
					return;
				}

				_width = value;
				OnPropertyChanged( "Width" );
			}
		}

		/// <summary>
		/// The fields are filled directly rather than through the setters, so building the handle
		/// raises no notifications.
		/// </summary>
		internal JoistBoxHandle( Model.ITypedMaterialProvider<Model.JoistBox> materialProvider )
			: base( materialProvider )
		{
			Model.JoistBox joistBox = materialProvider.TypedMaterial;

			_manufacturerId = joistBox.ManufacturerId;
			_height = joistBox.Height;
			_length = joistBox.Length;
			_series = joistBox.Series;
			_width = joistBox.Width;
		}

		public override ConsiderMaterialHandle CreateConsiderMaterial( Guid considerListId, DataHandle dataHandle )
		{
			return new ConsiderMaterialHandle<JoistBoxHandle>( considerListId, this );
		}
	}
}
