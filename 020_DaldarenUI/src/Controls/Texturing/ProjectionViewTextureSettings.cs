using System;
using System.IO;
using System.Xml.Serialization; //for projview serialization 
using System.Reflection;

using Daldaren.Configuration;
using Daldaren.Shared.Graphics3D.Texturing;
using Daldaren.Utilities;

namespace Daldaren.UI.Controls.Texturing {
	/// <summary>
	/// Contains all the settings possible through the ProjectionViewTextureForm.  For WIF,
	/// these settings are handled at the level of the UI as application wide settings
	/// that will be loaded with the program.
	/// </summary>
	[Serializable]
	public sealed class ProjectionViewTextureSettings : TextureResourceSettings {
		internal const string SettingsFileName = "StructureTextureSettings.xml";
		internal const string EmbeddedDefaultTextureSettingsNameBase = "_DefaultTextureSettings";
		internal const string EmbeddedDefaultTextureSettingsNameExtension = ".xml";

		/// <summary>Out of the box texture path used by TextureManager_Structure</summary>
		private string externalTexturePath;
		/// <summary>The ID of the texture that will be applied to certain missing  members</summary>
		private string defaultTextureID;
		/// <summary>Whether or not textures should be enabled in the projection view of the controls</summary>
		private bool enableTextures;

		/// <summary>Out of the box texture path used by TextureManager_Structure</summary>
		public string ExternalTexturePath {
			get { return externalTexturePath; }
			set { externalTexturePath = value; }
		}
		/// <summary>The ID of the texture that will be applied to certain missing  members</summary>
		public string DefaultTextureID {
			get { return defaultTextureID; }
			set { defaultTextureID = value; }
		}
		/// <summary>Whether or not textures should be enabled in the projection view of the controls</summary>
		public bool EnableTextures {
			get { return enableTextures; }
			set { enableTextures = value; }
		}

		/// <summary>
		/// Built-in defaults, used when neither the file nor an embedded resource yields settings.
		/// </summary>
		public ProjectionViewTextureSettings() {
			externalTexturePath = "\\Textures\\";
			enableTextures = true;
			defaultTextureID = string.Empty;
		}

		static string GetSettingsFilePath() {
			return System.IO.Path.Combine(ConfigPathInfo.ProgramPath, SettingsFileName);
		}

		/// <summary>Shared load function for the settings - makes a new instance and returns it</summary>
		public static ProjectionViewTextureSettings Load() {
			// A settings file that fails to open or parse is ignored and defaults are used; the
			// embedded defaults are tried only when no file exists.
			ProjectionViewTextureSettings settings = null;
			string path = GetSettingsFilePath();
			if (File.Exists(path)) {
				Stream stream = null;
				try {
					stream = File.Open(path, FileMode.Open, FileAccess.Read);
					XmlSerializer serializer = new XmlSerializer(typeof(ProjectionViewTextureSettings));
					settings = (ProjectionViewTextureSettings)serializer.Deserialize(stream);
				}
				catch (Exception) {
				}
				finally {
					if (stream != null)
						stream.Dispose();
				}
			}
			else {
				var mode = ProgramConfiguration.CurrentConfiguration;
				string programSuffix = string.Empty;
				// Both listed configurations load the resource variant with the "_AP" suffix; all
				// others use the plain name.
				if (mode == LormeNix.Settings.Configuration.Australia ||
				    mode == LormeNix.Settings.Configuration.NewZealand) {
					programSuffix = "_AP";
				}
				string fileName = EmbeddedDefaultTextureSettingsNameBase + programSuffix + EmbeddedDefaultTextureSettingsNameExtension;
				// The full manifest name includes this namespace-style prefix, so renaming the
				// resource folder or file breaks the lookup and leaves the built-in defaults.
				string embeddedResourceName = "Daldaren.UI.Controls.TextureTool.DefaultTextures." + fileName;
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResourceName);
				if (resourceStream != null) {
					XmlSerializer serializer = new XmlSerializer(typeof(ProjectionViewTextureSettings));
					settings = (ProjectionViewTextureSettings)serializer.Deserialize(resourceStream);
					resourceStream.Dispose();
				}
			}
			if (settings == null)
				settings = new ProjectionViewTextureSettings();
			return settings;
		}

		/// <summary>Instance level save function.</summary>
		public bool Save() {
			return Save(this);
		}

		/// <summary>Static level save function - saves the given instance.</summary>
		public static bool Save(ProjectionViewTextureSettings instance) {
			bool success = false;

			string path = GetSettingsFilePath();
			Stream stream = null;
			try {
				stream = File.Open(path, FileMode.Create, FileAccess.Write);
				XmlSerializer serializer = new XmlSerializer(typeof(ProjectionViewTextureSettings));
				serializer.Serialize(stream, instance);
				success = true;
			}
			catch (Exception) {
			}
			finally {
				if (stream != null)
					stream.Dispose();
			}
			return success;
		}
	}
}
