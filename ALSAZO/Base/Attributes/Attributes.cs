using System;

namespace ALSAZO.Base.Attributes
{
	/// <summary>
	/// Text that stands for an enum value in files.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TextKeyAttribute : Attribute
	{
		public string Key { get; private set; }

		public TextKeyAttribute(string sKey)
		{
			Key = sKey;
		}

		/// <summary>
		/// The TextKey of the enum value, or its name when it has none.
		/// </summary>
		public static string GetEnumValue<T>(T eValue)
		{
			string sName = eValue.ToString();
			System.Reflection.FieldInfo cField = typeof(T).GetField(sName);
			TextKeyAttribute cKey = cField == null ? null : (TextKeyAttribute)GetCustomAttribute(cField, typeof(TextKeyAttribute));
			return cKey == null ? sName : cKey.Key;
		}
	}

	/// <summary>
	/// Text that stands for an enum value in the user interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class LabelGUIAttribute : Attribute
	{
		public string Label { get; private set; }

		public LabelGUIAttribute(string sLabel)
		{
			Label = sLabel;
		}
	}
}
