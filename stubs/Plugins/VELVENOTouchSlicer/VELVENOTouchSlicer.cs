// Stand-in for the VELVENO touch-slicer plugin of the slicing mini-game: it keeps whether slicing
// may move and whether the game has ended, as the countdown and the timer send them.
using UnityEngine;

public class VELVENOTouchSlicer : MonoBehaviour
{
    public bool canMove;
    public bool gameEnded;

    void StartMove(bool move)
    {
        canMove = move;
    }

    void GameEnd(bool end)
    {
        gameEnded = end;
        if (end)
            canMove = false;
    }
}
