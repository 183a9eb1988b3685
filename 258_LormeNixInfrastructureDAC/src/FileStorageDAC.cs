/*
 * Adds blob handling on top of RootEntityDAC. After a base load, an insert or a successful update,
 * it calls the UpdateEntityData or UploadEntityData hook, which subclasses override to move file
 * bytes. GetMemoryBlob and SetMemoryBlob move those bytes in chunks of at most 512000 bytes,
 * running the same command again and again with a changing offset.
 */
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace LormeNix.Infrastructure.DAC
{
	public abstract class FileStorageDAC<T> : RootEntityDAC<T>
		where T: BaseEntity
	{
		/// <summary>Number of bytes transferred to/from SQL at a time: 512000</summary>
		private const int _sqlTransferSize = 512 * 1000;

		protected internal override T GetById(Guid id, long? databaseId = null)
		{
			T entity = base.GetById(id, databaseId);
			if (entity != null)
			{
				UpdateEntityData(entity);
			}
			return entity;
		}

		internal override void Insert(T entity, Type parentType, Guid parentId, long? parentDatabaseId = null)
		{
			base.Insert(entity, parentType, parentId, parentDatabaseId);
			UploadEntityData(entity);
		}

		internal override bool Update(T entity)
		{
			// Data is uploaded only when the base update reports success; a false result skips the
			// upload and is returned as is.
			if (base.Update(entity))
			{
				UploadEntityData(entity);
				return true;
			}
			return false;
		}

		protected virtual void UpdateEntityData(T entity) { }
		protected virtual void UploadEntityData(T entity) { }

		protected MemoryBlob GetMemoryBlob(Database db, DbCommand cmd, string offsetParam, string lengthParam)
		{
			DACHelper.AddCommandParameter(cmd, lengthParam, DbType.Int32, _sqlTransferSize);
			DACHelper.AddCommandParameter(cmd, offsetParam, DbType.Int32);
			using (ChunkedMemoryStream cms = new ChunkedMemoryStream())
			{
				byte[] data;
				var offset = 0;
				do
				{
					// Each pass asks for the next chunk at the current offset, and the loop stops
					// on a null or empty result. For example, if the calls return 512000, 512000
					// and 76000 bytes and then an empty array, the offset moves 0, 512000,
					// 1024000, 1100000.
					db.SetParameterValue(cmd, offsetParam, offset);
					data = DACHelper.ExecuteScalar(DataContext, db, cmd) as byte[];
					if (data != null)
					{
						cms.Write(data, 0, data.Length);
						offset += data.Length;
					}
				}
				while (data != null && data.Length != 0);
				return cms.ToBlob();
			}
		}

		protected void SetMemoryBlob(Database db, DbCommand cmd, MemoryBlob data, string bytesParam, string offsetParam, string lengthParam)
		{
			DACHelper.AddCommandParameter(cmd, bytesParam, DbType.Binary);
			DACHelper.AddCommandParameter(cmd, lengthParam, DbType.Int32);
			DACHelper.AddCommandParameter(cmd, offsetParam, DbType.Int32);
			// The buffer is at most 512000 bytes and never zero-length. For an empty blob the loop
			// never runs, because the stream length is 0.
			byte[] buffer = new byte[Math.Max(1, Math.Min(data.Length(), _sqlTransferSize))];
			using (Stream stream = data.ToStream())
			{
				long offset = 0;
				while (offset < stream.Length)
				{
					int read = stream.Read(buffer, 0, buffer.Length);
					db.SetParameterValue(cmd, bytesParam, buffer);
					db.SetParameterValue(cmd, offsetParam, offset);
					// The whole buffer is always sent, so this parameter carries how many of its
					// bytes were read on this pass. On a final partial chunk that count is less
					// than the buffer size.
					db.SetParameterValue(cmd, lengthParam, read);
					DACHelper.ExecuteNonQuery(DataContext, db, cmd);
					offset += read;
				}
			}
		}
	}
}
