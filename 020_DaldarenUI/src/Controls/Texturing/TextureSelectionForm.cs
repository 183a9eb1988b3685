using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Shared;
using Daldaren.Shared.Graphics3D.Texturing;

namespace Daldaren.UI.Controls.Texturing
{
    /// <summary>
    /// The projection view's texture tool (its console's TextureTool): whether textures are shown,
    /// the texture laid on primitives of no kind of their own, and for each kind of primitive in
    /// the model (the colour entries whose mask the model's primitives use) the texture laid on it
    /// and whether its own colour is blended in. The texture definitions are kept as given.
    /// </summary>
    public class TextureSelectionForm : Form
    {
        private const string NoTexture = "";

        private readonly ProjectionViewTextureSettings _settings;
        private readonly CheckBox _enableTextures;
        private readonly ComboBox _defaultTexture;
        private readonly DataGridView _associations;

        public TextureSelectionForm(ProjectionViewTextureSettings settings, Mask modelMask)
        {
            _settings = settings ?? new ProjectionViewTextureSettings();
            Text = "Textures";
            StartPosition = FormStartPosition.CenterParent;
            Width = 520;
            Height = 420;

            string[] textureIDs = new[] { NoTexture }
                .Concat((_settings.TextureDefinitions ?? new TextureDefinition[0]).Where(d => d != null && !string.IsNullOrEmpty(d.TextureID)).Select(d => d.TextureID))
                .Distinct().ToArray();

            _enableTextures = new CheckBox { Text = "Show textures", Checked = _settings.EnableTextures, Dock = DockStyle.Top };

            Label defaultLabel = new Label { Text = "Default texture", Dock = DockStyle.Top, AutoSize = true };
            _defaultTexture = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
            _defaultTexture.Items.AddRange(textureIDs);
            _defaultTexture.SelectedItem = textureIDs.Contains(_settings.DefaultTextureID ?? NoTexture) ? (_settings.DefaultTextureID ?? NoTexture) : NoTexture;

            _associations = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            _associations.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Primitive", ReadOnly = true });
            DataGridViewComboBoxColumn textureColumn = new DataGridViewComboBoxColumn { HeaderText = "Texture" };
            textureColumn.Items.AddRange(textureIDs);
            _associations.Columns.Add(textureColumn);
            _associations.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Blend colour" });

            foreach (KeyValuePair<string, PrimitiveTextureAssociation> row in GetRows(modelMask))
            {
                string textureID = row.Value != null && textureIDs.Contains(row.Value.TextureID) ? row.Value.TextureID : NoTexture;
                bool blend = row.Value == null || row.Value.ApplyPrimitiveColor;
                _associations.Rows.Add(row.Key, textureID, blend);
            }

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(_associations);
            Controls.Add(_defaultTexture);
            Controls.Add(defaultLabel);
            Controls.Add(_enableTextures);
            Controls.Add(buttons);
        }

        /// <summary>
        /// The image file of a texture definition's image path; null when there is none.
        /// </summary>
        public static ImageResource GetImageResource(string imageResourcePath)
        {
            return ImageResource.Find(imageResourcePath);
        }

        /// <summary>
        /// The settings as the form shows them: the definitions given, the choices made, and an
        /// association for each kind of primitive given a texture.
        /// </summary>
        public ProjectionViewTextureSettings GetTextureSettings()
        {
            _associations.EndEdit();
            ProjectionViewTextureSettings result = new ProjectionViewTextureSettings
            {
                ExternalTexturePath = _settings.ExternalTexturePath,
                EnableTextures = _enableTextures.Checked,
                DefaultTextureID = (_defaultTexture.SelectedItem as string) ?? NoTexture,
                TextureDefinitions = _settings.TextureDefinitions
            };

            List<PrimitiveTextureAssociation> chosen = new List<PrimitiveTextureAssociation>();
            foreach (DataGridViewRow row in _associations.Rows)
            {
                string primitiveType = row.Cells[0].Value as string;
                string textureID = row.Cells[1].Value as string;
                if (string.IsNullOrEmpty(primitiveType) || string.IsNullOrEmpty(textureID))
                    continue;
                chosen.Add(new PrimitiveTextureAssociation
                {
                    PrimitiveType = primitiveType,
                    TextureID = textureID,
                    ApplyPrimitiveColor = row.Cells[2].Value is bool && (bool)row.Cells[2].Value
                });
            }
            result.TextureAssociations = chosen.ToArray();
            return result;
        }

        // The kinds of primitive listed, by invariant name, with their association so far (null
        // for none): those of the model, then those associated already.
        private IEnumerable<KeyValuePair<string, PrimitiveTextureAssociation>> GetRows(Mask modelMask)
        {
            Dictionary<string, PrimitiveTextureAssociation> existing = new Dictionary<string, PrimitiveTextureAssociation>();
            foreach (PrimitiveTextureAssociation association in _settings.TextureAssociations ?? new PrimitiveTextureAssociation[0])
            {
                if (association != null && association.PrimitiveType != null && !existing.ContainsKey(association.PrimitiveType))
                    existing.Add(association.PrimitiveType, association);
            }

            HashSet<string> listed = new HashSet<string>();
            foreach (RuntimeDrawingData data in RuntimeDrawingDataManager.ColorRuntimeDrawingData)
            {
                if (data == null || string.IsNullOrEmpty(data.InvariantName) || (data.Mask & modelMask).IsZero || !listed.Add(data.InvariantName))
                    continue;
                PrimitiveTextureAssociation association;
                existing.TryGetValue(data.InvariantName, out association);
                yield return new KeyValuePair<string, PrimitiveTextureAssociation>(data.InvariantName, association);
            }
            foreach (KeyValuePair<string, PrimitiveTextureAssociation> pair in existing)
            {
                if (listed.Add(pair.Key))
                    yield return pair;
            }
        }
    }
}
