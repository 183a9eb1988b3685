/*
 * Checks report script written in Visual Basic by compiling it on demand, and lets the designer
 * accept the script only when it compiles. The constructor copies the code object's source into an
 * editable buffer, and the buffer is written back only by the OK command. Both OK and syntax check
 * call IsCodeValid, which fills Messages with compiler errors. Selecting an error and running
 * SelectErrorCommand highlights the matching line in the supplied TextBox. Error line numbers are
 * shifted so they point into the user's text rather than into the generated wrapper class.
 */
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic;

namespace LormeNix.Reporting.ViewModel.Designer
{
    internal class CodeEditorViewModel : BaseViewModel
    {
        DesignCode _designCode;
        ICollection<DesignCodeModule> _modules;
        ICollection<DesignReportClass> _classes;
        string _code;
        ObservableCollection<CompilerError> _messages;
        CompilerError _selectedError;

        /// <summary>
        /// Shared by every editor instance and only ever incremented, so each validation in the
        /// process gets a distinct class name.
        /// </summary>
        static long _uniqueNameSeed;

        #region Public API

        public CodeEditorViewModel(DesignCode code, ICollection<DesignCodeModule> modules, ICollection<DesignReportClass> classes)
        {
            _designCode = code;
            _modules = modules;
            _classes = classes;
            // Edits go to this copy, so DesignCode.Source stays unchanged until the OK command
            // succeeds.
            _code = _designCode.Source;
            _messages = new ObservableCollection<CompilerError>();
            _selectedError = null;
        }

        public DesignCode DesignCode
        {
            get { return _designCode; }
        }

        public ICollection<DesignCodeModule> DesignModules
        {
            get { return _modules; }
        }

        private ICollection<DesignReportClass> DesignClasses
        {
            get { return _classes; }
        }

        public string Code
        {
            get 
            {
                return _code; 
            }
            set
            {
                // Raises a change notification only when the text really changes; setting the same
                // string again is silent.
                if (_code != value)
                {
                    _code = value;
                    OnNonEntityPropertyChanged("Code");
                }
            }
        }

        public ObservableCollection<CompilerError> Messages
        {
            get
            {
                return _messages;
            }
        }

        public CompilerError SelectedError
        {
            get
            {
                return _selectedError;
            }
            set
            {
                if (_selectedError != value)
                {
                    _selectedError = value;
                    OnNonEntityPropertyChanged("SelectedError");
                }
            }
        }

        ICommand _OkCommand;
        public ICommand OkCommand
        {
            get
            {
                // Each command is created on first access and reused, so bindings always get the
                // same instance.
                if (_OkCommand == null)
                {
                    _OkCommand = new OkCmd(this);
                }
                return _OkCommand;
            }
        }

        ICommand _CheckSyntaxCommand;
        public ICommand CheckSyntaxCommand
        {
            get
            {
                if (_CheckSyntaxCommand == null)
                {
                    _CheckSyntaxCommand = new CheckSyntaxCmd(this);
                }
                return _CheckSyntaxCommand;
            }
        }

        ICommand _SelectErrorCommand;
        public ICommand SelectErrorCommand
        {
            get
            {
                if (_SelectErrorCommand == null)
                {
                    _SelectErrorCommand = new SelectErrorCmd(this);
                }
                return _SelectErrorCommand;
            }
        }

        #endregion

        class OkCmd : BaseCommand<CodeEditorViewModel>
        {
            public OkCmd(CodeEditorViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                // On invalid code the errors are left in Messages and the editor stays open with
                // Source untouched; otherwise Close(true) is called and the edited text is copied
                // into the code object.
                if (this.ViewModel.IsCodeValid())
                {
                    this.ViewModel.Close(true);
                    this.ViewModel.DesignCode.Source = this.ViewModel.Code;
                }
            }
        }

