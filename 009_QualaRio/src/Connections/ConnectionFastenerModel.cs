/*
 * Describes one fastener (identity, type, vendor, diameter, status) and derives its connector
 * class and a penny weight from the connection type. ConnectionFastenerCollection keeps a static
 * list of these models, created on first lookup, and hands out an existing model whenever the
 * description matches. As a result, the first values registered under a description are the ones
 * every later caller receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionFastenerModel
    {
        internal enum ConnectorClassEnum
        {
            NONE = 0,
            NAILS = 1,
            SCREWS = 2,
            BOLTS = 3
        }

        internal enum FastenerStatus
        {
            Available,
            Obsolete,
            NotApplicable
        }

        public System.Guid Guid { get; internal set; }
        public string Description { get; internal set; }
        public AlveRen.ConnectionTypeEnum ConnectionType { get; internal set; }
        public AlveRen.ConnectorVendorEnum Vendor { get; internal set; }
        public double Diameter { get; internal set; }
        internal FastenerStatus Status { get; set; }

        /// <summary>
        /// Returns 16 for the four nail types listed and 0 for every other connection type.
        /// </summary>
        internal double PennyWeight()
        {
            return ConnectionType is
                AlveRen.ConnectionTypeEnum.BOXNAILS or
                AlveRen.ConnectionTypeEnum.UK_Stud_Flat_Head or
                AlveRen.ConnectionTypeEnum.COMMONNAILS or
                AlveRen.ConnectionTypeEnum.UK_Stud_Oval_Head
                ? 16 : 0;
        }

        internal ConnectorClassEnum Class()
        {
            // Nail, screw and bolt types map to their class; any type not listed maps to NONE.
            return ConnectionType switch
            {
                AlveRen.ConnectionTypeEnum.BOXNAILS or
                AlveRen.ConnectionTypeEnum.COMMONNAILS or
                AlveRen.ConnectionTypeEnum.UK_Stud_Oval_Head or
                AlveRen.ConnectionTypeEnum.UK_Stud_Flat_Head => ConnectorClassEnum.NAILS,
                AlveRen.ConnectionTypeEnum.SCREWS => ConnectorClassEnum.SCREWS,
                AlveRen.ConnectionTypeEnum.ASTM_Bolts or
                AlveRen.ConnectionTypeEnum.THROUGHBOLT => ConnectorClassEnum.BOLTS,
                _ => ConnectorClassEnum.NONE,
            };
        }
    }

    internal class ConnectionFastenerCollection
    {
        /// <summary>
        /// Shared by every caller for the life of the process; null until the first lookup creates
        /// it.
        /// </summary>
        private static List<ConnectionFastenerModel> models;

        internal static ConnectionFastenerModel GetFastener(string description, System.Guid guid, AlveRen.ConnectionTypeEnum type, AlveRen.ConnectorVendorEnum vendor, double diameter, ConnectionFastenerModel.FastenerStatus status)
        {
            // Lookup is by description alone, so an existing model is returned even when the guid,
            // type, diameter or status passed in differ.
            var previous = GetFastener(description);

            if (previous != null) { return previous; }

            var model = new ConnectionFastenerModel()
            {
                Description = description,
                Guid = guid,
                ConnectionType = type,
                Vendor = vendor,
                Diameter = diameter,
                Status = status
            };

            models.Add(model);
            return model;
        }

        internal static ConnectionFastenerModel GetFastener(string description)
        {
            // Creating the list here lets the first GetFastener call add to it without a separate
            // initialisation step.
            if (models == null) { models = new(); }

            var model = models.FirstOrDefault(x => x.Description == description);

            if (model != null) { return model; }
            return null;
        }

    }
}
