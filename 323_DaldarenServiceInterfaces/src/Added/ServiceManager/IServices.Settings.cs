using System;
using LormeNix.DisplayProperties;

// Part 323 compiles IServices (325 keeps its file out of Shared.dll), so its added members stand here.
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>The program's setting of the type (its defaults when none is registered).</summary>
        T GetProgramSetting<T>() where T : PropertiesBase;

        /// <summary>Makes the setting the program's own, kept when the program closes.</summary>
        void SetProgramSetting<T>(T setting) where T : PropertiesBase;

        /// <summary>
        /// The suite's shipped defaults of the setting whose storage ID is given (null for an ID no
        /// setting type has).
        /// </summary>
        PropertiesBase GetLormeNixDefaults(Guid settingTypeID);

        /// <summary>Raised when a job has been opened, with the first view router on it.</summary>
        event JobOpenedHandler JobOpened;
    }
}
