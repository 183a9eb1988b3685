using LormeNix.DisplayProperties;
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Models;
using LormeNix.Integration.Nimbus.Resources;
using Daldaren.DBManagement.Oui;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.Integration.Nimbus.Manager.DisplayProperties
{
    /// <summary>
    /// Display properties for choosing the client of an export.
    /// </summary>
    public class DisplayExportProperties : DisplayPropertiesBase
    {
        [Browsable(false)]
        public override bool Browsable
        {
            // Hidden from the UI unless the integration is licensed.
            get { return NimbusIntegrationProperties.IsLicensed; }
        }

        private Client[] _clients;
        private readonly ExportProperties _containedProperties;

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public DisplayExportProperties()
        {
            // An empty array rather than null, so the picker can always be built.
            _clients = new Client[0];
            _containedProperties = new ExportProperties();
        }

        public DisplayExportProperties(IEnumerable<Client> clients)
        {
            _containedProperties = new ExportProperties();
            // The first client is preselected, or null if the list is empty. The stored
            // SelectedClientId stays -1 until the picker setter runs.
            _clients = clients.ToArray();
            SelectedClient = _clients.FirstOrDefault();
        }

        /// <summary>
        /// Get the properties enclosed in this display properties.
        /// </summary>
        /// <returns>Objects properties</returns>
        public override PropertiesBase GetBaseProperties()
        {
            return _containedProperties;
        }


        /// <summary>
        /// Get the type name of this display properties as shown in the user interface.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return NimbusStrings.NimbusExportProperties_TypeName.Text(); }
        }

        /// <summary>
        /// Get the name of this display properties as shown in the user interface.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return NimbusStrings.NimbusExportProperties_TypeName.Text(); }
        }

        [Browsable(false)]
        public Client SelectedClient
        {
            get;
            set;
        }

        [SortHint(10)]
        [LocDisplayName(NimbusStrings.NimbusExportProperties_Client)]
        public StringPicker DisplayClients
        {
            get
            {
                // A new picker is built on every read, so it always shows the current list and
                // selection.
                return new StringPicker(_clients, SelectedClient);
            }
            set
            {
                // The selected client and the persisted id are updated together, so the saved
                // properties match what the picker shows.
                SelectedClient = value.CurrentData as Client;
                _containedProperties.SelectedClientId = SelectedClient != null ? SelectedClient.Id : -1;
            }
        }
    }
}
