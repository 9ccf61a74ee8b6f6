/*
 * Declares the handler signature that receives a sender and its character event arguments.
 */
namespace YAUTLFPSG.Misc
{
    public delegate void CharEnteredHandler(object sender, CharacterEventArgs e);
}
