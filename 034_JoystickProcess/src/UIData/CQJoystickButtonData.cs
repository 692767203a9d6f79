namespace JoystickProcess.UIData
{
    /// <summary>
    /// One joystick button shown by the setting screen; the screen reads no fields of it yet.
    /// </summary>
    public class CQJoystickButtonData
    {
    }
}
