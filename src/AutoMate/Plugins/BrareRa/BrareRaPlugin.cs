namespace AutoMate.Plugins.BrareRa
{
    /// <summary>
    /// The plug-in's definition, named by the runtime entry class.
    /// </summary>
    public class BrareRaPlugin
    {
    }
}
