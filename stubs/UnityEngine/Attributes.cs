// Stand-in for Unity's inspector attributes UnityEngine.SerializeField and HeaderAttribute.
// SerializeField matters to Instantiate, which copies such private fields; Header only carries text.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
}
