/*
 * Callback type that hands a journal log index to its listener.
 */
namespace SolviZa.ZucchiniTablet
{
    internal delegate void JournalEntryEvent(object caller,
        int logIndex);
}
