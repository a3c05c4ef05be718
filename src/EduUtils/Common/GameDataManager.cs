namespace EduUtils.Common
{
    /// <summary>Holds how a game ended, as passed to MainGameScript.die.</summary>
    public static class GameDataManager
    {
        public enum GameEndState
        {
            FINISH_BAD_GAME,
            FINISH_GOOD_GAME
        }
    }
}
