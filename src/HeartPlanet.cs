/*
 * Drives the heart planet through cumulative stages: dim, then particles, then a red glow with a
 * sprite, then the animation. Stages 0–3 are saved and restored in Awake, and each StageN resets
 * through Stage0 and reapplies the lower stages, so any stage can be entered from any other.
 * Stage4 starts the ending but saves nothing itself, so a reload returns at stage 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeartPlanet : MonoBehaviour
{
    public int Stage = 0;

    public ParticleSystem Stage1Particle;
    public SpriteRenderer Stage2Renderer;
    public Animation Animation;

    public ParticleSystem PlayerParticle;

    public Game Game;

    List<Material> materials;
    bool isEnding;

    protected void Update()
    {
        if (isEnding)
        {
            // Each frame covers a third of the frame time's share of the gap, so the sprite slowly
            // nears 1.2× white and 1000× scale.
            Stage2Renderer.color = Color.Lerp(Stage2Renderer.color, Color.white * 1.2f, Time.deltaTime / 3.0f);
            Stage2Renderer.transform.localScale = Vector3.Lerp(Stage2Renderer.transform.localScale, Vector3.one * 1000f, Time.deltaTime / 3.0f);
        }
    }

    protected void Awake()
    {
        // Materials are gathered before the stage is restored because the stage methods tint them;
        // r.materials gives per-renderer instances, so the tint affects only this planet.
        MeshRenderer[] meshRenderer = GetComponentsInChildren<MeshRenderer>();

        materials = new List<Material>();

        foreach (Renderer r in meshRenderer)
        {
            foreach (Material m in r.materials)
            {
                materials.Add(m);
            }
        }

        Stage = Prefs.Load("heart", 0);

        // A saved value outside 0–3 leaves the scene as it was set up in the editor.
        switch (Stage)
        {
            case 0: Stage0(); break;
            case 1: Stage1(); break;
            case 2: Stage2(); break;
            case 3: Stage3(); break;
        }
    }

    public void Stage0()
    {
        Stage = 0;

        Prefs.Save(0, "heart");

        SetColor(Color.white / 5.0f);
        SetEmission(Color.black);

        Stage1Particle.Clear();
        Stage1Particle.Stop();

        Stage2Renderer.enabled = false;

        Animation.Stop();
    }

    public void Stage1()
    {
        Stage0();

        Stage = 1;

        Prefs.Save(1, "heart");

        Stage1Particle.Play();
    }

    public void Stage2()
    {
        // Stage1 calls Stage0 again; each step sets state rather than adding to it, so the repeat
        // ends the same.
        Stage0();
        Stage1();

        Stage = 2;

        Prefs.Save(2, "heart");

        SetEmission(Color.red / 2.0f);

        Stage2Renderer.enabled = true;
    }

    public void Stage3()
    {
        Stage0();
        Stage1();
        Stage2();

        Stage = 3;

        Prefs.Save(3, "heart");

        Animation.Play();
    }

    public void Stage4()
    {
        Stage0();
        Stage1();
        Stage2();
        Stage3();

        isEnding = true;
    }

    private void SetColor(Color c)
    {
        foreach (Material m in materials)
        {
            m.SetColor("_Color", c);
        }
    }

    private void SetEmission(Color c)
    {
        foreach (Material m in materials)
        {
            m.SetColor("_EmissionColor", c);
        }
    }

    protected void OnCollisionEnter(Collision c)
    {
        // The fourth cutscene starts only when the player touches the planet while PlayerParticle
        // is playing.
        if (PlayerParticle.isPlaying)
        {
            if (c.collider.CompareTag("Player"))
            {
                Game.PlayFourthCutscene();
            }
        }
    }
}
