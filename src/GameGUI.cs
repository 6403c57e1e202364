using UnityEngine;
using UnityEngine.UI;

public class GameGUI : MonoBehaviour {

    public static GameGUI Instance;

    public Text magText;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the kill count that enemies add to GameController.enemyCount.
    /// </summary>
    public void SetMagText()
    {
        magText.text = GameController.Instance.enemyCount.ToString();
    }
}
