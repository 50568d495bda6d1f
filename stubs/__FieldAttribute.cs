using System;

// Stand-in for the safety controller library's field attribute. It keeps what the controller sets
// a field up with; the I/O address and the last flag are not used here.
[AttributeUsage(AttributeTargets.Field)]
public class __FieldAttribute : Attribute
{
	public FieldType Type { get; }
	// A constant's value; 0 for inputs, outputs and system fields.
	public int InitialValue { get; }

	public __FieldAttribute(FieldType type, int initialValue, int module, int channel, bool flag)
	{
		Type = type;
		InitialValue = initialValue;
	}
}
