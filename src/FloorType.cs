/// <summary>
/// Tile kinds, in the order of the level files' type codes 0 to 9 (GameManager.LoadLevel).
/// </summary>
public enum FloorType
{
    Normal,
    Disposable,
    Destination,
    Weak,
    LandingZone,
    Transport,
    Trigger,
    XTrigger,
    MoveFloor,
    Mystery
}
