/*
 * Base class for the game's screens. Subclasses must implement Hide and Show and can override
 * Update. A screen asks for a change by raising ScreenChange through InvokeScreenChange. By
 * default a screen allows transitions and turns a request for any other screen into a change.
 */
using System;
using SolviZa.ZucchiniTablet;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SolviZa.ZucchiniTablet
{
   abstract class CScreen : IDisposable
   {
      public readonly TScreenType ScreenType;
      public ScreenEvent ScreenChange;

      public CScreen(TScreenType screenType_)
      {
         this.ScreenType = screenType_;
      }

      public virtual void Dispose() { }

      protected void InvokeScreenChange(TScreenType newScreen, object specialCommands = null)
      {
         // Without a listener, the request is dropped.
         if (ScreenChange != null)
         {
            ScreenChange(this, newScreen, specialCommands);
         }
      }

      public virtual void Update(GameTime gameTime) { }
      public abstract void Hide();
      public abstract void Show(object specialCommands);

      public virtual void RequestScreenChange(TScreenType newScreen)
      {
         // Default behavior raises the event for any other screen
         if (newScreen != this.ScreenType)
         {
            // A request for the screen's own type is ignored.
            this.InvokeScreenChange(newScreen, null);
         }
      }

      /// <summary>
      /// Both the outgoing and the incoming screen must return true for a transition to run;
      /// otherwise the change happens at once.
      /// </summary>
      public virtual bool CheckTransitionSupport()
      {
         return true;
      }

      public virtual void StartTransitionOut() { }
   }
}