        class CheckSyntaxCmd : BaseCommand<CodeEditorViewModel>
        {
            public CheckSyntaxCmd(CodeEditorViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                if (this.ViewModel.IsCodeValid())
                {
                    MessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("MessageBox_SyntaxValid"),
                        ReportingResourceHelper.GetResourceString("MessageBox_SyntaxValidTitle"),
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        class SelectErrorCmd : BaseCommand<CodeEditorViewModel>
        {
            public SelectErrorCmd(CodeEditorViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                // The parameter must be the editor TextBox itself; any other parameter, or no
                // selected error, does nothing.
                TextBox code = parameter as TextBox;
                if (code != null && this.ViewModel.SelectedError != null)
                {
                    SelectLine(this.ViewModel.SelectedError.Line, code);
                }
            }

            private void SelectLine(int lineNumber, TextBox codeText)
            {
                int lineIndex = System.Math.Max(0, System.Math.Min(lineNumber - 1, codeText.LineCount - 1));
                int pos = codeText.GetCharacterIndexFromLineIndex(lineIndex);
                int length = codeText.GetLineLength(lineIndex);

                codeText.ScrollToLine(lineIndex);
                codeText.Select(pos, length);
                codeText.Focus();
            }
        }

        public bool IsCodeValid()
        {
            // Cleared first so observers of Messages see only the errors from this run.
            _messages.Clear();

            // Null or empty code is never compiled and counts as valid.
            if (!string.IsNullOrEmpty(_code))
            {
                var errors = ValidateVisualBasic(_code);
                if (errors != null && errors.Count > 0)
                {
                    foreach (CompilerError error in errors)
                    {
                        _messages.Add(error);
                    }
                }
            }

            // The compiler's collection also holds warnings, flagged by IsWarning, so a warning
            // alone makes this return false.
            return _messages.Count < 1;
        }

        private CompilerErrorCollection ValidateVisualBasic(string code)
        {
            var topLineCount = 0;

            // For example, the first call in a process produces the class name MyClass1.
            var c = System.Threading.Interlocked.Increment(ref _uniqueNameSeed).ToString();
            var s = "MyClass" + c;

            var lines = new List<string>();

            // Nested Class approach for creating a uniquely named class
            lines.Add("Imports System");
            lines.Add("Imports Microsoft.VisualBasic");
            lines.Add("Imports System.Convert");
            lines.Add("Imports System.Math");
            lines.Add("Imports LormeNix.Reporting.ReportEngine.Core");

            lines.Add("Namespace fyiReporting.vbgen");
            lines.Add("Public Class " + s);

            // Forms code requires the Code Property for the following to work
            lines.Add("Private Shared _report As CodeReport");
            lines.Add("Sub New()");
            lines.Add("End Sub");
            lines.Add("Sub New(byVal def As Report)");
            lines.Add(s + "._report = New CodeReport(def)");
            lines.Add("End Sub");
            lines.Add("Public Shared ReadOnly Property Report As CodeReport");
            lines.Add("Get");
            lines.Add("Return " + s + "._report");
            lines.Add("End Get");
            lines.Add("End Property");

            // Records the wrapper size, 18 lines, so compiler line numbers can be mapped back to
            // the user's lines afterwards.
            topLineCount = lines.Count;

            var sourceBuilder = new System.Text.StringBuilder();
            using (StringReader sr = new StringReader(code))
            {
                // Peek returns -1 only at the end of the text. ReadLine strips the line endings,
                // which the loop below puts back as Environment.NewLine.
                while (sr.Peek() >= 0)
                {
                    // Add each script line
                    string line = sr.ReadLine();
                    lines.Add(line);
                }
            }

            // End of added lines required to make code work
            lines.Add("End Class");
            lines.Add("End Namespace");

            foreach (string line in lines)
            {
                sourceBuilder.Append(line);
                sourceBuilder.Append(System.Environment.NewLine);
            }

            var provider = new VBCodeProvider();
            
            var cp = new System.CodeDom.Compiler.CompilerParameters();
            cp.ReferencedAssemblies.Add("System.dll");
            string anAppDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
            string anAssemblyPath = Path.Combine(anAppDirectory, "LormeNix.Reporting.ReportEngine.dll");
            cp.ReferencedAssemblies.Add(anAssemblyPath);

            // Each designer module's CodeModule value is added as a reference, so script that uses
            // those modules compiles.
            foreach (var designerModule in _modules)
            {
                cp.ReferencedAssemblies.Add(designerModule.CodeModule);
            }
            cp.GenerateExecutable = false;
            cp.GenerateInMemory = false;
            // The output goes to a temp file registered with keepFile false, so TempFiles.Delete
            // in the finally block removes it.
            cp.OutputAssembly = cp.TempFiles.AddExtension("dll", false);
            cp.IncludeDebugInformation = false;

            CompilerResults results;
            try
            {
                results = provider.CompileAssemblyFromSource(cp, sourceBuilder.ToString());
            }
            finally
            {
                provider.Dispose();
                cp.TempFiles.Delete();
            }

            if (results.Errors != null)
            {
                foreach (CompilerError err in results.Errors)
                {
                    // Reduce line errors by size of extra lines added
                    err.Line = System.Math.Max(0, err.Line - topLineCount);
                }
            }

            return results.Errors;
        }
    }
}
