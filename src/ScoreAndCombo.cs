/*
 * Holds the score, combo, diamond count and game-over flag. Bounces raise or double the combo,
 * getbonus banks it into the score and resets it to 1, and OnGUI shows one label, which switches
 * to the final score after theend.
 */
using UnityEngine;

public class ScoreAndCombo : MonoBehaviour
{
    public int score = 0;
    public int combo = 1;
    public int diamonamount = 0;
    public bool gameover = false;

    public void bouncebonus()
    {
        combo += 1;
    }

    // Doubles the combo that getbonus banks next.
    public void coolmove()
    {
        combo *= 2;
    }

    public void getbonus()
    {
        score += combo;
        combo = 1;
    }

    public void diamondbonus()
    {
        diamonamount += 1;
    }

    public void theend()
    {
        gameover = true;
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 300, 30), gameover ? "Final score " + score : "Score " + score + "  Combo x" + combo + "  Diamonds " + diamonamount);
    }
}
