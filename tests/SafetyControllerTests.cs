/*
 * Runs the scenario runner on a fixed standard input, then checks the lines it prints and the
 * lines it refuses.
 */
using System;
using System.IO;
using Xunit;

// Main's inputs and outputs are static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SafetyControllerTests
{
	[Fact]
	public void ScenarioRunsOneCycleALineAndRefusesBadLines()
	{
		TextWriter standardOutput = Console.Out, standardError = Console.Error;
		var output = new StringWriter();
		var error = new StringWriter();
		Console.SetIn(new StringReader("0 SM2SafeModuleOk=1 gbSInEStopPanel=1 gbSInEStopExt=1\n50\n60 gbSOuEStopOk=1\n\nx\n70 gbSInEStopExt=2\n"));
		Console.SetOut(output);
		Console.SetError(error);
		try
		{
			SafetyController.Main(new string[0]);
		}
		finally
		{
			Console.SetOut(standardOutput);
			Console.SetError(standardError);
		}

		string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(2, lines.Length);
		// Outputs print in the order of Main's field metadata tokens, so this assertion needs
		// gbOuRelEStopOk to come first.
		Assert.StartsWith("0 gbOuRelEStopOk=0 ", lines[0]);
		Assert.Contains(" gbSOuEStopOk=1", lines[0]);
		Assert.StartsWith("50 gbOuRelEStopOk=1 ", lines[1]);
		string[] refused = error.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(3, refused.Length);
		Assert.StartsWith("line 3:", refused[0]);
		Assert.StartsWith("line 5:", refused[1]);
		Assert.StartsWith("line 6:", refused[2]);
	}
}
