using System;
using System.Collections.Generic;
using System.Reflection;

namespace RallaVia.Report_Engine.Units
{
    /// <summary>
    /// Holds every predefined unit as a static field; each scale factor converts one unit into the
    /// SI base of its group (m, Pa, N, rad and so on).
    /// </summary>
    public class UnitFactory
    {
        private static UnitFactory _singleton = null;

        /// <summary>
        /// Standard gravity in m/s²; units given as kilogram weight use it to turn kilograms into
        /// newtons.
        /// </summary>
        private const double Gravity = 9.80665;  

        #region private -->Constructors and Properties

        
        private UnitFactory()
        {
         
        }



        /// <summary>
        /// Retourne l'instance unique de l'UnitFactory.
        /// </summary>
        public static UnitFactory Instance
        {
            // Unlike UnitContainer.Instance this creation has no lock, so two threads may each
            // build an instance; the factory has no instance state, so either serves.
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


        #region public -->factory methods

        /// <summary>
        /// Crée une unité de mesure.
        /// </summary>
        /// <param name="label">Nom de l'unité.</param>
        /// <param name="scaleFactor">Facteur de conversion.</param>
        /// <returns>Nouvelle unité de mesure.</returns>
        public IUnitOfMeasurement CreateUnit(string label, double scaleFactor)
        {
            IUnitOfMeasurement unit = new DefaultUnitOfMeasurement(label, scaleFactor);
            return unit;
        }

        /// <summary>
        /// Crée une unité de mesure.
        /// </summary>
        /// <param name="label">Nom.</param>
        /// <param name="scaleFactor">Facteur de conversion.</param>
        /// <param name="isInternational">Spécifie si l'unité est internationale.</param>
        /// <returns>Nouvelle unité de mesure.</returns>
        public IUnitOfMeasurement CreateUnit(string label, double scaleFactor, bool isInternational)
        {
            IUnitOfMeasurement unit = new DefaultUnitOfMeasurement(label, scaleFactor, isInternational);
            return unit;
        }

        /// <summary>
        /// Crée une unité de mesure
        /// </summary>
        /// <param name="label">Nom.</param>
        /// <param name="supLabel">Liste des unités.</param>
        /// <param name="scaleFactor">Facteur de conversion.</param>
        /// <param name="isInternational">Spécifie si l'unié est internationnale</param>
        /// <returns>Nouvelle unité de mesure.</returns>
        public IUnitOfMeasurement CreateUnit(string label, string[] supLabel, double scaleFactor, bool isInternational)
        {
            IUnitOfMeasurement unit = new DefaultUnitOfMeasurement(label, supLabel, scaleFactor, isInternational);
            return unit;
        }       

        ///<summary>
        //Creie une unité de mesure avec globalisation.
        //</summary>
        //<param name="label">Nom.</param>
        //<param name="supLabel">Liste des unités.</param>
        //<param name="scaleFactor">Facteur de conversion.</param>
        //<param name="isInternational">Spécifie si l'unié est internationnal</param>
        //<param name="globalizer">Globalizer </param> 
        //<returns>Nouvelle unité de mesure.</returns>
        public IUnitOfMeasurement CreateUnit(string label, string[] supLabel, double scaleFactor, bool isInternational, IUnitGlobalizer globalizer)
        {
            IUnitOfMeasurement unit = new DefaultUnitOfMeasurement(label, supLabel, scaleFactor, isInternational,globalizer);
            return unit;
        } 

        /// <summary>
        /// Retourne toutes les unités statiques en lecture seule.
        /// </summary>
        /// <returns>Liste des unités.</returns>
        public List<IUnitOfMeasurement> GetAllUnits()
        {
            // GetFields returns public fields only; the filter below keeps static readonly
            // IUnitOfMeasurement fields, so units declared without readonly (Psi, Psf and the kip
            // pressures) are left out.
            FieldInfo[] fields = typeof(UnitFactory).GetFields();
            List<IUnitOfMeasurement> units = new List<IUnitOfMeasurement>(fields.GetLength(0));

            foreach (FieldInfo field in fields)
            {
                if (field.FieldType == typeof(IUnitOfMeasurement) && field.IsStatic && field.IsInitOnly)
                {
                    // Static fields ignore the instance argument; Instance is passed but not
                    // needed.
                    units.Add((IUnitOfMeasurement)field.GetValue(Instance));
                }
            }

            return units;
        }

        #endregion

        #region public --> defined units

        /// <summary>
        /// None.
        /// </summary>
        public static readonly IUnitOfMeasurement None = new DefaultUnitOfMeasurement("None");

        /// <summary>
        /// Percentage 
        /// </summary>
        public static readonly IUnitOfMeasurement Percentage = new DefaultUnitOfMeasurement("Percentage", 0.01);
        

            

        /// <summary>
        /// Mètre.
        /// </summary>
        public static readonly IUnitOfMeasurement Meter = new DefaultUnitOfMeasurement("Meter", 1.0);

        /// <summary>
        /// Millimètre.
        /// </summary>
        public static readonly IUnitOfMeasurement Millimeter = new DefaultUnitOfMeasurement("Millimeter", 0.001);

        /// <summary>
        /// Centimeter.
        /// </summary>
        public static readonly IUnitOfMeasurement Centimeter = new DefaultUnitOfMeasurement("Centimeter", 0.01);

        /// <summary>
        /// Decimeter.
        /// </summary>
        public static readonly IUnitOfMeasurement Decimeter = new DefaultUnitOfMeasurement("Decimeter", 0.1);
        /// <summary>
        /// Kilomètre.
        /// </summary>
        public static readonly IUnitOfMeasurement Kilometer = new DefaultUnitOfMeasurement("Kilometer", 1000.0);
        /// <summary>
        /// Pouce.
        /// </summary>
        public static readonly IUnitOfMeasurement Inch = new DefaultUnitOfMeasurement("Inch", new string[] { "''", "\"" }, 0.0254, false);

        /// <summary>
        /// Pied ft et pouce in ex 3 ft 4.5 in
        /// </summary>
        public static readonly IUnitOfMeasurement FeetAndInches = new FeetAndInchesUnitOfMeasurement();

        /// <summary>
        /// Pied.
        /// </summary>
        public static readonly IUnitOfMeasurement Foot = new DefaultUnitOfMeasurement("Foot", new string[] { "'" }, 0.3048, false);
        /// <summary>
        /// Yard
        /// </summary>
        public static readonly IUnitOfMeasurement Yard = new DefaultUnitOfMeasurement("Yard", new string[]{"v","verge","yard"}, 0.9144, false);

        /// <summary>
        /// Pascal.
        /// </summary>
        public static readonly IUnitOfMeasurement Pascal = new DefaultUnitOfMeasurement("Pascal", 1.0);
        /// <summary>
        /// KiloPascal
        /// </summary>
        public static readonly IUnitOfMeasurement KiloPascal = new DefaultUnitOfMeasurement("KiloPascal", 1000);
        /// <summary>
        /// MegaPascal
        /// </summary>
        public static readonly IUnitOfMeasurement MegaPascal = new DefaultUnitOfMeasurement("MegaPascal", 1.0e6);
        /// <summary>
        /// GigaPascal
        /// </summary>
        public static readonly IUnitOfMeasurement GigaPascal = new DefaultUnitOfMeasurement("GigaPascal", 1.0e9);
   

        /// <summary>
        /// Kilogramme par mètre carré.
        /// </summary>
        public static readonly IUnitOfMeasurement KilogramPerSquareMeter = new DefaultUnitOfMeasurement("KilogramPerSquareMeter", Gravity);
        /// <summary>
        /// Kilo newton par mètre carré.
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewtonPerSquareMeter = new DefaultUnitOfMeasurement("KiloNewtonPerSquareMeter", 1000);

        /// <summary>
        /// Newton par milli mètre carré.
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonPerSquareMillimeter = new DefaultUnitOfMeasurement("NewtonPerSquareMillimeter", 1.0e6);

        /// <summary>
        /// Newton par centi mètre carré.
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonPerSquareCentimeter = new DefaultUnitOfMeasurement("NewtonPerSquareCentimeter", 10000);

        /// <summary>
        /// Atmosphère.
        /// </summary>
        public static readonly IUnitOfMeasurement Atmosphere = new DefaultUnitOfMeasurement("Atmosphere", 101325);


        /// <summary>
        /// Psi
        /// </summary>
        public static IUnitOfMeasurement Psi = new DefaultUnitOfMeasurement("Psi",6894.757813,false);
      
        /// <summary>
        /// kip per square inch
        /// </summary>
        public static IUnitOfMeasurement KipsPerSquareInch = new DefaultUnitOfMeasurement("KipsPerSquareInch", 6894758, false);
        /// <summary>
        /// Psf
        /// </summary>
        public static IUnitOfMeasurement Psf = new DefaultUnitOfMeasurement("Psf", 47.880264, false);
        /// <summary>
        /// kip per square foot
        /// </summary>
        public static IUnitOfMeasurement KipsPerSquareFoot = new DefaultUnitOfMeasurement("KipsPerSquareFoot", 47880.261719, false);

        

      

      
        /// <summary>
        /// Mètre cube.
        /// </summary>
        public static readonly IUnitOfMeasurement CubicMeter = new DefaultUnitOfMeasurement("CubicMeter", 1.0);

        /// <summary>
        /// Milli mètre cube.
        /// </summary>
        public static readonly IUnitOfMeasurement CubicMillimeter = new DefaultUnitOfMeasurement("CubicMillimeter", 0.001 * 0.001 * 0.001);

        /// <summary>
        /// Pied cube.
        /// </summary>
        public static readonly IUnitOfMeasurement CubicFoot = new DefaultUnitOfMeasurement("CubicFoot", 0.028316846, false);
        /// <summary>
        /// Pouce cube.
        /// </summary>
        public static readonly IUnitOfMeasurement CubicInch = new DefaultUnitOfMeasurement("CubicInch", 0.000016387064, false);

        

        /// <summary>
        /// Mètre carré.
        /// </summary>
        public static readonly IUnitOfMeasurement SquareMeter = new DefaultUnitOfMeasurement("SquareMeter", 1.0);

        /// <summary>
        /// Milli mètre carré.
        /// </summary>
        public static readonly IUnitOfMeasurement SquareMillimeter = new DefaultUnitOfMeasurement("SquareMillimeter", 0.001 * 0.001);

        /// <summary>
        /// Centi mètre carré.
        /// </summary>
        public static readonly IUnitOfMeasurement SquareCentimeter = new DefaultUnitOfMeasurement("SquareCentimeter", 0.01 * 0.01);

        /// <summary>
        /// Pied carré.
        /// </summary>
        public static readonly IUnitOfMeasurement SquareFoot = new DefaultUnitOfMeasurement("SquareFoot", 0.0929, false);
        /// <summary>
        /// Pouce carré.
        /// </summary>
        public static readonly IUnitOfMeasurement SquareInch = new DefaultUnitOfMeasurement("SquareInch", 0.00064516, false);

        

        /// <summary>
        /// Mètre a la puissance 4.
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerMeter = new DefaultUnitOfMeasurement("FourthPowerMeter", 1.0);

        /// <summary>
        /// Milli mètre a la puissance 4.
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerMillimeterE6 = new DefaultUnitOfMeasurement("FourthPowerMillimeterE6", 1E-6);

        /// <summary>
        /// Milli mètre a la puissance 4.
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerMillimeter = new DefaultUnitOfMeasurement("FourthPowerMillimeter", 1E-12);

        /// <summary>
        /// Pied a la puissance 4.
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerFoot = new DefaultUnitOfMeasurement("FourthPowerFoot", 0.00863041, false);
        /// <summary>
        /// Pouce a la puissance 4.
        /// </summary>
        public static readonly IUnitOfMeasurement FourthPowerInch = new DefaultUnitOfMeasurement("FourthPowerInch", 4.162314256e-7, false);



        /// <summary>
        /// Newton par mètre.
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonByMeter = new DefaultUnitOfMeasurement("NewtonByMeter", 1);

        /// <summary>
        /// Line loads use N/m as base: 1 N/mm = 1000 N/m and 1 kN/mm = 1e6 N/m.
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewtonByMeter = new DefaultUnitOfMeasurement("KiloNewtonByMeter", 1000);
        public static readonly IUnitOfMeasurement NewtonByMillimeter = new DefaultUnitOfMeasurement("NewtonByMillimeter", 1000);
        public static readonly IUnitOfMeasurement KiloNewtonByMillimeter = new DefaultUnitOfMeasurement("KiloNewtonByMillimeter", (Math.Pow(10, 6)));
              

        /// <summary>
        /// One kilogram per metre taken as weight, 9.80665 N/m, the same value as Gravity.
        /// </summary>
        public static readonly IUnitOfMeasurement KilogramByMeter = new DefaultUnitOfMeasurement("KilogramByMeter", 9.80665);
        /// <summary>
        /// lbf per foot in N/m: 4.448222 N / 0.3048 m ≈ 14.594; per inch divides by 0.0254 instead,
        /// ≈ 175.127.
        /// </summary>
        public static readonly IUnitOfMeasurement PoundByFoot = new DefaultUnitOfMeasurement("PoundByFoot", 14.5939042);
        public static readonly IUnitOfMeasurement KipsByInch = new DefaultUnitOfMeasurement("KipsByInch", 175126.8504);
        public static readonly IUnitOfMeasurement KipsByFoot = new DefaultUnitOfMeasurement("KipsByFoot", 14593.9042);
        public static readonly IUnitOfMeasurement PoundByInch = new DefaultUnitOfMeasurement("PoundByInch", 175.1268504);
        

        /// <summary>
        /// Newton.
        /// </summary>
        public static readonly IUnitOfMeasurement Newton = new DefaultUnitOfMeasurement("Newton", 1);
        /// <summary>
        /// Force base is the newton; Kilogram and Ton count mass as weight, 1 kg → 9.80665 N and 1
        /// t → 9806.65 N.
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewton = new DefaultUnitOfMeasurement("KiloNewton", 1000);
        public static readonly IUnitOfMeasurement Kilogram = new DefaultUnitOfMeasurement("Kilogram", 9.80665);
        public static readonly IUnitOfMeasurement Pound = new DefaultUnitOfMeasurement("Pound", 4.448222, false);
        public static readonly IUnitOfMeasurement Kips = new DefaultUnitOfMeasurement("Kips", 4448.222, false);
        public static readonly IUnitOfMeasurement Ton = new DefaultUnitOfMeasurement("Ton", 9806.650, false);

        /// <summary>
        /// Radian
        /// </summary>
        public static readonly IUnitOfMeasurement Rad = new DefaultUnitOfMeasurement("Rad", 1);
        /// <summary>
        /// Degree
        /// </summary>
        public static readonly IUnitOfMeasurement Degree = new DefaultUnitOfMeasurement("Degree", 0.017453293);
        /// <summary>
        /// Grad
        /// </summary>
        public static readonly IUnitOfMeasurement Grad = new DefaultUnitOfMeasurement("Grad", 0.015707963);

        public static readonly IUnitOfMeasurement NewtonCubicMeter = new DefaultUnitOfMeasurement("NewtonCubicMeter", 1);
        public static readonly IUnitOfMeasurement KiloNewtonCubicMeter = new DefaultUnitOfMeasurement("KiloNewtonCubicMeter", 1000);
        /// <summary>
        /// Per cubic centimetre is 1e6 per cubic metre, so 1 N/cm³ = 1,000,000 N/m³.
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonCubicCentimeter = new DefaultUnitOfMeasurement("NewtonCubicCentimeter", 1000000);
        public static readonly IUnitOfMeasurement KilogramCubicMeter = new DefaultUnitOfMeasurement("KilogramCubicMeter", 9.80665);
        /// <summary>
        /// lbf per cubic foot in N/m³: 4.448222 / 0.028316846 ≈ 157.087; the kips factor is 1000
        /// times that.
        /// </summary>
        public static readonly IUnitOfMeasurement PoundCubicFoot = new DefaultUnitOfMeasurement("PoundCubicFoot", 157.0874774);
        /// <summary>
        /// Kips per cubic foot; its factor is 1000 times that of PoundCubicFoot.
        /// </summary>
        public static readonly IUnitOfMeasurement KipsCubicFoot = new DefaultUnitOfMeasurement("KipsCubicFoot", 157087.4774);



        /// <summary>
        /// Newton mètre.
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonMeter = new DefaultUnitOfMeasurement("NewtonMeter", 1);

        /// <summary>
        /// Moment base is N·m; NewtonMilliMeter is 0.001 N·m and KiloNewtonMilliMeter equals 1 N·m.
        /// </summary>
        public static readonly IUnitOfMeasurement KiloNewtonMeter = new DefaultUnitOfMeasurement("KiloNewtonMeter", 1000);
        public static readonly IUnitOfMeasurement KiloNewtonMilliMeter = new DefaultUnitOfMeasurement("KiloNewtonMilliMeter", 1);


        /// <summary>
        /// lbf·in = 4.448222 N × 0.0254 m ≈ 0.11298 N·m; lbf·ft uses 0.3048 m, ≈ 1.35582.
        /// </summary>
        public static readonly IUnitOfMeasurement PoundInch = new DefaultUnitOfMeasurement("PoundInch", 0.112984839);
        
        public static readonly IUnitOfMeasurement PoundFoot = new DefaultUnitOfMeasurement("PoundFoot", 1.355818066);        
        public static readonly IUnitOfMeasurement KipsInch = new DefaultUnitOfMeasurement("KipsInch", 112.9848388);
        public static readonly IUnitOfMeasurement KipsFoot = new DefaultUnitOfMeasurement("KipsFoot", 1355.818066);
        public static readonly IUnitOfMeasurement NewtonMilliMeter = new DefaultUnitOfMeasurement("NewtonMilliMeter", 0.001);

        /// <summary>
        /// Scales like the force units: the kilo unit is 1000 and PoundRad and KipsRad use the
        /// pound and kip force factors.
        /// </summary>
        public static readonly IUnitOfMeasurement NewtonRad = new DefaultUnitOfMeasurement("NewtonRad", 1);
        public static readonly IUnitOfMeasurement KiloNewtonRad = new DefaultUnitOfMeasurement("KiloNewtonRad", 1000);
        public static readonly IUnitOfMeasurement PoundRad = new DefaultUnitOfMeasurement("PoundRad", 4.448220);
        public static readonly IUnitOfMeasurement KipsRad = new DefaultUnitOfMeasurement("KipsRad",4448.2216);




        #endregion        
    }
}
