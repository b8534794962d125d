/*
 * Button handlers. Start resets the enemy manager, paddle mover and ball through their static
 * instances, game over reaches only Ball, and quit closes the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartManage : MonoBehaviour
{
    
    public void GameStartEvent()
    {
        EnemyManage.instinct.GameStartEvent();
        PlayerMove.instinct.GameStartEvent();
        Ball.instinct.GameStartEvent();
    }
    public void GamgeOverEvent()
    {
        Ball.instinct.GameOverEvent();
    }
    public void GamgeQuitEvent()
    {
        Application.Quit();
    }
}
