using EduUtils.Common;
using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>Base of every game: ends the game once and logs whether it was won or lost.</summary>
    public class MainGameScript : MonoBehaviour
    {
        public bool gameIsDead;

        /// <summary>Ends the game as lost.</summary>
        public void die()
        {
            die(GameDataManager.GameEndState.FINISH_BAD_GAME);
        }

        /// <summary>Ends the game: 1 is won, 0 (or any other value) is lost.</summary>
        public void die(int state)
        {
            die(state == 1 ? GameDataManager.GameEndState.FINISH_GOOD_GAME : GameDataManager.GameEndState.FINISH_BAD_GAME);
        }

        /// <summary>Ends the game with the given state; only the first call counts.</summary>
        public void die(GameDataManager.GameEndState state)
        {
            if (gameIsDead)
            {
                return;
            }
            gameIsDead = true;
            Debug.Log(state == GameDataManager.GameEndState.FINISH_GOOD_GAME ? "GAME OVER: WON" : "GAME OVER: LOST");
        }
    }
}
