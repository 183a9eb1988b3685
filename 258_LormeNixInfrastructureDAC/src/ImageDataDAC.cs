/*
 * Reads, saves and deletes image rows through three stored procedures, building a fresh database
 * from the data context on each call. GetImage captures the row's RecordVersion timestamp in the
 * ImageData it returns, and DeleteImage sends that timestamp back along with the id. Every method
 * passes failures to ExceptionHelper and then rethrows them.
 */
using System;
using LormeNix.Foundation.Core.Exceptions;
using System.Data.Common;
using LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Infrastructure.DAC
{
	internal class ImageDataDAC
	{
		#region Fields and Properties

		private readonly IDataContext _context;

		private const string GetImageSql = "[LormeNix].[Get_Image]";
		private const string SetImageSql = "[LormeNix].[Save_Image]";
		private const string DeleteImageSql = "[LormeNix].[Del_Images]";

		#endregion /* Fields and Properties */

		#region Constructors

		public ImageDataDAC(IDataContext context)
		{
			// A null context is refused here because each method builds its database from it.
			if (context == null) { throw new ArgumentNullException(nameof(context)); }
			_context = context;
		}

		#endregion /* Constructors */

		#region Methods

		public ImageData GetImage(Guid imageId)
		{
			// Stays null when no row matches the id, so callers must check the result.
			ImageData result = null;
			try
			{
				var db = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(db, GetImageSql, true))
				{
					DACHelper.AddCommandParameter(command, "@ImagesID", System.Data.DbType.Guid, imageId);
					using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, command)))
					{
						if (reader.Read())
						{
							// The as cast yields null instead of throwing when the column holds
							// something other than a byte array, such as DBNull.
							var imageBits = reader.GetValue("Image") as byte[];
							SqlBinary timestamp = reader.GetTimeStamp("RecordVersion");
							bool isLormeNixImage = reader.GetBoolean("IsLormeNixImage");
							result = new ImageData(imageId, imageBits, isLormeNixImage, timestamp);
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
			return result;
		}

		public void SetImage(ImageData image)
		{
			try
			{
				var db = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(db, SetImageSql, true))
				{
					// Only the id, the image bytes and the flag are sent; the image's timestamp is
					// not part of a save.
					DACHelper.AddCommandParameter(command, "@ImagesID", System.Data.DbType.Guid, image.ImageId);
					DACHelper.AddCommandParameter(command, "@Image", System.Data.DbType.Binary, image.Image);
					DACHelper.AddCommandParameter(command, "@IsMitekimage", System.Data.DbType.Boolean, image.IsLormeNixImage);
					DACHelper.ExecuteNonQuery(_context, db, command);
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		public void DeleteImage(ImageData imageData)
		{
			try
			{
				var db = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(db, DeleteImageSql, true))
				{
					DACHelper.AddCommandParameter(command, "@ImagesID", System.Data.DbType.Guid, imageData.ImageId);
					// The timestamp is whatever the supplied ImageData carries, normally the
					// RecordVersion read by GetImage.
					DACHelper.AddCommandParameter(command, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, imageData.Timestamp);
					DACHelper.ExecuteNonQuery(_context, db, command);
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}
		#endregion /* Methods */
	}
}
