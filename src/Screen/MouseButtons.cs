/*
 * Names five mouse buttons: left, middle, right and two extra buttons.
 */
namespace YAUTLFPSG.Screen
{
    public enum MouseButtons
    {
        LeftButton,
        MiddleButton,
        RightButton,
        ExtraButton1,
        ExtraButton2
    }
}
