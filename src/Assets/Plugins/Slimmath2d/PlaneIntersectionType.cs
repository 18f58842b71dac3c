namespace SlimMath2d
{
	public enum PlaneIntersectionType
	{
		Back,
		Front,
		Intersecting
		//This enumeration is designed to be consistent with it's XNA equivalent
	}
}
