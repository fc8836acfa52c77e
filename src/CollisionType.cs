/// <summary>
/// Lists collision shapes, Box, Sector and Projectile, between None (0) and Max (4).
/// </summary>
public enum CollisionType
{
	None,
	Box,
	Sector,
	Projectile,
	Max
}
