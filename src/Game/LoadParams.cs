namespace Game
{
    /// <summary>
    /// What the Hangar chose for the next level: the control mode, the level and whether the map
    /// opens on return.
    /// </summary>
    public static class LoadParams
    {
        public enum ControlMode
        {
            Single = 0,
            DuoWithBot = 1
        }

        public static ControlMode Mode = ControlMode.Single;
        public static int LevelID = 0;
        public static bool ShowMap = false;
    }
}
