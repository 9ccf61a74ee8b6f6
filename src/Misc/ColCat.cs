namespace YAUTLFPSG.Misc
{
    /// <summary>
    /// Used to assign a unique collision group to each object in the game.
    /// </summary>
    public enum ColCat
    {
        /// <summary>
        /// Explicit numbers keep each category's value fixed even if members are reordered.
        /// </summary>
        Player = 0,

        Tetromino = 1,

        Prison = 2,

        LevelElement = 3,

        Border = 4,

        Item = 5
    }
}
