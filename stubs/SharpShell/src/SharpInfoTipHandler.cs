// Stand-in for SharpShell's info-tip handler base. Explorer hands the handler the file under the
// pointer and asks it for the tip's text; GetInfoTip is that request: it keeps the file as
// SelectedItemPath and returns what the handler's GetInfo gives.
namespace SharpShell.SharpInfoTipHandler
{
    /// <summary>The kind of text Explorer asks for.</summary>
    public enum RequestedInfoType
    {
        /// <summary>The tip shown when the pointer rests on the file.</summary>
        InfoTip
    }

    /// <summary>Base of a shell extension that gives the info tip of a file.</summary>
    public abstract class SharpInfoTipHandler
    {
        /// <summary>The path of the file the tip is asked for.</summary>
        protected string SelectedItemPath { get; private set; }

        /// <summary>Returns the text of the requested kind for SelectedItemPath.</summary>
        protected abstract string GetInfo(RequestedInfoType infoType, bool singleLine);

        /// <summary>Explorer's request: the text of the given kind for the file at selectedItemPath.</summary>
        public string GetInfoTip(string selectedItemPath, RequestedInfoType infoType, bool singleLine)
        {
            SelectedItemPath = selectedItemPath;
            return GetInfo(infoType, singleLine);
        }
    }
}
