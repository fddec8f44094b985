/// <summary>
/// The six surfers by index, Axle 0 to You 5, then None.
/// </summary>
public enum SurferID {
	Axle,
	Biff,
	Sergio,
	Slater,
	SurfAce,
	You,
	None
}
