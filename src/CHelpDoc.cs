/*
 * Shows a multi-page help document, one full-page sprite at a time. Each page's entry in
 * HelpConstants.PageInfos picks its texture, whether the Next or the Previous button appears, and
 * which page that button leads to. Both buttons sit at the same spot and share one click handler
 * that follows the active page's link. SetVisible shows the active page and its button. ChangePage
 * moves to another page while keeping the current shown or hidden state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
	/// <summary>
	/// Read-only description of one help page: its texture, its navigation button, and the page
	/// that button opens.
	/// </summary>
	internal struct THelpDocPageInfo
	{
		public readonly THelpDocPage Page;
		public readonly TTexture Texture;
		public readonly THelpDocNavigationStyle NavStyle;
		public readonly THelpDocPage LinkedPage;

		public THelpDocPageInfo(THelpDocPage page_, TTexture texture_,
			THelpDocNavigationStyle navStyle_, THelpDocPage linkedPage_)
		{
			Page = page_;
			Texture = texture_;
			NavStyle = navStyle_;
			LinkedPage = linkedPage_;
		}
	}

	internal class CHelpDoc : IDisposable
	{
		#region Private members

		/// <summary>
		/// Indexes PageSprites and PageInfos in SetVisible and ChangePage, so it must always name a
		/// page that has a sprite.
		/// </summary>
		private THelpDocPage ActivePage = THelpDocPage.HowToUse1;

		private CButton NextButton;
		private CButton PreviousButton;
		private Dictionary<THelpDocPage, CSprite> PageSprites;

		#endregion

		public CHelpDoc(Vector2 basePosition, int zBase)
		{
			Vector2 backingPosition = basePosition + HelpConstants.DocBackingOffset;

			Array allValues = Enum.GetValues(typeof(THelpDocPage));
			PageSprites = new Dictionary<THelpDocPage, CSprite>(allValues.Length);

			foreach (THelpDocPage page in allValues)
			{
				// Unknown has no page info and gets no sprite, so ActivePage must never be
				// Unknown.
				if (page == THelpDocPage.Unknown)
					continue;

				THelpDocPageInfo info = HelpConstants.PageInfos[page];
				// Every page sprite is placed at the same backing position and starts hidden. Only
				// SetVisible shows the active one.
				CSprite pageSprite = new CSprite(info.Texture, backingPosition, zBase);
				pageSprite.Visible = false;
				PageSprites.Add(page, pageSprite);
			}

			Vector2 buttonOffset = backingPosition + HelpConstants.DocButtonOffset;
			// Both buttons share one position and one handler. A page's NavStyle holds only one
			// value, so SetVisible never shows both buttons at once.
			NextButton = new CButton(TTexture.Help_Next1, TTexture.Help_Next2,
				buttonOffset, zBase + 1);

			PreviousButton = new CButton(TTexture.Help_Previous1, TTexture.Help_Previous2,
				buttonOffset, zBase + 1);
			// NextButton keeps CButton's default of visible until SetVisible runs.
			PreviousButton.Visible = false;
			

			RigEvents(true);
		}

		public void Dispose()
		{
			RigEvents(false);

			Utilities.SafeDispose(ref NextButton);
			Utilities.SafeDispose(ref PreviousButton);
			Utilities.DisposeDictionary(PageSprites);
		}

		private void RigEvents(bool add)
		{
			if (add)
			{
				NextButton.Clicked += Button_Clicked;
				PreviousButton.Clicked += Button_Clicked;
			}
			else
			{
				NextButton.Clicked -= Button_Clicked;
				PreviousButton.Clicked -= Button_Clicked;
			}
		}

		public void SetVisible(bool visible)
		{
			PageSprites[ActivePage].Visible = visible;
			THelpDocNavigationStyle style = HelpConstants.PageInfos[ActivePage].NavStyle;

			// A NavStyle other than Previous or Next hides both buttons, leaving the page with no
			// way forward.
			PreviousButton.Visible = visible && style == THelpDocNavigationStyle.Previous;
			NextButton.Visible = visible && style == THelpDocNavigationStyle.Next;
		}

		private void Button_Clicked(object sender)
		{
			// The sender is not checked: whichever button was clicked, the active page's
			// LinkedPage is opened.
			THelpDocPage newPage = HelpConstants.PageInfos[ActivePage].LinkedPage;
			ChangePage(newPage);
		}

		public void ChangePage(THelpDocPage page)
		{
			if (page == ActivePage)
				return;

			// The old page's visibility is carried over, so changing page while the document is
			// hidden keeps it hidden. For example, ChangePage on a hidden document ends in
			// SetVisible(false).
			bool visible = PageSprites[ActivePage].Visible;
			PageSprites[ActivePage].Visible = false;

			ActivePage = page;
			SetVisible(visible);
		}
	}
}
