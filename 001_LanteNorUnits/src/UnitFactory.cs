using System.Collections.Generic;
using System.Reflection;

namespace LanteNor.Units
{
    /// <summary>
    /// Proporciona diferentes Unidades
    /// </summary>
    public class UnitFactory
    {
        #region Constants
        /// <summary>
        /// Standard gravity in m/s², used to turn kilogram-force based units into newton based
        /// ones, for example 1 kgf/m² = 9.80665 Pa.
        /// </summary>
        private const double Gravity = 9.80665;
        #endregion

        #region Fields
        /// <summary>
        /// Created lazily by Instance without locking.
        /// </summary>
        private static UnitFactory _singleton = null;
        #endregion

        #region Fields : None
        /// <summary>
        /// Una unidad sin ninguna escala ni etiqueta
        /// </summary>
        public static readonly IUnitOfMeasurement None = new DefaultUnitOfMeasurement("None");
        #endregion  
        
        #region Fields : Linear
        /// <summary>
        /// Representación porcentual
        /// </summary>
        public static readonly IUnitOfMeasurement Percentage = new DefaultUnitOfMeasurement("Percentage", 1.0e-2);
        /// <summary>
        /// Un metro
        /// </summary>
        public static readonly IUnitOfMeasurement Meter = new DefaultUnitOfMeasurement("Meter", 1.0);
        /// <summary>
        /// Un milímetro
        /// </summary>
        public static readonly IUnitOfMeasurement Millimeter = new DefaultUnitOfMeasurement("Millimeter", 1.0e-3);
        /// <summary>
        /// Un centímetro
        /// </summary>
        public static readonly IUnitOfMeasurement Centimeter = new DefaultUnitOfMeasurement("Centimeter", 1.0e-2);
        /// <summary>
        /// Un decímetro
        /// </summary>
        public static readonly IUnitOfMeasurement Decimeter = new DefaultUnitOfMeasurement("Decimeter", 1.0e-1);
        /// <summary>
        /// Un kilómetro
        /// </summary>
        public static readonly IUnitOfMeasurement Kilometer = new DefaultUnitOfMeasurement("Kilometer", 1.0e3);
        /// <summary>
        /// Una pulgada
        /// </summary>
        public static readonly IUnitOfMeasurement Inch = new DefaultUnitOfMeasurement("Inch", new string[] { "''", "\"" }, 0.0254, false);
        /// <summary>
        /// Pies y pulgadas
        /// </summary>
        public static readonly IUnitOfMeasurement FeetAndInches = new FeetAndInchesUnitOfMeasurement();
        /// <summary>
        /// Un pie
        /// </summary>
        public static readonly IUnitOfMeasurement Foot = new DefaultUnitOfMeasurement("Foot", new string[] { "'" }, 0.3048, false);
        /// <summary>
        /// Una yarda
        /// </summary>
        public static readonly IUnitOfMeasurement Yard = new DefaultUnitOfMeasurement("Yard", new string[] { "v", "verge", "yard" }, 0.9144, false);
        #endregion

