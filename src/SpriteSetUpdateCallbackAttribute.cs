using System;

/// <summary>
/// Marks method as sprite update callback.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class SpriteSetUpdateCallbackAttribute : Attribute
{
}
