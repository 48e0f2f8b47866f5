/// <summary>
/// A parameterless, void-returning callback type; listeners receive no pause state.
/// </summary>
public delegate void delegatePauseCallback();
