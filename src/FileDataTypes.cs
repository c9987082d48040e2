/*
 * Maps the three file data classes to their TFileData values and back. Any other type or value
 * throws, so both directions must be extended together.
 */
using System;

namespace SolviZa.ZucchiniTablet
{
	internal static class FileDataTypes
	{
		//---------------------------------------------------------------------------------------------
		public static TFileData GetEnumFromType(Type type)
		{
			// Only an exact type match counts; a subclass of one of these classes is treated as
			// unknown and throws.
			if (type == typeof(CJournalEntryFileData)) { return TFileData.JournalEntry; }
			else if (type == typeof(CTimerSettingsFileData)) { return TFileData.TimerSettings; }
			else if (type == typeof(CToneSettingsFileData)) { return TFileData.ToneSettings; }
			else
			{
				throw new Exception("Unknown file data type: " + type.ToString());
			}
		}
		//---------------------------------------------------------------------------------------------
		public static Type GetTypeFromEnum(TFileData enumVal)
		{
			switch (enumVal)
			{
				case TFileData.JournalEntry: return typeof(CJournalEntryFileData);
				case TFileData.TimerSettings: return typeof(CTimerSettingsFileData);
				case TFileData.ToneSettings: return typeof(CToneSettingsFileData);
				default:
					throw new Exception("Unexpected file data enumeration: " + enumVal.ToString());
			}
		}
	}
}
