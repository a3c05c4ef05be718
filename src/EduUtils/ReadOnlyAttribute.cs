using System;
using UnityEngine;

/// <summary>Marks a field as shown but not editable in the inspector; it has no effect at run time.</summary>
[AttributeUsage(AttributeTargets.Field)]
public class ReadOnlyAttribute : PropertyAttribute
{
}
