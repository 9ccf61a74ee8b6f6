/*
 * Enumerates four entry kinds: screen, separator, exit item and submit button.
 */
namespace YAUTLFPSG.Screen
{
    public enum EntryType
    {
        Screen,

        Separator,

        ExitItem,

        SubmitButton
    }
}
