/*
 * Declares a serializable label-settings type that adds no fields or logic of its own, so its
 * state and persistence come from LabelSettingsBase, which each constructor calls.
 */
using System;
using System.Xml.Serialization;
using Daldaren.Interfaces;
using Daldaren.Shared.Persistence;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DragLoadLabelSettings : LabelSettingsBase, IPersist, ISerializable
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DragLoadLabelSettings()
        {
        }

        /// <summary>
        /// Hands the source instance to the base copy constructor, which does any copying.
        /// </summary>
        public DragLoadLabelSettings(DragLoadLabelSettings settings) : base(settings)
        {
        }

        /// <summary>
        /// Serialize constructor for serializing objects.
        /// </summary>
        private DragLoadLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
