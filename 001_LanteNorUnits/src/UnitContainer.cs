using System;
using System.Collections.Generic;

namespace LanteNor.Units
{
    /// <summary>
    /// Prove los diferentes grupos de Unidades manejadas para el sistema Tierra
    /// </summary>
    public class UnitContainer
    {
        #region Constants
        /// <summary>
        /// No posee ninguna unidad
        /// </summary>
        public const string GroupNone = "None";
        /// <summary>
        /// Agrupación de "Length"
        /// </summary>
        public const string GroupLength = "Length";
        /// <summary>
        /// Agrupación de "Presión"
        /// </summary>
        public const string GroupPressure = "Pressure";
        /// <summary>
        /// Agrupación de "Area"
        /// </summary>
        public const string GroupArea = "Area";
        /// <summary>
        /// Agrupación de "Fuerza"
        /// </summary>
        public const string GroupForce = "Force";
        /// <summary>
        /// Agrupación de "Peso lineal"
        /// </summary>
        public const string GroupLinearWeight = "LinearWeight";
        /// <summary>
        /// Agrupación de "Inercia"
        /// </summary>
        public const string GroupInertia = "Inertia";
        /// <summary>
        /// Agrupación de "Ángulo"
        /// </summary>
        public const string GroupAngle = "Angle";
        /// <summary>
        /// Agrupación de "Densidad"
        /// </summary>
        public const string GroupDensity = "Density";
        /// <summary>
        /// Agrupación de "Porcentaje"
        /// </summary>
        public const string GroupPercentage = "Percentage";

        #endregion

        #region Fields
        /// <summary>
        /// Created once under a lock in Instance.
        /// </summary>
        private static UnitContainer _singleton = null;
        /// <summary>
        /// The search key handed to FindWithDescription, because List.Find takes a predicate
        /// without arguments; lookups hold a lock on the group list while it is in use.
        /// </summary>
        private string _stringCriteria;
        /// <summary>
        /// Grupos de unidades
        /// </summary>
        private List<UnitCollection> _unitGroups = new List<UnitCollection>(20);
        #endregion

