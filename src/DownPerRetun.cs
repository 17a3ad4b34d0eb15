/// <summary>
/// Progress callback receiving a float _per plus now and max counts.
/// </summary>
public delegate void DownPerReturn(float _per, int now, int max);
