// Stand-in for DevExpress.Skins.SkinManager (DevExpress.Utils.v22.1): the skins the application knows and the assemblies that bring them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        private readonly List<System.Reflection.Assembly> _assemblies = new List<System.Reflection.Assembly>();

        public static SkinManager Default { get; } = new SkinManager();

        /// <summary>The assemblies registered as holding skins.</summary>
        public IEnumerable<System.Reflection.Assembly> Assemblies => _assemblies;

        public void RegisterAssembly(System.Reflection.Assembly assembly)
        {
            if (!_assemblies.Contains(assembly))
                _assemblies.Add(assembly);
        }
    }
}
