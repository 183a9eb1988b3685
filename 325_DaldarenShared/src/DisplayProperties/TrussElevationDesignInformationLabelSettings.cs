/*
 * Truss-elevation design-information label settings that add no state of their own. Defaults come
 * from the base's protected constructor, copies from the base copy constructor, and
 * deserialization from the base's SerializationInfo constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class TrussElevationDesignInformationLabelSettings : TrussElevationLabelSettingsBase
{
    public TrussElevationDesignInformationLabelSettings()
    {
    }

    public TrussElevationDesignInformationLabelSettings(TrussElevationDesignInformationLabelSettings settings)
        : base((TrussElevationLabelSettingsBase)settings)
    {
    }

    private TrussElevationDesignInformationLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
