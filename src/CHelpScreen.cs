/*
 * A help menu on a backdrop, with a close button, a version line and five buttons. Three of the
 * buttons open pages of a help document in place of the menu. The other two open the web browser,
 * one on a fixed site and one on the platform's store URL. Closing works in two levels: Close, or
 * Help requested again while on this screen, first shuts an open document page. Only when no page
 * is open does it return to the screen given to Show. The DisplayHelpDoc flag decides whether
 * SetVisible shows the menu or the document.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    class CHelpScreen : CScreen
    {
        CSprite Backdrop;
        CButton CloseButton;
        
        CButton HowToUseButton;
        CButton TrueMeditationButton;
        CButton FaqButton;
        CButton WebsiteButton;
        CButton RateButton;
        CHelpDoc HelpDoc;

        CTextSprite VersionText;

        /// <summary>
        /// Screen to go back to when closing. It is set from Show's argument.
        /// </summary>
        TScreenType LastScreen;
        /// <summary>
        /// True while a document page replaces the menu. Hide leaves it unchanged, so showing the
        /// screen again reopens the last page.
        /// </summary>
        bool DisplayHelpDoc;

        public CHelpScreen() : base(TScreenType.Help)
        {
            // The backdrop layer goes under the Ui layer, and the doc page gets its own
            // THelpDocZLayer, so the buttons and page draw over the backdrop.
            const int z = (int)THelpZLayer.Backdrop;
            const int subZ = (int)THelpZLayer.Ui;

            // Every other element is placed at the backdrop position plus a HelpConstants offset,
            // so moving the backdrop moves them all.
            Vector2 position = HelpConstants.BackdropPosition;
            Backdrop = new CSprite(TTexture.General_PageBackdrop, position, z);

            position = Backdrop.Position + HelpConstants.CloseOffset;
            CloseButton = new CButton(TTexture.General_Close1, TTexture.General_Close2, position, subZ);

            position = Backdrop.Position + HelpConstants.HowToUseOffset;
            HowToUseButton = new CButton(TTexture.Help_HowToUse1, TTexture.Help_HowToUse2, position, subZ);

            position = Backdrop.Position + HelpConstants.TrueMeditationOffset;
            TrueMeditationButton = new CButton(TTexture.Help_TrueMeditation1, TTexture.Help_TrueMeditation2, position, subZ);

            position = Backdrop.Position + HelpConstants.FaqOffset;
            FaqButton = new CButton(TTexture.Help_Faq1, TTexture.Help_Faq2, position, subZ);

            position = Backdrop.Position + HelpConstants.WebsiteOffset;
            WebsiteButton = new CButton(TTexture.Help_Website1, TTexture.Help_Website2, position, subZ);

            position = Backdrop.Position + HelpConstants.RateOffset;
            RateButton = new CButton(TTexture.Help_Rate1, TTexture.Help_Rate2, position, subZ);

            HelpDoc = new CHelpDoc(Backdrop.Position, (int)THelpZLayer.DocPage);
            // Hidden at creation. From then on SetVisible decides when it shows.
            HelpDoc.SetVisible(false);

            position = Backdrop.Position + HelpConstants.VersionOffset;
            string versionText = "Version: " + Globals.Platform.GetVersion();
            VersionText = new CTextSprite(TFont.Medium, versionText, position, subZ);
            // The offset marks the text's bottom-right corner, so a longer version string extends
            // left and up from it.
            VersionText.Alignment = TImageAlignment.BottomRight;

            RigEvents(true);
        }

        public override void Dispose()
        {
            // Handlers are unhooked before the buttons are disposed.
            RigEvents(false);

            Utilities.SafeDispose(ref Backdrop);
            Utilities.SafeDispose(ref CloseButton);

            Utilities.SafeDispose(ref HowToUseButton);
            Utilities.SafeDispose(ref TrueMeditationButton);
            Utilities.SafeDispose(ref FaqButton);
            Utilities.SafeDispose(ref WebsiteButton);
            Utilities.SafeDispose(ref RateButton);
            Utilities.SafeDispose(ref HelpDoc);

            Utilities.SafeDispose(ref VersionText);

            base.Dispose();
        }

        void RigEvents(bool add)
        {
            if (add)
            {
                CloseButton.Clicked += CloseButton_Clicked;

                HowToUseButton.Clicked += HowToUseButton_Clicked;
                TrueMeditationButton.Clicked += TrueMeditationButton_Clicked;
                FaqButton.Clicked += FaqButton_Clicked;
                WebsiteButton.Clicked += WebsiteButton_Clicked;
                RateButton.Clicked += RateButton_Clicked;
            }
            else
            {
                CloseButton.Clicked -= CloseButton_Clicked;

                HowToUseButton.Clicked -= HowToUseButton_Clicked;
                TrueMeditationButton.Clicked -= TrueMeditationButton_Clicked;
                FaqButton.Clicked -= FaqButton_Clicked;
                WebsiteButton.Clicked -= WebsiteButton_Clicked;
                RateButton.Clicked -= RateButton_Clicked;
            }
        }

        public override void Hide()
        {
            SetVisible(false);
        }

        public override void Show(object specialCommands)
        {
            // remember where we came from so we can go back there when closing
            LastScreen = (TScreenType)specialCommands; // cast object as TScreenType enum
            SetVisible(true);
        }

        void SetVisible(bool visible)
        {
            Backdrop.Visible = visible;
            CloseButton.Visible = visible;

            // The menu and the doc page are mutually exclusive. Example: visible true with
            // DisplayHelpDoc true hides the buttons and version text and shows HelpDoc. Visible
            // false hides everything.
            bool helpVisible = visible && !DisplayHelpDoc;
            HowToUseButton.Visible = helpVisible;
            TrueMeditationButton.Visible = helpVisible;
            FaqButton.Visible = helpVisible;
            WebsiteButton.Visible = helpVisible;
            RateButton.Visible = helpVisible;
            VersionText.Visible = helpVisible;

            HelpDoc.SetVisible(visible && DisplayHelpDoc);
        }

        void CloseButton_Clicked(object sender)
        {
            HandleCloseRequest();
        }

        public override void RequestScreenChange(TScreenType newScreen)
        {
            // A Help request arriving while already on Help is handled as a close instead of a
            // screen change.
            if (newScreen == TScreenType.Help)
            {
                // clicking the same button twice will close us
                HandleCloseRequest();
                return;
            }

            base.RequestScreenChange(newScreen);
        }

        void HowToUseButton_Clicked(object sender)
        {
            HandleDocButtonClicked(THelpDocPage.HowToUse1);
        }

        void TrueMeditationButton_Clicked(object sender)
        {
            HandleDocButtonClicked(THelpDocPage.TrueMeditation);
        }

        void FaqButton_Clicked(object sender)
        {
            HandleDocButtonClicked(THelpDocPage.Faq1);
        }

        void HandleDocButtonClicked(THelpDocPage page)
        {
            DisplayHelpDoc = true;
            HelpDoc.ChangePage(page);
            // Passes the screen's current visibility, so switching from menu to page has no effect
            // while the screen is hidden.
            SetVisible(Backdrop.Visible);
        }

        void WebsiteButton_Clicked(object sender)
        {
            Globals.Platform.OpenWebBrowser("http://www.calm-app.example");
        }

        void RateButton_Clicked(object sender)
        {
            // The store URL comes from the platform layer and is not fixed here.
            Globals.Platform.OpenWebBrowser(Globals.Platform.GetStoreUrl());
        }

        void HandleCloseRequest()
        { 
            if (DisplayHelpDoc)
            {
                // second level, close out the page
                DisplayHelpDoc = false;
                // Back to the menu while staying on the Help screen. LastScreen is unchanged.
                SetVisible(Backdrop.Visible);
            }
            else
            {
                // first level, close out the whole help screen
                base.InvokeScreenChange(LastScreen, null);
            }
        }

    }
}
