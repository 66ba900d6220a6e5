using System;

/// <summary>
/// Marks class to be excluded from HandlerList.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ExcludeFromHandlerListAttribute : Attribute
{
}
