/*
 * Derives the NDS adjustment factors for one wood product and exposes them as properties marked
 * for XML output. Each constructor runs the base setup, then Initialize, then
 * StopProductPropertiesTrace. Initialize branches three ways (glulam, dimensional lumber, anything
 * else) to pick service condition factors, a column stability constant and, for lumber only, a
 * flat use factor. Only after these are set does it derive the volume factor and the axial
 * factors. NdsServiceConditionFactors is an immutable bundle of moisture and incising multipliers,
 * created only through its three static factory methods.
 */
using System;
using System.Linq;
using System.Drawing;
using LormeNix.LoadingDefinitions;
using Lormenix.Design;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Geometry.Objects;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
   [LormeNix.Foundation.Utilities.Xml.Attributes.XmlRepresentable]
   class NdsProductProperties : ProductProperties
   {
      #region Constructors

      internal NdsProductProperties( IProduct product, IHorizontalMemberPayload payload )
         : base( product, payload )
      {
         // Initialize runs after the base constructor because it reads the inherited IsGlulam,
         // IsWet, IsGreen, Product, Fc, SingleWidth and SingleDepth values.
         Initialize( product, payload );
         StopProductPropertiesTrace( product );
      }

      internal NdsProductProperties( IProduct product, IVerticalMemberPayload payload, AxisOrientation axis )
         : base( product, payload, axis )
      {
         Initialize( product, payload );
         StopProductPropertiesTrace( product );
      }

      private void Initialize( IProduct product, IMemberPayload payload ) 
      {
         // Both factors default to 1.0, so glulam and other products keep neutral values; only the
         // dimensional-lumber branch replaces FlatUseFactor.
         SizeFactor = 1.0;
         FlatUseFactor = 1.0;

         if (IsGlulam)
         {
            this.ServiceConditionFactors = NdsServiceConditionFactors.GetGlulamFactors( IsWet, IsGreen );
            this.ColumnStabilityConstant = 0.9;           
         }
         else if (Product.MaterialDetails is IDimensionalLumberInfo)
         {
            // Only the treatment code "I" counts as treated and incised; that flag is passed on
            // to the dimensional factors.
            var isTreatedAndIncised = ((IDimensionalLumberInfo) Product.MaterialDetails).Treatment == "I";
            // SizeFactor has to be assigned before IsWeak runs, because IsWeak passes the current
            // SizeFactor into the weakness test.
            SizeFactor = 1.0;
            var isWeak = IsWeak( product, payload );
            this.ServiceConditionFactors = NdsServiceConditionFactors.GetDimensionalFactors( IsWet, IsGreen, isTreatedAndIncised, isWeak );
            // The flat use factor uses SingleWidth and SingleDepth, so it applies only to this
            // dimensional-lumber path; the other paths stay at 1.0.
            this.FlatUseFactor = CalculateFlatUseFactor();
            this.ColumnStabilityConstant = 0.8;            
         }
         else
         {
            this.ServiceConditionFactors = NdsServiceConditionFactors.GetEwpFactors();
            this.ColumnStabilityConstant = 0.9; 
         }

         // These two steps come last, so any service condition or stability values that
         // GetAxialFactors reads from this object have already been assigned.
         Cv = GetVolumeFactor();
         AxialFactors = AxialFactorsBuilder.GetAxialFactors<NdsAxialFactors>( this );
      }

      /// <summary>
      /// A vertical payload counts as a wall; that flag, Fc and the current SizeFactor decide
      /// whether wet lumber gets the relaxed compression factor.
      /// </summary>
      private bool IsWeak( IProduct product, IMemberPayload payload )
      {
         var isWall = (payload is IVerticalMemberPayload);
         return MemberDesignUtilities.IsWeakProduct( isWall, Fc, SizeFactor );  // NDS only
      }

      #endregion

      #region Overrides

      protected override LormeNix.EngineeringInterfaces.DesignStandard DesignStandard
      {
         get
         {
            return LormeNix.EngineeringInterfaces.DesignStandard.UnitedStates;
         }
      }

      internal NdsServiceConditionFactors ServiceConditionFactors { [XmlElement] get; private set; }
      
      internal NdsAxialFactors AxialFactors { [XmlElement] get; private set; }

      internal double SizeFactor { [XmlElement] get; private set; }

      internal double FlatUseFactor { [XmlElement] get; private set; }

      #endregion

      #region Protected Fields

      /// <summary>
      /// Multiplies the wet-service, temperature and incising E factors; because Ct is always 1.0,
      /// wet or green treated-and-incised lumber gives 0.9 × 1.0 × 0.95 = 0.855.
      /// </summary>
      internal override double ModulusOfElasticityFactor
      {
         [XmlElement]
         get 
         {
            return this.ServiceConditionFactors.CmE * this.ServiceConditionFactors.Ct * this.ServiceConditionFactors.CiE;
         }
      }

      #endregion

      #region Private Fields

      /// <summary>
      /// Set to 0.8 for dimensional lumber and to 0.9 for glulam and every other material.
      /// </summary>
      internal double ColumnStabilityConstant { [XmlElement] get; private set; }

      /// <summary>
      /// Written with three decimals, so a value of 0.98765 appears as 0.988.
      /// </summary>
      public double Cv
      {
         [XmlElement]
         [XmlElementFormatter( "{0:0.000}" )]
         get;
         private set;
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Glulam never receives repetitive factors. For other products, repetitive conditions select
      /// the dimensional-lumber or rectangular-EWP set, while any other material, and every case
      /// without repetitive conditions, falls through to NullRepetitiveFactors.
      /// </summary>
      protected override RepetitiveMemberFactors CalculateRepetitiveMemberFactors( IMemberPayload payload )
      {
         if (!IsGlulam && RepetitiveConditionsExist( payload ))
         {
            if (Product.MaterialDetails is IDimensionalLumberInfo)
               return LormeNix.SingleMemberDesign.NorthAmerica.RepetitiveMemberFactors.NdsDimensionalFactors;
            else if (Product.MaterialDetails is IRectangularEwpInfo)
               return LormeNix.SingleMemberDesign.NorthAmerica.RepetitiveMemberFactors.NdsRectangularEwpFactors;
         }
         return LormeNix.SingleMemberDesign.NorthAmerica.RepetitiveMemberFactors.NullRepetitiveFactors;
      }

      /// <summary>
      /// Sizes are in feet and are compared against inch values divided by 12, with the tolerance
      /// subtracted first; a depth of exactly 4/12 therefore counts as under 4 in. Any grade and
      /// size with no table entry falls through to min((12/depth)^(1/9), 1.0), which never exceeds
      /// 1.0.
      /// </summary>
      private double CalculateSizeFactor( float productWidth, float productDepth, string grade )
      {
         // The depth limit belongs to this condition, so a Stud 8 in. or deeper skips the grade
         // branches and is sized by the general table in the final else. A Stud 6 to 8 in. deep
         // gets no table value here and reaches the formula.
         if (string.Equals( grade, "Stud" ) && productDepth - FragmentUtility.ToleranceDistance_Feet < (8f / 12))
         {
            if (productWidth - FragmentUtility.ToleranceDistance_Feet < (4f / 12))
            {
               if (productDepth - FragmentUtility.ToleranceDistance_Feet < (4f / 12))
               {
                  return 1.1;
               }
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (6f / 12))
               {
                  return 1.0;
               }
            }
         }
         else if (string.Equals( grade, "Cons" ) || string.Equals( grade, "Std" ))
         {
            if (productWidth - FragmentUtility.ToleranceDistance_Feet < (4f / 12))
            {
               return 1.0;
            }
         }
         else if (string.Equals( grade, "Utility" ))
         {
            // A Utility piece under 3 in. wide but 3 in. or deeper, or one 4 in. or wider, gets no
            // table value and uses the closing formula.
            if (productWidth - FragmentUtility.ToleranceDistance_Feet < (3f / 12))
            {
               if (productDepth - FragmentUtility.ToleranceDistance_Feet < (3f / 12))
               {
                  return 0.4;
               }
            }
            else if (productWidth - FragmentUtility.ToleranceDistance_Feet < (4f / 12))
            {
               return 1.0;
            }
         }
         else
         {
            // Other grades use two width rows, under 3 in. and 3 to 4 in.; for example, width 2/12
            // ft with depth 7/12 ft returns 1.2. Pieces 4 in. or wider leave without a table
            // value.
            if (productWidth - FragmentUtility.ToleranceDistance_Feet < (3f / 12))
            {
               if (productDepth - FragmentUtility.ToleranceDistance_Feet < (4f / 12))
                  return 1.5;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (5f / 12))
                  return 1.4;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (6f / 12))
                  return 1.3;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (8f / 12))
                  return 1.2;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (10f / 12))
                  return 1.1;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (12f / 12))
                  return 1.0;
               else
                  return 0.9;
            }
            else if (productWidth - FragmentUtility.ToleranceDistance_Feet < (4f / 12))
            {
               // In this row, depths from 5 to 8 in. share 1.3, so a 6 in. depth and a 7 in. depth
               // get the same factor.
               if (productDepth - FragmentUtility.ToleranceDistance_Feet < (4f / 12))
                  return 1.5;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (5f / 12))
                  return 1.4;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (6f / 12))
                  return 1.3;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (8f / 12))
                  return 1.3;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (10f / 12))
                  return 1.2;
               else if (productDepth - FragmentUtility.ToleranceDistance_Feet < (12f / 12))
                  return 1.1;
               else
                  return 1.0;
            }
         }

         // General Size Factor formula (catch all)
         return Math.Min( Math.Pow( (12/productDepth), (1.0/9.0) ), 1.0 );
      }

      /// <summary>
      /// Returns 1.0 unless the piece is at least as wide as it is deep. Otherwise depth picks a
      /// row and width a column: depth 2/12 ft with width 6/12 ft falls in the under-3-in. row and
      /// the under-8-in. column, giving 1.15.
      /// </summary>
      private double CalculateFlatUseFactor()
      {
         if (this.SingleWidth < this.SingleDepth)
            return 1.0;

         if (this.SingleDepth - FragmentUtility.ToleranceDistance_Feet < (3f / 12))
         {
            if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (3f / 12))
               return 1.0;
            else if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (4.0f / 12))
               return 1.1;
            else if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (5.0f / 12))
               return 1.1;
            else if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (8f / 12))
               return 1.15;
            else return 1.2;
         }
         else if (this.SingleDepth - FragmentUtility.ToleranceDistance_Feet < (4.0f / 12))
         {
            // For depths from 3 to 4 in., widths under 5 in. get 1.0, widths from 5 to 8 in. get
            // 1.05, and anything wider gets 1.1.
            if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (3f / 12))
               return 1.0;
            else if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (4.0f / 12))
               return 1.0;
            else if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (5.0f / 12))
               return 1.05;
            else if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (6.0f / 12))
               return 1.05;
            else if (this.SingleWidth - FragmentUtility.ToleranceDistance_Feet < (8f / 12))
               return 1.05;
            else return 1.1;
         }
        
         // Depths of 4 in. or more, measured after the tolerance, get no flat use increase.
         return 1.0;
      }

      #endregion
   }

   /// <summary>
   /// Service condition factors.
   /// </summary>
   [LormeNix.Foundation.Utilities.Xml.Attributes.XmlRepresentable]
   public class NdsServiceConditionFactors
   {
      /// <summary>
      /// Every factor is fixed when the object is built, because the fields are readonly and the
      /// constructor is private.
      /// </summary>
      private readonly double cmE;
      private readonly double ciE;
      private readonly double cmFcPerp;
      private readonly double cmFv;
      /// <summary>
      /// A single incising value is returned by CiFb, CiFt, CiFc and CiFv alike, while CiFcPerp is
      /// fixed at 1.0 instead.
      /// </summary>
      private readonly double ci_Fb_Ft_Fc_Fv;
      private readonly double cmFb;
      private readonly double cmFc;
      private readonly double cmFt;

      /// <summary>
      /// Initializes a new instance of the <see cref="NdsServiceConditionFactors"/> class.
      /// </summary>
      /// <param name="cmE">The cm E.</param>
      /// <param name="cmFv">The cm Fv.</param>
      /// <param name="cmFb">The cm Fb.</param>
      /// <param name="cmFc">The cm Fc.</param>
      /// <param name="cmFt">The cm Ft.</param>
      /// <param name="cmFcPerp">The cm Fc perp.</param>
      /// <param name="ciE">The ci E.</param>
      /// <param name="ci_Fb_Ft_Fc_Fv">The ci Fb, Ft, Fc, Fv.</param>
      private NdsServiceConditionFactors( double cmE, double cmFv, double cmFb, double cmFc, double cmFt, double cmFcPerp, double ciE, double ci_Fb_Ft_Fc_Fv )
      {
         // The parameter order (cmE, cmFv, cmFb, cmFc, cmFt, cmFcPerp, ciE, incising) differs from
         // the field order; the factory calls pass their numbers by that position.
         this.cmE = cmE;
         this.cmFcPerp = cmFcPerp;
         this.cmFv = cmFv;
         this.cmFb = cmFb;
         this.cmFc = cmFc;
         this.cmFt = cmFt;
         this.ciE = ciE;
         this.ci_Fb_Ft_Fc_Fv = ci_Fb_Ft_Fc_Fv;
      }

      /// <summary>
      /// Gets the Ct.
      /// </summary>
      /// <value>The Ct.</value>
      public double Ct
      {
         [XmlElement]
         get
         {
            // This is a constant 1.0 for every instance, so it never changes
            // ModulusOfElasticityFactor.
            return 1.0;
         }
      }

      /// <summary>
      /// Gets the cm E.
      /// </summary>
      /// <value>The cm E.</value>
      public double CmE
      {
         [XmlElement]
         get
         {
            return this.cmE;
         }
      }

      /// <summary>
      /// Gets the cm Fc perp.
      /// </summary>
      /// <value>The cm Fc perp.</value>
      internal double CmFcPerp
      {
         [XmlElement]
         get
         {
            return this.cmFcPerp;
         }
      }

      /// <summary>
      /// Gets the cm FV.
      /// </summary>
      /// <value>The cm FV.</value>
      internal double CmFv
      {
         [XmlElement]
         get
         {
            return this.cmFv;
         }
      }

      /// <summary>
      /// Gets the cm FB.
      /// </summary>
      /// <value>The cm FB.</value>
      internal double CmFb
      {
         [XmlElement]
         get
         {
            return this.cmFb;
         }
      }

      /// <summary>
      /// Gets the cm FC.
      /// </summary>
      /// <value>The cm FC.</value>
      internal double CmFc
      {
         [XmlElement]
         get
         {
            return this.cmFc;
         }
      }

      /// <summary>
      /// Gets the cm Ft.
      /// </summary>
      /// <value>The cm Ft.</value>
      internal double CmFt
      {
         [XmlElement]
         get
         {
            return this.cmFt;
         }
      }

      /// <summary>
      /// Gets the ci E.
      /// </summary>
      /// <value>The ci E.</value>
      public double CiE
      {
         [XmlElement]
         get
         {
            return this.ciE;
         }
      }

      /// <summary>
      /// Gets the ci Fc perp.
      /// </summary>
      /// <value>The ci Fc perp.</value>
      internal double CiFcPerp
      {
         [XmlElement]
         get
         {
            // This value stays 1.0 even when the shared incising factor is 0.80.
            return 1.0;
         }
      }

      /// <summary>
      /// Gets the ci FB.
      /// </summary>
      /// <value>The ci FB.</value>
      internal double CiFb
      {
         [XmlElement]
         get
         {
            return this.ci_Fb_Ft_Fc_Fv;
         }
      }

      /// <summary>
      /// Gets the ci Ft.
      /// </summary>
      /// <value>The ci Ft.</value>
      internal double CiFt
      {
         [XmlElement]
         get
         {
            return this.ci_Fb_Ft_Fc_Fv;
         }
      }

      /// <summary>
      /// Gets the ci FC.
      /// </summary>
      /// <value>The ci FC.</value>
      internal double CiFc
      {
         [XmlElement]
         get
         {
            return this.ci_Fb_Ft_Fc_Fv;
         }
      }

      /// <summary>
      /// Gets the ci FV.
      /// </summary>
      /// <value>The ci FV.</value>
      internal double CiFv
      {
         [XmlElement]
         get
         {
            return this.ci_Fb_Ft_Fc_Fv;
         }
      }

      /// <summary>
      /// Gets the EWP factors.
      /// </summary>
      /// <returns>The service condition factors.</returns>
      internal static NdsServiceConditionFactors GetEwpFactors()
      {
         // Every factor is 1.0, so these products get no moisture or incising reduction.
         return new NdsServiceConditionFactors( 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0 );
      }

      /// <summary>
      /// Gets the Glulam factors.
      /// </summary>
      /// <param name="isWet">if set to <c>true</c> [is wet].</param>
      /// <param name="isGreen">if set to <c>true</c> [is green].</param>
      /// <returns>The service condition factors.</returns>
      internal static NdsServiceConditionFactors GetGlulamFactors( bool isWet, bool isGreen )
      {
         // Either wet or green selects the reduced set: by position that is E 0.833, Fv 0.875, Fb
         // 0.800, Fc 0.730, Ft 0.800 and Fc perp 0.530. The incising factors are 1.0 in both
         // cases.
         if (isWet || isGreen)
         {
            return new NdsServiceConditionFactors( 0.833, 0.875, 0.800, 0.730, 0.800, 0.530, 1.0, 1.0 );
         }
         else
         {
            return new NdsServiceConditionFactors( 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0 );
         }
      }

      /// <summary>
      /// Gets the Dimensional factors.
      /// </summary>
      /// <param name="isWet">if set to <c>true</c> [is wet].</param>
      /// <param name="isGreen">if set to <c>true</c> [is green].</param>
      /// <returns>The service condition factors.</returns>
      internal static NdsServiceConditionFactors GetDimensionalFactors( bool isWet, bool isGreen, bool isTreatedAndIncised, bool isWeak )
      {
         // The incising factors depend only on treatment, so they apply in dry service as well as
         // wet.
         double ciE = isTreatedAndIncised ? 0.95 : 1.0;
         double ci = isTreatedAndIncised ? 0.80 : 1.0;
         if (isWet || isGreen)
         {
            // A weak product keeps a compression factor of 1.0 instead of 0.8. For example, wet,
            // weak, incised lumber gets E 0.9, Fv 0.97, Fb 0.85, Fc 1.0, Ft 1.0, Fc perp 0.67, ciE
            // 0.95 and the shared incising factor 0.80.
            double cmFcValueForWetWeakProducts = isWeak ? 1.0 : 0.8;
            // The incising arguments follow isTreatedAndIncised.
            return new NdsServiceConditionFactors( 0.9, 0.97, 0.85, cmFcValueForWetWeakProducts, 1.0, 0.67, ciE, ci );
         }
         else
         {
            return new NdsServiceConditionFactors( 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, ciE, ci );
         }
      }


   }
}
