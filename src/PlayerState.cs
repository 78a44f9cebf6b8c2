/// <summary>
/// Whether the player is riding or on foot.
/// </summary>
public enum PlayerState {
    Ride, Walk
}
