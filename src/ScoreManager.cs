/*
 * Copies the GameManager's coin count into a UI text label once per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public Text coinLabel;

    public GameManager gameManager;

    //====================
    //MonoBehaviour Hooks
    //====================
    void Start()
    {
    }

    void Update()
    {
        coinLabel.text = gameManager.coin.ToString();
    }
}
