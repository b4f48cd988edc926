/*
 * Static helpers shared by the survey UI. They test labels, load sprites from Resources and format
 * Windows file times as date strings. They also split text into digit or symbol characters and
 * other characters, wrap and join strings, and set an InputField's content type and keyboard to
 * match a named input mode. SightRow uses ApplyInputMode when it creates sight inputs.
 */
using InterfaceClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace InterfaceClass
{
	public static class SurveyHelpers
	{
		/// <summary>
		/// Characters that SplitSymbolGroups puts into the digit group.
		/// </summary>
		public static string SpecialCharacters = StringDecoder.dfq("LcOXLmFiYw==");
		/// <summary>
		/// Longer than 4 characters is complex and 3 or fewer is not. At exactly 4 it is complex
		/// only when it contains '·', so "AB·C" is complex and "ABCD" is not.
		/// </summary>
		public static bool IsComplexLabel(string label)
		{
			int length = label.Length;
			if (length > 4)
			{
				return true;
			}
			if (length <= 3)
			{
				return false;
			}
			for (int i = 0; i < length; i++)
			{
				if (label[i] == '·')
				{
					return true;
				}
			}
			return false;
		}
		public static Sprite LoadSprite(string path, ResourceConfig kind)
		{
			TextAsset textAsset = Resources.Load(path) as TextAsset;
			Texture2D texture2D = null;
			switch (kind)
			{
			case ResourceConfig.GameImage1:
				texture2D = new Texture2D(1060, 869);
				break;
			case ResourceConfig.GameImage2:
				texture2D = new Texture2D(1060, 1304);
				break;
			case ResourceConfig.GameImage3:
				texture2D = new Texture2D(1060, 1736);
				break;
			case ResourceConfig.HelpImage:
				texture2D = new Texture2D(635, 700);
				break;
			}
			texture2D.LoadImage(textAsset.bytes);
			return Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
		}
		/// <summary>
		/// Treats fileTime as a decimal Windows file time, converts it to local time and joins its
		/// parts without zero padding, so March prints as 3.
		/// </summary>
		public static string FormatMinuteTime(string fileTime)
		{
			DateTime dateTime = DateTime.FromFileTime(long.Parse(fileTime));
			return string.Concat(new object[]
			{
				dateTime.Year,
				StringDecoder.dfk("3A=="),
				dateTime.Month,
				StringDecoder.dfk("3A=="),
				dateTime.Day,
				StringDecoder.dfk("0g=="),
				dateTime.Hour,
				StringDecoder.dfk("yA=="),
				dateTime.Minute
			});
		}
		public static string FormatSecondTime(string fileTime)
		{
			DateTime dateTime = DateTime.FromFileTime(long.Parse(fileTime));
			return string.Concat(new object[]
			{
				dateTime.Year,
				StringDecoder.dfl("RA=="),
				dateTime.Month,
				StringDecoder.dfl("RA=="),
				dateTime.Day,
				StringDecoder.dfl("Sg=="),
				dateTime.Hour,
				StringDecoder.dfl("UA=="),
				dateTime.Minute,
				StringDecoder.dfl("UA=="),
				dateTime.Second
			});
		}
		/// <summary>
		/// Element 1 collects digits and SpecialCharacters in order and element 0 collects every
		/// other character. A group that gets no character stays null, so empty text returns two
		/// nulls.
		/// </summary>
		public static string[] SplitSymbolGroups(string text)
		{
			string[] array = new string[2];
			for (int i = 0; i < text.Length; i++)
			{
				int num2 = 0;
				if (int.TryParse(text[i].ToString(), out num2))
				{
					array[1] += num2.ToString();
				}
				else
				{
					if (SurveyHelpers.SpecialCharacters.Contains(text[i]))
					{
						array[1] += text[i].ToString();
					}
					else
					{
						array[0] += text[i].ToString();
					}
				}
			}
			return array;
		}
		public static string WrapText(string text)
		{
			return StringDecoder.dfo("") + text + StringDecoder.dfo("");
		}
		/// <summary>
		/// size is written with its default string form, so 30f appears as 30.
		/// </summary>
		public static string BuildSizedTag(string text, float size = 30f)
		{
			return string.Concat(new object[]
			{
				StringDecoder.dfp("InNpemU9"),
				size,
				StringDecoder.dfp("ICA="),
				text,
				StringDecoder.dfp("")
			});
		}
		/// <summary>
		/// Loads the resource as a texture directly and makes a full-size sprite with a centred
		/// pivot.
		/// </summary>
		public static Sprite LoadPlainSprite(string path)
		{
			Texture2D texture2D = Resources.Load(path) as Texture2D;
			return Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
		}
		/// <summary>
		/// Puts a separator between items but not after the last one; an empty list gives an empty
		/// string, and 100 is only the builder's starting capacity.
		/// </summary>
		public static string JoinItems(List<string> items)
		{
			if (items.Count == 0)
			{
				return "";
			}
			StringBuilder stringBuilder = new StringBuilder(100);
			stringBuilder.Append(items[0]);
			for (int i = 1; i < items.Count; i++)
			{
				stringBuilder.Append(StringDecoder.dfn("AQ=="));
				stringBuilder.Append(items[i]);
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// The optional KeyboardInputField is looked up as a sibling under the field's parent, and
		/// its mode is set only when found. mode is tested against five fixed strings in turn and
		/// the first match wins. In order these give decimal, positive decimal, integer, positive
		/// integer and a standard field with the mobile input hidden; anything else gives a
		/// standard field and keyboard.
		/// </summary>
		public static void ApplyInputMode(InputField field, string mode)
		{
			Transform transform = field.transform.parent.Find(StringDecoder.dfm(""));
			KeyboardInputField keyboardInputField = (transform != null) ? transform.GetComponent<KeyboardInputField>() : null;
			if (!(mode == StringDecoder.dfm("")))
			{
				if (!(mode == StringDecoder.dfm("")))
				{
					if (!(mode == StringDecoder.dfm("")))
					{
						if (!(mode == StringDecoder.dfm("")))
						{
							if (!(mode == StringDecoder.dfm("")))
							{
								field.contentType = InputField.ContentType.Standard;
								field.keyboardType = TouchScreenKeyboardType.Default;
								if (keyboardInputField != null)
								{
									keyboardInputField.y = KeyboardInputField.ContentType.Standard;
								}
							}
							else
							{
								// This mode leaves the keyboard type and the KeyboardInputField
								// mode as they were.
								field.contentType = InputField.ContentType.Standard;
								field.shouldHideMobileInput = true;
							}
						}
						else
						{
							field.contentType = InputField.ContentType.IntegerNumber;
							field.keyboardType = TouchScreenKeyboardType.NumberPad;
							if (keyboardInputField != null)
							{
								keyboardInputField.y = KeyboardInputField.ContentType.PositiveIntegerNumber;
							}
						}
					}
					else
					{
						field.contentType = InputField.ContentType.IntegerNumber;
						field.keyboardType = TouchScreenKeyboardType.NumberPad;
						if (keyboardInputField != null)
						{
							keyboardInputField.y = KeyboardInputField.ContentType.IntegerNumber;
						}
					}
				}
				else
				{
					field.contentType = InputField.ContentType.DecimalNumber;
					field.keyboardType = TouchScreenKeyboardType.NumbersAndPunctuation;
					if (keyboardInputField != null)
					{
						keyboardInputField.y = KeyboardInputField.ContentType.PositiveDecimalNumber;
					}
				}
			}
			else
			{
				field.contentType = InputField.ContentType.DecimalNumber;
				field.keyboardType = TouchScreenKeyboardType.NumbersAndPunctuation;
				if (keyboardInputField != null)
				{
					keyboardInputField.y = KeyboardInputField.ContentType.DecimalNumber;
				}
			}
		}
	}
}
