using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the event board: shows the board entry of its index when it becomes active.
/// </summary>
public class TopEvent : MonoBehaviour
{
    public Text Name;
    public Text Acoin;
    public Text Level;
    public Image Avatar;
    public int index;

    void OnEnable()
    {
        if (index >= 0 && index < GAMESTATE.EV.Count)
        {
            Name.text = GAMESTATE.EV[index].name;
            Acoin.text = GAMESTATE.EV[index].coin.ToString();
            Level.text = GAMESTATE.EV[index].level.ToString();
        }
    }
}
