// Stand-in for Apex Path's Apex.Common attribute types (AttributeMask, EntityAttributesEnumAttribute) that src/Apex/ApexInterfaces.cs refers to.
using System;

namespace Apex.Common
{
	/// <summary>
	/// A set of entity attribute flags; 0 is no attributes.
	/// </summary>
	public struct AttributeMask
	{
		public readonly int value;

		public AttributeMask(int value)
		{
			this.value = value;
		}
	}

	/// <summary>
	/// Marks an enum as the entity attribute set.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
	public sealed class EntityAttributesEnumAttribute : Attribute
	{
	}
}
