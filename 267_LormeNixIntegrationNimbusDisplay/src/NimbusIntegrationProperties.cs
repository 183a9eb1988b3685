/*
 * Holds the Nimbus server address, user name and password as strings and persists them through
 * SerializeHelper in both directions of ISerializable. The parameterless constructor leaves all
 * three empty. InitializeDefaultValues sets a fixed server address and empties the credentials.
 * ProgramSettings looks up the instance registered for this type, and IsLicensed exposes the
 * licence flag that the display wrapper uses for visibility.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.Security;

namespace LormeNix.Integration.Nimbus.DisplayProperties
{
	[Serializable]
	public class NimbusIntegrationProperties : PropertiesBase, IPersist, ISerializable
	{	
		public NimbusIntegrationProperties()
		{
			_serverUrl = _username = _password = string.Empty;
		}
		public NimbusIntegrationProperties( NimbusIntegrationProperties source )
		{
			// Field-by-field copy used by the display wrapper. Strings are immutable, so the copy
			// and the source change independently afterwards.
			_password = source._password;
			_username = source._username;
			_serverUrl = source._serverUrl;
		}
		public static NimbusIntegrationProperties ProgramSettings
		{
			// The as cast yields null when the lookup returns null or an object of another type.
			get { return LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting( typeof( NimbusIntegrationProperties ) ) as NimbusIntegrationProperties; }
		}
		public static bool IsLicensed
		{
			get { return SecurityChecker.IsLicensedForNimbusIntegration; }
		}

		private string _serverUrl;
		public string ServerUrl
		{
			get { return _serverUrl; }
			set { _serverUrl = value; }
		}

		private string _username;
		public string Username
		{
			get { return _username; }
			set { _username = value; }
		}

		private string _password;
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		#region ISerializable Members

		private NimbusIntegrationProperties( SerializationInfo info, StreamingContext context )
		{
			// This is the deserialization constructor ISerializable needs. SerializeHelper fills
			// the fields here from what GetObjectData wrote.
			SerializeHelper.DataIn( this, info, context );
		}

		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataOut( this, info, context );
		}

		#endregion

		#region Implement abstract members PropertiesBase

		public override void InitializeDefaultValues()
		{
			// Defaults give a fixed server address, unlike the parameterless constructor, which
			// leaves it empty.
			_serverUrl = "https://www.modelcloud.example";
			_username = _password = string.Empty;
		}
		#endregion
	}
}
