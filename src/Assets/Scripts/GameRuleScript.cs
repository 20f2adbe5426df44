/*
 * Runs the round. Each frame it checks for a loss (player object gone) or a win (no bean tiles
 * left), handles the menu, help, restart, pause and continue keys, and then freezes or resumes
 * time. Game states are kept as bits of one integer, and any set bit stops time. Bugs and beans
 * reach the player through this class, which answers for the player once the player is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameRuleScript : MonoBehaviour
{
    public NotificationScript notification;
    public GameObject notificationObj;
    public GameObject MenuObj;
    public GameObject HelpObj;

    public PlayerScript player;
    public BeanScript bean;

    private enum GameState
    {
        gameOver,
        gamePause,
        MenuOpen,
        HelpOpen
    }

    /// <summary>
    /// Bit n is the GameState with ordinal n: gameOver is 1, gamePause 2, MenuOpen 4 and HelpOpen
    /// 8, so paused with the menu open gives 6.
    /// </summary>
    private int gameStateKey = 0;

    private void SetGameState(GameState gameState)
    {
        gameStateKey = gameStateKey | (1 << (int)gameState);
    }

    private void ClearGameState(GameState gameState) 
    {
        gameStateKey = gameStateKey & (~(1 << (int)gameState));
    }

    private bool GetGameState(GameState gameState) 
    {
        return ((gameStateKey >> (int)gameState) & 1) == 1;
    }

    private void ClearAllGameState()
    {
        gameStateKey = 0;
    }

    private void Start()
    {
        notificationObj.SetActive(false);
    }

    private void Update()
    {
        // Once the game is over, Update returns here, so the timeScale of 0 set on that frame
        // stays and input is ignored.
        if (GetGameState(GameState.gameOver))
        {
            return;
        }
        // This catches both a never-assigned reference and a player object that a bug has
        // destroyed.
        if (this.player == null || this.player.Equals(null))
        {
            this.Lose();
        }
        if (!bean.IsStillBean())
        {
            this.Win();
        }
        // While help is showing, any key just closes it, and the else-if chain handles no other
        // shortcut that frame.
        if (Input.anyKeyDown && HelpObj.activeSelf)
        {
            HelpClose();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MenuObj.activeSelf)
            {
                MenuClose();
            }
            else
            {
                MenuOpen();
            }
        }
        else if (Input.GetKeyDown(KeyCode.F1))
        {
            if (HelpObj.activeSelf)
            {
                HelpClose();
            }
            else
            {
                HelpOpen();
            }
        }
        // 重新开始
        else if (Input.GetKeyDown(KeyCode.F2))
        {
            GameRestart();
        }
        // 暂停
        else if (Input.GetKeyDown(KeyCode.F3))
        {
            GamePause();
        }
        // 继续
        else if (Input.GetKeyDown(KeyCode.F4))
        {
            GameContinue();
        }

        // An open menu or help screen, a pause, or a finished game stops time. Time.deltaTime then
        // reads 0, which halts both bug and player movement.
        if (gameStateKey > 0)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }
    private void Lose()
    {
        SetGameState(GameState.gameOver);
        notificationObj.SetActive(true);
        notification.Lose();
    }
    private void Win()
    {
        SetGameState(GameState.gameOver);
        notificationObj.SetActive(true);
        notification.Win();
    }

    public void EatSupperBean()
    {
        player.EnterSupperTime();
    }
    
    public Vector3 GetPlayerPosition()
    {
        if (player != null && !player.Equals(null))
        {
            return player.GetPosition();
        }
        // Vector3.back serves as the no-player value that BugPathScript checks for.
        return Vector3.back;
    }

    public bool PlayerIsSupper()
    {
        if (player != null && !player.Equals(null))
        {
            return player.IsSupper();
        }
        return false;
    }

    public void MenuOpen()
    {
        SetGameState(GameState.MenuOpen);
        MenuObj.SetActive(true);
    }

    public void MenuClose()
    {
        ClearGameState(GameState.MenuOpen);
        MenuObj.SetActive(false);
    }

    public void HelpOpen()
    {
        SetGameState(GameState.HelpOpen);
        HelpObj.SetActive(true);
    }

    public void HelpClose()
    {
        ClearGameState(GameState.HelpOpen);
        HelpObj.SetActive(false);
    }

    public void GameRestart()
    {
        // 重新加載當前場景
        Scene scene = SceneManager.GetActiveScene();
        GameObject[] rootObjects = scene.GetRootGameObjects();
        foreach (GameObject gameObj in rootObjects)
        {
            Debug.Log(gameObj.name);
            Destroy(gameObj);
        }

        scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);
    }

    public void GamePause()
    {
        SetGameState(GameState.gamePause);
        // Pausing closes the menu but keeps the pause bit, so time stays stopped until
        // GameContinue clears it.
        MenuClose();
    }

    public void GameContinue()
    {
        ClearGameState(GameState.gamePause);
        MenuClose();
    }

    public bool GameIsPause()
    {
        return GetGameState(GameState.gamePause);
    }

    public void GameExit()
    {
        Application.Quit();
    }
}
