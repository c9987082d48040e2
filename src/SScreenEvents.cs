namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Invoked when a screen wants to inform which screen is to become active.
    /// </summary>
    /// <param name="caller">caller that caused event to be invoked.</param>
    /// <param name="newScreen">screen activation is desired to.</param>
    /// <param name="specialCommands">object of structure with special commands
    /// to pass to new screen while activating it; or null to pass no special commands.</param>
    internal delegate void ScreenEvent(CScreen caller,
        TScreenType newScreen, object specialCommands);
}
