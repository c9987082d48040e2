/*
 * Wraps an Android AlertDialog for the CDialogBase dialog states. BuildDialog sets the title, the
 * message and the buttons for the chosen style. The positive button calls HandleOk and the
 * negative button calls HandleCancel. The dialog can't be cancelled, so it closes only through a
 * button. The public constructor builds and shows the dialog at once. The protected one leaves
 * both steps to a subclass, so the subclass can add a view before Show.
 */
using System;

using Microsoft.Xna.Framework;
using Android.App;
using Android.Content;
using SolviZa.ZucchiniTablet;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniAndroid
{
   internal class CSimpleDialog : CDialogBase
   {
      protected AlertDialog.Builder AndroidDialogBuilder;

      public CSimpleDialog(string title, string message, TDialogStyle style)
      {
         this.BuildDialog(title, message, style);
         this.AndroidDialogBuilder.Show();
      }

      /// <summary>
      /// Builds nothing, so a subclass must call BuildDialog before it uses AndroidDialogBuilder.
      /// </summary>
      protected CSimpleDialog() { }

      public override void Dispose()
      {
         Utilities.SafeDispose(ref this.AndroidDialogBuilder);
         base.Dispose();
      }

      protected virtual void BuildDialog(string title, string message, TDialogStyle style)
      {
         this.AndroidDialogBuilder = new AlertDialog.Builder(Game.Activity);
         this.AndroidDialogBuilder.SetTitle(title);
         this.AndroidDialogBuilder.SetMessage(message);
         // With cancelable false, the Android back button and a tap outside the dialog don't
         // dismiss it.
         this.AndroidDialogBuilder.SetCancelable(false);

         string okText;
         switch (style)
         {
            case TDialogStyle.Ok:
            // Ok and OkCancel both label the positive button "OK".
            case TDialogStyle.OkCancel: okText = "OK"; break;
            case TDialogStyle.SaveDiscard: okText = "Save"; break;
            case TDialogStyle.YesNo: okText = "Yes"; break;
            default: throw new Exception("Unexpected dialog style: " + style.ToString());
         }
         this.AndroidDialogBuilder.SetPositiveButton(okText, this.OnOkClicked);

         // The Ok style gets no negative button.
         if (style != TDialogStyle.Ok)
         {
            string cancelText;
            switch (style)
            {
               case TDialogStyle.OkCancel: cancelText = "Cancel"; break;
               case TDialogStyle.SaveDiscard: cancelText = "Discard"; break;
               case TDialogStyle.YesNo: cancelText = "No"; break;
               // An unknown style already threw in the first switch, so this default is never
               // reached.
               default: throw new Exception("Unexpected dialog style: " + style.ToString());
            }
            this.AndroidDialogBuilder.SetNegativeButton(cancelText, this.OnCancelClicked);
         }
      }

      private void OnOkClicked(object sender, DialogClickEventArgs e)
      {
         this.HandleOk();
      }

      private void OnCancelClicked(object sender, DialogClickEventArgs e)
      {
         this.HandleCancel();
      }
   }
}
