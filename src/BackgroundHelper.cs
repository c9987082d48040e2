namespace SolviZa.ZucchiniTablet
{
	using System;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	static class BackgroundHelper
	{
		const int BackgroundCount = 15;

		public static TTexture GetThumbnailTexture(int index)
		{
			// -1 means a random background.
			if (index == -1)
				return TTexture.Settings_RandomThumbnail;

			// Thumbnails must be consecutive enum values starting at Backgrounds_Bg00,
			// e.g. index 3 maps three entries past it.
			return (TTexture)((int)TTexture.Backgrounds_Bg00 + index);
		}

		public static TTexture GetBackgroundTexture(int index)
		{
			if (index == -1)
			{
				Random random = new Random();
				// Picks 0..14 freshly on each call, so repeated calls can give different
				// backgrounds.
				return GetThumbnailTexture(random.Next(BackgroundCount));
			}

			return GetThumbnailTexture(index);
		}
	}
}
