/// <summary>
/// Directions.
/// </summary>
public enum Directions
{
	/// <summary>
	/// Explicit values pin each direction to a fixed integer for casts.
	/// </summary>
	left = 0,
	right = 1,
	forward = 2,
	back = 3
}
