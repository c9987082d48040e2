/*
 * Turns sound enumerations into display names and asset enumerations. The static constructor
 * builds name lists for tone groups and music. Three lookups map a sound effect, a music track, or
 * a tone group with a tone index to a file enumeration. Silence and Off map to TLongSound.Unknown,
 * and every switch throws on a value it has no case for, so each new enum member needs entries in
 * each switch.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;

namespace SolviZa.ZucchiniTablet
{
	/// <summary>
	/// Enumerates sound names
	/// </summary>
	internal static class SoundConstants
	{
		#region Static fields

		/// <summary>
		/// Names are stored in Enum.GetValues order, which sorts members by underlying value, so a
		/// list index matches a member's position in that order.
		/// </summary>
		public static readonly IList<string> ToneGroupNames;
		public static readonly IList<string> MusicNames;

		#endregion
		#region Construction

		//---------------------------------------------------------------------------------------------
		static SoundConstants()
		{
			Array allValues;

			//Tone groups
			allValues = Enum.GetValues(typeof(TToneGroup));
			// A member with no case throws inside the static constructor, so the first use of
			// SoundConstants fails with a TypeInitializationException.
			ToneGroupNames = new List<string>(allValues.Length);
			
			foreach (TToneGroup value in allValues)
			{
				switch (value)
				{
					case TToneGroup.Off:
						ToneGroupNames.Add("Silence");
						break;
					case TToneGroup.KesuGong:
						ToneGroupNames.Add("Kesu Gong");
						break;
					case TToneGroup.LargeTingsha:
						ToneGroupNames.Add("Large Tingsha");
						break;
					case TToneGroup.MetalBowl:
						ToneGroupNames.Add("Seven Metal Bowl");
						break;
					case TToneGroup.SmallBowl:
						ToneGroupNames.Add("Small Bowl");
						break;
					case TToneGroup.SmallTingsha:
						ToneGroupNames.Add("Small Tingsha");
						break;
					case TToneGroup.WoodenFish:
						ToneGroupNames.Add("Wooden Fish");
						break;
					default:
						throw new Exception("Unexpected tone group: " + value.ToString());
				}
			}

			//Music
			allValues = Enum.GetValues(typeof(TMusic));
			MusicNames = new List<string>(allValues.Length);

			foreach (TMusic value in allValues)
			{
				switch (value)
				{
					case TMusic.Silence:
						MusicNames.Add("Silence");
						break;
					case TMusic.BubblingBrook:
						MusicNames.Add("Bubbling Brook");
						break;
					case TMusic.PaintPots:
						MusicNames.Add("Paint Pots");
						break;
					case TMusic.SoftRain:
						MusicNames.Add("Soft Rain");
						break;
					case TMusic.RainyDay:
						MusicNames.Add("Rainy Day");
						break;
					case TMusic.WinterWind:
						MusicNames.Add("Winter Wind");
						break;
					case TMusic.OceanRain:
						MusicNames.Add("Ocean Rain");
						break;

					default:
						throw new Exception("Unexpected music: " + value.ToString());
				}
			}
		}

		#endregion
		//---------------------------------------------------------------------------------------------
		public static TWavSound GetSoundEffectFileEnum(TSoundEffect soundEffect)
		{
			// Click is the only effect mapped; any other effect throws.
			switch (soundEffect)
			{
				case TSoundEffect.Click:
					return TWavSound.SoundEffects_Click;

				default:
					throw new Exception("Unexpected Sound Effect: " + soundEffect.ToString());
			}
		}
		//---------------------------------------------------------------------------------------------
		public static TLongSound GetMusicFileEnum(TMusic music)
		{
			switch (music)
			{
				// Silence has no file, so it maps to Unknown.
				case TMusic.Silence:
					return TLongSound.Unknown;
				case TMusic.BubblingBrook:
					return TLongSound.Music_BubblingBrook;
				case TMusic.PaintPots:
					return TLongSound.Music_PaintPots;
				case TMusic.SoftRain:
					return TLongSound.Music_SoftRain;
				case TMusic.RainyDay:
					return TLongSound.Music_RainyDay;
				case TMusic.WinterWind:
					return TLongSound.Music_WinterWind;
				case TMusic.OceanRain:
					return TLongSound.Music_OceanRain;
				default:
					throw new Exception("Unexpected music: " + music.ToString());
			}
		}
		//---------------------------------------------------------------------------------------------
		public static TLongSound GetToneFileEnum(TToneGroup toneGroup, int index)
		{
			switch (toneGroup)
			{
				// Off returns Unknown whatever the index.
				case TToneGroup.Off:
					return TLongSound.Unknown;
				
				case TToneGroup.KesuGong:
					switch (index)
					{
						// In every group, index 0 maps to Unknown and indexes 1 to 3 map to that
						// group's files. Any other index throws; for example, KesuGong with 4
						// throws.
						case 0: return TLongSound.Unknown;
						case 1: return TLongSound.Tones_KesuGong1;
						case 2: return TLongSound.Tones_KesuGong2;
						case 3: return TLongSound.Tones_KesuGong3;
						default:
							throw new Exception("Unexpected tone index: " + index);
					}

				case TToneGroup.LargeTingsha:
					switch (index)
					{
						case 0: return TLongSound.Unknown;
						case 1: return TLongSound.Tones_LargeTingsha1;
						case 2: return TLongSound.Tones_LargeTingsha2;
						case 3: return TLongSound.Tones_LargeTingsha3;
						default:
							throw new Exception("Unexpected tone index: " + index);
					}

				case TToneGroup.MetalBowl:
					switch (index)
					{
						case 0: return TLongSound.Unknown;
						case 1: return TLongSound.Tones_MetalBowl1;
						case 2: return TLongSound.Tones_MetalBowl2;
						case 3: return TLongSound.Tones_MetalBowl3;
						default:
							throw new Exception("Unexpected tone index: " + index);
					}

				case TToneGroup.SmallBowl:
					switch (index)
					{
						case 0: return TLongSound.Unknown;
						case 1: return TLongSound.Tones_SmallBowl1;
						case 2: return TLongSound.Tones_SmallBowl2;
						case 3: return TLongSound.Tones_SmallBowl3;
						default:
							throw new Exception("Unexpected tone index: " + index);
					}

				case TToneGroup.SmallTingsha:
					switch (index)
					{
						case 0: return TLongSound.Unknown;
						case 1: return TLongSound.Tones_SmallTingsha1;
						case 2: return TLongSound.Tones_SmallTingsha2;
						case 3: return TLongSound.Tones_SmallTingsha3;
						default:
							throw new Exception("Unexpected tone index: " + index);
					}

				case TToneGroup.WoodenFish:
					switch (index)
					{
						case 0: return TLongSound.Unknown;
						case 1: return TLongSound.Tones_WoodenFish1;
						case 2: return TLongSound.Tones_WoodenFish2;
						case 3: return TLongSound.Tones_WoodenFish3;
						default:
							throw new Exception("Unexpected tone index: " + index);
					}

				default:
					throw new Exception("Unexpected tone group: " + toneGroup.ToString());
			}
		}
	}
}
