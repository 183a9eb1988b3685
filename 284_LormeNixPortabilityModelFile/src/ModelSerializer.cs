using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace LormeNix.Portability.ModelFile
{
	public static class ModelSerializer
	{
		/// <summary>
		/// Deserialize looks up the same id, so writer and reader must agree on this value.
		/// </summary>
		public static int ZipExtraDataHeaderID = 0x2A; // '*'

		// since the ALMEDEX application does not want to be dependent on SharpZipLib, 
		// the internal implementation details is contained within the serializer.  

		/// <summary>
		/// Serializes the specified <c>ModelContainer</c> (primitive 3D model) to the 
		/// specified <c>Stream</c>.
		/// </summary>
		/// <param name="modelContainer"></param>
		/// <param name="outputStream"></param>
		/// <returns>
		/// 'true' if the primitive 3D model was serialized to the specified stream; otherwise, 'false'.
		/// </returns>
		public static bool Serialize(ModelContainer modelContainer, Stream outputStream)
		{
			if (modelContainer == null)
				throw new ArgumentNullException("modelContainer", "Must pass a non-null ModelContainer to serialize.");
			if (outputStream == null)
				throw new ArgumentNullException("outputStream", "Must pass a non-null stream to serialize.");

			// don't leak bad exceptions out
			bool isSuccessful = true;
			// Any exception makes the method return false. Bytes already written stay in the
			// output stream.
			try
			{
				// the ALMEDEX 3D file begins with our ModelHeader
				outputStream.Write(modelContainer.FileHeader.Data, 0, ModelHeader.HeaderByteLength);

				// since we will continue writing to the output stream, we need to concious of 
				// using a scoped SharpZipLib object (that may 'close' the output stream).
				ZipOutputStream zipStream = new ZipOutputStream(outputStream);
				// Compression level 3 on the SharpZipLib scale of 0 to 9.
				zipStream.SetLevel(3);
				// Without this, Close below would also close outputStream. Close is still needed
				// to finish the zip archive, and the caller closes the underlying stream.
				zipStream.IsStreamOwner = false;

				byte[] chunk = new byte[1024];
				int readCount;

				// serialize the model sections
				ModelContainer.ModelSectionData sectionData = null;
				// Sections whose stream is null or empty are skipped entirely, extra data
				// included.
				foreach (ModelSectionType modelSection in modelContainer.ModelSections)
				{
					sectionData = modelContainer.GetSectionData(modelSection);
					if (sectionData.HasStream)
					{
						Stream sectionStream = sectionData.SectionStream;
						// always reset the section stream to start, in case a prior operation 
						// left the streamed positioned in a bad area.
						sectionStream.Seek(0, SeekOrigin.Begin);
						string sectionName = modelSection.SectionName;
						ZipEntry modelEntry = new ZipEntry(sectionName);
						// don't need to check that extra data is longer necessarily than the 'header' data on the zip entry.
						if (sectionData.HasExtraData)
						{
							using(ZipExtraData extraData = new ZipExtraData())
							{
								extraData.AddEntry(ZipExtraDataHeaderID, sectionData.ExtraData);
								modelEntry.ExtraData = extraData.GetEntryData();
							}
						}

						zipStream.PutNextEntry(modelEntry);

						// copy the section stream bytes into the zipped output stream
						long sectionByteLength = sectionStream.Length;
						// Copies in 1024-byte chunks, counting down the stream length.
						while (sectionByteLength > 0)
						{
							readCount = sectionStream.Read(chunk, 0, chunk.Length);
							zipStream.Write(chunk, 0, readCount);
							sectionByteLength -= readCount;
						}

						// Each entry must be closed before PutNextEntry starts the next one.
						zipStream.CloseEntry();
					}
				}

				zipStream.Close();
			}
			catch (Exception)
			{
				isSuccessful = false;
			}


			return isSuccessful;
		}

		/// <returns>
		/// The deserialized <c>ModelContainer</c>; otherwise, null if the stream could not be read.
		/// </returns>
		public static ModelContainer Deserialize(Stream inputStream, ModelAccessType requestedModelAccess = ModelAccessType.Portable)
		{
			if (inputStream == null)
				throw new ArgumentNullException("inputStream", "Must pass a non-null stream to deserialize.");

			// don't leak bad exceptions out
			ModelContainer primitiveModel = null;
			// Any failure discards the partly built container and returns null.
			try
			{
				// the first item in the input stream should be our ModelHeader
				string containerName = string.Empty;
				// The container is named after the file path only for a FileStream; any other
				// stream gives an empty name.
				FileStream inputFileStream = inputStream as FileStream;
				if (inputFileStream != null)
				{
					containerName = inputFileStream.Name;
				}

				primitiveModel = new ModelContainer(containerName);

				// The header is not validated here; callers can check FileHeader.IsValid().
				int headerOffset = 0;
				while (headerOffset < ModelHeader.HeaderByteLength)
				{
					int headerRead = inputStream.Read(primitiveModel.FileHeader.Data, headerOffset, ModelHeader.HeaderByteLength - headerOffset);
					if (headerRead <= 0)
						break;
					headerOffset += headerRead;
				}

				// the rest of the stream 'should' be a zipped block of bytes, otherwise this will fail
				ZipInputStream zipInput = new ZipInputStream(inputStream);
				// we don't want to allow downstream consumers to try and close this zip input stream
				zipInput.IsStreamOwner = false;
				byte[] chunkBuffer = new byte[1024];
				int readCount;

				// read open sections until we hit null
				List<ModelSectionType> includeSectionTypes = new List<ModelSectionType>();
				// For Full access the list stays empty, because isAccessRequested accepts every
				// entry without consulting it.
				if (requestedModelAccess == ModelAccessType.Portable)
				{
					includeSectionTypes.AddRange(ModelSectionType.PortableSections);
				}

				ZipEntry modelEntry = zipInput.GetNextEntry();
				while (modelEntry != null)
				{
					string modelSectionName = modelEntry.Name;
					// if we aren't requesting ALL sections, only include the requesting sections
					ModelSectionType sectionType = new ModelSectionType(modelSectionName);

					bool isAccessRequested = requestedModelAccess == ModelAccessType.Full
						|| ContainsSectionType(includeSectionTypes, sectionType);
					if (isAccessRequested)
					{
						// assume the file that was read was uncompressed and it is ready to go
						Stream sectionStream = zipInput;

						// SharpZipLib appears to require that the Stream position supports 'seeking' (such as on a forward-
						// only read stream, such as the passed input stream) - this forces us to copy the data into an
						// in-memory stream with SEEK support.
						MemoryStream sectionMemoryStream = new MemoryStream();
						// zipInput is shared by all entries and moves on at the next GetNextEntry,
						// so each section is copied into its own memory stream.
						while ((readCount = sectionStream.Read(chunkBuffer, 0, chunkBuffer.Length)) > 0)
						{
							sectionMemoryStream.Write(chunkBuffer, 0, readCount);
						}

						// Rewinds so consumers read the section from its start.
						sectionMemoryStream.Seek(0, SeekOrigin.Begin);

						byte[] zipEntryExtraData = null;

						if (modelEntry.ExtraData != null)
						{
							using (ZipExtraData extraData = new ZipExtraData(modelEntry.ExtraData))
							{
								if (extraData.Find(ZipExtraDataHeaderID))
								{
									zipEntryExtraData = new byte[extraData.ValueLength];
									// After Find, CurrentReadIndex is the offset of the field's
									// value inside the raw extra-data bytes.
									Array.Copy(extraData.GetEntryData(), extraData.CurrentReadIndex, zipEntryExtraData, 0, zipEntryExtraData.Length);
								}
							}
						}

						// If an entry name appears twice, the later stream replaces the earlier
						// one while the first extra data is kept.
						primitiveModel.SetSectionData(sectionType, sectionMemoryStream, zipEntryExtraData);
					}

					modelEntry = zipInput.GetNextEntry();
				}

				zipInput.Close();
			}
			catch (Exception)
			{
				primitiveModel = null;
			}

			return primitiveModel;
		}

		/// <summary>
		/// Matches an exact name, or a name that starts with a type flagged as a prefix. For
		/// example, "images+front" matches Thumbnails.
		/// </summary>
		static bool ContainsSectionType(List<ModelSectionType> includeSectionTypes, ModelSectionType modelSection)
		{
			bool doesContain = false;
			for (int i = 0; i < includeSectionTypes.Count; i++)
			{
				ModelSectionType sectionType = includeSectionTypes[i];
				if (modelSection.SectionName == sectionType.SectionName)
				{
					doesContain = true;
					break;
				}
				else if (sectionType.IsSectionPrefix)
				{
					if (modelSection.SectionName.StartsWith(sectionType.SectionName))
					{
						doesContain = true;
						break;
					}
				}
			}

			return doesContain;
		}
	}
}
