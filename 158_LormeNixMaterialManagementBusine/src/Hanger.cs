/*
 * Describes a hanger material. Width, height, depth, weight, series, application and container
 * quantity go to ConnectorMaterialBase. Flange width, the two gauges, the hanger group and the
 * installation gap are kept here in readonly fields, so they are fixed once the object is built.
 * ConnectorPiece reads these hanger-only values through IHanger.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Foundation.UI.Converters;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class Hanger : ConnectorMaterialBase, IHanger
    {
        #region Fields (5)

        private readonly float _flangeWidth;
        private readonly float _girderGauge;
        private readonly float _trussGauge;
        private readonly HangerGroupEnum _hangerGroup;
        private readonly float _installationGap;

        #endregion

        #region Constructors (2)

        /// <summary>
        /// Leaves every hanger-only value at 0 and the group at its zero value.
        /// </summary>
        public Hanger()
        {
        }

        /// <summary>
        /// The base arguments run in a different order from this constructor's parameters, with
        /// depth before weight and width. Matching them by position here needs care.
        /// </summary>
        internal Hanger(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID,
                        object image, ApplicationEnum application, HangerGroupEnum hangerGroup, float width, float height,
                        float depth, float flangeWidth, float girderGauge, float trussGauge, Guid manufacturersId,
                        float weight, bool isObsolete, string series, int containerQuantity, float installationGap, SqlBinary timeStamp)
            :
                base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, imagesID, image, isObsolete, depth,
                     weight, width, series, height, application, containerQuantity, timeStamp)
        {
            _flangeWidth = flangeWidth;
            _girderGauge = girderGauge;
            _trussGauge = trussGauge;
            _hangerGroup = hangerGroup;
            _installationGap = installationGap;
        }

        #endregion

        #region Properties (7)

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType => MaterialClassType.Hanger;

        public float FlangeWidth => _flangeWidth;
        public float GirderGauge => _girderGauge;
        public float TrussGauge => _trussGauge;

        public HangerGroupEnum HangerGroup => _hangerGroup;

        /// <summary>
        /// Computed on each read from the stored group, so it always matches HangerGroup and needs
        /// no field of its own.
        /// </summary>
        [ExcludeFromOutput]
        public string HangerGroupName => EnumToDisplayConverter.ToDisplayString(_hangerGroup);

        public float InstallationGap => _installationGap;

        #endregion
    }
}
