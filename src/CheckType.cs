/// <summary>
/// Lists the check states: none, loading, error and complete.
/// </summary>
public enum CheckType {
    None,
    Loading,
    Error,
    Complete
}
