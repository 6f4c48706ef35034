/// <summary>
/// Holds a named part of a time cycle with its length and OTEase value.
/// </summary>
public class OTTimeCyclePart
{ 
	public string name;
	public float length;
	public OTEase ease;
	
	public OTTimeCyclePart(string name, float length, OTEase ease)
	{
		this.name = name;
		this.length = length;
		this.ease = ease;
	}
}
