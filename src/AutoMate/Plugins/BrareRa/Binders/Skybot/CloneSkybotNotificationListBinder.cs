namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that clones a notification list.
    /// </summary>
    public class CloneSkybotNotificationListBinder : SessionBinder
    {
        /// <summary>The notification list's name, as entered.</summary>
        public string NotificationListName { get; set; }

        /// <summary>The notification list's name, resolved.</summary>
        public string RNotificationListName { get; set; }

        /// <summary>The copy's name, as entered.</summary>
        public string NotificationListNewName { get; set; }

        /// <summary>The copy's name, resolved.</summary>
        public string RNotificationListNewName { get; set; }
    }
}
