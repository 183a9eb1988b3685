/*
 * Drop-down property-grid editor for values that implement IProfileDisplay.
 * ProfileEditor.EditValue finds the value, falling back to the parent DisplayRoofSolidProperties
 * when the grid passes null. It loads the option images from embedded resources, fills a
 * ProfileEditorControl with the option strings, images and current selection, and shows it through
 * the editor service. The control layers base images, the selected option's image and an optional
 * top base image in its picture box. OK, Cancel or closing the drop-down ends the edit; the images
 * are then disposed and, unless the edit was canceled, a copy of the value with the new selection
 * is returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System.Drawing;
using System.Reflection;

namespace Properties.TypeEditors
{
  /// <summary>
  /// ProfileEditorControl class.
  /// </summary>
  internal class ProfileEditorControl : System.Windows.Forms.UserControl
  {
    ///////////////////////////////////////////////////////////////////////////
    ////////////////////////// Data Members  //////////////////////////////////

    /// <summary>
    /// Required designer member.
    /// </summary>
    private System.ComponentModel.Container components = null;

    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private ListBox listBox1;

    /// <summary>
    /// Starts false and only Cancel sets it true, so a drop-down closed without either button
    /// counts as accepted.
    /// </summary>
    public bool Canceled;
    /// <summary>
    /// Holds one image per list entry, indexed by list position; SelectedIndexChanged shows
    /// Images[SelectedIndex].
    /// </summary>
    public List<Image> Images;
    public List<Image> BaseImages;

    private int selectedItem;
    /// <summary>
    /// One-based index into BaseImages of the image drawn again on top of the selected image; 0 or
    /// less draws none.
    /// </summary>
    public int BaseImageIndexTopZ;

    /// <summary>
    /// Replaces the list entries with each item's ToString text; assigning null makes the foreach
    /// throw.
    /// </summary>
    public List<string> Strings
    {
      set
      {
        listBox1.Items.Clear();
        foreach ( object p in value )
          listBox1.Items.Add( p.ToString() );
      }
    }


    /// <summary>
    /// The getter reads the list's current index, so it reflects the user's click; the selectedItem
    /// field only remembers the last value assigned.
    /// </summary>
    public int SelectedItem
    {
      get
      {
        return listBox1.SelectedIndex;
      }
      set
      {
        selectedItem = value;
        // Setting the list index raises SelectedIndexChanged, which puts the matching entry of
        // Images into the picture box, so Images must be assigned first; an index outside the list
        // throws ArgumentOutOfRangeException.
        listBox1.SelectedIndex = selectedItem;
      }
    }


    private IWindowsFormsEditorService editorService;
    ///////////////////////////////////////////////////////////////////////////
    ////////////////////////// Constructors ///////////////////////////////////

    /// <summary>
    /// Constructor.
    /// </summary>
    public ProfileEditorControl()
    {
      //
      // Required for Windows Form Designer support.
      //
      InitializeComponent();
      Canceled = false;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ProfileEditorControl(IWindowsFormsEditorService edService)
    {
      //
      // Required for Windows Form Designer support.
      //
      InitializeComponent();
      Canceled = false;
      // Without a service, as with the parameterless constructor, the buttons only set Canceled
      // and close nothing.
      editorService = edService;

    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.listBox1 = new ListBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.pictureBox3 = new System.Windows.Forms.PictureBox();
      this.SuspendLayout();
      // 
      // listBox1
      // 
      this.listBox1.HorizontalScrollbar = true;
      this.listBox1.Items.AddRange(new object[]
      {
        "Extend Joist",
         "Scab to Flange and do some other stuff",
         "Scap to Web"});
      this.listBox1.Location = new System.Drawing.Point(184, 112);
      this.listBox1.Name = "listBox1";
      this.listBox1.ScrollAlwaysVisible = true;
      this.listBox1.Size = new System.Drawing.Size(104, 95);
      this.listBox1.TabIndex = 1;
      this.listBox1.SelectedIndexChanged +=
          new System.EventHandler( this.listBox1_SelectedIndexChanged );

      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point( 136, 216 );
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.TabIndex = 2;
      this.buttonOK.Text = "OK";
      this.buttonOK.Click += new System.EventHandler( this.button1_Click );
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point( 216, 216 );
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.TabIndex = 3;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.Click += new System.EventHandler( this.button2_Click );
      // 
      // pictureBox3
      // 
      this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBox3.Location = new System.Drawing.Point( 0, 0 );
      this.pictureBox3.Name = "pictureBox3";
      this.pictureBox3.Size = new System.Drawing.Size( 296, 248 );
      this.pictureBox3.SizeMode = System.Windows.Forms
                                     .PictureBoxSizeMode.StretchImage;
      this.pictureBox3.TabIndex = 5;
      this.pictureBox3.TabStop = false;

      this.pictureBox3.Paint += new System.Windows.Forms.PaintEventHandler(
        this.pictureBox3_Paint );
      
      // 
      // ProfileEditorControl
      // 
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add( buttonCancel );
      this.Controls.Add( this.buttonOK );
      this.Controls.Add( this.listBox1 );
      this.Controls.Add( this.pictureBox3 );
      this.Name = "ProfileEditorControl";
      this.Size = new System.Drawing.Size( 296, 248 );
      this.ResumeLayout( false );
    }
    #endregion

    private void button1_Click( object sender, EventArgs e )
    {
      // Closing the drop-down returns control to EditValue, which then reads Canceled and
      // SelectedItem.
      Canceled = false;
      if ( editorService != null )
      {
        editorService.CloseDropDown();
      }
    }

    private void button2_Click( object sender, EventArgs e )
    {
      Canceled = true;
      if ( editorService != null )
      {
        editorService.CloseDropDown();
      }
    }

    
    private void listBox1_SelectedIndexChanged( object sender, EventArgs e )
    {
      try
      {
        // Any failure, such as Images being null or the index being -1 after the list is cleared,
        // is swallowed and leaves the current picture unchanged.
        pictureBox3.Image = Images[listBox1.SelectedIndex];
      }
      catch { }
    }

    private void pictureBox3_Paint( object sender,
                                    System.Windows.Forms.PaintEventArgs e )
    {
      Graphics g = e.Graphics;
      // DrawStuff paints its layers over whatever the picture box has already drawn.
      DrawStuff( g );
    }

    private void DrawStuff( Graphics g )
    {
      try
      {
        // Base images are drawn first, in list order, each stretched to the picture box bounds.
        // Bounds is relative to the parent, but with Dock Fill at 0,0 it matches the drawing area.
        foreach ( Image i in BaseImages )
        {
          g.DrawImage( i, pictureBox3.Bounds );
        }
        // The selected option's image goes on top of the base layers; if it is null, DrawImage
        // throws and drawing stops here.
        g.DrawImage( pictureBox3.Image, pictureBox3.Bounds );
        // For example, with three base images and BaseImageIndexTopZ 2, BaseImages[1] is drawn a
        // second time above the selected image.
        if ( BaseImageIndexTopZ > 0 )
        {
          g.DrawImage( BaseImages[BaseImageIndexTopZ - 1], pictureBox3.Bounds );
        }
      }
      catch { }
    }
  }

  /////////////////////////// ProfileEditor /////////////////
  internal class ProfileEditor: UITypeEditor
  {
    public override UITypeEditorEditStyle GetEditStyle
      ( System.ComponentModel.ITypeDescriptorContext context )
    {
      // The drop-down style is offered only when the grid supplies a context.
      if ( context != null )
      {
        return UITypeEditorEditStyle.DropDown;
      }
      return base.GetEditStyle( context );
    }

    public override object EditValue( System.ComponentModel.ITypeDescriptorContext context,
                                             System.IServiceProvider provider, object value )
    {
      if ( context != null && provider != null )
      {
        IWindowsFormsEditorService edSvc = ( IWindowsFormsEditorService )provider.
          GetService( typeof( IWindowsFormsEditorService ) );

        // once again I can't get back to the selected PropertyDescriptor
        // so i will need to try another way
        if ( value == null )
        {
          // With a null value, the grid's Instance is expected to be an array of selected objects,
          // and only its first element is examined.
          System.Array propertyParent = context.Instance as System.Array;
          if ( propertyParent != null && propertyParent.Length > 0 )
          {
            DisplayRoofSolidProperties parentPropStyle = 
              propertyParent.GetValue( 0 ) as DisplayRoofSolidProperties;
            if ( parentPropStyle != null )
            {
              // The property's declared type picks which of the parent's four overhang and end-cut
              // values is used; any other type leaves value null.
              if ( context.PropertyDescriptor.PropertyType == typeof( LowerOverhangDisplay ) )
              {
                value = parentPropStyle.DisplayLowerOverhangDetail;
              }
              else if ( context.PropertyDescriptor.PropertyType == typeof( UpperOverhangDisplay ) )
              {
                value = parentPropStyle.DisplayUpperOverhangDetail;
              }
              else if ( context.PropertyDescriptor.PropertyType == typeof( LeftEndCutDisplay ) )
              {
                value = parentPropStyle.DisplayLeftEndCut;
              } 
              else if ( context.PropertyDescriptor.PropertyType == typeof( RightEndCutDisplay ) )
              {
                value = parentPropStyle.DisplayRightEndCut;
              }
            }
          }
        }

        IProfileDisplay currentValue = value as IProfileDisplay;

        // Any case without an editor service or an IProfileDisplay value falls through to
        // base.EditValue.
        if ( edSvc != null && currentValue != null )
        {
          // notify service that value is about to be changed and that 
          // value of component has changed (required for Undo)
          context.OnComponentChanging();
          // Both change notifications are raised before the drop-down is shown, even when the edit
          // is later canceled.
          context.OnComponentChanged();

          // create custom control and populate it with available data
          ProfileEditorControl gvc = new ProfileEditorControl( edSvc );
          gvc.Strings = currentValue.DisplayStrings;

          gvc.Images = new List<Image>();
          foreach ( object s in currentValue.Images )
            gvc.Images.Add( GetBitmap( s.ToString(), currentValue
                                                            .ResourcePath ) );

          // Set after Images so that the selection change can show its image.
          gvc.SelectedItem = currentValue.Selected;

          // add base image
          gvc.BaseImages = new List<Image>();
          foreach ( object s in currentValue.BaseImages )
            gvc.BaseImages.
              Add( GetBitmap( s.ToString(), currentValue.ResourcePath ) );

          // Copied as is; DrawStuff reads it as a one-based index into BaseImages.
          gvc.BaseImageIndexTopZ = currentValue.BaseImageIndexTopZ;

          // show control
          edSvc.DropDownControl( gvc );

          // DropDownControl has returned at this point; the results are read before the control
          // and images are disposed.
          bool canceled = gvc.Canceled;
          int selected = gvc.SelectedItem;
          gvc.Dispose();
          // The image lists are still reachable through the disposed control and are disposed one
          // by one.
          foreach ( Image img in gvc.Images )
            img.Dispose();
          foreach ( Image img in gvc.BaseImages )
            img.Dispose();

          // retrieve value and use reflection to create new instance 
          // of custom data
          object returnValue = Activator.CreateInstance( value.GetType(),
                                                        new object[] { value } );
          // The copy above is made by calling a constructor of the value's own type that takes the
          // value, so each IProfileDisplay type needs such a constructor. On cancel the original
          // value is returned and the copy is dropped.
          if ( !canceled )
          {
            ( returnValue as IProfileDisplay ).Selected = selected;
            return returnValue;
          }
          else
          {
            return value;
          }
        }
      }

      return base.EditValue( context, provider, value );
    }

    /// <summary>
    /// Retrieve the image from the embedded images
    /// </summary>
    /// <param name="imageName">friendly name of the embedded image</param>
    /// <returns></returns>
    private static Bitmap GetBitmap( string imageName, string resourcePath )
    {
      // A 1x1 placeholder is returned when loading fails, so callers get a non-null Bitmap on
      // every path.
      Bitmap bmp = new Bitmap( 1, 1 );
      try
      {
        Assembly asm = Assembly.GetExecutingAssembly();
        string[] names = asm.GetManifestResourceNames();

        // The resource name is resourcePath and imageName, each trimmed, joined by a dot; for
        // example "Res" and " a.png" give "Res.a.png". A missing resource yields a null stream,
        // the Bitmap constructor then throws and the placeholder is kept.
        System.IO.Stream stream = asm.GetManifestResourceStream(
          resourcePath.Trim() + "." + imageName.Trim() );
        Bitmap loaded = new Bitmap( stream );
        // The placeholder is disposed only once a bitmap has loaded in its place.
        bmp.Dispose();
        bmp = loaded;
      }
      catch { }
      return bmp;
    }
  }
}