        #region Fields : Pressure
        /// <summary>
        /// Un pascal
        /// </summary>
        public static readonly IUnitOfMeasurement Pascal = new DefaultUnitOfMeasurement("Pascal", 1.0);
        /// <summary>
        ///  Un kilo pascal
        /// </summary>
        public static readonly IUnitOfMeasurement KiloPascal = new DefaultUnitOfMeasurement("KiloPascal", 1.0e+3);
        /// <summary>
        /// Un mega pascal
        /// </summary>
        public static readonly IUnitOfMeasurement MegaPascal = new DefaultUnitOfMeasurement("MegaPascal", 1.0e+6);
        /// <summary>
        /// Un giga pascal
        /// </summary>
        public static readonly IUnitOfMeasurement GigaPascal = new DefaultUnitOfMeasurement("GigaPascal", 1.0e+9);
        /// <summary>
        /// Un kilogramo sobre metro cuadrado
        /// </summary>
        public static readonly IUnitOfMeasurement KilogramPerSquareMeter = new DefaultUnitOfMeasurement("KilogramPerSquareMeter", Gravity);
        /// <summary>
        /// Un kilo-newton sobre metro cuadrado
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewtonPerSquareMeter = new DefaultUnitOfMeasurement("KiloNewtonPerSquareMeter", 1.0e+3);
        /// <summary>
        /// Un newton sobre milímetro cuadrado
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonPerSquareMillimeter = new DefaultUnitOfMeasurement("NewtonPerSquareMillimeter", 1.0e+6);
        /// <summary>
        /// Un newton sobre centímetro cuadrado
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonPerSquareCentimeter = new DefaultUnitOfMeasurement("NewtonPerSquareCentimeter", 1.0e+4);
        /// <summary>
        /// Atmosferas
        /// </summary>
        public static readonly IUnitOfMeasurement Atmosphere = new DefaultUnitOfMeasurement("Atmosphere", 1.01325e+5);
        /// <summary>
        /// Psi
        /// </summary>
        public static IUnitOfMeasurement Psi = new DefaultUnitOfMeasurement("Psi", 6.894757813e+3, false);
        /// <summary>
        /// Kips sobre pulgada cuadrada
        /// </summary>
        public static IUnitOfMeasurement KipsPerSquareInch = new DefaultUnitOfMeasurement("KipsPerSquareInch", 6.894758e+6, false);
        /// <summary>
        /// Psf
        /// </summary>
        public static IUnitOfMeasurement Psf = new DefaultUnitOfMeasurement("Psf", 47.880264, false);
        /// <summary>
        /// Kips sobre pie cuadrado
        /// </summary>
        public static IUnitOfMeasurement KipsPerSquareFoot = new DefaultUnitOfMeasurement("KipsPerSquareFoot", 4.7880261719e+4, false);
        #endregion

        #region Fields : Volume
        /// <summary>
        /// Un metro cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement CubicMeter = new DefaultUnitOfMeasurement("CubicMeter", 1.0);
        /// <summary>
        /// Un milímetro cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement CubicMillimeter = new DefaultUnitOfMeasurement("CubicMillimeter", 1.0e-9);
        /// <summary>
        /// Un pie cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement CubicFoot = new DefaultUnitOfMeasurement("CubicFoot", 2.8316846e-2, false);
        /// <summary>
        /// Una pulgada cúbica
        /// </summary>
        public static readonly IUnitOfMeasurement CubicInch = new DefaultUnitOfMeasurement("CubicInch", 1.6387064e-5, false);
        #endregion

        #region Fields : Area
        /// <summary>
        /// Un metro cuadrado
        /// </summary>
        public static readonly IUnitOfMeasurement SquareMeter = new DefaultUnitOfMeasurement("SquareMeter", 1.0);
        /// <summary>
        /// Un milímetro cuadrado
        /// </summary>
        public static readonly IUnitOfMeasurement SquareMillimeter = new DefaultUnitOfMeasurement("SquareMillimeter", 1.0e-6);
        /// <summary>
        /// Un centímetro cuadrado
        /// </summary>
        public static readonly IUnitOfMeasurement SquareCentimeter = new DefaultUnitOfMeasurement("SquareCentimeter", 1.0e-4);        
        /// <summary>
        /// Un pie cuadrado
        /// </summary>
        public static readonly IUnitOfMeasurement SquareFoot = new DefaultUnitOfMeasurement("SquareFoot", 0.0929, false);
        /// <summary>
        /// Una pulgada cuadrada
        /// </summary>
        public static readonly IUnitOfMeasurement SquareInch = new DefaultUnitOfMeasurement("SquareInch", 0.00064516, false);
        #endregion

        #region Fields : Inertia
        /// <summary>
        /// Un metro elevado a la cuarta potencia
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerMeter = new DefaultUnitOfMeasurement("FourthPowerMeter", 1.0);
        /// <summary>
        /// Un milímetro elevado a la cuarta potencia x 10-6
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerMillimeterE6 = new DefaultUnitOfMeasurement("FourthPowerMillimeterE6", 1.0e-6);
        /// <summary>
        /// Un milímetro elevado a la cuarta potencia
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerMillimeter = new DefaultUnitOfMeasurement("FourthPowerMillimeter", 1.0e-12);
        /// <summary>
        /// Un pie elevado a la cuarta potencia
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerFoot = new DefaultUnitOfMeasurement("FourthPowerFoot", 0.00863041, false);
        /// <summary>
        /// Un pulgada elevada a la cuarta potencia
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerInch = new DefaultUnitOfMeasurement("FourthPowerInch", 4.162314256e-7, false);
        #endregion

