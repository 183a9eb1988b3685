using System;
using System.Collections.Concurrent;
#if !NETCOREAPP3_1
using System.Windows.Forms;
#endif
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Provides wood lumber material properties 
    /// </summary>
    public sealed class LumberPropertiesProvider : NABasicProvider<ILumberProperties, IMemberMaterial>, ILumberPropertiesProvider, IBasicModifiableProvider
    {
        #region member variables

        private readonly ConcurrentDictionary<Guid, RectangularShapeProperties> _lumberPropertiesMap
                    = new ConcurrentDictionary<Guid, RectangularShapeProperties>();


        private readonly RectangularShapeProperties _nullProp = new RectangularShapeProperties();

        #endregion

        #region IEngineeringPropertiesProvider

        public override void RefreshSnapShot()
        {
            _lumberPropertiesMap.Clear();
        }

        public override ILumberProperties GetProperties(IMemberMaterial mat)
        {
            if (mat == null)
                return _nullProp;

            RectangularShapeProperties lumberProp;
            if (UsingSnapShotMode && _lumberPropertiesMap.TryGetValue(mat.Id, out lumberProp))
                return lumberProp;

            var alternateLumber = mat as IAlternateLumber;
            if (alternateLumber != null)
            {
                float fb = float.MaxValue;
                float ft = float.MaxValue;
                float ftp = float.MaxValue;

                float fcp = float.MaxValue;
                float fc = float.MaxValue;
                float fv = float.MaxValue;
                float fvp = float.MaxValue;
                float eff = float.MaxValue;

                float e05x = float.MaxValue;
                float g = float.MaxValue;
                float specificGravity = float.MaxValue;
                int numPlies = 0;
                int ldrGrp = 0;
                int hangerGrp = 0;

                foreach (IMemberMaterial tmat in alternateLumber.MaterialCollection())
                {
                    RectangularShapeProperties lp;
                    _lumberPropertiesMap.TryGetValue(tmat.BaseMaterial().Id, out lp);
                    if (lp == null || ReferenceEquals(lp, _nullProp))
                        lp = Read(tmat.BaseMaterial());
                    if (lp != null)
                    {
                        var lpNA = (ILumberPropertiesNA)lp;
                        fb = Math.Min(fb, lpNA.Fb);
                        ft = Math.Min(ft, lpNA.Ft);
                        ftp = Math.Min(ftp, lpNA.Ftp);

                        fc = Math.Min(fc, lpNA.Fc);
                        fv = Math.Min(fv, lpNA.Fv);
                        eff = Math.Min(eff, lpNA.E);
                        g = Math.Min(g, lpNA.G);

                        fcp = Math.Min(fcp, lpNA.Fcp);
                        fvp = Math.Min(fvp, lpNA.Fvp);
                        e05x = Math.Min(e05x, lpNA.Emin);

                        numPlies |= lpNA.WoodGroup;
                        hangerGrp |= lpNA.HangerWoodGroup;
                        ldrGrp |= lpNA.StructuralGroup;
                        specificGravity = Math.Min(specificGravity, lpNA.SpecificGravity);
                    }
                }
                lumberProp = new RectangularShapeProperties
                {
                    BendingDesignValueFb = fb,
                    CompressionParallelToGrain = fc,
                    CompressionPerpendicularToGrainFcperp = fcp,
                    ModulusOfElasticityAt5PercentLevelE05x = e05x,
                    ModulusOfElasticityAt5PercentLevelE05xUncalculated = e05x,
                    ModulusOfElasticityEx = eff,
                    ShearModulusG = g,
                    ShearParallelToGrainFv = fv,
                    TensionParallelToGrain = ft,
                    VolumeFactor = 1f,
                    ProductType = ldrGrp,
                    SpecificGravity = specificGravity,
                    WoodGroup = numPlies,
                    HangerWoodGroup = hangerGrp,
                    EvaluationNumber = string.Empty,
                    AutoCalculateEminX = false,
                };
            }
            else
            {
                var baseMat = mat.BaseMaterial();
                if (baseMat != null)
                {
                    if (!UsingSnapShotMode || !_lumberPropertiesMap.TryGetValue(baseMat.Id, out lumberProp))
                        lumberProp = Read(baseMat);
                }
                else
                    lumberProp = Read(mat);
            }
            if (lumberProp == null)
                lumberProp = _nullProp;

            if (UsingSnapShotMode)
                _lumberPropertiesMap[mat.Id] = lumberProp;

            return lumberProp;
        }

        IDesignValues IBasicModifiableProvider.CreateDefaultProperties(IMaterial material)
        {
            RectangularShapeProperties props = null;
            if (material is IMemberMaterial)
            {
#pragma warning disable IDE0017

                props = new RectangularShapeProperties()
                {
                    TensionParallelToGrain = 1f,
                    VolumeFactor = 1,
                    EvaluationNumber = string.Empty,
                    AutoCalculateEminX = true,
                    Version = Infrastructure.ProductInfo.LormeNixProductInformation.Instance.DatabaseVersion.ToString()
                };
#pragma warning restore IDE0017
            }
            return props;
        }

        #endregion

        #region private methods

        private RectangularShapeProperties Read(IMaterial lumber)
        {
            var props = EngPropManagerBC.GetEngProperties<RectangularShapeProperties>(lumber.Id,null,this.DesignCode);
            if (props != null && ApplyLumberTreatmentFactors)
            {
                var wood = lumber as IWoodMaterial;
                if (wood != null)
                {
                    var treatFactors = LumberTreatmentFactorsFactory.Instance.GetLumberTreatmentFactors(wood.Treatment, wood.Condition, wood.Species);
                    props.ApplyLumberTreatmentFactors(treatFactors);
                }
            }
            return props;
        }

        #endregion

    }
}
