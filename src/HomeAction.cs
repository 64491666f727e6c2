/// <summary>
/// What the character on the home screen is doing.
/// </summary>
public enum HomeAction
{
    Tired,
    Fine,
    Warning,
    Walk,
    Run,
    Stop,
    Dogeza,
}
