namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that reads a notification list's definition.
    /// </summary>
    public class GetSkybotNotificationListBinder : SessionBinder
    {
        /// <summary>The notification list's name, as entered.</summary>
        public string NotificationListName { get; set; }

        /// <summary>The notification list's name, resolved.</summary>
        public string RNotificationListName { get; set; }

        /// <summary>The task variable that receives the answer, as entered.</summary>
        public string ResultVariable { get; set; }

        /// <summary>The task variable that receives the answer, resolved.</summary>
        public string RResultVariable { get; set; }
    }
}
