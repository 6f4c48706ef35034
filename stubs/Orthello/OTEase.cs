// Stand-in for the Orthello 2D plugin: OTEase, the easing a time cycle part is given; nothing
// in the game eases through it.
public class OTEase
{
}
