/*
 * Names every screen image with an implicit number. The numbers start at zero for no image and go
 * up by one in declaration order across all sections. No member after Unknown sets its own value,
 * so inserting, removing or reordering an entry renumbers every entry below it. Anything that
 * stores or maps these numbers must change along with it.
 */
using SolviZa.ZucchiniTablet;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// A full list of constants for every graphic in our game.  These graphics
    /// do not include those rendered through algorithmic fonts, such as timer
    /// digits.  Rather the graphics are used in application screens and rendering.
    /// The values correspond with file contents that are part of our
    /// native resources bundle directly.
    /// </summary>
    internal enum TTexture
    {
        /// <summary>
        /// Represents no graphic.
        /// </summary>
        Unknown = 0,

        //
        // Help Screen
        //

        Help_HowToUseDoc1,
        /// <summary>
        /// Help_HowToUseDoc1 and this entry take 1 and 2. The rest of the Help images come later at
        /// 42 to 58, so Help values do not form one contiguous range.
        /// </summary>
        Help_HowToUseDoc2,

        //
        // General
        //

        General_Close1,
        General_Close2,
        General_Left1,
        General_Left2,
        General_PageBackdrop,
        General_PressAgain,
        General_Right1,
        General_Right2,
        General_Timer1,
        General_Timer2,
        /// <summary>
        /// General_Timer has three entries, 11 to 13, while most images here come in numbered
        /// pairs.
        /// </summary>
        General_Timer3,

        //
        // Journal Log Screen
        //

        JournalLog_Background,
        JournalLog_Delete1,
        JournalLog_Delete2,
        JournalLog_Maily1,
        JournalLog_Maily2,
        JournalLog_EntryDark1,
        JournalLog_EntryDark2,
        JournalLog_EntryLight1,
        JournalLog_EntryLight2,
        JournalLog_ClearAll1,
        JournalLog_ClearAll2,
        JournalLog_ClearLast1,
        JournalLog_ClearLast2,

        //
        // Settings Background Thumbnails
        //

        Backgrounds_Bg00,
        /// <summary>
        /// Backgrounds_Bg00 through Bg14 run unbroken from 27 to 41, so Bg00 plus n gives
        /// background n for n from 0 to 14; for example 27 + 5 = 32, which is Backgrounds_Bg05.
        /// </summary>
        Backgrounds_Bg01,
        Backgrounds_Bg02,
        Backgrounds_Bg03,
        Backgrounds_Bg04,
        Backgrounds_Bg05,
        Backgrounds_Bg06,
        Backgrounds_Bg07,
        Backgrounds_Bg08,
        Backgrounds_Bg09,
        Backgrounds_Bg10,
        Backgrounds_Bg11,
        Backgrounds_Bg12,
        Backgrounds_Bg13,
        /// <summary>
        /// TLoadingTexture also declares Backgrounds_Bg14, but there it equals 1 while here it
        /// equals 41. A cast between the two enums therefore does not carry one name to the other.
        /// </summary>
        Backgrounds_Bg14,

        //
        // Help Screen
        //

        Help_Faq1,
        Help_Faq2,
        Help_FaqDoc1,
        Help_FaqDoc2,
        Help_HowToUse1,
        Help_HowToUse2,
        Help_Next1,
        Help_Next2,
        Help_Previous1,
        Help_Previous2,
        Help_Rate1,
        Help_Rate2,
        Help_TrueMeditationDoc,
        Help_TrueMeditation1,
        Help_TrueMeditation2,
        Help_Website1,
        Help_Website2,

        //
        // Journal Page Screen
        //

        JournalPage_Background,
        JournalPage_Delete1,
        JournalPage_Delete2,
        JournalPage_DisableMask1,
        JournalPage_DisableMask2,
        JournalPage_Email1,
        JournalPage_Email2,
        JournalPage_Overlay,
        JournalPage_Save1,
        JournalPage_Save2,

        //
        // Meditation Screen
        //

        Meditation_Down1,
        Meditation_Down2,
        Meditation_JournalAlert,
        Meditation_Minimize1,
        Meditation_Minimize2,
        Meditation_Pause1,
        Meditation_Pause2,
        Meditation_Play1,
        Meditation_Play2,
        Meditation_Restore1,
        Meditation_Restore2,
        Meditation_Stop1,
        Meditation_Stop2,
        Meditation_TimerBacking,
        Meditation_TimerInfoBacking,
        Meditation_Up1,
        Meditation_Up2,

        //
        // Navigation Backing Bar, used for all screens
        //

        Navigation_BackingBar,
        Navigation_BrightJournal1,
        Navigation_BrightJournal2,
        Navigation_BrightMeditation1,
        Navigation_BrightMeditation2,
        Navigation_BrightSettings1,
        Navigation_BrightSettings2,
        Navigation_DimJournal1,
        Navigation_DimJournal2,
        Navigation_DimMeditation1,
        Navigation_DimMeditation2,
        Navigation_DimSettings1,
        Navigation_DimSettings2,
        Navigation_Help1,
        Navigation_Help2,

        //
        // Settings Screen
        //

        Settings_Backgrounds1,
        Settings_Backgrounds2,
        Settings_Play1,
        Settings_Play2,
        Settings_Save1,
        Settings_Save2,
        Settings_SaveOverlay,
        Settings_Sounds1,
        Settings_Sounds2,
        Settings_Stop1,
        Settings_Stop2,
        Settings_ThinDown1,
        Settings_ThinDown2,
        Settings_ThinUp1,
        Settings_ThinUp2,
        Settings_TimeLeftDown1,
        Settings_TimeLeftDown2,
        Settings_TimeLeftUp1,
        Settings_TimeLeftUp2,
        Settings_TimeRightDown1,
        Settings_TimeRightDown2,
        Settings_TimeRightUp1,
        Settings_TimeRightUp2,
        Settings_Timers1,
        Settings_Timers2,
        Settings_TimersHeader,
        Settings_WideDown1,
        Settings_WideDown2,
        Settings_WideUp1,
        Settings_WideUp2,

        //
        // Settings Screen - Background Preview
        //

        Settings_RandomThumbnail,
        /// <summary>
        /// The background preview images take 131 to 136 and come after all main Settings images,
        /// which end at Settings_WideUp2 with 130.
        /// </summary>
        Settings_ThumbnailSelectedOverlay,
        Settings_ZoomMinusOverlay1,
        Settings_ZoomMinusOverlay2,
        Settings_ZoomPlus1,
        /// <summary>
        /// Settings_ZoomPlus2 is the last and largest value, 136. An entry added after it takes 137
        /// without moving any existing value.
        /// </summary>
        Settings_ZoomPlus2,
    }
}
