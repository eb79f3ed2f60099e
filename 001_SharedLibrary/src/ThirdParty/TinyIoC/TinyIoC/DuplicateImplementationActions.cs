namespace TinyIoC {
    /// <summary>
    /// What to do when registering a duplicate implementation
    /// </summary>
    public enum DuplicateImplementationActions {
        RegisterSingle,

        RegisterMultiple,

        /// <summary>
        /// Throws an exception when attempting a duplicate registration
        /// </summary>
        Fail
    }

    public enum NamedResolutionFailureActions
    {
        AttemptUnnamedResolution,
        Fail
    }

    public enum UnregisteredResolutionActions
    {
        AttemptResolve,

        Fail,

        GenericsOnly
    }
}
