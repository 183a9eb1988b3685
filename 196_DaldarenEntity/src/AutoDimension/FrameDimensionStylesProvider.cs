using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Helper.Settings;

namespace Daldaren.Entity.AutoDimension
{
    /// <summary>
    /// The diagram styles the structure's frame dimensions can be laid out in: those of the reporting
    /// frame image settings (the same settings the frame dimension provider lays its diagrams out with).
    /// Available once those settings load; they come from the reporting database, and where it can't
    /// be reached there is no provider.
    /// </summary>
    public class FrameDimensionStylesProvider
    {
        private static FrameDimensionStylesProvider _instance;

        private readonly FrameSettings _settings;

        private FrameDimensionStylesProvider(FrameSettings settings)
        {
            _settings = settings;
        }

        public static bool IsAvailable => Instance != null;

        public static FrameDimensionStylesProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    FrameSettings settings;
                    try
                    {
                        settings = FrameImageSettingsHelper.FrameImageSettings;
                    }
                    catch (Exception)
                    {
                        settings = null;
                    }

                    if (settings != null)
                    {
                        _instance = new FrameDimensionStylesProvider(settings);
                    }
                }

                return _instance;
            }
        }

        public IEnumerable<DiagramStyle> DiagramStyles => _settings.DiagramStyles;
    }
}
