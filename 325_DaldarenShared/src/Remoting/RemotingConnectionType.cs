namespace Daldaren.Shared.Remoting
{
    /// <summary>
    /// How the program reaches the suite's services (the remoting settings of the main program).
    /// </summary>
    public enum RemotingConnectionType
    {
        Local,
        TCP,
        IPC,
        LoopBack
    }

    /// <summary>
    /// Reports a line of progress (the splash screen's text) while the services start.
    /// </summary>
    public delegate void StatusDelegate(string status);
}
