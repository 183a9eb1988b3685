/*
 * Holds the three extra dimensions of a triangular plate on top of what PlateHandle keeps, copied
 * once from the model TPlate when the handle is built. Each setter stores the new value in the
 * handle's own field and raises a change notification naming the property, skipping the
 * notification when the value is unchanged.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess;

/// <summary>
/// Defines a triangular plate (<c>TPlate</c>).
/// </summary>
/// <seealso cref="LormeNix.Materials.Model.TPlate"/>
public sealed class TPlateHandle : PlateHandle
{
    #region Private Fields

    /// <summary>
    /// Plain floats with no readonly, so they are the handle's editable copies; later changes to
    /// the source TPlate do not reach them.
    /// </summary>
    private float _length2;
    private float _width1;
    private float _width2;

    #endregion Private Fields
    #region Public Properties

    /// <summary>
    /// Gets the length2.
    /// </summary>
    /// <value>The length2.</value>
    public float Length2
    {
        get
        {
            return this._length2;
        }
        set
        {
            // Float equality is exact, so only a different value notifies; NaN never equals
            // itself, so assigning NaN notifies every time.
            if (value == this._length2)
            {
                return;
            }

            this._length2 = value;
            this.OnPropertyChanged("Length2");
        }
    }

    /// <summary>
    /// Gets the width1.
    /// </summary>
    /// <value>The width1.</value>
    public float Width1
    {
        get
        {
            return this._width1;
        }
        set
        {
            if (value == this._width1)
            {
                return;
            }

            this._width1 = value;
            this.OnPropertyChanged("Width1");
        }
    }

    /// <summary>
    /// Gets the width2.
    /// </summary>
    /// <value>The width2.</value>
    public float Width2
    {
        get
        {
            return this._width2;
        }
        set
        {
            if (value == this._width2)
            {
                return;
            }

            this._width2 = value;
            this.OnPropertyChanged("Width2");
        }
    }

    #endregion Public Properties
    #region Constructors

    /// <summary>
    /// The same TPlate goes to the base constructor first, which runs before this body reads the
    /// three extra sizes into the fields.
    /// </summary>
    internal TPlateHandle(TPlate tPlate, ITypedMaterialProvider<Plate> materialProvider) : base(tPlate, materialProvider)
    {
        this._length2 = tPlate.Length2;
        this._width1 = tPlate.Width1;
        this._width2 = tPlate.Width2;
    }

    #endregion Constructors
}
