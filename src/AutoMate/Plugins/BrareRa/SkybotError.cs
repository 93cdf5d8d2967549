namespace AutoMate.Plugins.BrareRa
{
    /// <summary>
    /// The error codes the scheduler activities raise.
    /// </summary>
    public enum SkybotError
    {
        /// <summary>The session could not be built, or a request on it failed.</summary>
        ErrorCreatingSession,

        /// <summary>The session is not valid, or a request on it failed.</summary>
        CSKY0001_SessionInvalid,

        /// <summary>A request on the session failed.</summary>
        SkybotSessionError,

        /// <summary>Waiting for a job suite failed.</summary>
        SkybotWaitJobSuiteFailed
    }
}
