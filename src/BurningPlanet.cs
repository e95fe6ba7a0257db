/*
 * Watches the child trees each frame, and once none is burning it records completion, moves the
 * attached dialogue to part 2, raises the active quest to 1 and removes itself so this runs once.
 * A saved completion removes it at start.
 */
using UnityEngine;

public class BurningPlanet : MonoBehaviour
{
    private BurningPlanetTree[] trees;
    private Dialogue dialogue;
    private bool completed;

    protected void Start()
    {
        dialogue = GetComponent<Dialogue>();

        trees = GetComponentsInChildren<BurningPlanetTree>();

        completed = Prefs.Load("burning", 0) == 1;

        if (completed) Destroy(this);
    }

    protected void Update()
    {
        if (completed) return;

        int burning = 0;

        for (int i = 0; i < trees.Length; i++)
        {
            if (trees[i].IsBurning) burning++;
        }

        // A planet with no trees completes on its first frame.
        if (burning == 0)
        {
            Prefs.Save(1, "burning");

            dialogue.SkipTo(2);

            Game.CurrentActiveQuest = 1;

            Destroy(this);
        }
    }
}
