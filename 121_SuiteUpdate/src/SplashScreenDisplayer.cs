using System;
using System.Windows.Forms;

namespace SuiteUpdate
{
    /// <summary>
    /// Shows one splash form at a time on the calling thread and hands status text to it through
    /// ISplashForm.
    /// </summary>
    internal static class SplashScreenDisplayer
    {
        private static Form _form;

        public static void Show(Type formType)
        {
            Close();
            _form = (Form)Activator.CreateInstance(formType);
            _form.Show();
            _form.Refresh();
        }

        public static string Status
        {
            set
            {
                if (_form is ISplashForm splash)
                {
                    splash.SetStatusInfo(value);
                    _form.Refresh();
                }
            }
        }

        public static void Close()
        {
            if (_form != null)
            {
                _form.Close();
                _form.Dispose();
                _form = null;
            }
        }
    }
}
