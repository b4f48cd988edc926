/*
 * Builds a number one key press at a time and parses it into a double. Text holds the unsigned
 * characters, and isPositive carries the sign. The flags record which of '/', '.' and 'E' are
 * present, so PressKey can refuse repeats and RemoveLast can clear a flag when its character is
 * deleted. LoadFromString rebuilds the flags from a whole string, and TryGetValue parses Text
 * according to them.
 */
using System;
using System.Globalization;

public class NumberEntry
{
	private string text;

	public bool isFraction;
	public bool hasDecimalPoint;
	/// <summary>
	/// This is set for a second '.', which is allowed only in a fraction's denominator.
	/// </summary>
	public bool hasDoubleDecimal;
	public bool hasExponent;
	public bool isPositive;
	public NumberEntry()
	{
		Text = "";
		isFraction = false;
		hasDecimalPoint = false;
		hasDoubleDecimal = false;
		hasExponent = false;
		isPositive = true;
	}

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	private void RemoveLast()
	{
		if (Text != "")
		{
			switch (Text[Text.Length - 1])
			{
			case '/':
				isFraction = false;
				break;
			case '.':
				// Deleting the second point leaves the first one, so hasDecimalPoint stays set.
				if (!hasDoubleDecimal)
				{
					hasDecimalPoint = false;
				}
				hasDoubleDecimal = false;
				break;
			case 'E':
				hasExponent = false;
				break;
			}
			Text = Text.Remove(Text.Length - 1, 1);
		}
	}

	public string PressKey(char key)
	{
		switch (key)
		{
		case '0':
		case '1':
		case '2':
		case '3':
		case '4':
		case '5':
		case '6':
		case '7':
		case '8':
		case '9':
			Text += key;
			break;
		case 's':
			RemoveLast();
			break;
		case 'E':
			if (!hasExponent)
			{
				Text += key;
				hasExponent = true;
			}
			break;
		// A first point is refused after an exponent. A second point is accepted only after '/'
		// when the first point lies before it, as in 1.5/2.5.
		case '.':
			if (!hasDecimalPoint)
			{
				if (!hasExponent)
				{
					Text += key;
					hasDecimalPoint = true;
				}
			}
			else if (isFraction && !hasDoubleDecimal && Text.IndexOf('.') < Text.IndexOf('/'))
			{
				Text += key;
				hasDoubleDecimal = true;
			}
			break;
		case '/':
			if (!isFraction)
			{
				Text += key;
				isFraction = true;
			}
			break;
		}
		// Text never holds the sign, so a negative entry returns the StringDecoder.cqf string
		// followed by Text.
		if (isPositive)
		{
			return Text;
		}
		return StringDecoder.cqf("4Q==") + Text;
	}

	public bool TryGetValue(out double value)
	{
		value = 0.0;
		// Empty text, or text equal to the StringDecoder.cqg string, is reported as a valid zero.
		if (Text == "" || Text == StringDecoder.cqg("Pw=="))
		{
			return true;
		}
		bool success = true;
		value = 0.0;
		try
		{
			if (hasExponent)
			{
				string[] mantissaAndExponent = Text.Split(new char[1]
				{
					'E'
				});
				// The slash may come before the E (a/bEc gives a / b × 10^c) or after it (aEb/c
				// gives a × 10^b / c).
				if (isFraction)
				{
					string[] mantissaParts = mantissaAndExponent[0].Split(new char[1]
					{
						'/'
					});
					if (mantissaParts.Length == 2)
					{
						value = double.Parse(mantissaParts[0], CultureInfo.InvariantCulture) / double.Parse(mantissaParts[1], CultureInfo.InvariantCulture) * Math.Pow(10.0, double.Parse(mantissaAndExponent[1], CultureInfo.InvariantCulture));
					}
					else
					{
						string[] exponentParts = mantissaAndExponent[1].Split(new char[1]
						{
							'/'
						});
						value = double.Parse(mantissaAndExponent[0], CultureInfo.InvariantCulture) * Math.Pow(10.0, double.Parse(exponentParts[0], CultureInfo.InvariantCulture)) / double.Parse(exponentParts[1], CultureInfo.InvariantCulture);
					}
				}
				else
				{
					value = double.Parse(mantissaAndExponent[0], CultureInfo.InvariantCulture) * Math.Pow(10.0, double.Parse(mantissaAndExponent[1], CultureInfo.InvariantCulture));
				}
			}
			else if (isFraction)
			{
				string[] fractionParts = Text.Split(new char[1]
				{
					'/'
				});
				value = double.Parse(fractionParts[0], CultureInfo.InvariantCulture) / double.Parse(fractionParts[1], CultureInfo.InvariantCulture);
			}
			else
			{
				value = double.Parse(Text, CultureInfo.InvariantCulture);
			}
		}
		catch (Exception)
		{
			// Incomplete input such as 12/ or 3E splits into an empty part, and that part fails to
			// parse. The sign is still applied below.
			success = false;
			value = 1E-08;
		}
		if (!isPositive)
		{
			value *= -1.0;
		}
		return success;
	}

	public void LoadFromString(string input)
	{
		isFraction = false;
		hasDecimalPoint = false;
		hasDoubleDecimal = false;
		hasExponent = false;
		isPositive = true;
		Text = input;
		if (input != "")
		{
			// A leading '-' moves into isPositive, so the scan sees only the unsigned text.
			if (input[0] == '-')
			{
				isPositive = false;
				Text = input.Remove(0, 1);
			}
			foreach (char ch in Text)
			{
				if (ch == '/')
				{
					isFraction = true;
				}
				if (ch == '.')
				{
					// Unlike PressKey, any second '.' sets hasDoubleDecimal here, whatever its
					// position.
					if (hasDecimalPoint)
					{
						hasDoubleDecimal = true;
					}
					hasDecimalPoint = true;
				}
				if (ch == 'E')
				{
					hasExponent = true;
				}
			}
		}
	}

	public static bool TryEvaluateText(string input, out double value)
	{
		value = 1E-08;
		try
		{
			NumberEntry entry = new NumberEntry();
			entry.LoadFromString(input);
			// A new instance does the work, and any exception becomes false.
			return entry.TryGetValue(out value);
		}
		catch (Exception)
		{
			return false;
		}
	}

	public bool TrySetValue(string input)
	{
		if (input == "")
		{
			Text = "";
			isFraction = false;
			hasDecimalPoint = false;
			hasDoubleDecimal = false;
			hasExponent = false;
			isPositive = true;
			return true;
		}
		int intValue;
		// The integer check runs before the double check. Negatives are rejected when the current
		// input's IsPositiveOnly flag is set.
		if (KeyboardManager.keyboardManager.currentInput.AcceptsIntegers && int.TryParse(input, out intValue))
		{
			if (KeyboardManager.keyboardManager.currentInput.IsPositiveOnly && intValue < 0)
			{
				return false;
			}
			LoadFromString(input);
			return true;
		}
		double doubleValue;
		// The invariant culture with Float and AllowThousands accepts exponents and ','
		// separators. The raw input string is then loaded, not a reformatted value.
		if (KeyboardManager.keyboardManager.currentInput.AcceptsDecimals && double.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
		{
			if (KeyboardManager.keyboardManager.currentInput.IsPositiveOnly && doubleValue < 0.0)
			{
				return false;
			}
			LoadFromString(input);
			return true;
		}
		return false;
	}
}
