/*
 * Removes its whole GameObject once the active quest number reaches Required.
 */
using UnityEngine;

public class GameStateDestroy : MonoBehaviour
{
    public int Required;
	
    protected void Update()
    {
        if (Game.CurrentActiveQuest >= Required)
        {
            Dialogue dialogue = GetComponent<Dialogue>();

            // Clears the dialogue text only while it still shows this object's first line, so text
            // from another dialogue is left alone; the Dialogue may be absent.
            if (dialogue && dialogue.Target.text == dialogue.Parts[0].Replicas[0])
            {
                dialogue.Target.text = null;
            }

            Destroy(gameObject);
        }
    }
}
