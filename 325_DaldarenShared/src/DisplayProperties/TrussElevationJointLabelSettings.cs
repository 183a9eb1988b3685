/*
 * Truss-elevation joint label settings with no state of their own. Defaults, copying and
 * deserialization all pass straight through to the truss-elevation label base.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties;

[Serializable]
public class TrussElevationJointLabelSettings : TrussElevationLabelSettingsBase
{
    public TrussElevationJointLabelSettings()
    {
    }

    public TrussElevationJointLabelSettings(TrussElevationJointLabelSettings settings)
        : base((TrussElevationLabelSettingsBase)settings)
    {
    }

    private TrussElevationJointLabelSettings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
