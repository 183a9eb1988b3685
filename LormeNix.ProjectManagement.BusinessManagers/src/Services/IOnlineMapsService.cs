using LormeNix.Common.BusinessEntities;
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace LormeNix.ProjectManagement.BusinessManagers.Services
{
    /// <summary>
    /// The contract of <see cref="OnlineMapsService"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface IOnlineMapsService
    {
        void ClearCommunicationError();
        string GetDistanceUnitSymbol();
        bool GetRouteDrivingDistanceAndTime(Credentials credentials, string[] addresses, out float distance, out int travelTimeInMinutes);
        string CommunicationErrorMessage { get; }
    }
}
