/*
 * Keeps the portal's home address, which the Chromium control sets on the first non-login page and
 * GoHome reads. It also keeps the latest address and settings.
 */
using System;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.UI.WebBrowser
{
    public class UrlStateHolder : IBelvoDexUrlUIStateHolder
    {
         
        public Uri HomeUrl { get; set; }
        

        private Uri _url;
        private IBelvoDexSettings _settings;



        public void Update(Uri url) => _url = url;

        public void Update(IBelvoDexSettings settings) => _settings = settings;
    }
}
