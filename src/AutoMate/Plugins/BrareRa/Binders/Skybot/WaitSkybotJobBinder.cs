namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that waits for a job instance.
    /// </summary>
    public class WaitSkybotJobBinder : SessionBinder
    {
        /// <summary>The instance to wait for, as entered.</summary>
        public string InstanceID { get; set; }

        /// <summary>The instance to wait for, resolved.</summary>
        public string RInstanceID { get; set; }

        /// <summary>The timeout in seconds (empty or -1: none), as entered.</summary>
        public string TimeOut { get; set; }

        /// <summary>The timeout in seconds (empty or -1: none), resolved.</summary>
        public string RTimeOut { get; set; }

        /// <summary>The task variable that receives the answer, as entered.</summary>
        public string ResultVariable { get; set; }

        /// <summary>The task variable that receives the answer, resolved.</summary>
        public string RResultVariable { get; set; }
    }
}
