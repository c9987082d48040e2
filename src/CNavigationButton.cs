/*
 * Builds a navigation icon from two overlapping buttons, a bright variant and a dim variant, at
 * the same position and layer. At most one of them is shown at a time, chosen by the Visible and
 * Bright properties. A click on either button is forwarded as this object's Clicked event, so
 * callers never deal with the inner buttons.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
   /// <summary>
   /// Displays/hides nav icons and forwards click events.
   /// </summary>
   class CNavigationButton : IDisposable
   {
      #region Member Fields

      private CButton BrightButton;
      private CButton DimButton;

      public BasicEvent Clicked;

      /// <summary>
      /// The defaults are visible and dim, so the dim variant shows after construction.
      /// </summary>
      private bool _Visible = true;
      private bool _Bright;

      public enum TStyle
      {
         Journal, Meditation, Settings
      }

      #endregion // Member Fields

      #region Construction

      public CNavigationButton(TStyle style, Vector2 position, int zBase)
      {
         TTexture brightTexture1;
         TTexture brightTexture2;
         TTexture dimTexture1;
         TTexture dimTexture2;

         switch (style)
         {
            case TStyle.Journal:
               brightTexture1 = TTexture.Navigation_BrightJournal1;
               brightTexture2 = TTexture.Navigation_BrightJournal2;
               dimTexture1 = TTexture.Navigation_DimJournal1;
               dimTexture2 = TTexture.Navigation_DimJournal2;
               break;

            case TStyle.Meditation:
               brightTexture1 = TTexture.Navigation_BrightMeditation1;
               brightTexture2 = TTexture.Navigation_BrightMeditation2;
               dimTexture1 = TTexture.Navigation_DimMeditation1;
               dimTexture2 = TTexture.Navigation_DimMeditation2;
               break;

            case TStyle.Settings:
               brightTexture1 = TTexture.Navigation_BrightSettings1;
               brightTexture2 = TTexture.Navigation_BrightSettings2;
               dimTexture1 = TTexture.Navigation_DimSettings1;
               dimTexture2 = TTexture.Navigation_DimSettings2;
               break;

            default:
               throw new Exception("Unexpected navigation button style: " + style.ToString());
         }

         // Both variants share one touch rectangle, sized from the bright variant's first texture.
         var texture1 = Globals.TextureManager[brightTexture1];
         // The rectangle starts 50 pixels below the icon's top and is 50 pixels shorter. For an
         // 80x120 texture at (100, 200) it becomes (100, 250, 80, 70), which leaves the top strip
         // unresponsive.
         var touchRect = new Rectangle(
            (int)position.X,
            (int)position.Y + 50,
            texture1.Width,
            texture1.Height - 50);

         BrightButton = new CButton(
            brightTexture1,
            brightTexture2,
            position,
            zBase,
            touchRect);

         DimButton = new CButton(
            dimTexture1,
            dimTexture2,
            position,
            zBase,
            touchRect);

         // Visibility is applied before events are rigged, so the shown variant matches the
         // starting Visible and Bright values.
         RefreshVisible();
         RigEvents(true);
      }

      public void Dispose()
      {
         RigEvents(false);
         Utilities.SafeDispose(ref BrightButton);
         Utilities.SafeDispose(ref DimButton);
      }

      private void RigEvents(bool add)
      {
         if (add)
         {
            DimButton.Clicked += Button_Clicked;
            BrightButton.Clicked += Button_Clicked;
         }
         else
         {
            DimButton.Clicked -= Button_Clicked;
            BrightButton.Clicked -= Button_Clicked;
         }
      }

      #endregion // Construction

      #region Public

      /// <summary>
      /// Each setter reapplies visibility right away, so toggling Bright swaps the variants in
      /// place.
      /// </summary>
      public bool Bright
      {
         get
         {
            return _Bright;
         }
         set
         {
            _Bright = value;
            RefreshVisible();
         }
      }
      
      public bool Visible
      {
         get
         {
            return _Visible;
         }
         set
         {
            _Visible = value;
            RefreshVisible();
         }
      }
      
      #endregion // Public

      #region Private

      /// <summary>
      /// When Visible is false, both variants are hidden whatever Bright is; otherwise exactly one
      /// is shown.
      /// </summary>
      private void RefreshVisible()
      {
         BrightButton.Visible = Visible && Bright;
         DimButton.Visible = Visible && !Bright;
      }

      #region Event Handlers

      /// <summary>
      /// The event is raised with this object as sender rather than the inner CButton.
      /// </summary>
      private void Button_Clicked(Object sender)
      {
         if (Clicked != null)
         {
            Clicked(this);
         }
      }

      #endregion // Event Handlers

      #endregion // Private
   }
}
