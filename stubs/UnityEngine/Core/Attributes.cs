// Stands in for Unity's script attributes (serialization, inspector and component requirements).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName, menuName;
		public int order;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	/// <summary>Stand-in only (not Unity): the asset/serialization key of a field whose C# name
	/// differs, e.g. Image's m_FillAmount is read from JSON "fillAmount".</summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class SerializedNameAttribute : Attribute
	{
		public readonly string Name;
		public SerializedNameAttribute(string name) { Name = name; }
	}
}
