using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
    partial class WoodWall
    {
        /// <summary>
        /// Applies an option's top plate holdbacks at the start and at the end of the wall (the
        /// inward and outward values GetEntityState records) to the outer top plate.
        /// </summary>
        protected override void ApplyOptionState(CommonWallOptionState state)
        {
            IEditablePlates plates = GetPlateComponent(true);
            if (plates == null || !Properties.TopPlateProps.HasAttachedOuterPlate)
                return;
            OptionModifyData<float> start = state[(int)OptionJobModifyType.TopPlateHoldback_In] as OptionModifyData<float>;
            if (start != null)
            {
                Plates.HoldBack current = plates.OuterPlateStartHoldback;
                plates.OuterPlateStartHoldback = Plates.HoldBack.Modify(current, start.Value, current.AngleHoldback, current.UserDefined);
            }
            OptionModifyData<float> end = state[(int)OptionJobModifyType.TopPlateHoldback_Out] as OptionModifyData<float>;
            if (end != null)
            {
                Plates.HoldBack current = plates.OuterPlateEndHoldback;
                plates.OuterPlateEndHoldback = Plates.HoldBack.Modify(current, end.Value, current.AngleHoldback, current.UserDefined);
            }
        }
    }
}
