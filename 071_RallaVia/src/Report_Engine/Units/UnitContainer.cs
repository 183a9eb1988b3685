/*
 * Keeps a registry of named UnitCollection groups, each holding the units one kind of quantity can
 * be shown in. Callers look up a group by name, choose its display unit and precision, and read
 * that choice back. The constructor fills the list through CreateGroups with fifteen built-in
 * groups made from the static units of UnitFactory, and AddUnitGroup can append more later.
 * Lookups go through GetUnitGroup, which stores the wanted name in a shared field and lets
 * List.Find call FindWithDescription for each group, so both run under a lock on the list. Most
 * callers reach a shared instance through the lazily created Instance property.
 */
using System;
using System.Collections.Generic;

namespace RallaVia.Report_Engine.Units
{
    public class UnitContainer
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance and reused afterwards; the public
        /// constructor can still build separate containers, each with its own group list.
        /// </summary>
        private static UnitContainer _singleton;

        /// <summary>
        /// Group names that CreateGroups gives its collections and that callers pass to
        /// GetUnitGroup; matching is an exact, case-sensitive comparison with
        /// UnitCollection.Description.
        /// </summary>
        public const string GroupNone = "None";
        public const string GroupLength = "Length";
        public const string GroupWidth = "Width";
        public const string GroupPressure = "Pressure";
        public const string GroupArea = "Area";        
        public const string GroupForce = "Force";
        public const string GroupLinearWeight = "LinearWeight";
        public const string GroupInertia = "Inertia";
        public const string GroupAngle = "Angle";
        public const string GroupDensity = "Density";
        public const string GroupPercentage = "Percentage";
        public const string GroupPosition = "Position";
        public const string GroupDeplacement = "Deplacement";
        public const string GroupMoment = "Moment";
        public const string GroupMomentRot = "MomentRot";
        
        /// <summary>
        /// Name being searched for by the current GetUnitGroup call; FindWithDescription reads it
        /// and clears it after a match.
        /// </summary>
        private string _stringCriteria;

        
        /// <summary>
        /// Groups in insertion order; the capacity of 20 leaves room for five groups beyond the
        /// fifteen built in before the list grows. Find returns the first match, so insertion order
        /// would decide between two groups with one description, which AddUnitGroup refuses.
        /// </summary>
        private readonly List<UnitCollection> _unitGroups = new List<UnitCollection>(20);


        public UnitContainer()
        {
            // CreateGroups is virtual, so a derived class's override runs here, before the derived
            // constructor body has run.
            CreateGroups();
        }

