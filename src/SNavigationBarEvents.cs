namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Invoked when navigation to a screen is desired.
    /// </summary>
    /// <param name="caller">navigation bar that is navigating.</param>
    /// <param name="newScreen">screen navigation is desired to.</param>
    internal delegate void NavigationEvent(CNavigationBar caller,
        TScreenType newScreen);
}
