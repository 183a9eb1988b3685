/*
 * Reads and writes job files made of a header followed by a compressed archive whose named entries
 * hold the separate sections of a job. Loaders accept a file name, a byte array or a stream, and
 * all of them reach stream readers. Those readers call CompatibilityChecker.ReadFileHeaders first,
 * then list entry names, then open a compressed input stream and seek to the entries that
 * IsZipEntry accepts for a category. Savers write a header, then add entries either serialized
 * through SaveEntry or as raw bytes through WriteEntry. Partial saves and copies fill in the
 * sections they do not rewrite by copying entries from the existing file, and SaveJob writes to a
 * temporary file, validates it and only then replaces the target. Static state is limited to a
 * lazily created truss reader and a flag that stops save-error prompts from nesting, while the
 * nested generators build the style and string tables used by the binary primitive entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Integration.Utilities;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;
using Daldaren.Compression;
using Daldaren.Engineering;
using Daldaren.Exceptions;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.Shared;
using static Daldaren.Shared.CommandStep;
using Daldaren.Shared.DebugTools;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.Shared.Mesh;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;
using LormeNix.Foundation.IncidentReportClient;

namespace LormeNix.ModelPersistence.Structure
{
	using Configuration = LormeNix.Settings.Configuration;

	/// <summary>
	/// Holds no instance state: every FileAccess member is static, and the two static fields at the
	/// end are shared by all callers.
	/// </summary>
	internal class FileAccess
	{
		/// <summary>
		/// Opens the file read-only and hands the stream to the stream overload, which disposes
		/// nothing itself. A missing file throws InvalidDataException here, whereas most other
		/// file-name loaders in this class fall back to an empty or null result instead.
		/// </summary>
		internal static object ReadSpecificSection(string fileName, ModelDataTypes section, PersistenceProgressCallback progressCallback)
		{
			object result;
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = ReadSpecificSection(fileStream, section, progressCallback);
				}
			}
			else
			{
				throw new InvalidDataException("File does not exist: " + fileName);
			}
			return result;
		}

		/// <summary>
		/// Dispatches on equality with a single ModelDataTypes value, so a combined flag value such
		/// as All, or a section with no case here such as ViewerPrimitives, falls to default and
		/// yields null. TrussDefaults is read from the JobDefaults category.
		/// </summary>
		private static object ReadSpecificSection(Stream inputStream, ModelDataTypes section, PersistenceProgressCallback progressCallback)
		{
			switch (section)
			{
			case ModelDataTypes.Job:
				return FileAccess.LoadJob(inputStream, progressCallback);
			case ModelDataTypes.TrussDefaults:
				return FileAccess.LoadJobDefaults(inputStream);
			case ModelDataTypes.BccInformation:
				return FileAccess.LoadBCCData(inputStream);
			case ModelDataTypes.TrussDesignResults:
				return FileAccess.LoadTrussDesignsResults(inputStream, progressCallback);
			case ModelDataTypes.Trusses:
				return FileAccess.LoadTrusses(inputStream, progressCallback);
			case ModelDataTypes.Annotations:
				return FileAccess.LoadAnnotations(inputStream);
			case ModelDataTypes.Images:
				return FileAccess.LoadImages(inputStream);
			case ModelDataTypes.UserEngSettings:
				return FileAccess.LoadUserEngineeringSettings(inputStream);
			default:
				return null;
			}
		}

		/// <summary>
		/// A missing file throws InvalidDataException; otherwise the file stream stays open only
		/// for the duration of the stream overload.
		/// </summary>
		internal static IJob LoadJob(string fileName, PersistenceProgressCallback progressCallback)
		{
			IJob result = null;
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = FileAccess.LoadJob(fileStream, progressCallback);
				}
			}
			else
			{
				throw new InvalidDataException("File does not exist: " + fileName);
			}
			return result;
		}

		/// <summary>
		/// Wraps the bytes in a MemoryStream, so the stream overload has no file name and its
		/// failure message names the source as "byte[]".
		/// </summary>
		internal static IJob LoadJob(byte[] data, PersistenceProgressCallback progressCallback)
		{
			IJob result = null;
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				result = FileAccess.LoadJob(memoryStream, progressCallback);
			}
			return result;
		}

		/// <summary>
		/// Reads the file headers, seeks to the Job entry, deserializes it and returns it as IJob.
		/// Every outcome other than a deserialized IJob, including a file without a Job entry, ends
		/// in InvalidDataException.
		/// </summary>
		private static IJob LoadJob(Stream inputStream, PersistenceProgressCallback progressCallback)
		{

			byte[] fileHeader;
			bool isRecentFormat = true;
			IJob result = null;
			object deserializedJob = null;
			string fileName = string.Empty;
			FileStream fileStream;
			// Only a FileStream carries a name; for memory streams fileName stays empty, which
			// also leaves the file-name part of the progress text empty.
			if ((fileStream = (inputStream as FileStream)) != null)
			{
				fileName = fileStream.Name;
			}
			SerializeHelper.PersistType persistTypeForFile = CompatibilityChecker.ReadFileHeaders(inputStream, fileName, out fileHeader);
			// isRecentFormat is true only when the file's persist type is CurrentFormat or the one
			// just below it; older files keep the persist type from ReadFileHeaders and skip the
			// entry header validation below.
			isRecentFormat &= persistTypeForFile >= SerializeHelper.PersistType.CurrentFormat - 1;

			using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(inputStream))
			{

				byte[] data;
				// SeekToZipEntry matches the exact Job identifier and returns the entry's header
				// bytes through data; when it fails, deserializedJob stays null and the method
				// throws after the using block.
				if (compressedInputStream.SeekToZipEntry(JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.Job), out data))
				{
					if (isRecentFormat)
					{
						// For recent files the persist type is taken again from the entry header,
						// with strict validation requested by the true argument.
						persistTypeForFile = CompatibilityChecker.ValidateFileHeader(data, fileName, true);
					}
					if (progressCallback != null)
					{
						string versionNameFromHeader = FileAccess.GetVersionNameFromHeader(data);
						// The version suffix comes from header bytes 3 to 5; bytes 7, 3 and 5 give
						// " (V: 735)", and a header shorter than six bytes gives no suffix at all.
						progressCallback(0, Strings.Text(Strings.ID.PROGRESS_READING) + Path.GetFileNameWithoutExtension(fileName) + (string.IsNullOrEmpty(versionNameFromHeader) ? "" : " (V: " + versionNameFromHeader + ")"));
					}
					deserializedJob = SerializeHelper.JobSerializer.Deserialize(compressedInputStream.ZipStream, persistTypeForFile, progressCallback);
					if (progressCallback != null)
					{
						// Progress -1 with empty text follows each read, the same pair ReadTrusses
						// sends when it finishes.
						progressCallback(-1, string.Empty);
					}
				}
			}


			// The as-cast maps any object that is not an IJob to null, which sends it to the
			// exception below.
			if (deserializedJob is IJob)
			{
				result = (deserializedJob as IJob);
			}
			string sourceName;
			if (result == null)
			{
				FileStream sourceFileStream = inputStream as FileStream;
				if (sourceFileStream != null)
				{
					sourceName = sourceFileStream.Name;
				}
				else
				{
					sourceName = "byte[]";
				}
				throw new InvalidDataException("Invalid format - invalid zip entry record of " + sourceName);
			}
			return result;
		}

		/// <summary>
		/// A missing file returns the parameterless BccMmdlData instance instead of null, so
		/// callers always receive an object.
		/// </summary>
		internal static IBCCModelData LoadBCCData(string fileName)
		{
			IBCCModelData result;
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = FileAccess.LoadBCCData(fileStream);
				}
			}
			else
			{
				result = BccMmdlData.CreateInstance();
			}
			return result;
		}

		/// <summary>
		/// Returns an instance built from the first OptimizedBcc entry whose name is non-null. When
		/// no such entry exists, or loading fails, the parameterless instance is returned; a
		/// failure additionally shows an error dialog naming the file or "byte[]".
		/// </summary>
		private static IBCCModelData LoadBCCData(Stream inputStream)
		{
			try
			{
				using (IEnumerator<Tuple<string, object>> enumerator = FileAccess.LoadData(inputStream, JobStorageSettings.Category.OptimizedBcc, null).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Tuple<string, object> tuple = enumerator.Current;
						if (tuple.Item1 != null)
						{
							return BccMmdlData.CreateInstance(tuple.Item2);
						}
					}
				}
			}
			catch (Exception ex)
			{
				string title = Strings.Text(Strings.ID.ERR_TITLE);
				string message = Strings.Text(Strings.ID.ERR_MESSAGE_FAILED_OPENING_DESIGN_REASONING);
				FileStream fileStream = inputStream as FileStream;
				string sourceName;
				if (fileStream != null)
				{
					sourceName = fileStream.Name;
				}
				else
				{
					sourceName = "byte[]";
				}
				// The localized message takes the source name and the design-reasoning file label
				// as its two format arguments, and the exception text is appended after a blank
				// line.
				message = string.Format(message, sourceName, Strings.Text(Strings.ID.ERR_MSG_MMDL_REASONING_FILE));
				message = message + "\n\n" + ex.ToString();
				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, title, MessageSettings.MessageButtons.OK, Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS.ToString());
			}
			return BccMmdlData.CreateInstance();
		}

		/// <summary>
		/// A missing file yields an empty sequence rather than null.
		/// </summary>
		internal static IEnumerable<IAnnotation> LoadAnnotations(string fileName)
		{
			IEnumerable<IAnnotation> result;
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = FileAccess.LoadAnnotations(fileStream);
				}
			}
			else
			{
				result = Enumerable.Empty<IAnnotation>();
			}
			return result;
		}

		/// <summary>
		/// Each Annotations entry becomes an AnnotationData whose label is the entry name without
		/// the prefix and whose data is the object LoadData produced: a MemoryStream for files at
		/// version 735 or later, a deserialized object otherwise. On failure a dialog is shown and
		/// the annotations added so far are returned, which is none when LoadData itself throws.
		/// </summary>
		internal static IEnumerable<IAnnotation> LoadAnnotations(Stream inputStream)
		{
			List<IAnnotation> list = new List<IAnnotation>();
			try
			{
				foreach (Tuple<string, object> tuple in FileAccess.LoadData(inputStream, JobStorageSettings.Category.Annotations, null))
				{
					// Replace drops every occurrence of the prefix, so an entry named with the
					// annotation identifier plus "+Plan" yields the label "Plan".
					string value = tuple.Item1.Replace(FileAccess.AnnotationPrefix, string.Empty);
					list.Add(new AnnotationData(value, tuple.Item2));
				}
			}
			catch (Exception ex)
			{
				string title = Strings.Text(Strings.ID.ERR_TITLE);
				string message = Strings.Text(Strings.ID.ERR_MESSAGE_FAILED_OPENING);
				FileStream fileStream = inputStream as FileStream;
				string sourceName;
				if (fileStream != null)
				{
					sourceName = fileStream.Name;
				}
				else
				{
					// Unlike the BCC loader, a non-file source shows an empty name here instead of
					// "byte[]".
					sourceName = string.Empty;
				}
				message = string.Format(message, sourceName, Strings.Text(Strings.ID.ERR_MSG_DRAWINGS_FILE));
				message = message + "\n\n" + ex.ToString();
				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, title, MessageSettings.MessageButtons.OK, Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS.ToString());
			}
			return list;
		}

		/// <summary>
		/// A missing file yields null.
		/// </summary>
		internal static IUserEngineeringSettings LoadUserEngineeringSettings(string fileName)
		{
			IUserEngineeringSettings result;
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = FileAccess.LoadUserEngineeringSettings(fileStream);
				}
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes the first UserEngineeringSettings entry and returns it only if it implements
		/// IUserEngineeringSettings, otherwise null. There is no try block, so read errors reach
		/// the caller.
		/// </summary>
		private static IUserEngineeringSettings LoadUserEngineeringSettings(Stream inputStream)
		{
			Tuple<string, object> tuple = FileAccess.LoadData(inputStream, JobStorageSettings.Category.UserEngineeringSettings, null).FirstOrDefault<Tuple<string, object>>();
			if (tuple != null)
			{
				return tuple.Item2 as IUserEngineeringSettings;
			}
			return null;
		}

		/// <summary>
		/// A missing file yields null; the stream overload also yields null on any read error.
		/// </summary>
		internal static ITrussDesignsResults LoadTrussDesignsResults(string fileName, PersistenceProgressCallback progressCallback = null)
		{
			ITrussDesignsResults result;
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = FileAccess.LoadTrussDesignsResults(fileStream, progressCallback);
				}
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns the first TrussDesignsResults entry with a non-null name, cast with as. Every
		/// exception is swallowed and turns into null, so a damaged entry and an absent one look
		/// the same to the caller.
		/// </summary>
		private static ITrussDesignsResults LoadTrussDesignsResults(Stream inputStream, PersistenceProgressCallback progressCallback = null)
		{
			try
			{
				using (IEnumerator<Tuple<string, object>> enumerator = FileAccess.LoadData(inputStream, JobStorageSettings.Category.TrussDesignsResults, progressCallback).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Tuple<string, object> tuple = enumerator.Current;
						if (tuple.Item1 != null)
						{
							return tuple.Item2 as ITrussDesignsResults;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// A missing file yields null.
		/// </summary>
		internal static ISettingsContainer<ICommonJobSettings> LoadJobDefaults(string fileName)
		{
			ISettingsContainer<ICommonJobSettings> result;
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = FileAccess.LoadJobDefaults(fileStream);
				}
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Prefers a stored JobDefaults entry; when there is none, or it does not cast to the
		/// settings container, the template of the job in the same stream is used instead.
		/// </summary>
		private static ISettingsContainer<ICommonJobSettings> LoadJobDefaults(Stream inputStream)
		{
			ISettingsContainer<ICommonJobSettings> result = null;
			Tuple<string, object> tuple = FileAccess.LoadData(inputStream, JobStorageSettings.Category.JobDefaults, null).FirstOrDefault<Tuple<string, object>>();
			if (tuple != null)
			{
				result = (tuple.Item2 as ISettingsContainer<ICommonJobSettings>);
			}
			if (result == null)
			{
				// LoadJob throws InvalidDataException when the stream has no job entry, so a file
				// holding neither section raises that exception here instead of returning null.
				IJob job = FileAccess.LoadJob(inputStream, null);
				if (job != null)
				{
					result = (job.TemplateInstance as ISettingsContainer<ICommonJobSettings>);
				}
			}
			return result;
		}

		/// <summary>
		/// A missing file yields an empty sequence.
		/// </summary>
		internal static IEnumerable<IModelImage> LoadImages(string fileName)
		{
			IEnumerable<IModelImage> result;
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = FileAccess.LoadImages(fileStream);
				}
			}
			else
			{
				result = Enumerable.Empty<IModelImage>();
			}
			return result;
		}

		/// <summary>
		/// Only entries whose object is a byte array become images, and each gets a fresh Guid, so
		/// loading the same file twice gives different identifiers. Errors are swallowed and the
		/// images collected up to that point are returned.
		/// </summary>
		private static IEnumerable<IModelImage> LoadImages(Stream inputStream)
		{
			List<IModelImage> list = new List<IModelImage>();
			try
			{
				foreach (Tuple<string, object> tuple in FileAccess.LoadData(inputStream, JobStorageSettings.Category.Images, null))
				{
					if (tuple.Item2 is byte[])
					{
						// The label is the entry name with every occurrence of the image prefix
						// removed.
						ModelImage item = new ModelImage(tuple.Item1.Replace(FileAccess.ImagePrefix, string.Empty), Guid.NewGuid(), (byte[])tuple.Item2);
						list.Add(item);
					}
				}
			}
			catch (Exception)
			{
			}
			return list;
		}

		/// <summary>
		/// Starts from an empty TrussList, which is what a missing file returns.
		/// </summary>
		internal static ITrussList LoadTrusses(string fileName, PersistenceProgressCallback progressCallback)
		{
			ITrussList result = new TrussList();
			if (File.Exists(fileName))
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					result = FileAccess.LoadTrusses(fileStream, progressCallback);
				}
			}
			return result;
		}

		/// <summary>
		/// Reads every Trusses entry and combines the trusses found. Errors show a dialog and
		/// return whatever was read before the failure.
		/// </summary>
		private static ITrussList LoadTrusses(Stream inputStream, PersistenceProgressCallback progressCallback)
		{
			string fileName = string.Empty;
			FileStream fileStream;
			if ((fileStream = (inputStream as FileStream)) != null)
			{
				fileName = fileStream.Name;
			}
			ITrussList trussList = new TrussList();
			try
			{
				byte[] zipEntryHeaderBytes;
				// As in every reader here, the file headers are read before the entry names are
				// listed and the compressed stream is opened on the same stream.
				SerializeHelper.PersistType persistTypeForFile = CompatibilityChecker.ReadFileHeaders(inputStream, fileName, out zipEntryHeaderBytes);
				string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.Trusses);
				List<string> zipEntryNames = FileAccess.GetZipEntryNames(inputStream);
				using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(inputStream))
				{
					foreach (string zipEntryName in zipEntryNames)
					{
						// IsZipEntry accepts the bare identifier and names such as identifier plus
						// "1" or "2", which is how the numbered entries written by SaveTrusses are
						// found.
						if (FileAccess.IsZipEntry(zipEntryName, categoryIdentifier))
						{
							byte[] header;
							if (compressedInputStream.SeekToZipEntry(zipEntryName, out header))
							{
								// A six-byte header marks entries whose serialized payload is a
								// byte array of truss data; the array is wrapped in a
								// MemoryStream, read as non-bundled and its trusses appended.
								if (header.Length == 6)
								{
									using (MemoryStream memoryStream = new MemoryStream((byte[])SerializeHelper.JobSerializer.Deserialize(compressedInputStream.ZipStream, persistTypeForFile)))
									{
										foreach (ITruss item in FileAccess.ReadTrusses(memoryStream, false, progressCallback, header))
										{
											trussList.Add(item);
										}
										// The continue keeps the header[6] check below from being
										// reached; for a six-byte header that index would be out
										// of range.
										continue;
									}
								}
								// Index 6 decides the layout: 2 or more means bundled.
								// GetCurrentTrussZipStreamHeaderVersion appends a 2 to the header
								// SaveTrusses writes, so when the job-style header has six bytes
								// that 2 lands at index 6.
								bool bundledTrusses = header[6] >= 2;
								if (bundledTrusses)
								{
									// A bundled entry replaces the list instead of appending to
									// it, so anything gathered from earlier entries is dropped
									// and, with several bundled entries, the last one read wins.
									trussList = FileAccess.ReadTrusses(compressedInputStream.ZipStream, bundledTrusses, progressCallback, header);
								}
								else
								{
									foreach (ITruss item2 in FileAccess.ReadTrusses(compressedInputStream.ZipStream, bundledTrusses, progressCallback, header))
									{
										trussList.Add(item2);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				string title = Strings.Text(Strings.ID.ERR_TITLE);
				string message = Strings.Text(Strings.ID.ERR_MESSAGE_FAILED_OPENING);
				// The message is formatted with the file name, which is empty for memory streams,
				// and the truss file label, and the exception text is appended.
				message = string.Format(message, fileName, Strings.Text(Strings.ID.ERR_MSG_TRUSS_FILE));
				message = message + "\n\n" + ex.ToString();
				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, title, MessageSettings.MessageButtons.OK, Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS.ToString());
			}
			return trussList;
		}

		/// <summary>
		/// Created through TrussAPI on first use and cached in trussReader, so every later text
		/// read and write reuses the same instance.
		/// </summary>
		private static ITrussReaderWriter TrussReader
		{
			get
			{
				if (FileAccess.trussReader == null)
				{
					FileAccess.trussReader = TrussAPI.Instance.CreateTrussReaderWriter();
				}
				return FileAccess.trussReader;
			}
		}

		/// <summary>
		/// Any exception, including a missing file or a corrupt archive, turns into null.
		/// </summary>
		public static byte[] GetZipEntryHeader(string fileName, JobStorageSettings.Category category)
		{
			try
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					return FileAccess.GetZipEntryHeader(fileStream, fileName, category);
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Passes an empty file name because a byte array has none.
		/// </summary>
		public static byte[] GetZipEntryHeader(byte[] data, JobStorageSettings.Category category)
		{
			try
			{
				using (MemoryStream memoryStream = new MemoryStream(data))
				{
					return FileAccess.GetZipEntryHeader(memoryStream, "", category);
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Returns the header bytes of the first entry that matches the category and can be sought,
		/// or null when none matches.
		/// </summary>
		private static byte[] GetZipEntryHeader(Stream inputStream, string fileName, JobStorageSettings.Category category)
		{
			byte[] data;
			// The call is made for its effect on the stream; its out header is discarded because
			// only the entry header is returned.
			CompatibilityChecker.ReadFileHeaders(inputStream, fileName, out data);
			string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(category);
			List<string> zipEntryNames = FileAccess.GetZipEntryNames(inputStream);
			using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(inputStream))
			{
				foreach (string zipEntryName in zipEntryNames)
				{
					byte[] result;
					if (FileAccess.IsZipEntry(zipEntryName, categoryIdentifier) && compressedInputStream.SeekToZipEntry(zipEntryName, out result))
					{
						return result;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The stream overload returns a fully built List, so its contents stay valid after the
		/// file stream is disposed here.
		/// </summary>
		private static IEnumerable<Tuple<string, object>> LoadData(string fileName, JobStorageSettings.Category category, PersistenceProgressCallback progressCallback = null)
		{
			IEnumerable<Tuple<string, object>> result = Enumerable.Empty<Tuple<string, object>>();
			using (FileStream fileStream = File.OpenRead(fileName))
			{
				result = FileAccess.LoadData(fileStream, category, progressCallback);
			}
			return result;
		}

		/// <summary>
		/// Same as the file-name overload, over an in-memory copy of the bytes.
		/// </summary>
		private static IEnumerable<Tuple<string, object>> LoadData(byte[] data, JobStorageSettings.Category category, PersistenceProgressCallback progressCallback = null)
		{
			IEnumerable<Tuple<string, object>> result = Enumerable.Empty<Tuple<string, object>>();
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				result = FileAccess.LoadData(memoryStream, category, progressCallback);
			}
			return result;
		}

		/// <summary>
		/// Returns one (entry name, object) tuple for each entry matching the category, in the
		/// order GetZipEntryNames lists them. Annotations and OptimizedBcc entries are copied raw;
		/// all other categories are deserialized with the persist type taken from their own entry
		/// header.
		/// </summary>
		private static IEnumerable<Tuple<string, object>> LoadData(Stream inputStream, JobStorageSettings.Category category, PersistenceProgressCallback progressCallback = null)
		{
			List<Tuple<string, object>> list = new List<Tuple<string, object>>();
			string fileName = string.Empty;
			FileStream fileStream;
			if ((fileStream = (inputStream as FileStream)) != null)
			{
				fileName = fileStream.Name;
			}
			byte[] fileHeader;
			// The file header is kept because its bytes 6 to 8 decide below how annotation and BCC
			// entries are decoded, so it must be at least nine bytes long for those two
			// categories.
			CompatibilityChecker.ReadFileHeaders(inputStream, fileName, out fileHeader);
			string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(category);
			List<string> zipEntryNames = FileAccess.GetZipEntryNames(inputStream);
			using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(inputStream))
			{
				foreach (string zipEntryName in zipEntryNames)
				{
					byte[] data;
					if (FileAccess.IsZipEntry(zipEntryName, categoryIdentifier) && compressedInputStream.SeekToZipEntry(zipEntryName, out data))
					{
						object entryObject = null;
						if (category == JobStorageSettings.Category.Annotations || category == JobStorageSettings.Category.OptimizedBcc)
						{
							// The buffer is sized from the entry length so the copy fills it
							// without regrowing.
							MemoryStream memoryStream = new MemoryStream((int)compressedInputStream.ZipStream.Length);
							compressedInputStream.ZipStream.CopyTo(memoryStream);
							// Bytes 6, 7 and 8 are read as decimal digits: bytes 7, 3 and 5 give
							// 700 + 30 + 5 = 735, which keeps the raw MemoryStream, while 7, 3 and
							// 4 give 734, which goes through DataSerializer instead.
							// SaveJob_Partial applies the same test when it writes annotations.
							if (fileHeader[6] * 100 + fileHeader[7] * 10 + fileHeader[8] >= 735)
							{
								entryObject = memoryStream;
							}
							else
							{
								entryObject = SerializeHelper.DataSerializer.Deserialize(memoryStream.GetBuffer(), typeof(object));
							}
						}
						else
						{
							// Strict header validation is asked for only for the Job category; the
							// other categories tolerate a header that does not validate.
							bool needValidFileHeader = true;
							if (category != JobStorageSettings.Category.Job)
							{
								needValidFileHeader = false;
							}
							SerializeHelper.PersistType persistType = CompatibilityChecker.ValidateFileHeader(data, fileName, needValidFileHeader);
							entryObject = SerializeHelper.JobSerializer.Deserialize(compressedInputStream.ZipStream, persistType, progressCallback);
						}
						list.Add(new Tuple<string, object>(zipEntryName, entryObject));
					}
				}
			}
			return list;
		}

		/// <summary>
		/// An iterator: nothing is read until the caller enumerates, each matching entry is
		/// decompressed in full, and the tuple carries its name, bytes and header. The caller's
		/// loop body runs while the compressed stream is still open, and the stream position is
		/// restored only after the last entry has been yielded.
		/// </summary>
		private static IEnumerable<Tuple<string, byte[], byte[]>> LoadZipEntryData(FileStream inputStream, JobStorageSettings.Category category)
		{
			long previousPosition = inputStream.Position;

			string categoryName = JobStorageSettings.GetCategoryIdentifier(category);

			List<string> zipEntryNames = FileAccess.GetZipEntryNames(inputStream);
			using (ICompressedInputStream zipInputStream = CompressedStreamFactory.CreateInputStream(inputStream))
			{
				foreach (string zipEntryName in zipEntryNames)
				{
					byte[] header;
					if (FileAccess.IsZipEntry(zipEntryName, categoryName) && zipInputStream.SeekToZipEntry(zipEntryName, out header))
					{
						// The whole decompressed entry is read into a buffer sized from
						// ZipStream.Length.
						byte[] zipData = new byte[zipInputStream.ZipStream.Length];
						zipInputStream.ZipStream.Read(zipData, 0, zipData.Length);
						yield return new Tuple<string, byte[], byte[]>(zipEntryName, zipData, header);
					}
				}
			}

			// Restoring the saved position lets a following CopyExistingData call on the same
			// input stream start from where this one began.
			inputStream.Seek(previousPosition, SeekOrigin.Begin);
		}

		/// <summary>
		/// Lists the entry names through a separate compressed stream that is disposed before the
		/// callers open their own stream for seeking.
		/// </summary>
		private static List<string> GetZipEntryNames(Stream fileStream)
		{
			List<string> result = new List<string>();
			using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(fileStream))
			{
				result = compressedInputStream.GetZipEntryNames();
			}
			return result;
		}

		/// <summary>
		/// Saves to a temporary file next to the target, checks that the new archive holds the
		/// entry for the first requested section, then swaps it in through SafeFileReplace. Every
		/// failure is reported through HandleJobSaveException, the temporary file is removed and
		/// false is returned.
		/// </summary>
		internal static bool SaveJob(IStructureJobSaveContent saveInfo, string fileName, ModelDataTypes sections, WriteContextMode cm)
		{
			StatusListener.UpdateStatus("Saving Job");
			bool result = false;
			string existingFileName = null;
			string tempFilename = null;
			string backupFileName = null;
			try
			{
				// The existing file whose unchanged sections are copied is the target itself when
				// present, otherwise the job's original file.
				if (File.Exists(fileName))
				{
					existingFileName = fileName;
				}
				else if (File.Exists(saveInfo.OriginalFileName))
				{
					existingFileName = saveInfo.OriginalFileName;
				}
				// The temporary file sits in the target's directory, so a target of dir\a.job
				// gives dir\~<timestamp>a.job.tmp.
				tempFilename = FileAccess.CreateUniqueFilename("~", fileName + ".tmp");
				if (File.Exists(existingFileName))
				{
					// Because fileName is chosen first, a backup name exists whenever the target
					// exists, which SafeFileReplace needs before it moves the target aside.
					backupFileName = FileAccess.CreateUniqueFilename(string.Empty, fileName + ".bak");
				}
				using (FileStream fileStream = File.Create(tempFilename))
				{
					// A partial save needs an existing file to copy the untouched sections from.
					if (sections != ModelDataTypes.All && File.Exists(existingFileName))
					{
						// FileShare.Read lets other readers keep the existing file open while its
						// sections are copied.
						using (FileStream inputStream = File.Open(existingFileName, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read))
						{
							FileAccess.SaveJob_Partial(saveInfo, inputStream, fileStream, saveInfo.PersistType, sections, cm, saveInfo.AutoSaving);
						}
					}
					else if (sections == ModelDataTypes.All || !SecurityChecker.IsViewerApplication)
					{
						FileAccess.SaveJob_Complete(saveInfo, fileStream, saveInfo.PersistType, cm);
					}
				}
				// Validation reopens the temporary file and requires a non-empty entry for the
				// first requested section, so a save that wrote nothing for it never replaces the
				// target.
				if (!FileAccess.ValidateZipFileStructure(tempFilename, sections))
				{
					throw new ModelReadException("Invalid zip file structure.");
				}
				Exception ex;
				if (FileAccess.SafeFileReplace(tempFilename, fileName, backupFileName, out ex))
				{
					result = true;
				}
				else
				{
					throw new ModelWriteException("Could not access or do not have permission to set the destination filename.", ex);
				}
			}
			catch (Exception ex2)
			{
				// The prompt runs before cleanup; a failure to delete the temporary file is
				// ignored, and result stays false.
				FileAccess.HandleJobSaveException(ex2, fileName, existingFileName);
				try
				{
					if (File.Exists(tempFilename))
					{
						File.Delete(tempFilename);
					}
				}
				catch (Exception)
				{
				}
			}
			return result;
		}

		/// <summary>
		/// Writes the current file header and one entry per dictionary key to a ".temp" file,
		/// deletes the target and moves the new file into place. Errors are reported through the
		/// save-error prompt and return false.
		/// </summary>
		internal static bool SaveObjectsToFile(IDictionary<Enum, object> objects, string fileName)
		{
			bool result;
			string tempFileName = fileName + ".temp";
			try
			{
				using (FileStream fileStream = File.Create(tempFileName))
				{
					byte[] currentFileStreamHeaderVersion = CompatibilityChecker.CurrentFileStreamHeaderVersion;
					fileStream.Write(currentFileStreamHeaderVersion, 0, currentFileStreamHeaderVersion.Length);
					using (ICompressedOutputStream compressedOutputStream = CompressedStreamFactory.CreateOutputStream(fileStream))
					{
						foreach (Enum key in objects.Keys)
						{
							object obj = objects[key];
							// The entry name is the enum key's ToString, which ReadObjectFromFile
							// looks for again, and no header is passed for the entry.
							FileAccess.SaveEntry(compressedOutputStream, key.ToString(), null, obj, SerializeHelper.PersistType.CurrentFormat, WriteContextMode.Full);
						}
						result = true;
					}
				}
				// The old file is deleted before the move, so this path keeps no backup of it.
				if (File.Exists(fileName))
				{
					File.Delete(fileName);
				}
				File.Move(tempFileName, fileName);
			}
			catch (Exception ex)
			{
				FileAccess.HandleJobSaveException(ex, fileName, fileName);
				result = false;
			}
			finally
			{
				// After a successful move the temporary name no longer exists, so this only
				// removes a file left by a failure.
				if (File.Exists(tempFileName))
				{
					File.Delete(tempFileName);
				}
			}
			return result;
		}

		/// <summary>
		/// Single-object form of SaveObjectsToFile, with the category as the entry key.
		/// </summary>
		internal static bool SaveObjectToFile(object objectToSave, Enum category, string fileName)
		{
			Dictionary<Enum, object> objects = new Dictionary<Enum, object>
			{
				{
					category,
					objectToSave
				}
			};
			return FileAccess.SaveObjectsToFile(objects, fileName);
		}

		/// <summary>
		/// Reads the file header and deserializes entries with the file's persist type. The break
		/// stops after the first entry that can be sought, so the dictionary holds at most one
		/// object; errors show a dialog and return what was read.
		/// </summary>
		internal static IDictionary<string, object> ReadObjectsFromFile(string fileName)
		{
			Dictionary<string, object> objects = new Dictionary<string, object>();
			// Tracks the entry being read so the error dialog names it; it reads "Opening File"
			// until the first entry is reached.
			string progressMessageForException = "Opening File";
			try
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					byte[] data;
					SerializeHelper.PersistType persistType = CompatibilityChecker.ReadFileHeaders(fileStream, fileName, out data);
					List<string> zipEntryNames = FileAccess.GetZipEntryNames(fileStream);
					using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(fileStream))
					{
						foreach (string zipEntryName in zipEntryNames)
						{
							progressMessageForException = zipEntryName;
							byte[] header;
							if (compressedInputStream.SeekToZipEntry(zipEntryName, out header))
							{
								objects.Add(zipEntryName, SerializeHelper.JobSerializer.Deserialize(compressedInputStream.ZipStream, persistType));
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				FileAccess.HandleObjectLoadExceptions(ex, fileName, progressMessageForException);
			}
			return objects;
		}

		/// <summary>
		/// Returns the first entry whose name IsZipEntry accepts for the enum's name, deserialized
		/// with the file's persist type, or null when none matches or reading fails.
		/// </summary>
		internal static object ReadObjectFromFile(Enum category, string fileName)
		{
			object result = null;
			string categoryName = category.ToString();
			try
			{
				using (FileStream fileStream = File.OpenRead(fileName))
				{
					byte[] data;
					SerializeHelper.PersistType persistType = CompatibilityChecker.ReadFileHeaders(fileStream, fileName, out data);
					List<string> zipEntryNames = FileAccess.GetZipEntryNames(fileStream);
					using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(fileStream))
					{
						foreach (string zipEntryName in zipEntryNames)
						{
							byte[] header;
							if (FileAccess.IsZipEntry(zipEntryName, categoryName) && compressedInputStream.SeekToZipEntry(zipEntryName, out header))
							{
								result = SerializeHelper.JobSerializer.Deserialize(compressedInputStream.ZipStream, persistType);
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				FileAccess.HandleObjectLoadExceptions(ex, fileName, categoryName);
			}
			return result;
		}

		/// <summary>
		/// Formats the failed-opening message with the file name and the entry or category name,
		/// appends the exception text and shows it as an error.
		/// </summary>
		private static void HandleObjectLoadExceptions(Exception e, string fileName, string categoryName)
		{
			string title = Strings.Text(Strings.ID.ERR_TITLE);
			string message = Strings.Text(Strings.ID.ERR_MESSAGE_FAILED_OPENING);
			message = string.Format(message, fileName, categoryName);
			message = message + "\n\n" + e.ToString();
			DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, title, MessageSettings.MessageButtons.OK, Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS.ToString());
		}

		/// <summary>
		/// Chooses the save-error text: a read-only original gets the read-only note, a common
		/// write error shows its own message, and anything else is presented as possible corruption
		/// with an offer to report it.
		/// </summary>
		private static void HandleJobSaveException(Exception ex, string fileName, string originalFilename)
		{
			// The flag keeps a second save error from opening another prompt while one is already
			// being handled.
			if (FileAccess.handlingUserPromptSaveError)
			{
				return;
			}
			FileAccess.handlingUserPromptSaveError = true;
			string caption = Strings.Text(Strings.ID.ERR_CAPTION_CANT_SAVE_FILE);
			string cantSaveMessage = string.Format("{0} '{1}'", Strings.Text(Strings.ID.ERR_CANT_SAVE_FILE), fileName);
			MessageSettings.MessageButtons buttons = MessageSettings.MessageButtons.Yes;
			bool reportException = false;
			string message = string.Empty;
			FileInfo fileInfo = null;
			// Read-only is checked on the original file name passed in, which for SaveJob is the
			// existing file rather than the target.
			if (File.Exists(originalFilename))
			{
				fileInfo = new FileInfo(originalFilename);
			}
			if (fileInfo != null && fileInfo.IsReadOnly)
			{
				string readOnlyMessage = Strings.Text(Strings.ID.ERR_MESSAGE_FILE_READ_ONLY);
				message = string.Format("{0}\n\n\n\n{1}", cantSaveMessage, readOnlyMessage);
			}
			else
			{
				string writeErrorMessage;
				if (FileAccess.TryGetCommonWriteExceptionMessage(ex, out writeErrorMessage))
				{
					message = string.Format("{0}\n\n\n\n{1}", cantSaveMessage, writeErrorMessage);
				}
				else
				{
					string corruptMessage = Strings.Text(Strings.ID.ERR_MESSAGE_FILE_MIGHT_BE_CORRUPT);
					string errorDescription = Strings.Text(Strings.ID.FMT_ERRORDESCRIPTION);
					message = string.Format("{0}\n\n{1}\n\n{2}", cantSaveMessage, corruptMessage, errorDescription);
					// Only the corruption case offers Yes, No and Cancel and arms the exception
					// report.
					buttons = MessageSettings.MessageButtons.YesNoCancel;
					reportException = true;
				}
			}
			MessageSettings.MessageButtons messageButtons = DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, caption, buttons, Strings.ID.ERR_CAPTION_CANT_SAVE_FILE.ToString());
			// Yes is the one answer that sends a report, with a screenshot attached, through the
			// exception report client.
			if (reportException && messageButtons == MessageSettings.MessageButtons.Yes)
			{
				FileInfo snapShot = ExceptionReportGenerator.CreateScreenshot();
				UIExceptionReportGenerator.ReportHandledExceptionEvent(WindowWrapper.MainframeHandle, ex, snapShot, false);
			}
			// Clearing the flag re-enables prompts for later save errors.
			FileAccess.handlingUserPromptSaveError = false;
		}

		/// <summary>
		/// IOException also covers DirectoryNotFoundException and the other IO exception
		/// subclasses, so this is true for most file-system failures. A ModelWriteException is
		/// unwrapped through its inner exception; a null inner exception matches neither test and
		/// returns false with an empty message.
		/// </summary>
		private static bool TryGetCommonWriteExceptionMessage(Exception ex, out string errorMessage)
		{
			if (ex is DirectoryNotFoundException || ex is UnauthorizedAccessException || ex is IOException)
			{
				errorMessage = ex.Message;
				return true;
			}
			if (ex is ModelWriteException)
			{
				return FileAccess.TryGetCommonWriteExceptionMessage(ex.InnerException, out errorMessage);
			}
			errorMessage = string.Empty;
			return false;
		}

		/// <summary>
		/// Writes the chosen sections directly into the target with the current header, without a
		/// temporary file, validation or backup, so a failure after File.Create leaves the partly
		/// written target in place.
		/// </summary>
		internal static bool SaveJobWithSpecificSectionsOnly(IStructureJobSaveContent saveInfo, string fileName, ModelDataTypes sections, WriteContextMode cm)
		{
			bool result;
			try
			{
				using (FileStream fileStream = File.Create(fileName))
				{
					FileAccess.SaveJob_SpecificSectionsOnly(saveInfo, fileStream, SerializeHelper.PersistType.CurrentFormat, sections, cm);
				}
				result = true;
			}
			catch (Exception ex)
			{
				FileAccess.HandleJobSaveException(ex, fileName, saveInfo.OriginalFileName);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Creates the destination before opening the source, and passes the source as the original
		/// name so the prompt checks whether the source is read-only.
		/// </summary>
		internal static bool CopyJobWithSpecificSectionsOnly(string sourceFile, string destinationFile, ModelDataTypes sections)
		{
			bool result = false;
			try
			{
				using (FileStream fileStream = File.Create(destinationFile))
				{
					using (FileStream fileStream2 = File.OpenRead(sourceFile))
					{
						FileAccess.CopyJob_SpecificSectionsOnly(fileStream2, sourceFile, fileStream, sections);
					}
				}
				result = true;
			}
			catch (Exception ex)
			{
				FileAccess.HandleJobSaveException(ex, destinationFile, sourceFile);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Builds prefix + timestamp + base name in the base name's directory. On a collision it
		/// retries with milliseconds, and on a second collision it puts a new Guid in place of the
		/// timestamp.
		/// </summary>
		private static string CreateUniqueFilename(string prefix, string baseFilename)
		{
			if (string.IsNullOrWhiteSpace(prefix))
			{
				prefix = string.Empty;
			}
			if (string.IsNullOrWhiteSpace(baseFilename))
			{
				baseFilename = string.Empty;
			}
			// When the base name has a directory, only its file-name part is kept for the
			// concatenation and the directory is joined back with Path.Combine.
			string directoryName = Path.GetDirectoryName(baseFilename);
			if (directoryName.Length > 0)
			{
				baseFilename = Path.GetFileName(baseFilename);
			}
			// The seconds-level stamp uses the yyyyMMdd_HH-mm-ss pattern, and the fallback adds
			// -fff milliseconds.
			string timeStamp = DateTime.Now.ToString("yyyyMMdd_HH-mm-ss");
			string uniqueFilename = Path.Combine(directoryName, prefix + timeStamp + baseFilename);
			if (File.Exists(uniqueFilename))
			{
				timeStamp = DateTime.Now.ToString("yyyyMMdd_HH-mm-ss-fff");
				uniqueFilename = Path.Combine(directoryName, prefix + timeStamp + baseFilename);
				if (File.Exists(uniqueFilename))
				{
					string uniqueId = Guid.NewGuid().ToString();
					uniqueFilename = Path.Combine(directoryName, prefix + uniqueId + baseFilename);
				}
			}
			return uniqueFilename;
		}

		/// <summary>
		/// Replaces the destination with the source: it copies the destination to the backup,
		/// deletes the destination, moves the source into its place and finally deletes the backup.
		/// When the destination does not exist the source is simply moved. Any exception is handed
		/// back through handledException with result false, and the files stay as the failing step
		/// left them.
		/// </summary>
		private static bool SafeFileReplace(string filenameSrc, string filenameDest, string filenameBackup, out Exception handledException)
		{
			bool result = false;
			handledException = null;
			try
			{
				if (File.Exists(filenameSrc))
				{
					if (File.Exists(filenameDest))
					{
						if (File.Exists(filenameBackup))
						{
							File.Delete(filenameBackup);
						}
						bool overwrite = true;
						// overwrite is true, so File.Copy replaces a backup that appeared after
						// the delete above.
						File.Copy(filenameDest, filenameBackup, overwrite);
						File.Delete(filenameDest);
						File.Move(filenameSrc, filenameDest);
						result = true;
						if (File.Exists(filenameBackup))
						{
							File.Delete(filenameBackup);
						}
					}
					else
					{
						File.Move(filenameSrc, filenameDest);
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				handledException = ex;
			}
			return result;
		}

		internal static bool CopyJob(IStructureJobSaveContent saveInfo, string fileName, ModelDataTypes sections, FileStream inputStream)
		{
			StatusListener.UpdateStatus("Copying Job");
			// The backup name is the fixed target name plus ".bak", not a unique name.
			string backupFileName = fileName + ".bak";
			try
			{
				if (File.Exists(fileName))
				{
					// The existing target is moved aside so a failed copy can be rolled back by
					// moving it back.
					File.Move(fileName, backupFileName);
				}
				using (FileStream fileStream = File.Create(fileName))
				{
					FileAccess.CopyJob_Complete(saveInfo, inputStream, fileStream, saveInfo.PersistType);
				}
				// The exception only routes a failed validation into the rollback in the catch.
				if (!FileAccess.ValidateZipFileStructure(fileName, sections))
				{
					throw new ApplicationException();
				}
				if (File.Exists(backupFileName))
				{
					File.Delete(backupFileName);
				}
			}
			catch (Exception ex)
			{
				// Rollback removes the new, unvalidated file and restores the backup; errors in
				// the rollback are ignored so that the dialog is still shown.
				try
				{
					if (File.Exists(fileName))
					{
						File.Delete(fileName);
					}
					if (File.Exists(backupFileName))
					{
						File.Move(backupFileName, fileName);
					}
				}
				catch
				{
				}
				string caption = Strings.Text(Strings.ID.ERR_CAPTION_CANT_SAVE_FILE);
				string message = string.Format("{0} '{1}'\n\n{2}", Strings.Text(Strings.ID.ERR_CANT_SAVE_FILE), fileName, ex.ToString());
				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, caption, MessageSettings.MessageButtons.OK, Strings.ID.ERR_CAPTION_CANT_SAVE_FILE.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copies the source header verbatim and then the Job, JobDefaults, Trusses, PrimitiveData
		/// and OptimizedBcc entries as raw bytes; only user engineering settings are serialized
		/// anew, with an entry header derived from the copied file header.
		/// </summary>
		private static void CopyJob_Complete(IStructureJobSaveContent saveInfo, FileStream inputStream, FileStream outputStream, SerializeHelper.PersistType persistType)
		{
			string originalFileName = saveInfo.OriginalFileName;
			JobApplicationStyle jobStyle;
			if (saveInfo.Job != null)
			{
				jobStyle = saveInfo.Job.JobStyle;
			}
			else
			{
				// Without a job the style depends on whether any truss list exists, so
				// saveInfo.Trusses must not be null on this path.
				jobStyle = (saveInfo.Trusses.Any<ITrussList>() ? JobApplicationStyle.TrussOnly : JobApplicationStyle.FramedEngineering);
			}
			byte[] completeHeader;
			CompatibilityChecker.ReadFileHeaders(inputStream, originalFileName, out completeHeader);
			outputStream.Write(completeHeader, 0, completeHeader.Length);
			using (ICompressedOutputStream compressedOutputStream = CompressedStreamFactory.CreateOutputStream(outputStream))
			{

				FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Job, persistType);
				FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.JobDefaults, persistType);
				FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Trusses, persistType);
				FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.PrimitiveData, persistType);
				FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.OptimizedBcc, persistType);
				// The entry header is derived from the copied file header and the job style, so
				// the settings entry matches the source's version rather than the current one.
				byte[] fileHeader = CompatibilityChecker.GetSavedZipStreamHeaderVersion(completeHeader, jobStyle);
				FileAccess.SaveUserEngineeringSettingsInOriginalVersion(compressedOutputStream, saveInfo.UserEngineeringSettings, persistType, fileHeader);

			}


		}

		/// <summary>
		/// Writes the current file header and then every section from saveInfo in a fixed order; a
		/// section whose saver finds nothing to write is left out of the archive.
		/// </summary>
		private static void SaveJob_Complete(IStructureJobSaveContent saveInfo, Stream outputStream, SerializeHelper.PersistType persistType, WriteContextMode cm)
		{
			byte[] currentFileStreamHeaderVersion = CompatibilityChecker.CurrentFileStreamHeaderVersion;
			outputStream.Write(currentFileStreamHeaderVersion, 0, currentFileStreamHeaderVersion.Length);
			// The "Job" fallback, or the job's full path, is used only in the error messages of
			// the truss, annotation and BCC savers.
			string fileNameToRemember = "Job";
			JobApplicationStyle jobStyle;
			if (saveInfo.Job != null)
			{
				fileNameToRemember = saveInfo.Job.FullPath;
				jobStyle = saveInfo.Job.JobStyle;
			}
			else if (saveInfo.Trusses != null && saveInfo.Trusses.Any<ITrussList>())
			{
				jobStyle = JobApplicationStyle.TrussOnly;
			}
			else
			{
				jobStyle = JobApplicationStyle.FramedEngineering;
			}
			using (ICompressedOutputStream compressedOutputStream = CompressedStreamFactory.CreateOutputStream(outputStream))
			{

				FileAccess.SaveModel(compressedOutputStream, saveInfo.Job, jobStyle, persistType, cm);
				FileAccess.SaveJobDefaults(compressedOutputStream, saveInfo.Defaults, persistType, jobStyle);
				// The design results, defaults and settings savers each skip a null value, so
				// those entries are optional in the archive.
				FileAccess.SaveTrussDesignResults(compressedOutputStream, saveInfo.DesignsResults, persistType, jobStyle);
				FileAccess.SaveTrusses(compressedOutputStream, saveInfo.Trusses, persistType, cm, fileNameToRemember);
				FileAccess.SaveAnnotations(false, compressedOutputStream, saveInfo.Annotations, persistType, fileNameToRemember, jobStyle);
				FileAccess.SaveImages(compressedOutputStream, saveInfo.Images, persistType, jobStyle);
				// Updates the extra-info XML file beside the original job file and writes nothing
				// into the archive.
				FileAccess.SaveExtraSapphireInfo(saveInfo.OriginalFileName, saveInfo.Trusses);
				// Does nothing when saveInfo.Job is null.
				FileAccess.SaveSimplePrimitives(compressedOutputStream, saveInfo, persistType);
				FileAccess.SaveBCCData(compressedOutputStream, saveInfo.BCCSection, persistType, fileNameToRemember, jobStyle);
				FileAccess.SaveUserEngineeringSettings(compressedOutputStream, saveInfo.UserEngineeringSettings, persistType, jobStyle);
			}
		}

		/// <summary>
		/// Copies the source header and, for each flag set in sections, the matching entries as raw
		/// bytes, so the result keeps the source's version. TrussDefaults maps to JobDefaults and
		/// ViewerPrimitives to PrimitiveData.
		/// </summary>
		private static void CopyJob_SpecificSectionsOnly(FileStream inputStream, string originalFileName, FileStream outputStream, ModelDataTypes sections)
		{
			byte[] data;
			SerializeHelper.PersistType persistType = CompatibilityChecker.ReadFileHeaders(inputStream, originalFileName, out data);
			outputStream.Write(data, 0, data.Length);
			using (ICompressedOutputStream compressedOutputStream = CompressedStreamFactory.CreateOutputStream(outputStream))
			{
				if (sections.HasFlag(ModelDataTypes.Job))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Job, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.TrussDefaults))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.JobDefaults, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.TrussDesignResults))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.TrussDesignsResults, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.Trusses))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Trusses, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.Annotations))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Annotations, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.Images))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Images, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.ViewerPrimitives))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.PrimitiveData, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.BccInformation))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.OptimizedBcc, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.UserEngSettings))
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.UserEngineeringSettings, persistType);
				}
			}
		}

		/// <summary>
		/// Rewrites the flagged sections from saveInfo and copies every other section from the
		/// existing file, so the new archive holds both edited and untouched data.
		/// excludeTrussDesignResults, which SaveJob passes from AutoSaving, drops stored design
		/// results instead of copying them when they are not being saved.
		/// </summary>
		private static void SaveJob_Partial(IStructureJobSaveContent saveInfo, FileStream inputStream, FileStream outputStream, SerializeHelper.PersistType persistType, ModelDataTypes sections, WriteContextMode cm, bool excludeTrussDesignResults)
		{
			// The original file name serves as the job name for messages and for the header read
			// unless a job is present, in which case its full path is used.
			string jobFileName = saveInfo.OriginalFileName;
			JobApplicationStyle jobStyle;
			if (saveInfo.Job != null)
			{
				jobFileName = saveInfo.Job.FullPath;
				jobStyle = saveInfo.Job.JobStyle;
			}
			else
			{
				jobStyle = (saveInfo.Trusses.Any<ITrussList>() ? JobApplicationStyle.TrussOnly : JobApplicationStyle.FramedEngineering);
			}
			byte[] header;
			CompatibilityChecker.ReadFileHeaders(inputStream, jobFileName, out header);
			if (sections.HasFlag(ModelDataTypes.Job))
			{
				// Saving the job section upgrades the file header to the current version;
				// otherwise the existing file's header is kept so the copied entries still match
				// it.
				header = CompatibilityChecker.CurrentFileStreamHeaderVersion;
			}
			outputStream.Write(header, 0, header.Length);
			using (ICompressedOutputStream compressedOutputStream = CompressedStreamFactory.CreateOutputStream(outputStream))
			{
				if (sections.HasFlag(ModelDataTypes.Job))
				{
					FileAccess.SaveModel(compressedOutputStream, saveInfo.Job, jobStyle, persistType, cm);
				}
				else
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Job, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.TrussDefaults))
				{
					FileAccess.SaveJobDefaults(compressedOutputStream, saveInfo.Defaults, persistType, jobStyle);
				}
				else
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.JobDefaults, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.TrussDesignResults))
				{
					FileAccess.SaveTrussDesignResults(compressedOutputStream, saveInfo.DesignsResults, persistType, jobStyle);
				}
				else if (!excludeTrussDesignResults)
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.TrussDesignsResults, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.Trusses))
				{
					FileAccess.SaveTrusses(compressedOutputStream, saveInfo.Trusses, persistType, cm, jobFileName);
					FileAccess.SaveExtraSapphireInfo(saveInfo.OriginalFileName, saveInfo.Trusses);
				}
				else
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Trusses, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.Annotations))
				{
					// The same three-digit test LoadData uses, applied to the header being
					// written: bytes 7, 3 and 4 give 734 and select the older serialized
					// annotation form.
					bool pre735Format = header[6] * 100 + header[7] * 10 + header[8] < 735;
					FileAccess.SaveAnnotations(pre735Format, compressedOutputStream, saveInfo.Annotations, persistType, jobFileName, jobStyle);
				}
				else
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Annotations, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.Images))
				{
					FileAccess.SaveImages(compressedOutputStream, saveInfo.Images, persistType, jobStyle);
				}
				else
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.Images, persistType);
				}
				// Primitive data is written or copied only when the job section is saved;
				// otherwise no PrimitiveData entry reaches the new file.
				if (sections.HasFlag(ModelDataTypes.Job))
				{
					if (sections.HasFlag(ModelDataTypes.ViewerPrimitives))
					{
						FileAccess.SaveSimplePrimitives(compressedOutputStream, saveInfo, persistType);
					}
					else
					{
						FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.PrimitiveData, persistType);
					}
				}
				if (sections.HasFlag(ModelDataTypes.BccInformation))
				{
					FileAccess.SaveBCCData(compressedOutputStream, saveInfo.BCCSection, persistType, jobFileName, jobStyle);
				}
				else
				{
					FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.OptimizedBcc, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.UserEngSettings))
				{
					FileAccess.SaveUserEngineeringSettings(compressedOutputStream, saveInfo.UserEngineeringSettings, persistType, jobStyle);
					// Returning inside the using still disposes the compressed stream, which
					// finishes the archive before the copy below would run.
					return;
				}
				FileAccess.CopyExistingData(compressedOutputStream, inputStream, JobStorageSettings.Category.UserEngineeringSettings, persistType);
			}
		}

		/// <summary>
		/// Writes the current header and only the flagged sections from saveInfo, copying nothing,
		/// so a section that is not flagged is absent from the result.
		/// </summary>
		private static void SaveJob_SpecificSectionsOnly(IStructureJobSaveContent saveInfo, Stream outputStream, SerializeHelper.PersistType persistType, ModelDataTypes sections, WriteContextMode cm)
		{
			byte[] currentFileStreamHeaderVersion = CompatibilityChecker.CurrentFileStreamHeaderVersion;
			outputStream.Write(currentFileStreamHeaderVersion, 0, currentFileStreamHeaderVersion.Length);
			string fileNameToRemember = "Job";
			JobApplicationStyle jobStyle;
			if (saveInfo.Job != null)
			{
				fileNameToRemember = saveInfo.Job.FullPath;
				jobStyle = saveInfo.Job.JobStyle;
			}
			else if (saveInfo.Trusses != null && saveInfo.Trusses.Any<ITrussList>())
			{
				jobStyle = JobApplicationStyle.TrussOnly;
			}
			else
			{
				jobStyle = JobApplicationStyle.FramedEngineering;
			}
			using (ICompressedOutputStream compressedOutputStream = CompressedStreamFactory.CreateOutputStream(outputStream))
			{
				if (sections.HasFlag(ModelDataTypes.Job))
				{
					FileAccess.SaveModel(compressedOutputStream, saveInfo.Job, jobStyle, persistType, cm);
				}
				if (sections.HasFlag(ModelDataTypes.TrussDefaults))
				{
					FileAccess.SaveJobDefaults(compressedOutputStream, saveInfo.Defaults, persistType, jobStyle);
				}
				if (sections.HasFlag(ModelDataTypes.TrussDesignResults))
				{
					FileAccess.SaveTrussDesignResults(compressedOutputStream, saveInfo.DesignsResults, persistType, jobStyle);
				}
				if (sections.HasFlag(ModelDataTypes.Trusses))
				{
					FileAccess.SaveTrusses(compressedOutputStream, saveInfo.Trusses, persistType, cm, fileNameToRemember);
					// The extra-info update runs only when the original file exists, since the XML
					// file is looked up in that file's directory.
					if (File.Exists(saveInfo.OriginalFileName))
					{
						FileAccess.SaveExtraSapphireInfo(saveInfo.OriginalFileName, saveInfo.Trusses);
					}
				}
				if (sections.HasFlag(ModelDataTypes.Annotations))
				{
					FileAccess.SaveAnnotations(false, compressedOutputStream, saveInfo.Annotations, persistType, fileNameToRemember, jobStyle);
				}
				if (sections.HasFlag(ModelDataTypes.Images))
				{
					FileAccess.SaveImages(compressedOutputStream, saveInfo.Images, persistType, jobStyle);
				}
				if (sections.HasFlag(ModelDataTypes.ViewerPrimitives))
				{
					FileAccess.SaveSimplePrimitives(compressedOutputStream, saveInfo, persistType);
				}
				if (sections.HasFlag(ModelDataTypes.BccInformation))
				{
					FileAccess.SaveBCCData(compressedOutputStream, saveInfo.BCCSection, persistType, fileNameToRemember, jobStyle);
				}
				if (sections.HasFlag(ModelDataTypes.UserEngSettings))
				{
					FileAccess.SaveUserEngineeringSettings(compressedOutputStream, saveInfo.UserEngineeringSettings, persistType, jobStyle);
				}
			}
		}

		/// <summary>
		/// Writes the job entry with a header derived from the job style and serializes the job
		/// with the given persist type and context mode.
		/// </summary>
		private static void SaveModel(ICompressedOutputStream stream, IJob job, JobApplicationStyle jobStyle, SerializeHelper.PersistType persistType, WriteContextMode cm)
		{
			string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.Job);
			FileAccess.SaveEntry(stream, categoryIdentifier, CompatibilityChecker.JobStyleZipStreamHeaderVersion(jobStyle), job, persistType, cm);
		}

		/// <summary>
		/// Like SaveModel, but with a header chosen by the caller, for writing the entry in a
		/// file's original version.
		/// </summary>
		private static void SaveModelInOriginalVersion(ICompressedOutputStream stream, IJob job, SerializeHelper.PersistType persistType, byte[] fileHeader, WriteContextMode cm)
		{
			string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.Job);
			FileAccess.SaveEntry(stream, categoryIdentifier, fileHeader, job, persistType, cm);
		}

		/// <summary>
		/// Writes the BCC data as a raw OptimizedBcc entry. ibccData.Data must be a MemoryStream; a
		/// null value or a failed cast is caught, shown as an error and the rest of the save
		/// continues.
		/// </summary>
		private static void SaveBCCData(ICompressedOutputStream stream, IBCCModelData ibccData, SerializeHelper.PersistType persistType, string jobName, JobApplicationStyle jobStyle)
		{
			try
			{
				MemoryStream memoryStream = (MemoryStream)ibccData.Data;
				string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.OptimizedBcc);
				// GetBuffer hands over the stream's underlying buffer without copying it.
				FileAccess.WriteEntry(stream, categoryIdentifier, memoryStream.GetBuffer(), CompatibilityChecker.JobStyleZipStreamHeaderVersion(jobStyle));
			}
			catch (Exception ex)
			{
				string caption = Strings.Text(Strings.ID.ERR_CAPTION_CANT_SAVE_FILE);
				string message = Strings.Text(Strings.ID.ERR_CANT_SAVE_FILE_DESIGN_REASONING);
				message = string.Format(message, jobName, Strings.Text(Strings.ID.ERR_MSG_MMDL_REASONING_FILE));
				message = message + "\n\n" + ex.ToString();
				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, caption, MessageSettings.MessageButtons.OK, Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS.ToString());
			}
		}

		/// <summary>
		/// Writes one entry per annotation named with the annotation prefix plus its label. The
		/// older format serializes Data through DataSerializer, while the newer one writes the
		/// bytes of a MemoryStream; this mirrors how LoadData reads them. The first failure stops
		/// the remaining annotations and shows a dialog.
		/// </summary>
		private static void SaveAnnotations(bool pre735Format, ICompressedOutputStream stream, IEnumerable<IAnnotation> annotations, SerializeHelper.PersistType persistType, string jobName, JobApplicationStyle jobStyle)
		{
			try
			{
				foreach (IAnnotation annotation in annotations)
				{
					string name = FileAccess.AnnotationPrefix + annotation.Label;
					if (pre735Format)
					{
						byte[] data = SerializeHelper.DataSerializer.Serialize(annotation.Data);
						FileAccess.WriteEntry(stream, name, data, CompatibilityChecker.JobStyleZipStreamHeaderVersion(jobStyle));
					}
					else
					{
						MemoryStream memoryStream = annotation.Data as MemoryStream;
						FileAccess.WriteEntry(stream, name, memoryStream.GetBuffer(), CompatibilityChecker.JobStyleZipStreamHeaderVersion(jobStyle));
					}
				}
			}
			catch (Exception ex)
			{
				string caption = Strings.Text(Strings.ID.ERR_CAPTION_CANT_SAVE_FILE);
				string message = Strings.Text(Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS);
				message = string.Format(message, jobName, Strings.Text(Strings.ID.ERR_MSG_DRAWINGS_FILE));
				message = message + "\n\n" + ex.ToString();
				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, caption, MessageSettings.MessageButtons.OK, Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS.ToString());
			}
		}

		/// <summary>
		/// A null settings object writes no entry, which the loaders report as null.
		/// </summary>
		private static void SaveUserEngineeringSettings(ICompressedOutputStream stream, IUserEngineeringSettings userEngineeringSettings, SerializeHelper.PersistType persistType, JobApplicationStyle jobStyle)
		{
			if (userEngineeringSettings != null)
			{
				string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.UserEngineeringSettings);
				FileAccess.SaveEntry(stream, categoryIdentifier, CompatibilityChecker.JobStyleZipStreamHeaderVersion(jobStyle), userEngineeringSettings, persistType, WriteContextMode.Full);
			}
		}

		private static void SaveUserEngineeringSettingsInOriginalVersion(ICompressedOutputStream stream, IUserEngineeringSettings userEngineeringSettings, SerializeHelper.PersistType persistType, byte[] fileHeader)
		{
			if (userEngineeringSettings != null)
			{
				string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.UserEngineeringSettings);
				FileAccess.SaveEntry(stream, categoryIdentifier, fileHeader, userEngineeringSettings, persistType, WriteContextMode.Full);
			}
		}

		/// <summary>
		/// A null results object writes no entry.
		/// </summary>
		private static void SaveTrussDesignResults(ICompressedOutputStream stream, ITrussDesignsResults trussDesignResults, SerializeHelper.PersistType persistType, JobApplicationStyle jobStyle)
		{
			if (trussDesignResults != null)
			{
				string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.TrussDesignsResults);
				FileAccess.SaveEntry(stream, categoryIdentifier, CompatibilityChecker.JobStyleZipStreamHeaderVersion(jobStyle), trussDesignResults, persistType, WriteContextMode.Full);
			}
		}

		/// <summary>
		/// A null defaults container writes no entry, and LoadJobDefaults then falls back to the
		/// job's template.
		/// </summary>
		private static void SaveJobDefaults(ICompressedOutputStream stream, ISettingsContainer<ICommonJobSettings> jobProperties, SerializeHelper.PersistType persistType, JobApplicationStyle jobStyle)
		{
			if (jobProperties != null)
			{
				string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.JobDefaults);
				FileAccess.SaveEntry(stream, categoryIdentifier, CompatibilityChecker.JobStyleZipStreamHeaderVersion(jobStyle), jobProperties, persistType, WriteContextMode.Full);
			}
		}

		/// <summary>
		/// Each image is serialized into an entry named with the image prefix plus its label.
		/// Errors are swallowed, so images written before a failure stay in the archive and the
		/// rest are missing without notice.
		/// </summary>
		private static void SaveImages(ICompressedOutputStream stream, IEnumerable<IModelImage> images, SerializeHelper.PersistType persistType, JobApplicationStyle jobStyle)
		{
			try
			{
				foreach (IModelImage modelImage in images)
				{
					string name = FileAccess.ImagePrefix + modelImage.Label;
					FileAccess.SaveEntry(stream, name, CompatibilityChecker.JobStyleZipStreamHeaderVersion(jobStyle), modelImage.Image, persistType, WriteContextMode.Full);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Only for a reviewing engineer: in the extra-info XML file beside the job, the Job
		/// elements whose Name equals the job file name, ignoring case, get their unreferenced
		/// Truss children replaced by one Truss element per truss that is not already listed. The
		/// file is written back only when something changed.
		/// </summary>
		private static void SaveExtraSapphireInfo(string fileName, IEnumerable<ITrussList> trussData)
		{
			bool documentChanged = false;
			if (ApplicationSettings.IsReviewingEngineer)
			{
				string extraInfoFileName = Path.Combine(Path.GetDirectoryName(fileName), "ExtraInfoSapphire.xml");
				if (File.Exists(extraInfoFileName))
				{
					string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.Load(extraInfoFileName);
					foreach (object jobNode in xmlDocument.GetElementsByTagName("Job"))
					{
						XmlElement xmlElement = (XmlElement)jobNode;
						// The name is compared with the file name without its extension, ignoring
						// case.
						if (xmlElement.HasAttribute("Name") && fileNameWithoutExtension.Equals(xmlElement.GetAttribute("Name"), StringComparison.OrdinalIgnoreCase))
						{
							foreach (object childNode in xmlElement)
							{
								XmlElement trussElement = (XmlElement)childNode;
								// Truss children that have a Name but no ReferenceNumber are
								// removed; those with a ReferenceNumber are kept.
								if (trussElement.Name.Equals("Truss", StringComparison.OrdinalIgnoreCase) && trussElement.HasAttribute("Name") && !trussElement.HasAttribute("ReferenceNumber"))
								{
									xmlElement.RemoveChild(trussElement);
									documentChanged = true;
								}
							}
							foreach (ITrussList trussList in trussData)
							{
								foreach (ITruss truss in trussList)
								{
									// A truss is listed when a Truss child already carries its
									// name, compared ignoring case, so each name is added at most
									// once.
									bool listed = false;
									string name = truss.Name;
									foreach (object otherNode in xmlElement)
									{
										XmlElement otherElement = (XmlElement)otherNode;
										if (otherElement.Name.Equals("Truss", StringComparison.OrdinalIgnoreCase) && otherElement.HasAttribute("Name") && name.Equals(otherElement.GetAttribute("Name"), StringComparison.OrdinalIgnoreCase))
										{
											listed = true;
											break;
										}
									}
									if (!listed)
									{
										XmlNode xmlNode = xmlDocument.CreateNode(XmlNodeType.Element, "Truss", string.Empty);
										XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("Name");
										xmlAttribute.Value = name;
										xmlNode.Attributes.Append(xmlAttribute);
										xmlElement.AppendChild(xmlNode);
										documentChanged = true;
									}
								}
							}
							if (documentChanged)
							{
								xmlDocument.Save(extraInfoFileName);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes truss lists either as one bundled entry through the truss design engine or,
		/// without it, as one text entry per list. A null or empty sequence writes nothing, and any
		/// failure shows a dialog and lets the save continue.
		/// </summary>
		private static void SaveTrusses(ICompressedOutputStream stream, IEnumerable<ITrussList> trussData, SerializeHelper.PersistType persistType, WriteContextMode cm, string jobName)
		{
			try
			{
				if (trussData != null && trussData.Any<ITrussList>())
				{
					List<ITrussList> list = trussData.ToList<ITrussList>();
					string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.Trusses);
					// Both branches use the truss header with the trailing 2 that LoadTrusses
					// tests at index 6.
					byte[] fileHeader = FileAccess.GetCurrentTrussZipStreamHeaderVersion();
					ITrussDesignEngineReaderWriter trussDesignEngineReaderWriter;
					if (TrussDesignEngineUtility.UseTrussDesignEngineReadingAndWriting(out trussDesignEngineReaderWriter))
					{
						ITrussDesignEngineReaderWriterTrussList writeTrussList = null;
						// A single list that already implements the engine interface is written as
						// is; otherwise all trusses are merged into one new TrussList.
						if (list.Count == 1)
						{
							writeTrussList = (list[0] as ITrussDesignEngineReaderWriterTrussList);
						}
						if (writeTrussList == null)
						{
							writeTrussList = new TrussList();
							foreach (ITrussList trussList in list)
							{
								foreach (ITruss item in trussList)
								{
									((ICollection<ITruss>)writeTrussList).Add(item);
								}
							}
						}

						// The bundled form is a single entry named with the bare identifier.
						stream.SetNextZipEntry(categoryIdentifier, fileHeader);
						object additionalData = null;
						// Additional write context is attached only when the mode allows
						// additional data and the current configuration is Configuration.Sapphire.
						if (cm.HasFlag(WriteContextMode.SupportsAdditionalData) && ProgramConfiguration.IsCurrentConfiguration(Configuration.Sapphire))
						{
							IAdditionalWriteContext additionalWriteContext = trussDesignEngineReaderWriter.GetIAdditionalWriteContext;
							additionalWriteContext.ContextMode = WriteContextMode.SupportsAdditionalData;
							additionalData = additionalWriteContext;
						}
						trussDesignEngineReaderWriter.Write((ITrussList)writeTrussList, stream.ZipStream, new MMDLFormatter(null, additionalData));
					}
					else
					{
						// Entries are numbered from 1, for example identifier plus "1" and "2";
						// IsZipEntry accepts these because the suffix begins with a digit.
						int entryNumber = 0;
						foreach (ITrussList trussList2 in trussData)
						{
							entryNumber++;
							using (MemoryStream memoryStream = new MemoryStream())
							{
								using (StreamWriter writer = new StreamWriter(memoryStream))
								{
									FileAccess.TrussReader.Write(trussList2, writer);
									writer.Flush();
									// ToArray after Flush captures exactly the text the writer
									// produced.
									byte[] trussBytes = memoryStream.ToArray();
									stream.SetNextZipEntry(categoryIdentifier + entryNumber.ToString(), fileHeader);
									stream.ZipStream.Write(trussBytes, 0, trussBytes.Length);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				string caption = Strings.Text(Strings.ID.ERR_CAPTION_CANT_SAVE_FILE);
				string message = Strings.Text(Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS);
				message = string.Format(message, jobName, Strings.Text(Strings.ID.ERR_MSG_TRUSS_FILE));
				message = message + "\n\n" + ex.ToString();
				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, caption, MessageSettings.MessageButtons.OK, Strings.ID.ERR_CANT_SAVE_FILE_DRAWINGS.ToString());
			}
		}

		/// <summary>
		/// Appends a single byte 2 to the truss-only job-style header; LoadTrusses treats a value
		/// of 2 or more at index 6 as bundled.
		/// </summary>
		private static byte[] GetCurrentTrussZipStreamHeaderVersion()
		{
			byte[] first = new byte[]
			{
				2
			};
			return CompatibilityChecker.JobStyleZipStreamHeaderVersion(JobApplicationStyle.TrussOnly).Concat(first).ToArray<byte>();
		}

		/// <summary>
		/// Bundled data with an engine available is read straight from the stream with an
		/// MMDLFormatter whose binder also resolves types from unknown assemblies, with progress
		/// reported around it. Everything else is buffered in memory and read either by the text
		/// truss reader or by the engine without a formatter.
		/// </summary>
		private static ITrussList ReadTrusses(Stream stream, bool bundledTrusses, PersistenceProgressCallback progressCallback, byte[] header)
		{
			ITrussDesignEngineReaderWriter trussDesignEngineReaderWriter;
			// Only the out parameter matters here: a null engine selects the text reader below.
			TrussDesignEngineUtility.UseTrussDesignEngineReadingAndWriting(out trussDesignEngineReaderWriter);
			ITrussList result;
			if (bundledTrusses && trussDesignEngineReaderWriter != null)
			{
				if (progressCallback != null)
				{
					string versionNameFromHeader = FileAccess.GetVersionNameFromHeader(header);
					progressCallback(0, Strings.Text(Strings.ID.PROGRESS_READING) + "Engineered Trusses" + (string.IsNullOrEmpty(versionNameFromHeader) ? "" : " (V: " + versionNameFromHeader + ")"));
				}
				MMDLFormatter mmdlformatter = new MMDLFormatter(progressCallback);
				mmdlformatter.Binder = (SerializationBinder)BinaryFormatterFactory.Instance.CreateCompositeBinder(new SerializationBinder[]
				{
					new UnknownAssemblyBinder()
				});
				result = trussDesignEngineReaderWriter.Read(stream, mmdlformatter);
				if (progressCallback != null)
				{
					progressCallback(-1, string.Empty);
				}
			}
			else
			{
				// The stream must report its Length, since the buffer is sized from it; the copy
				// is rewound before reading.
				using (MemoryStream memoryStream = new MemoryStream((int)stream.Length))
				{
					stream.CopyTo(memoryStream);
					memoryStream.Seek(0L, SeekOrigin.Begin);
					using (StreamReader streamReader = new StreamReader(memoryStream))
					{
						if (trussDesignEngineReaderWriter == null)
						{
							result = FileAccess.TrussReader.Read(streamReader);
						}
						else
						{
							result = trussDesignEngineReaderWriter.Read(streamReader.BaseStream, null);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Writes the job's drawable primitives as a hand-laid binary PrimitiveData entry: a format
		/// byte of 4, product and expiry data, the units code, level and type-name tables, the 3D
		/// objects, the view bookmarks, then the 2D objects followed by their style and string
		/// tables. It returns without writing when there is no job, and every exception is
		/// swallowed, leaving whatever had been written.
		/// </summary>
		private static void SaveSimplePrimitives(ICompressedOutputStream stream, IStructureJobSaveContent saveInfo, SerializeHelper.PersistType persistType)
		{
			IJob job = saveInfo.Job;
			if (job == null)
			{
				return;
			}
			try
			{
				stream.SetNextZipEntry(JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.PrimitiveData), CompatibilityChecker.JobStyleZipStreamHeaderVersion(job.JobStyle));
				ArrayList buffer = new ArrayList();
				// The loops below rely on the buffer listing all 3D entries before the first 2D
				// entry, since everything before first2DIndex is cast to EntityInfo3D.
				job.GetDrawablePrimitiveData(buffer);
				BinaryWriter writer = new BinaryWriter(stream.ZipStream);
				StringCollection objectTypeNameCollection = new StringCollection();
				int first2DIndex = -1;
				// Level names are indexed by ContainingLevelNameID, so each ID must be below the
				// level count.
				string[] levelNames = new string[job.LevelContainer.InternalEntities.Count];
				for (int i = 0; i < buffer.Count; i++)
				{
					EntityInfoPrimitiveBase entityInfoPrimitiveBase = (EntityInfoPrimitiveBase)buffer[i];
					// Type names are deduplicated, and each entry stores the index of its name as
					// a ushort, which is what WriteObjectHeader writes.
					int typeNameID = objectTypeNameCollection.IndexOf(entityInfoPrimitiveBase.EntityTypeName);
					if (typeNameID == -1)
					{
						typeNameID = objectTypeNameCollection.Add(entityInfoPrimitiveBase.EntityTypeName);
					}
					entityInfoPrimitiveBase.EntityTypeNameID = (ushort)typeNameID;
					// Each entry sets its level's name, so the last entry on a level decides the
					// stored name.
					levelNames[(int)entityInfoPrimitiveBase.ContainingLevelNameID] = entityInfoPrimitiveBase.ContainingLevelName;
					if (first2DIndex == -1 && entityInfoPrimitiveBase is EntityInfo2D)
					{
						first2DIndex = i;
					}
				}
				writer.Write((byte)4);
				int value = (int)SecurityChecker.ProductID;
				writer.Write(value);
				// One byte: 1 when the job has a protection status, 0 otherwise.
				writer.Write((byte)(string.IsNullOrEmpty(job.ProtectionStatus) ? 0 : 1));
				// The expiry is converted from UTC file time and stored as minute, hour, day and
				// month bytes, followed by the year as its offset from 2000.
				DateTime dateTime = DateTime.FromFileTimeUtc(job.ExpireDate);
				writer.Write((byte)dateTime.Minute);
				writer.Write((byte)dateTime.Hour);
				writer.Write((byte)dateTime.Day);
				writer.Write((byte)dateTime.Month);
				writer.Write((byte)(dateTime.Year - 2000));
				byte value2 = 0;
				// Unit sets map to 1, 2 and 3 for the imperial and the two metric internal sets;
				// any other set is stored as 0.
				switch (ProgramConfiguration.Settings.InternalUnits)
				{
				case UnitSet.Imperial_Internal:
					value2 = 1;
					break;
				case UnitSet.Metric2_Internal:
					value2 = 2;
					break;
				case UnitSet.Metric3_Internal:
					value2 = 3;
					break;
				default:
					value2 = 0;
					break;
				}
				writer.Write(value2);
				// The level count is a single byte; for each level its name is written, and a
				// level reached by no entry falls back to the level's EntityName.
				writer.Write((byte)levelNames.Length);
				for (int m = 0; m < levelNames.Length; m++)
				{
					string levelName = levelNames[m];
					if (levelName == null)
					{
						levelName = job.Levels[m].EntityName;
					}
					FileAccess.WriteStringAsChars(writer, levelName);
					BribeLio level = job.Levels[m] as BribeLio;
					// Each level is cast to BribeLio to write its EntityBottomElevation after the
					// name.
					writer.Write(level.EntityBottomElevation);
				}
				writer.Write(objectTypeNameCollection.Count);
				foreach (string s in objectTypeNameCollection)
				{
					FileAccess.WriteStringAsChars(writer, s);
				}
				// The reader takes first2DIndex as the number of 3D objects that follow.
				writer.Write(first2DIndex);
				for (int num3 = 0; num3 < first2DIndex; num3++)
				{
					EntityInfo3D entityInfo3D = (EntityInfo3D)buffer[num3];
					FileAccess.WriteObjectHeader(writer, entityInfo3D);
					// Solid count is a ushort, while vertex count, face count and each vertex
					// index are single bytes.
					writer.Write((ushort)entityInfo3D.Solids.Count);
					foreach (Solid3D solid3D in entityInfo3D.Solids)
					{
						writer.Write(solid3D.GetColorValue());
						IList<Point3D> vertices = solid3D.GetMeshData().Vertices;
						writer.Write((byte)vertices.Count);
						foreach (Point3D point3D in vertices)
						{
							writer.Write(point3D.X);
							writer.Write(point3D.Y);
							writer.Write(point3D.Z);
						}
						List<Face> faces = solid3D.GetMeshData().Faces;
						writer.Write((byte)faces.Count);
						foreach (Face face in faces)
						{
							List<int> vertexIndices = face.VertexIndices;
							int count = vertexIndices.Count;
							// A polygon is built only for faces with more than four vertices,
							// because only those carry triangulation data.
							Polygon3D polygon3D = (count > 4) ? new Polygon3D(count, Mask.Default, Mask.Default) : null;
							writer.Write((byte)vertexIndices.Count);
							for (int j = 0; j < count; j++)
							{
								writer.Write((byte)vertexIndices[j]);
								if (polygon3D != null)
								{
									polygon3D.AddPoint(vertices[vertexIndices[j]]);
								}
							}
							if (count > 4)
							{
								bool trianglesWritten = false;
								if (polygon3D != null)
								{
									int[] triangles = polygon3D.GetTriangles();
									if (triangles != null)
									{
										trianglesWritten = true;
										// The triangle count is the index count divided by three,
										// so nine indices are written as a count of 3 followed by
										// nine bytes.
										writer.Write((byte)(triangles.Length / 3));
										for (int k = 0; k < triangles.Length; k++)
										{
											// Triangle indices refer to positions in the face, so
											// they are mapped back through vertexIndices to mesh
											// vertex indices.
											writer.Write((byte)vertexIndices[triangles[k]]);
										}
									}
								}
								if (!trianglesWritten)
								{
									// A count of 0 marks a face whose triangulation returned null,
									// keeping the layout consistent for the reader.
									writer.Write((byte)0);
								}
							}
						}
					}
					writer.Write((ushort)entityInfo3D.Polygons.Count);
					foreach (Polygon3D polygon3D2 in entityInfo3D.Polygons)
					{
						// Flag bit 1 selects two-byte counts and indices, bit 2 marks a filled
						// polygon.
						byte b = 0;
						int polygonPointCount = polygon3D2.X.Length;
						int[] fillTriangles = (polygonPointCount > 4 && polygon3D2.EnableFill) ? polygon3D2.GetTriangles() : null;
						bool useShort = false;
						// 300 points, or more than 255 fill triangles, switch to shorts; a filled
						// polygon with 300 points therefore gets the flag value 3.
						if (polygonPointCount > 255 || (fillTriangles != null && fillTriangles.Length / 3 > 255))
						{
							b |= 1;
							useShort = true;
						}
						if (polygon3D2.EnableFill)
						{
							b |= 2;
						}
						writer.Write(b);
						writer.Write(polygon3D2.GetColorValue());
						writer.WriteByteOrShort(polygonPointCount, useShort);
						for (int l = 0; l < polygonPointCount; l++)
						{
							writer.Write(polygon3D2.X[l]);
							writer.Write(polygon3D2.Y[l]);
							writer.Write(polygon3D2.Z[l]);
						}
						// Triangle data follows only for filled polygons with more than four
						// points, and a count of 0 stands in when triangulation returned nothing.
						if (polygonPointCount > 4 && polygon3D2.EnableFill)
						{
							if (fillTriangles != null)
							{
								writer.WriteByteOrShort(fillTriangles.Length / 3, useShort);
								int num5 = 0;
								int num6 = fillTriangles.Length;
								while (num5 < num6)
								{
									writer.WriteByteOrShort(fillTriangles[num5], useShort);
									num5++;
								}
							}
							else
							{
								writer.WriteByteOrShort(0, useShort);
							}
						}
					}
				}
				// The bookmark count is a single byte, and each bookmark is written as name, view
				// type, best-fit flag, zoom, then camera up, camera position and look-at
				// coordinates.
				byte value3 = (job.Bookmarks != null) ? ((byte)job.Bookmarks.Count) : (byte)0;
				writer.Write(value3);
				for (int num7 = 0; num7 < (int)value3; num7++)
				{
					ViewBookmark viewBookmark = job.Bookmarks[num7];
					FileAccess.WriteStringAsChars(writer, viewBookmark.BookmarkName);
					writer.Write((int)viewBookmark.ViewType);
					writer.Write(viewBookmark.BestFit);
					writer.Write(viewBookmark.ZoomScale);
					writer.Write(viewBookmark.CameraUpX);
					writer.Write(viewBookmark.CameraUpY);
					writer.Write(viewBookmark.CameraUpZ);
					writer.Write(viewBookmark.CameraX);
					writer.Write(viewBookmark.CameraY);
					writer.Write(viewBookmark.CameraZ);
					writer.Write(viewBookmark.LookatX);
					writer.Write(viewBookmark.LookatY);
					writer.Write(viewBookmark.LookatZ);
				}
				// With no 2D entries the three zeros take the place of the 2D object count, the
				// style count and the string count that the else branch writes.
				if (first2DIndex == -1)
				{
					writer.Write(0);
					writer.Write(0);
					writer.Write(0);
				}
				else
				{
					int value4 = buffer.Count - first2DIndex;
					writer.Write(value4);
					FileAccess.ColorLineStyleIDGenerator colorLineStyleIDGenerator = new FileAccess.ColorLineStyleIDGenerator();
					FileAccess.TextStringResourceIDGenerator textStringResourceIDGenerator = new FileAccess.TextStringResourceIDGenerator();
					for (int num8 = first2DIndex; num8 < buffer.Count; num8++)
					{
						EntityInfo2D entityInfo2D = (EntityInfo2D)buffer[num8];
						FileAccess.WriteObjectHeader(writer, entityInfo2D);
						// The count written must match the primitives the loop below writes, which
						// is why GetSupported2DPrimitiveCount tests the same five types.
						int supported2DPrimitiveCount = FileAccess.GetSupported2DPrimitiveCount(entityInfo2D.Primitives);
						writer.Write(supported2DPrimitiveCount);
						foreach (Primitive primitive in entityInfo2D.Primitives)
						{
							// Each primitive starts with a type code 0 to 4 in the order of
							// PrimitiveType, followed by its style ID from the shared style table.
							if (primitive is Line)
							{
								Line line = (Line)primitive;
								writer.Write((byte)0);
								writer.Write(colorLineStyleIDGenerator.GetColorStyleID(line));
								writer.Write(line.Start.X);
								writer.Write(line.Start.Y);
								writer.Write(line.End.X);
								writer.Write(line.End.Y);
							}
							if (primitive is PolyLine)
							{
								PolyLine polyLine = (PolyLine)primitive;
								writer.Write((byte)1);
								writer.Write(colorLineStyleIDGenerator.GetColorStyleID(polyLine));
								// Polyline flags: bit 1 closed, bit 2 filled, bit 4 border drawn;
								// a closed, filled polyline without a border gives 3.
								byte b2 = (byte)(polyLine.Closed ? 1 : 0);
								if (polyLine.Fill)
								{
									b2 |= 2;
								}
								if (polyLine.DrawBorder)
								{
									b2 |= 4;
								}
								writer.Write(b2);
								PointF[] points = polyLine.Points;
								// The point count is a single byte.
								byte pointCount = (byte)points.Length;
								writer.Write(pointCount);
								for (int num10 = 0; num10 < pointCount; num10++)
								{
									PointF pointF = points[num10];
									writer.Write(pointF.X);
									writer.Write(pointF.Y);
								}
							}
							if (primitive is Circle)
							{
								Circle circle = (Circle)primitive;
								writer.Write((byte)2);
								writer.Write(colorLineStyleIDGenerator.GetColorStyleID(circle));
								byte value5 = (byte)(circle.Fill ? 1 : 0);
								writer.Write(value5);
								writer.Write(circle.Center.X);
								writer.Write(circle.Center.Y);
								writer.Write(circle.Radius);
							}
							if (primitive is TextString)
							{
								TextString textString = (TextString)primitive;
								writer.Write((byte)3);
								writer.Write(colorLineStyleIDGenerator.GetColorStyleID(textString));
								// Font family and text are written as ushort indices into the
								// string table that follows the objects.
								writer.Write(textStringResourceIDGenerator.GetStringResourceID(textString.FontFamily));
								writer.Write(textString.Height);
								PointF pointF2 = textString.TextCorners[0];
								writer.Write(pointF2.X);
								writer.Write(pointF2.Y);
								writer.Write(textString.Angle);
								writer.Write(textStringResourceIDGenerator.GetStringResourceID(textString.Text));
							}
							if (primitive is Arc)
							{
								Arc arc = (Arc)primitive;
								writer.Write((byte)4);
								writer.Write(colorLineStyleIDGenerator.GetColorStyleID(arc));
								writer.Write(arc.Center.X);
								writer.Write(arc.Center.Y);
								writer.Write(arc.Radius);
								writer.Write(arc.StartAngle);
								writer.Write(arc.SweepAngle);
							}
						}
					}
					// Styles are written in ID order, so an object's style ID is its position in
					// this table.
					ColorLineStyleInfo[] styles = colorLineStyleIDGenerator.GetStyles();
					writer.Write(styles.Length);
					foreach (ColorLineStyleInfo colorLineStyleInfo in styles)
					{
						writer.Write(colorLineStyleInfo.LineColor.ToArgb());
						writer.Write(colorLineStyleInfo.FillColor.ToArgb());
						writer.Write(colorLineStyleInfo.LineScale);
						writer.Write(colorLineStyleInfo.LineWeight);
						// The dash pattern length is one byte, 0 when there is no pattern.
						byte b3 = (byte)((colorLineStyleInfo.DashPattern != null) ? colorLineStyleInfo.DashPattern.Length : 0);
						writer.Write(b3);
						for (int num12 = 0; num12 < (int)b3; num12++)
						{
							writer.Write(colorLineStyleInfo.DashPattern[num12]);
						}
					}
					// The string table always begins with the empty string at index 0.
					string[] strings = textStringResourceIDGenerator.GetStrings();
					writer.Write(strings.Length);
					foreach (string s2 in strings)
					{
						FileAccess.WriteStringAsChars(writer, s2);
					}
				}
				// An existing section named "primitives3d_mechanical" in the source file is
				// carried over unchanged into the new archive.
				string sourceFileName = saveInfo.OriginalFileName ?? job.FullPath;
				if (File.Exists(sourceFileName))
				{
					FileAccess.CopySpecifiedZipSection(stream, sourceFileName, "primitives3d_mechanical");
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Counts only Line, PolyLine, Circle, TextString and Arc, the types the 2D writer emits,
		/// so unsupported primitives are left out of both the count and the data.
		/// </summary>
		private static int GetSupported2DPrimitiveCount(PrimitiveBuffer buffer)
		{
			int count = 0;
			foreach (Primitive primitive in buffer)
			{
				if (primitive is Line || primitive is PolyLine || primitive is Circle || primitive is TextString || primitive is Arc)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Calls to this method are removed by the compiler unless DEBUG_OUTPUT_READTEST_STREAM is
		/// defined. It skips the first nine bytes, walks the PrimitiveData entry with a
		/// BinaryReader, discarding the values, and restores the stream position afterwards.
		/// </summary>
		[Conditional("DEBUG_OUTPUT_READTEST_STREAM")]
		private static void DEBUG_Save3DPrimitivesReadTest(FileStream realStream)
		{
			long position = realStream.Position;
			realStream.Seek(9L, SeekOrigin.Begin);
			using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(realStream))
			{
				byte[] header;
				if (compressedInputStream.SeekToZipEntry(JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.PrimitiveData), out header))
				{
					BinaryReader binaryReader = new BinaryReader(compressedInputStream.ZipStream);
					binaryReader.ReadByte();
					binaryReader.ReadByte();
					binaryReader.ReadByte();
					int levelCount = (int)binaryReader.ReadByte();
					for (int i = 0; i < levelCount; i++)
					{
						ushort count = binaryReader.ReadUInt16();
						new string(binaryReader.ReadChars((int)count));
						binaryReader.ReadSingle();
					}
					int typeNameCount = binaryReader.ReadInt32();
					for (int j = 0; j < typeNameCount; j++)
					{
						ushort count2 = binaryReader.ReadUInt16();
						new string(binaryReader.ReadChars((int)count2));
					}
					int objectCount = binaryReader.ReadInt32();
					for (int k = 0; k < objectCount; k++)
					{
						ushort labelLength = binaryReader.ReadUInt16();
						if (labelLength > 0)
						{
							new string(binaryReader.ReadChars((int)labelLength));
						}
						int solidCount = (int)binaryReader.ReadUInt16();
						for (int l = 0; l < solidCount; l++)
						{
							binaryReader.ReadByte();
							byte faceCount = binaryReader.ReadByte();
							for (int n = 0; n < (int)faceCount; n++)
							{
								byte faceVertexCount = binaryReader.ReadByte();
								if (faceVertexCount > 4)
								{
									binaryReader.ReadByte();
								}
							}
						}
						ushort polygonCount = binaryReader.ReadUInt16();
						for (int p = 0; p < (int)polygonCount; p++)
						{
							byte pointCount = binaryReader.ReadByte();
							if (pointCount > 4)
							{
								binaryReader.ReadByte();
							}
						}
					}
				}
			}
			realStream.Seek(position, SeekOrigin.Begin);
		}

		/// <summary>
		/// Writes the level ID, the type-name ID and the label, in the order the reader expects for
		/// each object.
		/// </summary>
		private static void WriteObjectHeader(BinaryWriter writer, EntityInfoPrimitiveBase objectInfo)
		{
			writer.Write(objectInfo.ContainingLevelNameID);
			writer.Write(objectInfo.EntityTypeNameID);
			FileAccess.WriteStringAsChars(writer, objectInfo.EntityLabel);
		}

		/// <summary>
		/// A ushort holding the number of UTF-16 chars precedes the chars, which BinaryWriter
		/// encodes with its encoding, UTF-8 by default, so a reader must read char by char as
		/// BinaryReader.ReadChars does. Null and empty strings are both written as length 0.
		/// </summary>
		private static void WriteStringAsChars(BinaryWriter writer, string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				writer.Write((ushort)0);
				return;
			}
			char[] chars = s.ToCharArray();
			writer.Write((ushort)chars.Length);
			writer.Write(chars);
		}

		/// <summary>
		/// Opens a new entry with the given name and header and serializes the object wrapped in a
		/// GraphRootEntry.
		/// </summary>
		private static void SaveEntry(ICompressedOutputStream stream, string name, byte[] header, object data, SerializeHelper.PersistType persistType, WriteContextMode cm)
		{
			stream.SetNextZipEntry(name, header);
			SerializeHelper.JobSerializer.Serialize(stream.ZipStream, new GraphRootEntry(data), persistType, cm);
		}

		/// <summary>
		/// Opens a new entry and writes the bytes unchanged, with no serialization.
		/// </summary>
		private static void WriteEntry(ICompressedOutputStream stream, string name, byte[] data, byte[] header)
		{
			stream.SetNextZipEntry(name, header);
			stream.ZipStream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Copies every entry of the category from the input file under its original name and
		/// header, so the copied data keeps its original version.
		/// </summary>
		private static void CopyExistingData(ICompressedOutputStream outputStream, FileStream inputStream, JobStorageSettings.Category category, SerializeHelper.PersistType persistType)
		{
			foreach (Tuple<string, byte[], byte[]> tuple in FileAccess.LoadZipEntryData(inputStream, category))
			{

				using (CompressedStreamFactory.CreateInputStream(inputStream))
				{
					FileAccess.WriteEntry(outputStream, tuple.Item1, tuple.Item2, tuple.Item3);
				}
			}
		}

		/// <summary>
		/// Copies one named section, together with its header, from another job file into the
		/// output archive, returning false when the file or section is absent or reading fails.
		/// </summary>
		private static bool CopySpecifiedZipSection(ICompressedOutputStream outputStream, string sourceJobName, string zipSectionName)
		{
			bool result = false;
			try
			{
				if (File.Exists(sourceJobName))
				{
					using (FileStream fileStream = File.Open(sourceJobName, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read))
					{
						int length = CompatibilityChecker.CurrentFileStreamHeaderVersion.Length;
						// The stream is positioned past a header of the current header's length
						// before the archive is opened.
						fileStream.Seek((long)length, SeekOrigin.Begin);
						using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(fileStream))
						{
							byte[] header;
							if (compressedInputStream.SeekToZipEntry(zipSectionName, out header))
							{
								byte[] sectionData = new byte[compressedInputStream.ZipStream.Length];
								compressedInputStream.ZipStream.Read(sectionData, 0, sectionData.Length);
								FileAccess.WriteEntry(outputStream, zipSectionName, sectionData, header);
								result = true;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Reopens a written file and reports whether the entry for the first requested section
		/// exists and is non-empty. Any error while seeking counts as length 0.
		/// </summary>
		private static bool ValidateZipFileStructure(string jobFileName, ModelDataTypes sections = ModelDataTypes.Job)
		{
			long length = 0L;
			using (FileStream fileStream = File.OpenRead(jobFileName))
			{
				byte[] data;
				CompatibilityChecker.ReadFileHeaders(fileStream, jobFileName, out data);
				using (ICompressedInputStream compressedInputStream = CompressedStreamFactory.CreateInputStream(fileStream))
				{
					try
					{
						byte[] data2;
						JobStorageSettings.Category category = JobStorageSettings.Category.Job;
						// Sections are tested in a fixed priority order, and Annotations has no
						// branch, so a value holding only Annotations checks the Job entry.
						if (sections.HasFlag(ModelDataTypes.Job))
						{
							category = JobStorageSettings.Category.Job;
						}
						else if (sections.HasFlag(ModelDataTypes.TrussDefaults))
						{
							category = JobStorageSettings.Category.JobDefaults;
						}
						else if (sections.HasFlag(ModelDataTypes.TrussDesignResults))
						{
							category = JobStorageSettings.Category.TrussDesignsResults;
						}
						else if (sections.HasFlag(ModelDataTypes.Trusses))
						{
							category = JobStorageSettings.Category.Trusses;
						}
						else if (sections.HasFlag(ModelDataTypes.Images))
						{
							category = JobStorageSettings.Category.Images;
						}
						else if (sections.HasFlag(ModelDataTypes.ViewerPrimitives))
						{
							category = JobStorageSettings.Category.PrimitiveData;
						}
						else if (sections.HasFlag(ModelDataTypes.BccInformation))
						{
							category = JobStorageSettings.Category.OptimizedBcc;
						}
						else if (sections.HasFlag(ModelDataTypes.UserEngSettings))
						{
							category = JobStorageSettings.Category.UserEngineeringSettings;
						}
						string categoryIdentifier = JobStorageSettings.GetCategoryIdentifier(category);
						// When no name matches, FirstOrDefault yields null; if the seek then
						// throws, the catch sets the length to 0.
						compressedInputStream.SeekToZipEntry(FileAccess.GetZipEntryNames(fileStream).FirstOrDefault((string name) => FileAccess.IsZipEntry(name, categoryIdentifier)), out data2);
						length = compressedInputStream.ZipStream.Length;
					}
					catch (Exception)
					{
						length = 0L;
					}
				}
			}
			return length > 0L;
		}

		/// <summary>
		/// Produces the same bytes a complete file save would write, header included, without
		/// touching the disk.
		/// </summary>
		internal static byte[] ConvertToByteArray(IStructureJobSaveContent saveInfo)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				FileAccess.SaveJob_Complete(saveInfo, memoryStream, saveInfo.PersistType, WriteContextMode.Full);
				result = memoryStream.ToArray();
			}
			return result;
		}

		/// <summary>
		/// In-memory form of SaveJob_SpecificSectionsOnly, using the content's persist type.
		/// </summary>
		internal static byte[] ConvertToByteArray(IStructureJobSaveContent saveInfo, ModelDataTypes sections)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				FileAccess.SaveJob_SpecificSectionsOnly(saveInfo, memoryStream, saveInfo.PersistType, sections, WriteContextMode.Full);
				result = memoryStream.ToArray();
			}
			return result;
		}

		/// <summary>
		/// Reads a section from an in-memory job file; unlike the file-name overload there is no
		/// existence check.
		/// </summary>
		internal static object ReadSpecificSection(byte[] data, ModelDataTypes section, PersistenceProgressCallback progressCallback)
		{
			object result;
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				result = FileAccess.ReadSpecificSection(memoryStream, section, progressCallback);
			}
			return result;
		}

		/// <summary>
		/// The BCC loader's error dialog names this source as "byte[]".
		/// </summary>
		internal static IBCCModelData LoadBCCData(byte[] data)
		{
			IBCCModelData result;
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				result = FileAccess.LoadBCCData(memoryStream);
			}
			return result;
		}

		/// <summary>
		/// Unlike the stream overload, errors here are swallowed without a dialog.
		/// </summary>
		internal static IEnumerable<IAnnotation> LoadAnnotations(byte[] data)
		{
			List<IAnnotation> list = new List<IAnnotation>();
			try
			{
				foreach (Tuple<string, object> tuple in FileAccess.LoadData(data, JobStorageSettings.Category.Annotations, null))
				{
					string value = tuple.Item1.Replace(FileAccess.AnnotationPrefix, string.Empty);
					list.Add(new AnnotationData(value, tuple.Item2));
				}
			}
			catch (Exception)
			{
			}
			return list;
		}

		/// <summary>
		/// Read errors reach the caller, as in the stream overload.
		/// </summary>
		internal static IUserEngineeringSettings LoadUserEngineeringSettings(byte[] data)
		{
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				return FileAccess.LoadUserEngineeringSettings(memoryStream);
			}
		}

		/// <summary>
		/// Falls back to the job's template as the stream overload does, and throws when neither
		/// section exists.
		/// </summary>
		internal static ISettingsContainer<ICommonJobSettings> LoadJobDefaults(byte[] data)
		{
			ISettingsContainer<ICommonJobSettings> result;
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				result = FileAccess.LoadJobDefaults(memoryStream);
			}
			return result;
		}

		/// <summary>
		/// Errors are swallowed by the stream overload, so a damaged image section yields a partial
		/// or empty sequence.
		/// </summary>
		internal static IEnumerable<IModelImage> LoadImages(byte[] data)
		{
			IEnumerable<IModelImage> result;
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				result = FileAccess.LoadImages(memoryStream);
			}
			return result;
		}

		/// <summary>
		/// Read errors are shown by the stream overload and yield the trusses read so far.
		/// </summary>
		internal static ITrussList LoadTrusses(byte[] data, PersistenceProgressCallback progressCallback)
		{
			ITrussList result = new TrussList();
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				result = FileAccess.LoadTrusses(memoryStream, progressCallback);
			}
			return result;
		}

		/// <summary>
		/// Null data and every read error both yield null.
		/// </summary>
		internal static ITrussDesignsResults LoadTrussDesignsResults(byte[] data, PersistenceProgressCallback progressCallback = null)
		{
			try
			{
				if (data != null)
				{
					using (IEnumerator<Tuple<string, object>> enumerator = FileAccess.LoadData(data, JobStorageSettings.Category.TrussDesignsResults, progressCallback).GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							Tuple<string, object> tuple = enumerator.Current;
							if (tuple.Item1 != null)
							{
								return tuple.Item2 as ITrussDesignsResults;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Annotation entries are named with the Annotations identifier, "+" and the label; the "+"
		/// is not a letter, so IsZipEntry still accepts them for the category.
		/// </summary>
		private static string AnnotationPrefix
		{
			get
			{
				return string.Format("{0}+", JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.Annotations));
			}
		}

		/// <summary>
		/// Same pattern for image entries, using the Images identifier.
		/// </summary>
		private static string ImagePrefix
		{
			get
			{
				return string.Format("{0}+", JobStorageSettings.GetCategoryIdentifier(JobStorageSettings.Category.Images));
			}
		}

		/// <summary>
		/// Removes every occurrence of the category identifier and accepts the name when nothing is
		/// left or the rest starts with a non-letter. For an identifier C, "C", "C1" and "C+Plan"
		/// are accepted and "Cx" is not; because Replace works anywhere in the name, the test looks
		/// at what remains rather than strictly at a prefix.
		/// </summary>
		private static bool IsZipEntry(string zipEntryName, string zipCategory)
		{
			string suffix = zipEntryName.Replace(zipCategory, string.Empty);
			return suffix.Length == 0 || !char.IsLetter(suffix.First<char>());
		}

		/// <summary>
		/// Joins bytes 3, 4 and 5 as decimal text without separators: 7, 3, 5 give "735" and 10, 2,
		/// 0 give "1020". A header that is null or shorter than six bytes yields an empty string.
		/// </summary>
		private static string GetVersionNameFromHeader(byte[] header)
		{
			string versionName = string.Empty;
			if (header != null && header.Length >= 6)
			{
				versionName = header[3].ToString() + header[4].ToString() + header[5].ToString();
			}
			return versionName;
		}

		/// <summary>
		/// Cache behind the TrussReader property; null until the first text truss read or write.
		/// </summary>
		private static ITrussReaderWriter trussReader;

		/// <summary>
		/// Set while a save-error prompt is shown so that nested errors are not prompted again.
		/// </summary>
		private static bool handlingUserPromptSaveError = false;

		/// <summary>
		/// Assigns byte IDs to distinct colour and line styles while the 2D primitives are written,
		/// and produces the table the IDs index. One instance is used per save, so IDs are numbered
		/// from 0 within each PrimitiveData entry.
		/// </summary>
		private class ColorLineStyleIDGenerator
		{
			/// <summary>
			/// Styles that are equal under the comparer share an ID; a new style takes the next
			/// counter value.
			/// </summary>
			private byte GetColorStyleID(ColorLineStyleInfo colorStyleInfo)
			{
				byte result = 0;
				if (!this.colorLineStylePool.TryGetValue(colorStyleInfo, out result))
				{
					result = (byte)this.indexCount++;
					this.colorLineStylePool.Add(colorStyleInfo, result);
				}
				return result;
			}

			/// <summary>
			/// An explicit ColorLineStyle is used directly. Otherwise the primitive's colour mask,
			/// or a filled polyline's fill mask, is turned into a style from its runtime drawing
			/// data, and the mask's ID is cached so each mask is resolved only once.
			/// </summary>
			public byte GetColorStyleID(Primitive primitive)
			{
				byte result = 0;
				if (primitive.ColorLineStyle != null)
				{
					result = this.GetColorStyleID(primitive.ColorLineStyle);
				}
				else
				{
					Mask mask = primitive.ColorMask;
					if (primitive is PolyLine)
					{
						PolyLine polyLine = (PolyLine)primitive;
						if (polyLine.Fill)
						{
							mask = polyLine.FillMask;
						}
					}
					if (!this.colorMaskLookup.TryGetValue(mask, out result))
					{
						RuntimeDrawingData runtimeDrawingData = RuntimeDrawingDataManager.GetRuntimeDrawingData(mask);
						// The constructor receives fill colour first and line colour second, taken
						// from FillColor and Color of the runtime data.
						ColorLineStyleInfo colorLineStyleInfo = new ColorLineStyleInfo(runtimeDrawingData.FillColor, runtimeDrawingData.Color, runtimeDrawingData.LineScale, runtimeDrawingData.LineWeight, runtimeDrawingData.DashPattern);
						result = this.GetColorStyleID(colorLineStyleInfo);
						this.colorMaskLookup.Add(mask, result);
					}
				}
				return result;
			}

			/// <summary>
			/// Places each style at the index equal to its ID, so the array order matches the IDs
			/// already written.
			/// </summary>
			public ColorLineStyleInfo[] GetStyles()
			{
				ColorLineStyleInfo[] array = new ColorLineStyleInfo[this.colorLineStylePool.Count];
				foreach (ColorLineStyleInfo key in this.colorLineStylePool.Keys)
				{
					int num = (int)this.colorLineStylePool[key];
					array[num] = key;
				}
				return array;
			}

			/// <summary>
			/// Keyed by value through the comparer, so separately built styles with equal fields
			/// share one ID.
			/// </summary>
			private Dictionary<ColorLineStyleInfo, byte> colorLineStylePool = new Dictionary<ColorLineStyleInfo, byte>(new FileAccess.ColorLineStyleIDGenerator.ColorLineStyleInfoFlyweightComparer());

			/// <summary>
			/// Mask to style ID cache for primitives without an explicit style.
			/// </summary>
			private Dictionary<Mask, byte> colorMaskLookup = new Dictionary<Mask, byte>();

			/// <summary>
			/// Next ID to hand out; it equals the number of styles in the pool.
			/// </summary>
			private int indexCount;

			/// <summary>
			/// Compares styles by line colour, fill colour, line scale, line weight and dash
			/// pattern contents.
			/// </summary>
			private class ColorLineStyleInfoFlyweightComparer : IEqualityComparer<ColorLineStyleInfo>
			{
				public bool Equals(ColorLineStyleInfo m1, ColorLineStyleInfo m2)
				{
					return m1.LineColor == m2.LineColor && m1.FillColor == m2.FillColor && m1.LineScale == m2.LineScale && m1.LineWeight == m2.LineWeight && this.arraySame(m1.DashPattern, m2.DashPattern);
				}

				/// <summary>
				/// Two null patterns are equal, a null and a non-null pattern are not, and non-null
				/// patterns must match element by element.
				/// </summary>
				private bool arraySame(float[] a1, float[] a2)
				{
					if (a1 == null && a2 == null)
					{
						return true;
					}
					if (a1 != null && a2 != null)
					{
						if (a1.Length != a2.Length)
						{
							return false;
						}
						int i = 0;
						int num = a1.Length;
						while (i < num)
						{
							if (a1[i] != a2[i])
							{
								return false;
							}
							i++;
						}
						return true;
					}
					return false;
				}

				/// <summary>
				/// The dash pattern is left out of the hash, which stays consistent because equal
				/// styles always share the four fields that are hashed.
				/// </summary>
				public int GetHashCode(ColorLineStyleInfo m)
				{
					return m.FillColor.GetHashCode() ^ m.LineColor.GetHashCode() ^ m.LineWeight.GetHashCode() ^ m.LineScale.GetHashCode();
				}
			}
		}

		/// <summary>
		/// Assigns ushort IDs to font names and text while the 2D primitives are written, with ID 0
		/// kept for the empty string.
		/// </summary>
		private class TextStringResourceIDGenerator
		{
			/// <summary>
			/// Null or empty text maps to 0; other strings get IDs from 1 in first-seen order, so
			/// "A", "B", "A" give 1, 2, 1.
			/// </summary>
			public ushort GetStringResourceID(string stringResource)
			{
				if (string.IsNullOrEmpty(stringResource))
				{
					return 0;
				}
				ushort result;
				if (this.stringResPool.TryGetValue(stringResource, out result))
				{
					return result;
				}
				result = (ushort)this.indexCount++;
				this.stringResPool.Add(stringResource, result);
				return result;
			}

			private Dictionary<string, ushort> stringResPool = new Dictionary<string, ushort>();

			private int indexCount;

			/// <summary>
			/// The empty string is registered first so that it owns ID 0 and the counter starts at
			/// 1.
			/// </summary>
			public TextStringResourceIDGenerator()
			{
				this.stringResPool.Add(string.Empty, 0);
				this.indexCount++;
			}

			/// <summary>
			/// Each string is placed at its ID, so for "A" then "B" the result is "", "A", "B".
			/// </summary>
			public string[] GetStrings()
			{
				string[] array = new string[this.stringResPool.Count];
				foreach (string key in this.stringResPool.Keys)
				{
					int num = (int)this.stringResPool[key];
					array[num] = key;
				}
				return array;
			}
		}

		/// <summary>
		/// Codes written before each 2D primitive, from 0 for Line to 4 for Arc.
		/// </summary>
		private enum PrimitiveType : byte
		{
			Line,
			PolyLine,
			Circle,
			Text,
			Arc
		}
	}
}
