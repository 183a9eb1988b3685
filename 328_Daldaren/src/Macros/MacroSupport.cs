/*
 * Records and replays dialog interactions as macros. An Instruction stores, in order, the
 * DialogState of each dialog seen, along with free-text diagnostics, and replays them when
 * PositionToStart is called and then GetNextDialogState once per dialog. PlayerStack and
 * RecorderStack keep process-wide static stacks of active players and recorders, so macros can
 * nest, and only the top of each stack receives calls. MacroTraceListener feeds Trace output into
 * the top recorder as diagnostics.
 */
namespace Daldaren.Macros
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Raised when a stored macro cannot be replayed as recorded; the message is always the type
    /// name, so the details live in the inner exception.
    /// </summary>
    public class MacroFormatException : Exception
    {
        public MacroFormatException(Exception innerException)
            : base(typeof(MacroFormatException).Name, innerException)
        {
        }
    }

    [Serializable]
    public class Instruction
    {
        private StringCollection _diagnostics;
        private ArrayList _dialogStates;
        /// <summary>
        /// Not serialized, so a deserialized Instruction starts at index 0, the default for int.
        /// </summary>
        [NonSerialized()]
        private int _currentIndex;

        public int CountDialogStates
        {
            get
            {
                return _dialogStates.Count;
            }
        }

        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
        }

        public Instruction()
        {
            _diagnostics = new StringCollection();
            _dialogStates = new ArrayList();
            _currentIndex = 0;
        }

        public void RecordDiagnostic(string diagnostic)
        {
            _diagnostics.Add(diagnostic);
        }

        public int RecordDialogState(DialogState dialogState)
        {
            // ArrayList.Add returns the new item's index, so after recording the cursor points at
            // the last state, not past it; call PositionToStart before replaying.
            return (_currentIndex = _dialogStates.Add(dialogState));
        }

        public void PositionToStart()
        {
            _currentIndex = 0;
        }

        /// <summary>
        /// Returns states in recording order and advances the cursor; asking past the end means the
        /// macro holds fewer states than the dialogs being replayed, and this is reported as a
        /// MacroFormatException.
        /// </summary>
        public DialogState GetNextDialogState()
        {
            if (_currentIndex >= _dialogStates.Count)
            {
                throw new MacroFormatException(new IndexOutOfRangeException("Instruction.Next dialog state"));
            }

            return (DialogState)_dialogStates[_currentIndex++];
        }

        public void ExportDiagnostics(StreamWriter writer)
        {
            writer.WriteLine("**> Begin Diagnostics <**");
            // Write, not WriteLine: each diagnostic carries its own line end, as
            // MacroTraceListener.WriteLine appends one.
            foreach (string diag in _diagnostics)
                writer.Write(diag);
            writer.WriteLine("**> End Diagnostics <**");
        }

        public void ExportDialogStates(StreamWriter writer)
        {
            foreach (DialogState state in _dialogStates)
                state.Export(writer);
        }
    }

    [Serializable]
    public class DialogState
    {
        private DialogResult _result;
        private Type _type;

        public DialogResult Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        public Type DialogType
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public DialogState(Type type)
        {
            _type = type;
            _result = DialogResult.Ignore;
        }

        public DialogState(Type type, DialogResult result)
        {
            _type = type;
            _result = result;
        }

        public void Export(StreamWriter writer)
        {
            writer.WriteLine(" ");
            writer.WriteLine("--> Begin Dialog State <--");
            writer.WriteLine("\tDialog Type: " + this._type.ToString());
            writer.WriteLine("\tDialog Result: " + this._result.ToString());
            ExportDetails(writer);
            writer.WriteLine("--> End Dialog State <--");
        }

        /// <summary>
        /// Hook for subclasses to add lines inside the block, between the result line and the end
        /// marker.
        /// </summary>
        protected virtual void ExportDetails(StreamWriter writer) { }
    }

    public class PlayerStack
    {
        /// <summary>
        /// Null whenever nothing is playing; IsPlaying relies on the stack being dropped once it
        /// empties.
        /// </summary>
        private static Stack _macroStack;

        public static bool IsPlaying
        {
            get
            {
                return _macroStack != null;
            }
        }

        public static void BeginPlaying(IMacroPlayer macro)
        {
            if (_macroStack == null)
                _macroStack = new Stack();

            _macroStack.Push(macro);
        }

        public static void EndPlaying(IMacroPlayer macro)
        {
            // Pops the top player without comparing it to the argument, so Begin and End calls
            // must nest, and a BeginPlaying must come first.
            _ = (IMacroPlayer)_macroStack.Pop();

            if (_macroStack.Count == 0)
                _macroStack = null;
        }

        public static DialogState GetNextDialogState()
        {
            // Asks only the most recently begun player, and needs IsPlaying to be true.
            return ((IMacroPlayer)_macroStack.Peek()).GetNextDialogState();
        }
    }

    public class RecorderStack
    {
        private static Stack _macroStack;

        public static IMacroRecorder ActiveRecorder
        {
            get
            {
                return _macroStack == null ? null : (IMacroRecorder)_macroStack.Peek();
            }
        }

        public static bool IsRecording
        {
            get
            {
                return _macroStack != null;
            }
        }

        public static void BeginRecording(IMacroRecorder macro)
        {
            if (_macroStack == null)
                _macroStack = new Stack();

            _macroStack.Push(macro);
        }

        public static void EndRecording(IMacroRecorder macro)
        {
            _ = (IMacroRecorder)_macroStack.Pop();

            if (_macroStack.Count == 0)
                _macroStack = null;
        }

        /// <summary>
        /// Unlike the string overload, this one requires an active recorder.
        /// </summary>
        public static void Record(DialogState dialogState)
        {
            ((IMacroRecorder)_macroStack.Peek()).Record(dialogState);
        }

        public static void Record(string diagnostic)
        {
            // Diagnostics sent while nothing records are dropped silently.
            if (_macroStack != null)
            {
                ((IMacroRecorder)_macroStack.Peek()).Record(diagnostic);
            }
        }
    }

    /// <summary>
    /// Once added to the Trace listeners, it captures trace messages as diagnostics of the
    /// recording in progress.
    /// </summary>
    public class MacroTraceListener : TraceListener
    {
        public MacroTraceListener()
            : base()
        {
        }

        public override void Write(string message)
        {
            RecorderStack.Record(message);
        }

        public override void WriteLine(string message)
        {
            RecorderStack.Record(message + "\n");
        }
    }
}
