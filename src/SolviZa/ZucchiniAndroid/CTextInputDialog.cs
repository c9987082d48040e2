/*
 * Shows an Android OK/Cancel dialog that holds an editable text field filled with defaultText. It
 * uses the protected base constructor, so the dialog is built, given the text field and only then
 * shown. GetText returns the field's current contents, and the caller reads it after the dialog is
 * confirmed.
 */
using SolviZa.ZucchiniTablet;
using SolviZa.ZucchiniCore;
using Android.Widget;
using Microsoft.Xna.Framework;
using Android.App;
using Android.Text;

namespace SolviZa.ZucchiniAndroid
{
   internal class CTextInputDialog : CSimpleDialog, ITextDialog
   {
      private EditText AndroidEditText;

      public CTextInputDialog(string title, string message, string defaultText)
      {
         this.BuildDialog(title, message, TDialogStyle.OkCancel);

         this.AndroidEditText = new EditText(Game.Activity);
         this.AndroidEditText.SetText(defaultText, TextView.BufferType.Editable);
         // Turns off keyboard suggestions for the field.
         this.AndroidEditText.SetRawInputType(InputTypes.TextFlagNoSuggestions);
         this.AndroidDialogBuilder.SetView(this.AndroidEditText);

         this.AndroidDialogBuilder.Show();
      }

      public override void Dispose()
      {
         // The text field is disposed before the base class disposes the builder.
         Utilities.SafeDispose(ref this.AndroidEditText);
         base.Dispose();
      }

      public string GetText()
      {
         return this.AndroidEditText.Text;
      }
   }
}
