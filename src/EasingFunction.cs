/// <summary>
/// Callback taking start, end and Value floats and returning a float.
/// </summary>
public delegate float EasingFunction(float start, float end, float Value);
