using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Shows a fullscreen preview of the background so the user can
    /// see what it looks like in its high resolution glory. Clicking the preview
    /// will close it and return to the background settings panel.
    /// </summary>
    class CBackgroundPreviewScreen : CScreen
    {
        CSprite Preview;
        CButton Overlay;

        public CBackgroundPreviewScreen() : base(TScreenType.BackgroundPreview)
        {
            const int z = 1;

            // Starts on a placeholder background; Show replaces the texture.
            Preview = new CSprite(TTexture.Backgrounds_Bg00, Vector2.Zero, z);
            // Full-screen button over the preview; clicking anywhere returns to Settings.
            Overlay = new CButton(TTexture.Settings_ZoomMinusOverlay1, TTexture.Settings_ZoomMinusOverlay2, Vector2.Zero, 
                z + 1);
            
            RigEvents(true);
        } 

        public override void Dispose()
        {
            RigEvents(false);

            Utilities.SafeDispose(ref Preview);
            Utilities.SafeDispose(ref Overlay);
            base.Dispose();
        }

        void RigEvents(bool add)
        {
            if (add)
            {
                Overlay.Clicked += Overlay_Clicked;
            }
            else
            {
                Overlay.Clicked -= Overlay_Clicked;
            }
        }

        /// <summary>
        /// This screen opts out of screen transitions.
        /// </summary>
        public override bool CheckTransitionSupport()
        {
            return false;
        }

        public override void Hide()
        {
            ChangeVisibility(false);
        }

        public override void Show(object specialCommands)
        {
            // Callers pass the TTexture to preview; the sprite resizes to that texture's native
            // size. Without one (as on the return from Help) the preview keeps its texture.
            if (specialCommands != null)
            {
                Preview.Texture = (TTexture) specialCommands;
            }

            ChangeVisibility(true);
        }

        void ChangeVisibility(bool visible)
        {
            Preview.Visible = visible;
            Overlay.Visible = visible;
        }

        void Overlay_Clicked(object caller)
        {
            InvokeScreenChange(TScreenType.Settings, null);
        }

        public override void RequestScreenChange(TScreenType newScreen)
        {
            base.RequestScreenChange(newScreen);
        }

    }
}
