namespace MelbeTra.NVR.AddIn
{
    // Thread Worker.
    internal delegate void Worker();
}
