using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

// Stand-in for the safety controller, a device: it sets a program's blocks up as the controller
// does, then runs _Automat.Main once a line of a scenario read from standard input.
public static class SafetyController
{
	public static object Load(Type type)
	{
		object block = Activator.CreateInstance(type);
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
		{
			__FieldAttribute attribute = field.GetCustomAttribute<__FieldAttribute>();
			if (attribute != null)
				field.SetValue(block, Convert.ChangeType(attribute.InitialValue, field.FieldType));
			else if (!field.IsStatic && field.FieldType.IsClass)
				field.SetValue(block, Load(field.FieldType));
		}
		type.GetMethod("__coldstart")?.Invoke(block, null);
		return block;
	}

	// A line is "<time in ms> [<input>=<0|1> ...]"; it sets the inputs, runs one cycle and prints
	// the time and every output. A line that can't be read runs no cycle.
	public static void Main(string[] args)
	{
		var program = (_Automat.Main)Load(typeof(_Automat.Main));
		FieldInfo[] fields = typeof(_Automat.Main).GetFields(BindingFlags.Public | BindingFlags.Static)
			.OrderBy(field => field.MetadataToken).ToArray();
		FieldInfo[] inputs = Array.FindAll(fields, field =>
			field.GetCustomAttribute<__FieldAttribute>()?.Type is FieldType.SafeInput or FieldType.StandardInput);
		FieldInfo[] outputs = Array.FindAll(fields, field =>
			field.GetCustomAttribute<__FieldAttribute>()?.Type is FieldType.SafeOutput or FieldType.StandardOutput);
		string line;
		for (int number = 1; (line = Console.ReadLine()) != null; number++)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string reason = int.TryParse(words[0], NumberStyles.None, CultureInfo.InvariantCulture, out int time)
				? null : $"time '{words[0]}' is not a whole number";
			var settings = new List<(FieldInfo input, bool value)>();
			for (int i = 1; reason == null && i < words.Length; i++)
			{
				string[] pair = words[i].Split('=');
				FieldInfo input = Array.Find(inputs, field => field.Name == pair[0]);
				if (input == null)
					reason = $"'{pair[0]}' is not an input of Main";
				else if (pair.Length != 2 || pair[1] is not ("0" or "1"))
					reason = $"'{words[i]}' gives a value other than 0 or 1";
				else
					settings.Add((input, pair[1] == "1"));
			}
			if (reason != null)
			{
				Console.Error.WriteLine($"line {number}: {reason}");
				continue;
			}
			foreach (var (input, value) in settings)
				input.SetValue(null, value);
			_Automat.Main.__timer = time;
			program.__Main();
			Console.WriteLine(time + string.Concat(outputs.Select(field => $" {field.Name}={((bool)field.GetValue(null) ? 1 : 0)}")));
		}
	}
}
