/*
 * Owns or wraps the DevExpress BarManager that bar items are created against; item constructors
 * that take a manager pass its Manager to DevExpress.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace LormeNix.DevEx.Structure.BarItems
{
      /// <summary>
      /// Wraps a BarManager; ToLormeNix makes a new wrapper per call, so several wrappers can share
      /// one manager.
      /// </summary>
      public class LormeNixDevExBarManager
      {
            BarManager _barManager;

            public LormeNixDevExBarManager()
            {
                  _barManager = new BarManager();
            }

            public LormeNixDevExBarManager(IContainer container)
            {
                  // The container is passed straight to the DevExpress constructor.
                  _barManager = new BarManager(container);
            }

            LormeNixDevExBarManager(BarManager manager)
            {
                  _barManager = manager;
            }

            internal static LormeNixDevExBarManager ToLormeNix(BarManager manager)
            {
                  return new LormeNixDevExBarManager(manager);
            }

            /// <summary>
            /// Internal, so only this library reaches the raw BarManager; item wrappers use it when
            /// building their inner items.
            /// </summary>
            internal BarManager Manager
            {
                  get
                  {
                        return _barManager;
                  }
            }

            public Control Form
            {
                  get
                  {
                        return _barManager.Form;
                  }
                  set
                  {
                        // Sets the control the manager is attached to; it reads and writes the
                        // inner manager, so every wrapper over that manager sees the change.
                        _barManager.Form = value;
                  }
            }
      }
}
