/*
 * Runs the scripted cutscenes and holds quest progress as a static float stored under the "game"
 * key. Awake loads that value and finds the player, the camera follower and its rigidbody, and the
 * heart, which every cutscene uses. Each cutscene freezes the player, disables camera following
 * and makes the camera body kinematic. It then glides the camera behind the heart until their x
 * coordinates are within one unit, triggers a heart stage, waits, and restores control.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    protected void Awake()
    {
        // Because the field is static, this loaded value is shared by all instances through
        // CurrentActiveQuest.
        _CurrentActiveQuest = Prefs.Load("game", .0f, false);
        player = FindObjectOfType<FlyingController>();
        camera = FindObjectOfType<CameraFollow>();
        cameraBody = camera.GetComponent<Rigidbody>();
        heart = FindObjectOfType<HeartPlanet>();
    }

    public static float CurrentActiveQuest
    {
        get
        {
            return _CurrentActiveQuest;
        }
        set
        {
            // Every assignment, including += in AddToQuest, is written to Prefs immediately.
            _CurrentActiveQuest = value;
            Prefs.Save(value, "game");
        }
    }

    private static float _CurrentActiveQuest;

    private FlyingController player;
    private CameraFollow camera;
    private Rigidbody cameraBody;
    private HeartPlanet heart;

    public void PlayFirstCutscene()
    {
        StartCoroutine(FirstCutscene());
    }

    System.Collections.IEnumerator FirstCutscene()
    {
        player.IsFrozen = true;
        camera.enabled = false;
        cameraBody.isKinematic = true;

        // The camera eases toward a point 200 units along -z from the heart; at 0.1 s frames each
        // step closes about a fifth of the remaining gap. The loop checks only the x distance.
        while (Mathf.Abs(camera.transform.position.x - heart.transform.position.x) > 1.0f)
        {
            camera.transform.position = Vector3.Lerp(camera.transform.position, heart.transform.position + Vector3.back * 200, Time.deltaTime / 0.5f);
            yield return null;
        }

        heart.Stage1();

        yield return new WaitForSeconds(3);

        player.IsFrozen = false;
        camera.enabled = true;
        cameraBody.isKinematic = false;
    }

    public void PlaySecondCutscene()
    {
        StartCoroutine(SecondCutscene());
    }

    System.Collections.IEnumerator SecondCutscene()
    {
        player.IsFrozen = true;
        camera.enabled = false;
        cameraBody.isKinematic = true;

        while (Mathf.Abs(camera.transform.position.x - heart.transform.position.x) > 1.0f)
        {
            camera.transform.position = Vector3.Lerp(camera.transform.position, heart.transform.position + Vector3.back * 200, Time.deltaTime / 0.5f);
            yield return null;
        }

        heart.Stage2();
        CurrentActiveQuest = 2;

        yield return new WaitForSeconds(3);

        player.IsFrozen = false;
        camera.enabled = true;
        cameraBody.isKinematic = false;
    }

    public void PlayThirdCutscene()
    {
        StartCoroutine(ThirdCutscene());
    }

    System.Collections.IEnumerator ThirdCutscene()
    {
        player.IsFrozen = true;
        camera.enabled = false;
        cameraBody.isKinematic = true;

        while (Mathf.Abs(camera.transform.position.x - heart.transform.position.x) > 1.0f)
        {
            camera.transform.position = Vector3.Lerp(camera.transform.position, heart.transform.position + Vector3.back * 200, Time.deltaTime / 0.5f);
            yield return null;
        }

        heart.Stage3();
        CurrentActiveQuest = 3;

        yield return new WaitForSeconds(3);

        player.IsFrozen = false;
        camera.enabled = true;
        cameraBody.isKinematic = false;
    }

    public void PlayFourthCutscene()
    {
        StartCoroutine(FourthCutscene());
    }

    System.Collections.IEnumerator FourthCutscene()
    {
        player.IsFrozen = true;
        camera.enabled = false;
        cameraBody.isKinematic = true;
        // Here the heart stage starts before the camera moves, and the camera pulls back 750 units
        // with slower easing.
        heart.Stage4();

        while (Mathf.Abs(camera.transform.position.x - heart.transform.position.x) > 1.0f)
        {
            camera.transform.position = Vector3.Lerp(camera.transform.position, heart.transform.position + Vector3.back * 750, Time.deltaTime / 1.5f);
            yield return null;
        }

        CurrentActiveQuest = 10;

        yield return new WaitForSeconds(5);

        // After five seconds the quest is set to 10 and scene index 4 is loaded.
        Application.LoadLevel(4);

        player.IsFrozen = false;
        camera.enabled = true;
        cameraBody.isKinematic = false;
    }

    public void AddToQuest(float v)
    {
        CurrentActiveQuest += v;
    }
}
