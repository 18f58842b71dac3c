namespace SlimMath2d
{
	public enum ContainmentType
	{
        Disjoint,
		Contains,
		Intersects
		//This enumeration is designed to be consistent with it's XNA equivalent
	}
}
