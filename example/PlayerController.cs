using UnityEngine;

/// <summary>
/// The example's stand-in for a first-person controller: the goto and aim commands move and turn
/// the player through it, and WinLoseManager switches it off when the game ends.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public void MoveTo(Vector3 point)
    {
        if (CanMove()) transform.position = point;
    }

    public void Face(Transform target)
    {
        if (CanMove()) transform.LookAt(target);
    }

    bool CanMove()
    {
        if (!enabled) Debug.Log("The player cannot move: the game is over.");
        return enabled;
    }
}
