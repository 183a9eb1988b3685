using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace LormeNix.Portability.ModelFile
{
	/// <summary>
	/// A container class for a LormeNix primitive 3D model file.
	/// </summary>
	public sealed class ModelContainer
	{
		string modelName;
		ModelHeader fileHeader;
		/// <summary>
		/// Keys are equal by section name alone, so one name maps to at most one section.
		/// </summary>
		Dictionary<ModelSectionType, ModelSectionData> modelSections;

		/// <summary>
		/// Gets or sets the name of this model container.
		/// </summary>
		public string ModelName
		{
			get{ return modelName; }
			set{ modelName = value; }
		}

		/// <summary>
		/// Gets or sets the header assocaited with this model container.
		/// </summary>
		public ModelHeader FileHeader
		{
			get{ return fileHeader; }
			set{ fileHeader = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <c>ModelContainer</c> class.
		/// </summary>
		public ModelContainer()
			: this(string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <c>ModelContainer</c> class on the specified name.
		/// </summary>
		/// <param name="newModelName"></param>
		public ModelContainer(string newModelName)
		{
			modelName = newModelName;
			InitializeContainer();
		}

		void InitializeContainer()
		{
			fileHeader = new ModelHeader();
			modelSections = new Dictionary<ModelSectionType, ModelSectionData>();
		}

		/// <summary>
		/// Serialize writes sections in the order this dictionary enumerates them.
		/// </summary>
		public IEnumerable<ModelSectionType> ModelSections
		{
			get { return modelSections.Keys; }
		}

		public bool ContainsSectionStream(ModelSectionType sectionType)
		{
			return modelSections.ContainsKey(sectionType);
		}

		/// <summary>
		/// Returns null when the section is absent.
		/// </summary>
		public Stream GetSectionStream(ModelSectionType sectionType)
		{
			Stream sectionStream = null;
			ModelSectionData sectionData = null;
			if (modelSections.TryGetValue(sectionType, out sectionData))
			{
				sectionStream = sectionData.SectionStream;
			}
			return sectionStream;
		}

		internal ModelSectionData GetSectionData(ModelSectionType sectionType)
		{
			ModelSectionData sectionData = null;
			modelSections.TryGetValue(sectionType, out sectionData);
			return sectionData;
		}

		/// <summary>
		/// Replacing the stream of an existing section also drops its extra data. A new section
		/// starts without extra data.
		/// </summary>
		public void SetSectionStream(ModelSectionType sectionType, Stream sectionStream)
		{
			ModelSectionData sectionData = null;
			if (modelSections.TryGetValue(sectionType, out sectionData))
			{
				sectionData.SectionStream = sectionStream;
				sectionData.ExtraData = null;
			}
			else
			{
				modelSections.Add(sectionType, new ModelSectionData(sectionStream));
			}
		}

		/// <summary>
		/// INTERNAL: Sets the section stream data on the specified section.
		/// </summary>
		/// <param name="sectionType"></param>
		/// <param name="sectionStream"></param>
		/// <param name="extraData"></param>
		internal void SetSectionData(ModelSectionType sectionType, Stream sectionStream, byte[] extraData)
		{
			ModelSectionData sectionData = null;
			if (modelSections.TryGetValue(sectionType, out sectionData))
			{
				sectionData.SectionStream = sectionStream;
				// this preserves the original header data was the section stream is updated.
			}
			else
			{
				// The extra data is stored only when the section is new; an existing section keeps
				// the extra data it already had.
				modelSections.Add(sectionType, new ModelSectionData(sectionStream, extraData));
			}
		}

		/// <summary>
		/// The empty stream is registered at once. If nothing is written to it, Serialize skips it
		/// because HasStream needs a length above zero.
		/// </summary>
		public Stream CreateSectionStream(ModelSectionType sectionType)
		{
			Stream sectionStream = new MemoryStream();
			SetSectionStream(sectionType, sectionStream);
			return sectionStream;
		}

		/// <summary>
		/// Returns null both for a missing section and for a section without extra data.
		/// </summary>
		public byte[] GetSectionHeader(ModelSectionType sectionType)
		{
			byte[] sectionExtraData = null;
			ModelSectionData sectionData = null;
			if (modelSections.TryGetValue(sectionType, out sectionData))
			{
				sectionExtraData = sectionData.ExtraData;
			}

			return sectionExtraData;
		}

		/// <summary>
		/// Deserializes a <c>ModelContainer</c> (primitive 3D model) from the specified filename.
		/// </summary>
		/// <param name="filename">The name of the file to read the <c>ModelContainer</c> data from.</param>
		/// <param name="requestedModelAccess">Determines whether the caller wants the entire model, or just the portable data.</param>
		/// <returns>The <c>ModelContainer</c> object deserialized from the specified fileame.</returns>
		public static ModelContainer FromFile(string filename, ModelAccessType requestedModelAccess = ModelAccessType.Portable)
		{
			// Returns null when the file does not exist or when Deserialize fails.
			ModelContainer deserializedModel = null;
			FileInfo modelFile = new FileInfo(filename);
			if (modelFile.Exists)
			{
				using (FileStream readStream = modelFile.OpenRead())
				{
					deserializedModel = ModelSerializer.Deserialize(readStream, requestedModelAccess);
				}
			}

			return deserializedModel;
		}

		/// <summary>
		/// Serializes this <c>ModelContainer</c> (primitive 3D model) to the specified filename.
		/// </summary>
		/// <param name="filename">The target filename to write to.</param>
		/// <returns>
		/// 'true' if the primitive 3D model was successfull serialized to the specified file; otherwise, 'false'.
		/// Regardless of serialization results, the targeted file will be overwritten with new primitive model data.
		/// </returns>
		public bool Save(string filename)
		{
			bool isSuccessful = true;
			FileInfo modelFile = new FileInfo(filename);
			// FileMode.Create truncates any existing file before serializing, so a failed save
			// still replaces the old contents.
			using (FileStream writeStream = modelFile.Open(FileMode.Create))
			{
				isSuccessful = ModelSerializer.Serialize(this, writeStream);
			}
			return isSuccessful;
		}

		public override string ToString()
		{
			return string.Format("Model Name: \"{0}\" - Sections: {1}", modelName, modelSections.Count);
		}

		/// <summary>
		/// Pairs a section stream with optional extra bytes, which are stored in the zip entry's
		/// extra field under ZipExtraDataHeaderID.
		/// </summary>
		internal class ModelSectionData
		{
			Stream sectionStream;
			byte[] extraData;

			/// <summary>
			/// Gets or sets the <c>Stream</c> object that represents 
			/// specific primitive 3D model section data.
			/// </summary>
			public Stream SectionStream
			{
				get { return sectionStream; }
				set { sectionStream = value; }
			}

			public byte[] ExtraData
			{
				get { return extraData; }
				set { extraData = value; }
			}

			/// <summary>
			/// Reading Length needs a seekable stream. Zero-length streams count as having no data
			/// and are not written.
			/// </summary>
			public bool HasStream { get { return sectionStream != null && sectionStream.Length > 0; } }
			public bool HasExtraData { get { return extraData != null && extraData.Length > 0; } }

			public ModelSectionData(Stream modelSectionStream)
				: this(modelSectionStream, null)
			{
			}

			public ModelSectionData(Stream modelSectionStream, byte[] modelSectionExtraData)
			{
				sectionStream = modelSectionStream;
				extraData = modelSectionExtraData;
			}
		}
	}
}