        #region Constructors
        /// <summary>
        /// Nueva instancia del contenedor de unidades
        /// </summary>
        public UnitContainer()
        {
            // Because this is a virtual call in a constructor, an override runs before the
            // subclass's own constructor.
            CreateGroups();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Valor del contenedor de unidades.
        /// </summary>
        public static UnitContainer Instance
        {
            get
            {
                if (_singleton == null)
                {
                    // Double-checked locking: the second null test stops two threads that pass the
                    // first test from both creating an instance.
                    lock (typeof(UnitContainer))
                    {
                        if (_singleton == null)
                        {
                            _singleton = new UnitContainer();
                        }
                    }
                }
                return _singleton;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Creación de grupos de unidades, que identifican la unidad actual en cada grupo.
        /// </summary>
        /// <remarks>Se enuentran inicializados por defecto.</remarks>
        protected virtual void CreateGroups()
        {
            // The group name must match the UnitAttribute.UnitName used on properties, since
            // UnitConverter finds groups by that name.
            UnitCollection unitCollectionItem = new UnitCollection(GroupNone);
            unitCollectionItem.Add(UnitFactory.None);
            _unitGroups.Add(unitCollectionItem);


            unitCollectionItem = new UnitCollection(GroupLength);
            // Which unit the group treats as current at first depends on UnitCollection; adding
            // units in a different order may change it.
            unitCollectionItem.Add(UnitFactory.Meter);
            unitCollectionItem.Add(UnitFactory.Millimeter);
            unitCollectionItem.Add(UnitFactory.Centimeter);
            unitCollectionItem.Add(UnitFactory.Decimeter);
            unitCollectionItem.Add(UnitFactory.Inch);
            unitCollectionItem.Add(UnitFactory.Foot);
            unitCollectionItem.Add(UnitFactory.FeetAndInches);
            unitCollectionItem.Add(UnitFactory.Yard);
            _unitGroups.Add(unitCollectionItem);
            

            unitCollectionItem = new UnitCollection(GroupPressure);
            unitCollectionItem.Add(UnitFactory.Pascal);
            unitCollectionItem.Add(UnitFactory.KilogramPerSquareMeter);
            unitCollectionItem.Add(UnitFactory.KiloPascal);
            unitCollectionItem.Add(UnitFactory.KiloNewtonPerSquareMeter);
            unitCollectionItem.Add(UnitFactory.NewtonPerSquareCentimeter);
            unitCollectionItem.Add(UnitFactory.MegaPascal);
            unitCollectionItem.Add(UnitFactory.NewtonPerSquareMillimeter);
            unitCollectionItem.Add(UnitFactory.GigaPascal);
            unitCollectionItem.Add(UnitFactory.Psi);
            unitCollectionItem.Add(UnitFactory.Psf);
            unitCollectionItem.Add(UnitFactory.KipsPerSquareInch);
            unitCollectionItem.Add(UnitFactory.KipsPerSquareFoot);
            _unitGroups.Add(unitCollectionItem);

            unitCollectionItem = new UnitCollection(GroupArea);
            unitCollectionItem.Add(UnitFactory.SquareMeter);
            unitCollectionItem.Add(UnitFactory.SquareCentimeter);
            unitCollectionItem.Add(UnitFactory.SquareMillimeter);
            unitCollectionItem.Add(UnitFactory.SquareFoot);
            unitCollectionItem.Add(UnitFactory.SquareInch);            
            _unitGroups.Add(unitCollectionItem);

            unitCollectionItem = new UnitCollection(GroupForce);
            unitCollectionItem.Add(UnitFactory.Newton);
            unitCollectionItem.Add(UnitFactory.KiloNewton);
            unitCollectionItem.Add(UnitFactory.Pound);
            unitCollectionItem.Add(UnitFactory.Kips);
            unitCollectionItem.Add(UnitFactory.Kilogram);
            unitCollectionItem.Add(UnitFactory.Ton);
            _unitGroups.Add(unitCollectionItem);

            unitCollectionItem = new UnitCollection(GroupLinearWeight);
            unitCollectionItem.Add(UnitFactory.NewtonByMeter);
            unitCollectionItem.Add(UnitFactory.KiloNewtonByMeter);
            unitCollectionItem.Add(UnitFactory.NewtonByMillimeter);
            unitCollectionItem.Add(UnitFactory.KiloNewtonByMillimeter);
            unitCollectionItem.Add(UnitFactory.PoundByFoot);
            unitCollectionItem.Add(UnitFactory.KipsByFoot);
            unitCollectionItem.Add(UnitFactory.KilogramByMeter);
            unitCollectionItem.Add(UnitFactory.KipsByInch);
            unitCollectionItem.Add(UnitFactory.PoundByInch );
            _unitGroups.Add(unitCollectionItem);

            unitCollectionItem = new UnitCollection(GroupInertia);
            unitCollectionItem.Add(UnitFactory.FourthPowerMillimeterE6);
            unitCollectionItem.Add(UnitFactory.FourthPowerMillimeter);
            unitCollectionItem.Add(UnitFactory.FourthPowerMeter);
            unitCollectionItem.Add(UnitFactory.FourthPowerInch);
            unitCollectionItem.Add(UnitFactory.FourthPowerFoot);            
            _unitGroups.Add(unitCollectionItem);

            unitCollectionItem = new UnitCollection(GroupAngle);
            unitCollectionItem.Add(UnitFactory.Rad);
            unitCollectionItem.Add(UnitFactory.Degree);
            unitCollectionItem.Add(UnitFactory.Grad);
            _unitGroups.Add(unitCollectionItem);

            
            unitCollectionItem = new UnitCollection(GroupDensity);
            unitCollectionItem.Add(UnitFactory.NewtonCubicMeter);
            unitCollectionItem.Add(UnitFactory.KiloNewtonCubicMeter);            
            unitCollectionItem.Add(UnitFactory.NewtonCubicCentimeter);
            unitCollectionItem.Add(UnitFactory.KilogramCubicMeter);
            unitCollectionItem.Add(UnitFactory.PoundCubicFoot);
            unitCollectionItem.Add(UnitFactory.KipsCubicFoot);
            _unitGroups.Add(unitCollectionItem);

            
            unitCollectionItem = new UnitCollection(GroupPercentage);
            // None comes first, so the ratio is stored as a plain fraction and Percentage is only
            // one of the display choices.
            unitCollectionItem.Add(UnitFactory.None);
            unitCollectionItem.Add(UnitFactory.Percentage);
            _unitGroups.Add(unitCollectionItem);
        }
        /// <summary>
        /// Creación de grupos de unidades
        /// </summary>
        /// <param name="group"></param>
        /// <see cref="T:UnitCollection"/>
        public void AddUnitGroup(UnitCollection group)
        {
            // Descriptions must be unique, because GetUnitGroup returns only the first match; a
            // null group throws here.
            if (GetUnitGroup(group.Description) != null) 
            {
                throw new ArgumentException("There's already a group with the description " + group.Description + " in this UnitContainer");
            }
            _unitGroups.Add( group);
        }
        /// <summary>
        /// Davalor a unidad correspondiente con su precisión
        /// </summary>
        /// <param name="unit"></param>
        public void SetUnit(UnitDescription unit)
        {

            if (unit == null)
            {
                return;
            }
            
            if (string.IsNullOrEmpty(unit.UnitCollection) || string.IsNullOrEmpty(unit.SelectedUnit))
            {
                return;
            }

            UnitCollection group = GetUnitGroup(unit.UnitCollection);
            
            if (group == null)
            {  
                return;
            }
            // The precision is changed only when the named unit exists in the group, so an unknown
            // unit leaves both settings as they were.
            if (group.SetCurrentUnit(unit.SelectedUnit))
            {
                group.Precision = unit.SelectedPrecision;
            }
        }
        /// <summary>
        /// Obtiene la descripción de la unidad de un grupo en específico
        /// </summary>
        /// <param name="unitName">Nombre de la unidad</param>
        /// <returns>Descripción de la unidad</returns>
        public UnitDescription GetUnitDescription(string unitName)
        {
            UnitCollection group = GetUnitGroup(unitName);
            if (group == null)
            {
                return null;
            }
            // The name given is a group name. The returned description records the group's current
            // unit and precision, and SetUnit can apply it later.
            return new UnitDescription(group.Description, group.CurrentUnit.Name , group.Precision);     
        }
        /// <summary>
        /// Obtiene el grupo de unidades enviado como parámetro
        /// </summary>
        /// <param name="groupName">Nombre del grupo</param>
        /// <returns></returns>
        public UnitCollection GetUnitGroup(string groupName)
        {
            lock (_unitGroups)
            {
                this._stringCriteria = groupName;
                return _unitGroups.Find(FindWithDescription);
            }
        }
        #endregion
        #region predicates
        /// <summary>
        /// Método para comprabar si el grupo de uniades existe
        /// </summary>
        /// <param name="groupeunite">Grupo a comparar</param>
        /// <returns>True. En el caso de que exista</returns>
        private bool FindWithDescription(UnitCollection groupeunite)
        {
            if (groupeunite.Description == _stringCriteria)
            {
                // The key is cleared after a match, so the same predicate cannot match again
                // unless GetUnitGroup sets a new key first.
                _stringCriteria = "";
                return true;
            }
            return false;
        }

        #endregion
    }
}
