/// <summary>
/// Pairs a particle's sprite with its velocity vector.
/// </summary>
struct Particle
{
	public GameSprite gsImage;
	public GameVector v2Velocity;
}
