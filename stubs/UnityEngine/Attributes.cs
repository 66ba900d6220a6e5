// Stand-in for the engine's script attributes (not the engine): the ones the scripts name.
using System;

namespace UnityEngine
{
	/// <summary>AddComponent adds the named component first when it is missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type __requiredComponent) { m_Type0 = __requiredComponent; }
	}

	/// <summary>Instantiate copies a script's private field that has it.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
