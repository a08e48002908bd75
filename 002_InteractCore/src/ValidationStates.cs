namespace Fensatix.Interact.Validation
{
    /*!
        \brief This enum defines the states of the Validation Anchor.
    */
    public enum ValidationStates { Invalid, StartingUp, ValidatingApp, DownloadingApp, Running }
}
