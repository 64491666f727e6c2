/// <summary>
/// Body poses; MemuSpine plays them on track 0 under their own names.
/// </summary>
public enum MemuBody
{
    none,
    idle,
    walk,
    run,
    joy,
    bow,
    sleep,
}