        #region Fields : Force per Meter
        /// <summary>
        /// Un newton por metro
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonByMeter = new DefaultUnitOfMeasurement("NewtonByMeter", 1.0);
        /// <summary>
        /// Un kilo-newton por metro
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewtonByMeter = new DefaultUnitOfMeasurement("KiloNewtonByMeter", 1.0e+3);
        /// <summary>
        /// Un newton por milímetro
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonByMillimeter = new DefaultUnitOfMeasurement("NewtonByMillimeter", 1.0e+3);
        /// <summary>
        /// Un kilo-newton por milímetro
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewtonByMillimeter = new DefaultUnitOfMeasurement("KiloNewtonByMillimeter", 1.0e+6);


        /// <summary>
        /// Un kilogramo por metro
        /// </summary>
        public static readonly IUnitOfMeasurement KilogramByMeter = new DefaultUnitOfMeasurement("KilogramByMeter", Gravity);
        /// <summary>
        /// Libra por pie
        /// </summary>
        public static readonly IUnitOfMeasurement PoundByFoot = new DefaultUnitOfMeasurement("PoundByFoot", 14.5939042);
        /// <summary>
        /// Kips por pulgada
        /// </summary>
        public static readonly IUnitOfMeasurement KipsByInch = new DefaultUnitOfMeasurement("KipsByInch", 1.751268504e+5);
        /// <summary>
        /// Kips por pie
        /// </summary>
        public static readonly IUnitOfMeasurement KipsByFoot = new DefaultUnitOfMeasurement("KipsByFoot", 14593.9042);
         /// <summary>
        /// Libras por pulgada
        /// </summary>
        public static readonly IUnitOfMeasurement PoundByInch = new DefaultUnitOfMeasurement("PoundByInch", 175.1268504);
        #endregion

        #region Fields : Force
        /// <summary>
        /// Un newton
        /// </summary>
        public static readonly IUnitOfMeasurement Newton = new DefaultUnitOfMeasurement("Newton", 1.0);
        /// <summary>
        /// Un kilo-newton
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewton = new DefaultUnitOfMeasurement("KiloNewton", 1.0e+3);
        /// <summary>
        /// Un kilogramo fuerza
        /// </summary>
        public static readonly IUnitOfMeasurement Kilogram = new DefaultUnitOfMeasurement("Kilogram", Gravity);
        /// <summary>
        /// libra fuerza
        /// </summary>
        public static readonly IUnitOfMeasurement Pound = new DefaultUnitOfMeasurement("Pound", 4.448222, false);
        /// <summary>
        /// Kips
        /// </summary>
        public static readonly IUnitOfMeasurement Kips = new DefaultUnitOfMeasurement("Kips", 4448.222, false);
        /// <summary>
        /// Tonelada
        /// </summary>
        public static readonly IUnitOfMeasurement Ton = new DefaultUnitOfMeasurement("Ton", 9806.65, false);
        #endregion

        #region Fields : Angle
        /// <summary>
        /// Un radián
        /// </summary>
        public static readonly IUnitOfMeasurement Rad = new DefaultUnitOfMeasurement("Rad", 1.00);
        /// <summary>
        /// Un grado
        /// </summary>
        public static readonly IUnitOfMeasurement Degree = new DefaultUnitOfMeasurement("Degree", 1.7453293E-2);
        /// <summary>
        /// Una graduación
        /// </summary>
        public static readonly IUnitOfMeasurement Grad = new DefaultUnitOfMeasurement("Grad", 1.5707963E-02);
        #endregion

        #region Fields : Density
        /// <summary>
        /// Un newton sobre metro cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonCubicMeter = new DefaultUnitOfMeasurement("NewtonCubicMeter", 1.0);
        /// <summary>
        /// Un kilo-newton sobre metro cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewtonCubicMeter = new DefaultUnitOfMeasurement("KiloNewtonCubicMeter", 1.0e+3);
        /// <summary>
        /// Un newton sobre centímetro cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonCubicCentimeter = new DefaultUnitOfMeasurement("NewtonCubicCentimeter", 1.0e+6);
        /// <summary>
        /// Un kilogramo sobre metro cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement KilogramCubicMeter = new DefaultUnitOfMeasurement("KilogramCubicMeter", Gravity);
        /// <summary>
        /// Una libra sobre pie cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement PoundCubicFoot = new DefaultUnitOfMeasurement("PoundCubicFoot", 157.0874774);
        /// <summary>
        /// Un Kips sobre pie cúbico
        /// </summary>
        public static readonly IUnitOfMeasurement KipsCubicFoot = new DefaultUnitOfMeasurement("KipsCubicFoot", 157087.4774);
        
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        private UnitFactory()
        { 
        }
        #endregion

