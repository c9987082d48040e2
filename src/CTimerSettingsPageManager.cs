/*
 * Pages among the timer-settings pages with left and right buttons, holding the pages in a
 * CUiNavigator keyed by timer index and keeping the active page in step with the settings file's
 * ActiveTimerIndex. Page changes go through ChangePage, which stores the target in PostNagIndex.
 * If the active page has unsaved changes and RequestSaveNag has a listener, ChangePage raises that
 * event and stops, and the owner must then call ContinueFromSaveNag to finish the switch. Change
 * checks and saving go only to the active page, while Update and RefreshFromSettings reach every
 * page.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
   /// <summary>
   /// Manages the page navigation buttons and each page.
   /// </summary>
   class CTimerSettingsPageManager : ISettingsPage, INavigable, IDisposable
   {
      #region Fields

      private CButton LeftButton;
      private CButton RightButton;

      /// <summary>
      /// Tracks the active ui page.
      /// </summary>
      private CUiNavigator<int, CTimerSettingsPageBase> PageNavigator;

      /// <summary>
      /// See ChangePage/ContinueFromSaveNag.
      /// </summary>
      private int PostNagIndex = -1;

      /// <summary>
      /// Called when unsaved changes require a condfirmation.
      /// </summary>
      public BasicEvent RequestSaveNag;

      /// <summary>
      /// Called when another timer page becomes the active one.
      /// </summary>
      public BasicEvent ActiveTimerChanged;

      #endregion // Fields
      
      #region Construction

      public CTimerSettingsPageManager(Vector2 basePosition)
      {
         // Navigation buttons.
         Vector2 position = basePosition + TimerSettingsConstants.LeftButtonOffset;
         this.LeftButton = new CButton(TTexture.General_Left1, TTexture.General_Left2, position, (int)TTimerSettingsZLayer.Base);
         position = basePosition + TimerSettingsConstants.RightButtonOffset;
         this.RightButton = new CButton(TTexture.General_Right1, TTexture.General_Right2, position, (int)TTimerSettingsZLayer.Base);

         // Create the page navigator.
         PageNavigator = new CUiNavigator<int, CTimerSettingsPageBase>(0);
         // There is one page per timer index, so with a TimerCount of 3 the navigator holds ids 0,
         // 1 and 2.
         for (int i = 0; i < GeneralConstants.TimerCount; ++i)
         {
            CTimerSettingsPage page = new CTimerSettingsPage(i, basePosition);
            PageNavigator.Add(i, page);
         }
         PageNavigator.RefreshVisible();
         // Restores the last active timer page stored in the settings file.
         PageNavigator.ActiveId = Globals.SettingsFile.ActiveTimerIndex;

         RigEvents(true);
      }

      public void Dispose()
      {
         RigEvents(false);
         Utilities.SafeDispose(ref PageNavigator);
         Utilities.SafeDispose(ref LeftButton);
         Utilities.SafeDispose(ref RightButton);
      }

      private void RigEvents(bool add)
      {
         if (add)
         {
            LeftButton.Clicked += LeftButton_Clicked;
            RightButton.Clicked += RightButton_Clicked;
         }
         else
         {
            LeftButton.Clicked -= LeftButton_Clicked;
            RightButton.Clicked -= RightButton_Clicked;
         }
      }

      #endregion // Construction

      #region Public

      public void Update(GameTime gameTime)
      {            
         // Every page is updated, not only the active one.
         foreach (CTimerSettingsPageBase page in PageNavigator)
         {
            page.Update(gameTime);
         }
      }

      public void SetVisible(bool visible)
      {
         // Navigation buttons.
         LeftButton.Visible = visible;
         RightButton.Visible = visible;
         
         PageNavigator.SetVisible(visible);
      }

      public bool CheckSettingsChanged()
      {
         // Only the active page is checked; edits in other pages are not considered.
         return PageNavigator.ActiveNavigable.CheckSettingsChanged();
      }

      public bool CheckEssentialSettingsChanged()
      {                      
         return PageNavigator.ActiveNavigable.CheckEssentialSettingsChanged();
      }

      public void SaveToSettings()
      {
         PageNavigator.ActiveNavigable.SaveToSettings();
      }

      public void RefreshFromSettings()
      {
         foreach (CTimerSettingsPageBase page in PageNavigator)
         {
            page.RefreshFromSettings();
         }

         // The pages are reloaded first, and then the active page is re-synced with the file's
         // index.
         PageNavigator.ActiveId = Globals.SettingsFile.ActiveTimerIndex;
      }

      /// <summary>
      /// Completes the switch to PostNagIndex and refreshes the newly active page from the settings
      /// file. ChangePage calls it directly, or the owner calls it after the save prompt.
      /// </summary>
      public void ContinueFromSaveNag()
      {
         int oldId = PageNavigator.ActiveId;
         PageNavigator.ActiveId = PostNagIndex;
         PageNavigator.ActiveNavigable.RefreshFromSettings();

         // Also "go" to page.
         if (oldId != PageNavigator.ActiveId)
         {
            Globals.SettingsFile.ActiveTimerIndex = PostNagIndex;
            if (ActiveTimerChanged != null)
            {
               ActiveTimerChanged(this);
            }
         }

         PostNagIndex = -1;
      }

      #endregion // Public

      #region Private

      #region Event Handlers

      private void LeftButton_Clicked(Object caller)
      {
         // Left stops at index 0 and right stops at TimerCount - 1; there is no wrap-around.
         if (PageNavigator.ActiveId > 0)
         {
            ChangePage(PageNavigator.ActiveId - 1);
         }
      }

      private void RightButton_Clicked(Object caller)
      {
         if (PageNavigator.ActiveId < GeneralConstants.TimerCount - 1)
         {
            ChangePage(PageNavigator.ActiveId + 1);
         }
      }

      #endregion // Event Handlers

      /// <summary>
      /// Navigates to the requested page or puts up a "unsaved changes" prompt.
      /// </summary>
      private void ChangePage(int newPageIndex)
      {
         // Gracefully handle manic navigation-button users.
         if (newPageIndex == PageNavigator.ActiveId)
         {
            // Asking for the current page changes nothing and leaves any tone playing.
            return;
         }

         // The tone is stopped even when a save prompt follows.
         Globals.SoundManager.StopTone();

         // Save this value for after the nag.
         PostNagIndex = newPageIndex;

         // Confirm that the user didn't bail out on unsaved changes.
         if (PageNavigator.ActiveNavigable.CheckSettingsChanged() && RequestSaveNag != null)
         {
            RequestSaveNag(this);
            return;
         }

         // Everything is groovy; make the page change.
         ContinueFromSaveNag();
      }

      #endregion // Private
   }
}
