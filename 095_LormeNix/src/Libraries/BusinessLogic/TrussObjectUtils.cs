using LormeNix.Foundation.Utilities;
using LormeNix.Integration.Utilities;
using LormeNix.Persistence.Utilities;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace LormeNix.Libraries.BusinessLogic
{
	/// <summary>
	/// Utility methods to convert truss ID or TRE Path to Truss Object
	/// </summary>
	public static class TrussObjectUtils
	{
		/// <summary>
		/// Reads the truss object from TrePath
		/// </summary>
		public static bool ReadTruss(string trePath, out TrussMetaData truss, out string errorInfo)
		{
			// Returns true only when a truss object was read; errorInfo carries the exception
			// message and stack trace on failure.
			ITruss trussObject = null;
			byte[] treBytes = null;
			truss = null;
			errorInfo = string.Empty;

			try
			{
				// Return TRE Bytes
				TrussAPI.Instance.Read(trePath, ref treBytes);

				// Read the truss from Bytes
				TrussObjectUtils.ReadTrussObject(treBytes, out trussObject);
			}
			catch (Exception e)
			{
				trussObject = null;
				errorInfo = string.Format("{0}\n{1}", e.Message ?? string.Empty, e.StackTrace ?? string.Empty);
			}
			// treBytes is checked too because a read may produce no bytes while leaving the object
			// set.
			if (trussObject != null && treBytes != null)
			{
				// Package Truss Meta data
				var persist = new TLPersist(null);
				persist.TrePath = trePath;
				// The bytes handed to the extractor are the serialized path-only persist,
				// replacing the file bytes read above.
				treBytes = ObjectToByteArray(persist);

				persist.ID = trussObject.ID;
				// The ID set on the earlier persist has no effect on the new one, so it is set
				// again here.
				persist = new TLPersist(trussObject);
				persist.ID = trussObject.ID;
				var trussName = Path.GetFileNameWithoutExtension(trePath);

				var trussExtractor = new TrussObjectPropertyExtractor(persist,
					treBytes, trussName, string.Empty);
				 truss= trussExtractor.ExtractMetaData();
			}
            return trussObject != null;
		}

		/// <summary>
		/// To Convert an Object to ByteArray
		/// </summary>
		public static byte[] ObjectToByteArray(Object obj)
		{
			// BinaryFormatter needs obj to be marked serializable, or Serialize throws.
			BinaryFormatter bf = new BinaryFormatter();
			using (var ms = new MemoryStream())
			{
				bf.Serialize(ms, obj);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Reads the Truss Object using Truss ID
		/// </summary>
		/// <param name="trussID">ID of the truss</param>
		/// <param name="trussObject">Obtained TLPersist Object</param>
		public static bool ReadTrussObject(Guid trussID, out TLPersist trussObject)
		{
			trussObject = null;

			try
			{
				TrussAPI.Instance.Read(trussID, ref trussObject);

				// A persisted record with only a path is re-read from that file and its truss
				// taken from the tracker, keeping the original path.
				if (trussObject != null && trussObject.Truss == null && !String.IsNullOrWhiteSpace(trussObject.TrePath))
				{
					TrussMetaData data;
					string err;
					if (ReadTruss(trussObject.TrePath, out data, out err))
					{
						ITruss trussObj = TrussTracker.GetTrussObject(data.TrussID, false);

						if (trussObj != null)
						{
							string origPath = trussObject.TrePath;
							trussObject = new TLPersist(trussObj);
							trussObject.TrePath = origPath;
						}
					}
				}
			}
			catch (Exception)
			{
				// A failed read leaves whatever truss object was obtained so far
			}

			// True even when the fallback read failed, as long as the first read gave a record.
			return trussObject != null;
		}

		/// <summary>
		/// Reads the truss object from the byte[] obtained from TRE path
		/// </summary>
		public static void ReadTrussObject(byte[] treBytes, out ITruss trussObject)
		{
			// Created lazily on first use; if creation returns null, every call throws until it
			// succeeds.
			if (TrussReader == null)
				throw new System.DllNotFoundException("Truss Reader-Writer could not be loaded");

			using (MemoryStream ms = new MemoryStream(treBytes))
			{
				using (StreamReader sr = new StreamReader(ms))
				{
					// Only the first truss in the file is returned; an empty file gives null.
					trussObject = TrussReader.Read(sr).FirstOrDefault();
				}
			}
		}

		private static Persistence.Utilities.ITrussReaderWriter TrussReader
		{
			get
			{
				if (trussReader == null)
				{
					trussReader = TrussAPI.Instance.CreateTrussReaderWriter();
				}
				return trussReader;
			}
		}
		private static ITrussReaderWriter trussReader;

		/// <summary>
		/// Writes the truss to the folder path specified
		/// </summary>
		/// <param name="trussID">ID of the truss</param>
		/// <param name="label">output file name</param>
		/// <param name="folderPath">path of the folder where the output truss is saved</param>
		/// <returns>result of the operation</returns>
		public static bool WriteTruss(Guid trussID, string label, string folderPath)
		{
			// The label is used as the file name unchanged, so characters invalid in paths make
			// Path.Combine or Write fail.
			string fileName = String.Format("{0}.{1}", label, TRUSS_FILE_EXT);
			string filePath = Path.Combine(folderPath, fileName);
			var brokenRules = TrussAPI.Instance.Write(trussID, filePath);
			return brokenRules.Count == 0;
		}

		/// <summary>
		/// Get a temporary location to host the tre files
		/// </summary>
		/// <returns>temp path location</returns>
		public static string GetTemporaryDirectory()
		{
			// A new randomly named folder on each call; callers own its cleanup.
			string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(tempDirectory);
			return tempDirectory;
		}

		private static readonly string TRUSS_FILE_EXT = "tre";
	}
}
