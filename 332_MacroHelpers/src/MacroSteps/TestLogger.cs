namespace MacroHelpers.MacroSteps
{
    /// <summary>
    /// Delegate to handle logging the test session. Can be implemented in any way needed.
    /// </summary>
    /// <param name="message"></param>
    public delegate void TestLogger(string message);
}
