/// <summary>
/// Boss animations; BossSpine plays them under their own names.
/// </summary>
public enum BossMove
{
    idle,
    anger00,
    anger01,
    finish_move,
}
