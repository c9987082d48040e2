using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
	//Basic
	internal delegate void BasicEvent(object caller);

	//Background preview
	internal delegate void BackgroundPreviewEvent(CBackgroundSettingsPage caller, TTexture texture);
}
