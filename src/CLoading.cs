using System;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace SolviZa.ZucchiniTablet
{
   /// <summary>
   /// Loading screen that loads one asset per drawn frame and grows a bar to show progress.
   /// </summary>
   class CLoading : IDisposable
   {
      private CSimpleSprite Background;
      private CSimpleSprite LoadingOverlay;

      private CRectangleDrawable LoadingBar;
      private readonly int TotalAssetCount;
      private int LoadedAssetCount;
      private int FinalBarWidth;

      public bool Complete
      {
         get
         {
            return this._Complete;
         }
      }
      private bool _Complete;

      // Set on each draw; one asset is loaded per draw
      private bool DrawHappened;

      public CLoading()
      {
         var depth = 1;

         // The total includes the zero id of each enum, which is also stepped once, so the bar can
         // reach full width.
         this.TotalAssetCount =
            Globals.TextureManager.AssetCount +
            Globals.FontManager.AssetCount +
            Globals.WavSoundContent.AssetCount;

         var backgroundTexture = Globals.LoadingTextureManager[TLoadingTexture.Backgrounds_Bg14];
         this.Background = new CSimpleSprite(backgroundTexture, Vector2.Zero, depth);

         var loadingTexture = Globals.LoadingTextureManager[TLoadingTexture.General_Loading];
         this.LoadingOverlay = new CSimpleSprite(loadingTexture, Vector2.Zero, depth + 2);

         // The loading bar starts one pixel wide and grows
         // to the width of the overlay as assets load
         this.FinalBarWidth = loadingTexture.Width;
         this.LoadingBar = new CRectangleDrawable(depth + 1,
            Vector2.Zero, 1, loadingTexture.Height, Color.Khaki);
      }

      public void Dispose()
      {
         Utilities.SafeDispose(ref this.Background);
         Utilities.SafeDispose(ref this.LoadingOverlay);
         Utilities.SafeDispose(ref this.LoadingBar);
      }
      
      public void Update(GameTime gameTime)
      {
         // Nothing left to load once complete
         if (this.Complete)
         {
            return;
         }

         // Wait for a draw between load steps so progress is shown
         if (!this.DrawHappened)
         {
            return;
         }
         this.DrawHappened = false;

         // We haven't completed yet, so find and load the next thing
         bool contentLoaded = false;
         // Managers are drained in order: all textures, then fonts, then sounds.
         if (Globals.TextureManager.LoadNext())
         {
            contentLoaded = true;
         }
         if (!contentLoaded && Globals.FontManager.LoadNext())
         {
            contentLoaded = true;
         }
         if (!contentLoaded && Globals.WavSoundContent.LoadNext())
         {
            contentLoaded = true;
         }

         if (contentLoaded)
         {
            // Report progress
            this.LoadedAssetCount++;
            // Float division; e.g. 50 of 200 assets with a 400 px overlay gives a 100 px bar.
            float progress = this.LoadedAssetCount / (float)this.TotalAssetCount;

            this.LoadingBar.Width = (int)(this.FinalBarWidth * progress);
         }
         else
         {
            // Complete is set only on the step after the last asset, once every manager reports
            // none left.
            this._Complete = true;
         }
      }

      public void Draw()
      {
         this.DrawHappened = true;
      }
   }
}
