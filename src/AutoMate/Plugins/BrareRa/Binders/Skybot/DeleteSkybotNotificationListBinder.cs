namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that deletes a notification list.
    /// </summary>
    public class DeleteSkybotNotificationListBinder : SessionBinder
    {
        /// <summary>The notification list's name, as entered.</summary>
        public string NotificationListName { get; set; }

        /// <summary>The notification list's name, resolved.</summary>
        public string RNotificationListName { get; set; }
    }
}
