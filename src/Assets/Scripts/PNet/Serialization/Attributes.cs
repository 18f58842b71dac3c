using System;
using PNet;

public class DontGenerateSerializersAttribute : System.Attribute
{
}

/// <summary>
/// attribute for classes that are in need of serializers
/// </summary>
public class GenerateSerializersAttribute : System.Attribute
{
    public System.Type Specialization = null;
    public GenerateSerializersAttribute()
    {
    }
    public GenerateSerializersAttribute(System.Type specialization)
    {
        Specialization = specialization;
    }
}

/// <summary>
/// attribute for arrays that are in need of serializers
/// </summary>
public class GenerateArraySerializersAttribute : System.Attribute
{
}
