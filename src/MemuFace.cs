/// <summary>
/// Face poses; MemuSpine plays them on track 1 as "0" + number + "_" + name, e.g. "01_normal".
/// </summary>
public enum MemuFace
{
    none,
    normal,
    cry,
    panic,
    serious,
    sleep,
    shy,
    bow,
}
