namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A connector material (angle, strap, hanger) with the places it applies to.
    /// </summary>
    public interface IConnectorMaterial : IProprietaryMaterial, IMaterialProduct
    {
        float Width { get; }

        float Height { get; }

        float Depth { get; }

        ApplicationEnum Application { get; }

        int ContainerQuantity { get; }

        bool IsInFillHanger { get; }

        bool IsTrussHanger { get; }

        bool IsTrussToTruss { get; }

        bool IsTrussToWall { get; }

        bool IsTopMount { get; }

        bool IsBottomChord { get; }

        bool IsTopChord { get; }

        bool IsVirtual { get; }

        bool IsCustom { get; }

        bool IsBiDirectional { get; }

        bool IsStrapTie { get; }

        bool IsStrip { get; }
    }
}
