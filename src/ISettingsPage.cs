/*
 * A navigable, disposable settings page that checks, saves and reloads settings.
 */
using System;

namespace SolviZa.ZucchiniTablet
{
    interface ISettingsPage : INavigable, IDisposable
    {
        bool CheckSettingsChanged();
        void SaveToSettings();
        void RefreshFromSettings();
    }
}
