/*
 * Shows days survived and journey percent when it starts, and loads the Menu scene on click.
 */
using UnityEngine;

public class BackToMainMenu : MonoBehaviour
{
    public GameController gameController;
    public UILabel gameOverText;

    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        // Rounds the percent to a whole number, so 30 of 120 distance shows 25.
        gameOverText.text = LTLocalization.GetText("坚持了") + gameController.day.ToString() + LTLocalization.GetText("天，完成了") + (gameController.coveredDistance * 100f / gameController.totalDistance).ToString("f0") + LTLocalization.GetText("%的旅程。");
    }

    void OnClick()
    {
        Application.LoadLevel("Menu");
    }
}
