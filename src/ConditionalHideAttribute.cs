/*
 * Property attribute holding up to two source field names and two flags, HideInInspector and
 * Inverse, for an inspector drawer to read.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Field | System.AttributeTargets.Property, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute {

	/// <summary>
	/// An empty string means no source field; the bool-only constructor sets it this way.
	/// </summary>
	public string ConditionalSourceField = "";
	/// <summary>
	/// No constructor sets the second source field; it can only be assigned as a named argument.
	/// </summary>
	public string ConditionalSourceField2 = "";
	public bool HideInInspector = false;
	public bool Inverse = false;

	public ConditionalHideAttribute(string conditionalSourceField) {
		ConditionalSourceField = conditionalSourceField;
		HideInInspector = false;
		Inverse = false;
	}

	public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector) {
		ConditionalSourceField = conditionalSourceField;
		HideInInspector = hideInInspector;
		Inverse = false;
	}

	public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse) {
		ConditionalSourceField = conditionalSourceField;
		HideInInspector = hideInInspector;
		Inverse = inverse;
	}

	public ConditionalHideAttribute(bool hideInInspector = false) {
		ConditionalSourceField = "";
		HideInInspector = hideInInspector;
		Inverse = false;
	}

}
