/// <summary>
/// The action a reel cell stands for.
/// </summary>
public enum PictureType
{
    Apologize,
    Hide,
    Coax,
    Hyouta,
}
