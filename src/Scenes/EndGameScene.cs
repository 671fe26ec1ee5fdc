/*
 * Builds the end screen: a canvas holding an EndGame component given its title and score texts,
 * with the title 300 units up and a Main Menu button 350 down that calls GoToMainMenu.
 */
using UnityEngine;

// The "EndGame" scene: the result and the score of the last game
public static class EndGameScene
{
    public static void Build()
    {
        Canvas sCanvas = SceneKit.Canvas("EndGameCanvas");
        EndGame sEndGame = SceneKit.Make<EndGame>("EndGame", sCanvas.transform);
        sEndGame.m_Title = SceneKit.Text("Title", sEndGame.transform);
        sEndGame.m_Title.transform.localPosition = new Vector3(0, 300, 0);
        sEndGame.m_Score = SceneKit.Text("Score", sEndGame.transform);
        SceneKit.Button("MainMenuButton", sEndGame.transform, "Main Menu", sEndGame.GoToMainMenu).transform.localPosition = new Vector3(0, -350, 0);
    }
}
