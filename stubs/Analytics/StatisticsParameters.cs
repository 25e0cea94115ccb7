// Stand-in for the analytics event parameters: named int, long and string values, and an optional accumulated value.
using System.Collections.Generic;
using System.Text;

public class StatisticsParameters
{
	public class Value
	{
		public readonly object value;

		Value(object value)
		{
			this.value = value;
		}

		public static Value createInt(int value)
		{
			return new Value(value);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	readonly Dictionary<string, object> values = new Dictionary<string, object>();
	public Value accumulatedValue;

	public void setInt(string key, int value)
	{
		values[key] = value;
	}

	public void setLong(string key, long value)
	{
		values[key] = value;
	}

	public void setString(string key, string value)
	{
		values[key] = value;
	}

	public static StatisticsParameters copy(StatisticsParameters source)
	{
		var result = new StatisticsParameters();
		if (source != null)
		{
			foreach (var pair in source.values)
				result.values[pair.Key] = pair.Value;
			result.accumulatedValue = source.accumulatedValue;
		}
		return result;
	}

	public override string ToString()
	{
		var text = new StringBuilder("{");
		foreach (var pair in values)
		{
			if (text.Length > 1)
				text.Append(", ");
			text.Append(pair.Key).Append('=').Append(pair.Value);
		}
		if (accumulatedValue != null)
			text.Append(text.Length > 1 ? ", " : "").Append("accumulated=").Append(accumulatedValue);
		return text.Append('}').ToString();
	}
}
