// Stand-in for the safety controller library's field kinds: what a marked field is to the controller.
public enum FieldType
{
	Input,
	Output,
	Constant,
	System,
	Variable,
	StandardInput,
	StandardOutput,
	SafeInput,
	SafeOutput
}
