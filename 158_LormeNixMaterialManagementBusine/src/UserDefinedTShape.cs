using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.UI.Converters;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Represents a user-defined T-shape
    /// </summary>
    [Serializable]
    public class UserDefinedTShape : UserDefinedMaterial, IUserdefinedTShape
    {
        /// <summary>
        /// Format string for per-value design usage resource keys; the suffix is filled in with a
        /// name.
        /// </summary>
        private const string _designUsageResourceFormat = "DesignUsage_{0}";

        /// <summary>
        /// Constructor for machines that do not directly support Shapes
        /// </summary>
        public UserDefinedTShape()
        {
            
        }

        /// <summary>
        /// Constructor for new user-defined T shapes
        /// </summary>
        /// <param name="newId"></param>
        /// <param name="name"></param>
        /// <param name="materialCategoriesId"></param>
        public UserDefinedTShape( Guid newId, string name, Guid materialCategoriesId, IEnumerable<Guid> materialPropertyIds = null )
            : base( newId, name, materialCategoriesId, materialPropertyIds )
        {
            // Width and Depth are registered first because NominalWidth and NominalDepth read
            // straight through to them.
            AddStandardProperty( MaterialProperty.Width );
            AddStandardProperty( MaterialProperty.Depth );
            AddStandardProperty( MaterialProperty.Grade );
            AddStandardProperty( MaterialProperty.Weight );

            AddStandardProperty( MaterialProperty.Treatment );
            AddStandardProperty( MaterialProperty.FlangeDepth );
            AddStandardProperty( MaterialProperty.WebThickness );
            // DesignUsage is seeded with Auto rather than left empty, so DesignUsageName has a
            // value to display on a new shape.
            AddStandardProperty( MaterialProperty.DesignUsage, DesignUsage.Auto );
            AddStandardProperty( MaterialProperty.MaxLength );
        }

        /// <summary>
        /// Cache constructor
        /// </summary>
        /// <param name="materialsId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="imagesID"></param>
        /// <param name="image"></param>
        /// <param name="materialCategoriesId"></param>
        /// <param name="isObsolete"></param>
        /// <param name="timeStamp"></param>
        /// <param name="width"></param>
        /// <param name="depth"></param>
        /// <param name="grade"></param>
        /// <param name="weight"></param>
        /// <param name="treatment"></param>
        /// <param name="flangeDepth"></param>
        /// <param name="webThickness"></param>
        /// <param name="maxLength"></param>
        public UserDefinedTShape(Guid materialsId,
                                 string name, string description,
                                 Guid? imagesID, object image, Guid materialCategoriesId,
                                 bool isObsolete, SqlBinary timeStamp,
                                 float width, float depth, string grade, float weight, string treatment, 
                                 float flangeDepth, float webThickness, float maxLength)
            : base( materialsId, name, description, imagesID, image, materialCategoriesId, isObsolete, timeStamp )
        {
            AddStandardProperty( MaterialProperty.Width, width );
            AddStandardProperty( MaterialProperty.Depth, depth );
            AddStandardProperty( MaterialProperty.Grade, grade );
            AddStandardProperty( MaterialProperty.Weight, weight );
            AddStandardProperty( MaterialProperty.Treatment, treatment );
            AddStandardProperty( MaterialProperty.FlangeDepth, flangeDepth );
            AddStandardProperty( MaterialProperty.WebThickness, webThickness );
            // Fixed at Auto on load. Only this class or a subclass can change it, through the
            // protected setter.
            AddStandardProperty( MaterialProperty.DesignUsage, DesignUsage.Auto );
            AddStandardProperty( MaterialProperty.MaxLength, maxLength );
        }

        /// <summary>
        /// Specifies the type of this material.
        /// </summary>
        public override MaterialClassType MaterialClassType
        {
            // Reports the T-shape class type. Translators and factories use this value to pick
            // their handling.
            get { return MaterialManagement.BusinessInterfaces.MaterialClassType.UserDefinedTShape; }
        }

        /// <summary>
        /// The Width of this user-defined T shape
        /// </summary>
        public float Width
        {
            get { return GetPropertyValue<float>( MaterialProperty.Width ); }
            set { SetPropertyValue( MaterialProperty.Width, "Width", value ); }
        }

        /// <summary>
        /// The Depth of this user-defined T shape
        /// </summary>
        public float Depth
        {
            get { return GetPropertyValue<float>( MaterialProperty.Depth ); }
            set { SetPropertyValue( MaterialProperty.Depth, "Depth", value ); }
        }

        /// <summary>
        ///  The Weight per Unit Length of this user-defined T shape.  NOTE: WeightUnits is grafted onto the property for backward compatibility.
        /// </summary>
        public float MassPerUnitLength
        {
            get { return GetPropertyValue<float>(MaterialProperty.Weight); }
            // The change name is this property's name; the value is stored under the Weight property.
            set { SetPropertyValue(MaterialProperty.Weight, "MassPerUnitLength", value); }
        }

        /// <summary>
        /// The Grade of this user-defined T shape
        /// </summary>
        public string Grade
        {
            get { return GetPropertyValue<string>( MaterialProperty.Grade ); }
            set { SetPropertyValue( MaterialProperty.Grade, "Grade", value ); }
        }

        /// <summary>
        /// The Flange Depth of this user-defined T shape
        /// </summary>
        public float FlangeDepth
        {
            get { return GetPropertyValue<float>( MaterialProperty.FlangeDepth ); }
            set { SetPropertyValue( MaterialProperty.FlangeDepth, "FlangeDepth", value ); }
        }

        /// <summary>
        /// The Web Thickness of this user-defined T shape
        /// </summary>
        public float WebThickness
        {
            get { return GetPropertyValue<float>( MaterialProperty.WebThickness ); }
            set { SetPropertyValue( MaterialProperty.WebThickness, "WebThickness", value ); }
        }

        /// <summary>
        /// The Treatment of this user-defined T shape
        /// </summary>
        public string Treatment
        {
            get { return GetPropertyValue<string>( MaterialProperty.Treatment ); }
            set { SetPropertyValue( MaterialProperty.Treatment, "Treatment", value ); }
        }

        /// <summary>
        /// The Max Length of this user-defined T shape
        /// </summary>
        public float MaxLength
        {
            get { return GetPropertyValue<float>( MaterialProperty.MaxLength ); }
            set { SetPropertyValue( MaterialProperty.MaxLength, "MaxLength", value ); }
        }

        /// <summary>
        /// Gets the user-defined T shape width.  This can be used to replace a piece of lumber; it sets the nominal width to the width.
        /// </summary>
        public float NominalWidth
        {
            // Returns the actual width, so a T-shape used in place of lumber reports no
            // nominal-to-actual difference.
            get { return Width; }
        }

        /// <summary>
        /// Gets the user-defined T shape depth.  This can be used to replace a piece of lumber; it sets the nominal depth to the depth.
        /// </summary>
        public float NominalDepth
        {
            // Same as NominalWidth: the nominal depth equals the actual depth.
            get { return Depth; }
        }

        /// <summary>
        /// Gets the Design Usage for the userdefined T shape
        /// </summary>
        public DesignUsage DesignUsage
        {
            get { return GetPropertyValue<DesignUsage>(MaterialProperty.DesignUsage); }
            // Protected so that outside callers can only read the usage, which the constructors
            // set to Auto.
            protected set { SetPropertyValue(MaterialProperty.DesignUsage, "DesignUsage", value); }
        }

        /// <summary>
        /// Display text for the current DesignUsage. It follows any change to DesignUsage, because
        /// it is computed on each read.
        /// </summary>
        public string DesignUsageName
        {
            get { return this.DesignUsage.ToDisplayString(); }
        }
    }
}