        #region Properties
        /// <summary>
        /// Instance de la UnitFactory
        /// </summary>
        public static UnitFactory Instance
        {
            // Not thread safe: two threads arriving together may each create an instance, although
            // every instance holds the same static units.
            get
            {
                if (_singleton == null)
                {
                    _singleton = new UnitFactory();
                }
                return _singleton;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Crea nueva unidad
        /// </summary>
        /// <param name="label">Descripción de la Unidad</param>
        /// <param name="scaleFactor">Factor para pasar la unidad base</param>
        /// <returns>Unidad nueva, sin método de globalización</returns>
        public IUnitOfMeasurement CreateUnit(string label, double scaleFactor)
        {
            return new DefaultUnitOfMeasurement(label,scaleFactor);
        }
        /// <summary>
        /// Crea nueva unidad
        /// </summary>
        /// <param name="label">Descripción de la Unidad</param>
        /// <param name="scaleFactor">Factor para pasar la unidad base</param>
        /// <param name="isInternational">Identifica si es una unidad internacional</param>
        /// <returns>Unidad nueva, sin método de globalización</returns>
        public IUnitOfMeasurement CreateUnit(string label, double scaleFactor, bool isInternational)
        {
            return new DefaultUnitOfMeasurement(label, scaleFactor, isInternational);
        }
        /// <summary>
        /// Crea nueva unidad
        /// </summary>
        /// <param name="label">Descripción de la Unidad</param>
        /// <param name="supLabel">Diferentes representaciones de la unidad</param>
        /// <param name="scaleFactor">Factor para pasar la unidad base</param>
        /// <param name="isInternational">Identifica si es una unidad internacional</param>
        /// <returns>Unidad nueva, sin método de globalización</returns>
        public IUnitOfMeasurement CreateUnit(string label, string[] supLabel, double scaleFactor, bool isInternational)
        {
            return new DefaultUnitOfMeasurement(label, supLabel, scaleFactor, isInternational);
        }
        /// <summary>
        /// Crea nueva unidad
        /// </summary>
        /// <param name="label">Descripción de la Unidad</param>
        /// <param name="supLabel">Diferentes representaciones de la unidad</param>
        /// <param name="scaleFactor">Factor para pasar la unidad base</param>
        /// <param name="isInternational">Identifica si es una unidad internacional</param>
        /// <param name="globalizer">Método para globalización</param>
        /// <returns>Unidad nueva, con método de globalización</returns>
        public IUnitOfMeasurement CreateUnit(string label, string[] supLabel, double scaleFactor, bool isInternational, IUnitGlobalizer globalizer)
        {
            return new DefaultUnitOfMeasurement(label, supLabel, scaleFactor, isInternational, globalizer);
        }

        /// <summary>
        /// Retorna todas las posibles unidades instanciadas en la fábrica
        /// </summary>
        /// <returns>Lista de las unidades</returns>
        public List<IUnitOfMeasurement> GetAllUnits()
        {
            // Only public fields are returned, and they come back in reflection order, which is
            // not guaranteed to match declaration order.
            FieldInfo[] fields  = typeof(UnitFactory).GetFields();
            List<IUnitOfMeasurement> listVariables  = new List<IUnitOfMeasurement>(fields.GetLength(0));

            foreach (FieldInfo fi in fields)
            {
                // The field must be static and readonly; the mutable pressure fields such as Psi
                // are left out of the list.
                if ((fi.FieldType == typeof(IUnitOfMeasurement)) && ((fi.Attributes & FieldAttributes.Static) == FieldAttributes.Static) && ((fi.Attributes & FieldAttributes.InitOnly) == FieldAttributes.InitOnly))
                {
                    // Static fields ignore the target object, so passing Instance only has the
                    // side effect of creating the singleton.
                    listVariables.Add((IUnitOfMeasurement)fi.GetValue(Instance));
                }
            }
            return listVariables;            
        }
        #endregion
    }
}
