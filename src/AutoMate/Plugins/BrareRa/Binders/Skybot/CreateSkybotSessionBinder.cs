namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that opens a named session.
    /// </summary>
    public class CreateSkybotSessionBinder : SessionBinder
    {
    }
}
