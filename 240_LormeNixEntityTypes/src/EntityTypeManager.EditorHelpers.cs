namespace LormeNix.EntityTypes
{
    public partial class EntityTypeManager : IEntityTypeManager
    {
        #region Xml Related

        internal EntityTypeEditorSettings GetEditorSettings ()
        {
            // Settings are loaded once and cached; later calls return the cached instance until
            // SaveEditorSettings replaces it.
            if (_entityTypeEditorSettings == null)
            {
                try
                {
                    var xmlData = LormeNix.Common.BusinessManagers.SystemConfiguration.OrgSettingsManagerBC.Get<string>(_context, Constants.EntityTypeEditorSettings_DBID, null);

                    _entityTypeEditorSettings = EntityTypeEditorSettings.FromXML (xmlData);
                }
                catch (System.Xml.XmlException)
                {
                    _entityTypeEditorSettings = null;
                }
                // Reached both when FromXML yields null and when the XML could not be parsed, so
                // either case gets the same defaults.
                if (_entityTypeEditorSettings == null)
                {
                    _entityTypeEditorSettings = new EntityTypeEditorSettings ();
					_entityTypeEditorSettings.EntityTypeNameLengthLimit = EntityTypeEditorSettingsSetupModel.MaxEntityTypeNameLength;
					_entityTypeEditorSettings.GroupNameLengthLimit = EntityTypeEditorSettingsSetupModel.MaxGroupNameLength;
					_entityTypeEditorSettings.SubGroupNameLengthLimit = EntityTypeEditorSettingsSetupModel.MaxSubGroupNameLength;
					_entityTypeEditorSettings.MemberTypeNameLengthLimit = EntityTypeEditorSettingsSetupModel.MaxMemberTypeNameLength;
					
					// This pitch is not passed through the unit conversion, unlike the length
					// thresholds below.
					_entityTypeEditorSettings.LowPitchTCProfileMaxPitch = 5.0f;
					// Lengths are given in millimetres and converted to internal units, so the
					// defaults stay the same whatever the internal unit is; for example 900 mm is
					// the maximum step height.
					_entityTypeEditorSettings.SteppedBCProfileMaxStepHeight = Foundation.Units.UnitsAPI.ConvertToInternal(900.0f, Foundation.Units.LengthMeasurementUnit.Millimeter); 
					_entityTypeEditorSettings.VaultedSteppedBCProfileMinHorizSegmentLength = Foundation.Units.UnitsAPI.ConvertToInternal(300.0f, Foundation.Units.LengthMeasurementUnit.Millimeter);
					_entityTypeEditorSettings.WallPlateTouchingMaxEndIntersectionDistance = Foundation.Units.UnitsAPI.ConvertToInternal(300.0f, Foundation.Units.LengthMeasurementUnit.Millimeter);
					_entityTypeEditorSettings.SteppedTCProfileMaxStepHeight = Foundation.Units.UnitsAPI.ConvertToInternal(900.0f, Foundation.Units.LengthMeasurementUnit.Millimeter);
					_entityTypeEditorSettings.SteppedTCProfileMinHorizSegmentLength = Foundation.Units.UnitsAPI.ConvertToInternal(300.0f, Foundation.Units.LengthMeasurementUnit.Millimeter);
				}
            }
            return _entityTypeEditorSettings;
        }

        internal bool SaveEditorSettings (EntityTypeEditorSettings newEditorSettings)
        {
            bool result = false;
            // A null argument writes nothing, leaves the cache as it was and returns false.
            if (newEditorSettings != null)
            {
                var xmlData = EntityTypeEditorSettings.ToXML (newEditorSettings);

                // The store is written before the cache is replaced, so if Update throws, the
                // cache keeps the previous settings.
                LormeNix.Common.BusinessManagers.SystemConfiguration.OrgSettingsManagerBC.Update<string> (_context, Constants.EntityTypeEditorSettings_DBID, null, xmlData);

                // The cache holds a copy, so later changes the caller makes to newEditorSettings
                // do not show up in GetEditorSettings until it is saved again.
                _entityTypeEditorSettings = newEditorSettings.Copy ();

                result = true;
            }
            return result;
        }
        #endregion

        #region CanUserEditEntityType

        private bool CanUserEditEntityType (EntityType entityTypeToCheck)
        {
            bool canUserEdit = false;
            if (entityTypeToCheck != null)
            {
                // Editing is allowed only for types whose ID IsEntityTypeIDaSpecial accepts; a
                // null type is never editable.
                canUserEdit = IsEntityTypeIDaSpecial (entityTypeToCheck.ID);
            }
            return (canUserEdit);
        }

        #endregion
        
        #region   Open EntityType Editor 

        #region Helper functions

        private static System.Windows.Forms.Form CreateAndDisplayEditorWaitingMessageForm ()
        {
            // create a new instance of a form
            var waitingMessageForm = new System.Windows.Forms.Form ();

            // Display the message using a label as the one and only child control, filling the whole form
            var waitingLabel = new System.Windows.Forms.Label ();
            waitingLabel.AutoSize = true;
            waitingLabel.Name = "label1";
            waitingLabel.Text = LormeNix.EntityTypes.Utility.ResourceHelper.GetString ("UI_EditorWaitingMessage");
            waitingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            waitingLabel.Dock = System.Windows.Forms.DockStyle.Fill;

            // Set the size of the Form base on the message being displayed, with padding around the message
            waitingMessageForm.AutoSize = true;
            // GrowAndShrink together with AutoSize fits the form to the label plus padding, so the
            // window follows the length of the localised message.
            waitingMessageForm.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            waitingMessageForm.Padding = new System.Windows.Forms.Padding (20, 40, 20, 40);

            // Add the label to the form
            waitingMessageForm.Controls.Add (waitingLabel);

            // Set the Form Hour Glass cursor
            waitingMessageForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // Lock the form size to the message size by disabling the min/max buttons
            waitingMessageForm.MaximizeBox = false;
            waitingMessageForm.MinimizeBox = false;
            // With no control box the user cannot close the form, so the caller must close or hide
            // the returned form.
            waitingMessageForm.ControlBox = false;

            // Change formatting
            waitingMessageForm.Name = "WaitingForm";
            waitingMessageForm.ShowInTaskbar = false;
            waitingMessageForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

            //Display the Waiting Message form
            waitingMessageForm.Show ();
            // Forces an immediate repaint so the message appears even if the UI thread stays busy
            // loading the editor before it pumps messages again.
            waitingMessageForm.Invalidate ();
            waitingMessageForm.Update ();

            // The return to the caller provides the ability to close the Waiting Message form
            return waitingMessageForm;
        }

        /// <summary>
        /// Handles the Tick event of the WaitFormTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void WaitFormTimer_Tick (System.Object sender, System.EventArgs e)
        {
            // Get a reference to the sender timer
            var timer = sender as System.Windows.Forms.Timer;
            // Only a Windows Forms timer whose Tag holds the form can hide it; the timer is
            // stopped in any case, so the handler acts on the first tick only.
            if (timer != null)
            {
                // ... so we can get the Waiting Message form from the timer's tag
                var form = timer.Tag as System.Windows.Forms.Form;
                if (form != null)
                {
                    // ... and hide it
                    form.Hide ();
                }

                // Now stop the timer becuase we do not need more events
                timer.Stop ();
            }
        }
        #endregion

        #region   SynchronizeWithCurrentEntityTypeProperties 

        private static void SynchronizeWithCurrentEntityTypeProperties (EntityTypeCollection entityTypes)
        {
            // A null collection is ignored rather than treated as an error.
            if (entityTypes == null)
            {
                return;
            }
            foreach (var eType in entityTypes)
            {
                eType.SynchronizeWithCurrentEntityTypeProperties ();
            }
        }

        #endregion
        
        #region   GetImageStream

        private static System.IO.MemoryStream GetImageStream (string imageTypeName, string imageTypeNameSuffix)
        {
            System.IO.MemoryStream returnVal = null;
            // Returns null when the name is null or whitespace; otherwise the suffix is appended
            // to build the resource key. The stream's position is left at the end after Save, so
            // readers must rewind it.
            if (!string.IsNullOrWhiteSpace (imageTypeName))
            {
                imageTypeName = imageTypeName + imageTypeNameSuffix;
                returnVal = new System.IO.MemoryStream ();
                ((System.Drawing.Bitmap)LormeNix.EntityTypes.Utility.ResourceHelper.GetImage (imageTypeName)).Save (returnVal, System.Drawing.Imaging.ImageFormat.Png);
            }
            return returnVal;
        }
        #endregion
 
        #endregion
    }
}
