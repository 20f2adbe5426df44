using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{

    public Button ButtonPause;
    public Button ButtonContinue;

    public GameRuleScript gameRuleScript;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame so that exactly one of Pause and Continue is clickable, matching the
        // pause bit.
        if (gameRuleScript.GameIsPause())
        {
            ButtonPause.interactable = false;
            ButtonContinue.interactable = true;
        }
        else
        {
            ButtonContinue.interactable = false;
            ButtonPause.interactable = true;
        }
    }
}
