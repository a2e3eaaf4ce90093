/// <summary>
/// Movement state for a bending quad, plus a global town quality value.
/// </summary>
public struct QuadMovement {
    public bool _IsBending;
    public float _enterOffset;
    public float _exitOffset;
    public float offset;
    public float t;
}

public static class TownData {
    public static float Town_Quality;
}
