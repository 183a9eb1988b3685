/*
 * Holds one support's geometry and properties, storing every length in inches and the strength in
 * pounds per square inch. Getters convert a stored value into the unit the caller asks for, and
 * setters convert the given value back, so callers may mix units freely. A support is either
 * created empty, with only DesignOnSupporting set, or copied from any ISupport. When copying,
 * measurements are read in the internal units and the remaining properties are taken as they are.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.Support;
using LormeNix.Foundation.Units;
using Lormenix.Design;

namespace RallaVia
{
    public class BDESupport : ISupport
    {
        private float _start;
        private float _end;
        private float _notchingHeight;
        private float _strength;
        private float _wallWidth;
        /// <summary>
        /// Units in which the private fields are stored; every getter and setter converts against
        /// these constants.
        /// </summary>
        private const LengthMeasurementUnit internalLenghtUnits = LengthMeasurementUnit.Inch;
        private const PressureMeasurementUnit internalPressureUnits = PressureMeasurementUnit.PoundPerSquareInch;

        /// <summary>
        /// Lengths and strength start at zero here; only DesignOnSupporting is set.
        /// </summary>
        public BDESupport()
        {
            this.DesignOnSupporting = true;
        }

        public BDESupport(ISupport iSup)
        {
            // Requesting the source's measurements in the internal units lets them be stored with
            // no further conversion.
            _start = iSup.Start(internalLenghtUnits);
            _end = iSup.End(internalLenghtUnits);
            _notchingHeight = iSup.NotchingHeight(internalLenghtUnits);
            _strength = iSup.Strength(internalPressureUnits);
            _wallWidth = iSup.WallWidth(internalLenghtUnits);
            Condition = iSup.Condition;
            Configuration = iSup.Configuration;
            Fixity = iSup.Fixity;
            Type = iSup.Type;
            CompressiveStrength = iSup.CompressiveStrength;
            MaterialStrengthParallel = iSup.MaterialStrengthParallel;
            SupportStrengthFromMaterial = iSup.SupportStrengthFromMaterial;
            MaterialTypeDescription = iSup.MaterialTypeDescription;
            MaterialType = iSup.MaterialType;
            ConnectorManuf = iSup.ConnectorManuf;
            ConnectorName = iSup.ConnectorName;
            DesignOnSupporting = iSup.DesignOnSupporting;
            SeatLengthIsUserDefined = iSup.SeatLengthIsUserDefined;
        }

        public SupportCondition Condition
        {
            get;
            set;
        }

        public SupportConfigurationType Configuration
        {
            get;
            set;
        }

        public float End(LengthMeasurementUnit desiredLengthUnits)
        {
            return UnitsAPI.Convert<LengthMeasurementUnit, float>(_end, internalLenghtUnits, desiredLengthUnits);
        }

        public SupportFixity Fixity
        {
            get;
            set;
        }

        public float NotchingHeight(LengthMeasurementUnit desiredLengthUnits)
        {
            return UnitsAPI.Convert<LengthMeasurementUnit, float>(_notchingHeight, internalLenghtUnits, desiredLengthUnits);
        }

        public float Start(LengthMeasurementUnit desiredLengthUnits)
        {
            return UnitsAPI.Convert<LengthMeasurementUnit, float>(_start, internalLenghtUnits, desiredLengthUnits);
        }

        public float Strength(PressureMeasurementUnit desiredPressureUnits)
        {
            return UnitsAPI.Convert<PressureMeasurementUnit, float>(_strength, internalPressureUnits, desiredPressureUnits);
        }

        public SupportType Type
        {
            get;
            set;
        }

        public CompressiveStrengthType CompressiveStrength
        {
            get;
            set;
        }

        public float WallWidth(LengthMeasurementUnit desiredLengthUnits)
        {
            return UnitsAPI.Convert<LengthMeasurementUnit, float>(_wallWidth, internalLenghtUnits, desiredLengthUnits);
        }

        /// <summary>
        /// Setters convert from the caller's unit into inches, the reverse of the getters, so a
        /// value set in one unit reads back in that unit up to float rounding.
        /// </summary>
        public void SetStart(float value, LengthMeasurementUnit desiredLengthUnits)
        {
            _start = UnitsAPI.Convert<LengthMeasurementUnit, float>(value, desiredLengthUnits, internalLenghtUnits);
        }

        public void SetEnd(float value, LengthMeasurementUnit desiredLengthUnits)
        {
            _end = UnitsAPI.Convert<LengthMeasurementUnit, float>(value, desiredLengthUnits, internalLenghtUnits);
        }

        /// <summary>
        /// Seat length is derived rather than stored: end minus start in inches, then converted.
        /// With start 2 and end 5.5 inches it returns 3.5 inches, or the same length in the
        /// requested unit.
        /// </summary>
        public float SeatLength(LengthMeasurementUnit desiredLengthUnits)
        {
            return UnitsAPI.Convert<LengthMeasurementUnit, float>(_end - _start, internalLenghtUnits, desiredLengthUnits);
        }

        public void SetNotchingHeight(float value, LengthMeasurementUnit desiredLengthUnits)
        {
            _notchingHeight = UnitsAPI.Convert<LengthMeasurementUnit, float>(value, desiredLengthUnits, internalLenghtUnits);
        }

        public void SetStrength(float value, PressureMeasurementUnit desiredPressureUnits)
        {
            _strength = UnitsAPI.Convert<PressureMeasurementUnit, float>(value, desiredPressureUnits, internalPressureUnits);
        }

        public void SetWallWidth(float value, LengthMeasurementUnit unit)
        {
            _wallWidth = UnitsAPI.Convert<LengthMeasurementUnit, float>(value, unit, internalLenghtUnits);
        }

        public bool MaterialStrengthParallel
        {
            get;
            set;
        }

        public bool SupportStrengthFromMaterial
        {
            get;
            set;
        }

        public string MaterialTypeDescription
        {
            get;
            set;
        }

        public SupportMaterialType MaterialType
        {
            get;
            set;
        }


        public IEnumerable<INode> DefaultNodes
        {
            // Reading DefaultNodes always throws NotSupportedException.
            get { throw new NotSupportedException(); }
        }


        public BearingLengthCondition BearingCondition
        {
            get;
            set;
        }

        public string ConnectorManuf
        {
            get;
            set;
        }

        public string ConnectorName
        {
            get;
            set;
        }

        public bool DesignOnSupporting
        {
            get;
            set;

        }

        public bool SeatLengthIsUserDefined
        {
            get;
            set;
        }

        public Guid SupportedGuid
        {
            // Each read creates a new Guid, so two reads of either property return different
            // values.
            get { return Guid.NewGuid(); }
        }

        public Guid SupporterGuid
        {
            get { return Guid.NewGuid(); }
        }
        /// <summary>
        /// Each read returns a new default-constructed ConnectorInformation, so changes made to a
        /// returned object are not kept.
        /// </summary>
        public ConnectorInformation Connector { get { return new ConnectorInformation(); } }
    }
}