        /// <summary>
        /// Retourne l'instance unique du UnitContainer.
        /// </summary>
        public static UnitContainer Instance
        {
            get
            {
                // The outer check skips locking once the instance exists; the inner check under
                // the lock lets two threads arriving together build only one container.
                if (_singleton == null)
                {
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

        
        protected virtual void CreateGroups()
        {
            
            
            
            // One variable is reused for every group: each block makes a new UnitCollection, adds
            // its units in display order, and appends it to _unitGroups.
            UnitCollection groupe;

            
            groupe = new UnitCollection(GroupNone);
            groupe.Add(UnitFactory.None);
            _unitGroups.Add(groupe);

          

            
            // Length, Width, Position and Deplacement get the same eight length units; these are
            // the same static UnitFactory objects, so one unit instance is shared by several
            // groups.
            groupe = new UnitCollection(GroupLength);
            groupe.Add(UnitFactory.Meter);
            groupe.Add(UnitFactory.Millimeter);
            groupe.Add(UnitFactory.Centimeter);
            groupe.Add(UnitFactory.Decimeter);
            groupe.Add(UnitFactory.Inch);
            groupe.Add(UnitFactory.Foot);
            groupe.Add(UnitFactory.FeetAndInches);
            groupe.Add(UnitFactory.Yard);
            _unitGroups.Add(groupe);

            
            groupe = new UnitCollection(GroupWidth);
            groupe.Add(UnitFactory.Meter);
            groupe.Add(UnitFactory.Millimeter);
            groupe.Add(UnitFactory.Centimeter);
            groupe.Add(UnitFactory.Decimeter);
            groupe.Add(UnitFactory.Inch);
            groupe.Add(UnitFactory.Foot);
            groupe.Add(UnitFactory.FeetAndInches);
            groupe.Add(UnitFactory.Yard);
            _unitGroups.Add(groupe);

            
            groupe = new UnitCollection(GroupPressure);
            groupe.Add(UnitFactory.Pascal);
            groupe.Add(UnitFactory.KilogramPerSquareMeter);
            groupe.Add(UnitFactory.KiloPascal);
            groupe.Add(UnitFactory.KiloNewtonPerSquareMeter);
            groupe.Add(UnitFactory.NewtonPerSquareCentimeter);
            groupe.Add(UnitFactory.MegaPascal);
            groupe.Add(UnitFactory.NewtonPerSquareMillimeter);
            groupe.Add(UnitFactory.GigaPascal);
            groupe.Add(UnitFactory.Psi);
            groupe.Add(UnitFactory.Psf);
            groupe.Add(UnitFactory.KipsPerSquareInch);
            groupe.Add(UnitFactory.KipsPerSquareFoot);
            _unitGroups.Add(groupe);
            
          

            
            groupe = new UnitCollection(GroupArea);
            groupe.Add(UnitFactory.SquareMeter);
            groupe.Add(UnitFactory.SquareCentimeter);            
            groupe.Add(UnitFactory.SquareMillimeter);    
            groupe.Add(UnitFactory.SquareFoot);            
            groupe.Add(UnitFactory.SquareInch);
         
            _unitGroups.Add(groupe);

            
            groupe = new UnitCollection(GroupForce);
            groupe.Add(UnitFactory.Newton);
            groupe.Add(UnitFactory.KiloNewton);
            groupe.Add(UnitFactory.Pound);
            groupe.Add(UnitFactory.Kips);
            groupe.Add(UnitFactory.Kilogram);
            groupe.Add(UnitFactory.Ton);

            _unitGroups.Add(groupe);

            
            groupe = new UnitCollection(GroupLinearWeight);
            groupe.Add(UnitFactory.NewtonByMeter);
            groupe.Add(UnitFactory.KiloNewtonByMeter);
            groupe.Add(UnitFactory.NewtonByMillimeter);
            groupe.Add(UnitFactory.KiloNewtonByMillimeter);
            groupe.Add(UnitFactory.PoundByFoot);
            groupe.Add(UnitFactory.KipsByFoot);
            groupe.Add(UnitFactory.KilogramByMeter);
            groupe.Add(UnitFactory.KipsByInch);
            groupe.Add(UnitFactory.PoundByInch);
            _unitGroups.Add(groupe);        
                 
          
            
            groupe = new UnitCollection(GroupInertia);
            groupe.Add(UnitFactory.FourthPowerMillimeterE6);
            groupe.Add(UnitFactory.FourthPowerMillimeter);
            groupe.Add(UnitFactory.FourthPowerMeter);
            groupe.Add(UnitFactory.FourthPowerInch);
            groupe.Add(UnitFactory.FourthPowerFoot);
            _unitGroups.Add(groupe);
            
           

            
            groupe = new UnitCollection(GroupAngle);
            groupe.Add(UnitFactory.Rad);
            groupe.Add(UnitFactory.Degree);
            groupe.Add(UnitFactory.Grad);
            _unitGroups.Add(groupe);

            
            groupe = new UnitCollection(GroupDensity);
            groupe.Add(UnitFactory.NewtonCubicMeter);
            groupe.Add(UnitFactory.KiloNewtonCubicMeter);
            groupe.Add(UnitFactory.NewtonCubicCentimeter);           
            groupe.Add(UnitFactory.KilogramCubicMeter);
            groupe.Add(UnitFactory.PoundCubicFoot);
            groupe.Add(UnitFactory.KipsCubicFoot);
            _unitGroups.Add(groupe);

            
            // Percentage offers None first, so a ratio can be shown either plain or through the
            // Percentage unit with its 0.01 factor.
            groupe = new UnitCollection(GroupPercentage);
            groupe.Add(UnitFactory.None);
            groupe.Add(UnitFactory.Percentage);
            
            _unitGroups.Add(groupe);

            

            
            groupe = new UnitCollection(GroupPosition);
            groupe.Add(UnitFactory.Meter);
            groupe.Add(UnitFactory.Millimeter);
            groupe.Add(UnitFactory.Centimeter);
            groupe.Add(UnitFactory.Decimeter);
            groupe.Add(UnitFactory.Inch);
            groupe.Add(UnitFactory.Foot);
            groupe.Add(UnitFactory.FeetAndInches);
            groupe.Add(UnitFactory.Yard);
            _unitGroups.Add(groupe);
            
            groupe = new UnitCollection(GroupDeplacement);
            groupe.Add(UnitFactory.Meter);
            groupe.Add(UnitFactory.Millimeter);
            groupe.Add(UnitFactory.Centimeter);
            groupe.Add(UnitFactory.Decimeter);
            groupe.Add(UnitFactory.Inch);
            groupe.Add(UnitFactory.Foot);
            groupe.Add(UnitFactory.FeetAndInches);
            groupe.Add(UnitFactory.Yard);
            _unitGroups.Add(groupe);

            
            groupe = new UnitCollection(GroupMoment);
            groupe.Add(UnitFactory.NewtonMeter);
            groupe.Add(UnitFactory.KiloNewtonMeter);
            groupe.Add(UnitFactory.KiloNewtonMilliMeter);
            groupe.Add(UnitFactory.PoundInch);
            groupe.Add(UnitFactory.PoundFoot);
            groupe.Add(UnitFactory.KipsInch);
            groupe.Add(UnitFactory.KipsFoot);
            groupe.Add(UnitFactory.NewtonMilliMeter);
            _unitGroups.Add(groupe);        

            groupe = new UnitCollection(GroupMomentRot);
            groupe.Add(UnitFactory.NewtonRad);
            groupe.Add(UnitFactory.KiloNewtonRad);
            groupe.Add(UnitFactory.PoundRad);
            groupe.Add(UnitFactory.KipsRad);
            _unitGroups.Add(groupe);  
        }

        
        public void AddUnitGroup(UnitCollection group)
        {
            // Rejects a second group with the same description, because GetUnitGroup would only
            // ever find the first; the ArgumentException leaves the list unchanged.
            if (GetUnitGroup(group.Description) != null)
                throw new ArgumentException("There's already a group with the description " + group.Description + " in this UnitContainer");

            _unitGroups.Add(group);
        }

        /// <summary>
        /// Spécifie quelle est l'unité d'affichage du groupe d'Unit spécifié.
        /// </summary>
        /// <param name="unit">Unité.</param>
        public void SetUnit(UnitDescription unit)
        {
            // Every failure here is silent: a null argument, a blank group or unit name, or an
            // unknown group leaves all groups as they were.
            if (unit == null)
                return;

            if (string.IsNullOrEmpty(unit.UnitCollection) ||
                string.IsNullOrEmpty(unit.SelectedUnit))
            {
                return;
            }

            UnitCollection unitGroup = GetUnitGroup(unit.UnitCollection);
            if (unitGroup == null)
                return;

            // Precision is applied only when SetCurrentUnit reports that the group accepted the
            // unit name, so a rejected unit keeps both the old unit and the old precision.
            if (unitGroup.SetCurrentUnit(unit.SelectedUnit))
                unitGroup.Precision = unit.SelectedPrecision;
        }

        /// <summary>
        /// Gets the unit description.
        /// </summary>
        /// <param name="unitName">Name of the unit.</param>
        /// <returns></returns>
        public UnitDescription GetUnitDescription(string unitName)
        {            
           
            // The argument is used as a group name; for example GetUnitDescription(GroupLength)
            // returns a new snapshot holding "Length", the name of that group's current unit and
            // its precision, which can later be handed back to SetUnit. An unknown name gives
            // null.
            UnitCollection unitGroup = GetUnitGroup(unitName);

            if (unitGroup == null)
                return null;                                                     

            return new UnitDescription(
                unitGroup.Description,
                unitGroup.CurrentUnit.Name, unitGroup.Precision
                );
        }

        /// <summary>
        /// Retourne un groupe d'Unit.
        /// </summary>
        /// <param name="groupName">Nom du groupe.</param>
        /// <returns></returns>
        public UnitCollection GetUnitGroup(string groupName)
        {
            // The search predicate reads the name through this instance field, so lookups hold a
            // lock on the group list while it is in use.
            lock (_unitGroups)
            {
                _stringCriteria = groupName;
                return _unitGroups.Find(FindWithDescription);
            }
        }

        /// <summary>
        /// Predicate for List.Find: compares each group's description with _stringCriteria and, on
        /// the first match, clears the criterion to an empty string before returning true.
        /// </summary>
        private bool FindWithDescription(UnitCollection groupeunite)
        {
            if (groupeunite.Description == _stringCriteria)
            {
                _stringCriteria = "";
                return true;
            }
            else return false;
        }
    }
}
