namespace JoystickProcess.Define
{
    /// <summary>
    /// Kind of function a RetrunData carries; the code names no kinds yet.
    /// </summary>
    public enum FunctionTypes
    {
    }
}
