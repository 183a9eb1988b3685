using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using LormeNix.Infrastructure.Helpers;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using System.Reflection;

namespace LormeNix.Engineering.DisplayProperties
{
    partial class DOLControl : UserControl, IEngineeringUserControl<DOL>
    {
        private DOL _dol;
        private IWindowsFormsEditorService _edSrv;
        private object _oldValue;

        virtual public DOL Data
        {
            get
            {
                return _dol;
            }
            set
            {
                _dol = value;
            }
        }

        public IWindowsFormsEditorService EditorService
        {
            get { return _edSrv; }
            set { _edSrv = value; }
        }

        public void Initialize(ITypeDescriptorContext context)
        {
            if (_dol == null)
            {
                //this means that we are dealing with an array or composite.
                FieldInfo fi = context.PropertyDescriptor.GetType().GetField("descriptors", BindingFlags.Instance | BindingFlags.NonPublic);
                if (fi != null)
                {
                    PropertyDescriptor[] pa = fi.GetValue(context.PropertyDescriptor) as PropertyDescriptor[];
                    if (pa != null && pa.Length > 0)
                    {
                        object[] components = context.Instance as object[];
                        _dol = pa[0].GetValue(components != null && components.Length > 0 ? components[0] : context.Instance) as DOL;
                    }
                }
            }
            textBoxDryLumber.Text = String.Format("{0:0.00}", _dol.WoodDry);
            textBoxPlateGrip.Text = String.Format("{0:0.00}", _dol.Nail);
            textBoxPlateMetal.Text = String.Format("{0:0.00}", _dol.Plate);
            bool enableExpertMode = ProfessionalLicense.IsExpertEngineeringUser;
            if (enableExpertMode == false)
            {
                textBoxPlateMetal.Visible = false;
                labelPlateMetal.Visible = false;

            }
            else
            {
                textBoxPlateMetal.Visible = true;
                labelPlateMetal.Visible = true;
            }

        }

 
        private bool newValueAccepted = true;
	

	
        public DOLControl()
        {
            InitializeComponent();
        }



        private void textBoxDryLumber_TextChanged(object sender, EventArgs e)
        {
            double d = _dol.WoodDry;
            if (Double.TryParse(textBoxDryLumber.Text, out d))
            {
                _dol.WoodDry = d;
            }
        }

        private void textBoxPlateGrip_TextChanged(object sender, EventArgs e)
        {
            double d = _dol.Nail;
            if (Double.TryParse(textBoxPlateGrip.Text, out d))
            {
                _dol.Nail = d;
            }
        }



        private void textBoxPlateMetal_TextChanged(object sender, EventArgs e)
        {
            double d = _dol.Plate;
            if (Double.TryParse(textBoxPlateMetal.Text, out d))
            {
                _dol.Plate = d;
            }
        }

        private void textBoxDryLumber_Leave(object sender, EventArgs e)
        {
            double d = Math.Round(_dol.WoodDry, 2);
            _dol.WoodDry = d;
            textBoxDryLumber.Text = String.Format("{0:0.00}", _dol.WoodDry);
        }

        private void textBoxPlateGrip_Leave(object sender, EventArgs e)
        {
            double d = Math.Round(_dol.Nail, 2);
            _dol.Nail = d;
            textBoxPlateGrip.Text = String.Format("{0:0.00}", _dol.Nail);
        }

        private void textBoxPlateMetal_Leave(object sender, EventArgs e)
        {
            double d = Math.Round(_dol.Plate, 2);
            _dol.Plate = d;
            textBoxPlateMetal.Text = String.Format("{0:0.00}", _dol.Plate);
        }

        public void SetOnLeaveFlags()
        {
            if (!newValueAccepted)
            {
                this.Data = _oldValue != null ? (DOL)((DOL)_oldValue).Clone() : null;
            }
        }

        public object OldValue
        {
            get
            {
                return _oldValue;
            }
            set
            {
                _oldValue = value != null ? (DOL)((DOL)value).Clone() : null;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            newValueAccepted = true;
            EditorService.CloseDropDown();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            newValueAccepted = false;
            EditorService.CloseDropDown();
        }
    }
}
