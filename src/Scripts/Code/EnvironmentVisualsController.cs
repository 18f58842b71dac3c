/*
 * Drives ambient scene visuals. Every frame it scrolls the river texture and, on a randomised
 * timer, spawns a cloud that tweens across the map and destroys itself on arrival.
 * RunEnvironmentVisuals hides small objects that overlap rooms, then waits StartupDelay, triggers
 * the unfold animation and plays decoration particles one second later. Colliders and renderers of
 * the small objects are cached in Awake from the child "SmallObjectsWithColliders". Zoom changes
 * fade those renderers' colour alpha through a tween that writes AlphaProp.
 */
using System.Collections;
using System.Collections.Generic;
using MelroLor;
using UnityEngine;

public class EnvironmentVisualsController : MonoBehaviour
{
    public float StartupDelay = 1.5f;
    public float CloudCooldown = 20f;

    public Animator MonomeshAnimation;
    public GameObject[] CloudsPrefabs;

    public Vector2 StartX;
    public Vector2 StartZ;
    public Vector2 FinishX;
    public Vector2 FinishZ;

    public Renderer River;
    public Vector2 UVOffset = Vector2.zero;
    public float ScrollSpeed = 0.1f;

    public Transform DecoContainer;
    public Transform DynamicsContainer;

    SphereCollider[] soColliders;
    Renderer[] soRenderers;
    int roomLayerMask;

    private static EnvironmentVisualsController instance;

    public static EnvironmentVisualsController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<EnvironmentVisualsController>();
            }

            return instance;
        }
    }

    void Awake()
    {
        Transform smallObjects = TransformUtils.FindChildWithName(this.transform, "SmallObjectsWithColliders");
        soColliders = smallObjects.GetComponentsInChildren<SphereCollider>();
        soRenderers = smallObjects.GetComponentsInChildren<Renderer>();
        // The mask has a single bit set, for the layer that room volumes are checked on.
        roomLayerMask = 1 << LayerMask.NameToLayer("SmallObjectsVisibilityCheck");

        // Caching the "_Color" id spares a lookup by name on every AlphaProp write.
        colHash = Shader.PropertyToID("_Color");

        // The tween drives AlphaProp by name over 0.5 s and stays disabled until a zoom crossing
        // restarts it.
        tAlpha = gameObject.AddComponent<TweenFloatProperty>();
        tAlpha.enabled = false;
        tAlpha.component = this;
        tAlpha.PropertyName = "AlphaProp";
        tAlpha.duration = 0.5f;
    }

    public void RunEnvironmentVisuals()
    {
        UpdateSmallObjectsVisibility();
        StartCoroutine(mainAnimCoroutine());
    }

    void Update()
    {
        scrollRiverUV();
        // With no prefabs, launchClouds is skipped, which keeps Random.Range(0, 0) from producing
        // an index into an empty array.
        if (CloudsPrefabs.Length > 0)
        {
            launchClouds();
        }
    }

    private void scrollRiverUV()
    {
        UVOffset.y += ScrollSpeed*Time.deltaTime;
        // The remainder keeps a growing offset in range: 0.95 plus a step of 0.1 becomes 0.05,
        // which looks the same on a repeating texture.
        UVOffset.y %= 1;
        River.material.mainTextureOffset = UVOffset;
    }

    /// <summary>
    /// Starting at 10 puts the first cloud CloudCooldown minus 10 seconds after start, which is 10
    /// s with the default 20.
    /// </summary>
    float cloudTimer = 10f;
    private void launchClouds()
    {
        cloudTimer += Time.deltaTime;
        if (cloudTimer >= CloudCooldown)
        {
            // Resetting to a negative value adds a random extra wait. With a cooldown of 20, the
            // next cloud appears 20 to 30 s later.
            cloudTimer = -Random.Range(0f, CloudCooldown/2);

            int index = Random.Range(0, CloudsPrefabs.Length);
            var cloud = Instantiate(CloudsPrefabs[index]) as GameObject;
            cloud.transform.parent = DynamicsContainer;
            var tp = cloud.AddComponent<TweenPosition>();
            tp.duration = Random.Range(33f, 50f);
            // Clouds fly at a fixed height of 50. Each Vector2 range holds its minimum in x and
            // its maximum in y.
            tp.from = new Vector3(randVector2(StartX), 50, randVector2(StartZ));
            tp.to = new Vector3(randVector2(FinishX), 50, randVector2(FinishZ));
            tp.enabled = true;
            tp.PlayForward();

            var ssd = cloud.AddComponent<ParticlesSelfDestruct>();
            // The destroy delay equals the travel time, so each cloud is removed when it reaches
            // its finish point.
            ssd.Delay = tp.duration;
        }
    }

    private void playDecoParticles()
    {
        var decos = DecoContainer.GetComponentsInChildren<ParticleSystem>();

        foreach (var particleSystem in decos)
        {
            particleSystem.Play();
        }

    }

    private float randVector2(Vector2 input)
    {
        return Random.Range(input.x, input.y);
    }


    IEnumerator mainAnimCoroutine()
    {
        yield return new WaitForSeconds(StartupDelay);

        MonomeshAnimation.SetTrigger("UnfoldTrigger");

        yield return new WaitForSeconds(1f);

        playDecoParticles();
    }

    public void UpdateSmallObjectsVisibility()
    {
        foreach (var c in soColliders)
        {
            // An object is hidden when a sphere matching its collider overlaps anything on the
            // room check layer, and shown otherwise. The radius is scaled by the x scale only.
            c.gameObject.SetActive(!Physics.CheckSphere(c.transform.position + c.center, c.radius*c.transform.localScale.x, roomLayerMask));
        }
    }

    /// <summary>
    /// Only w (alpha) changes; rgb stay at 1, so the colour is white with the tweened alpha.
    /// </summary>
    private Vector4 soColor = Vector4.one;
    public float AlphaProp
    {
        set
        {
            soColor.w = value;
            foreach (var renderer in soRenderers)
            {
                foreach (var mtl in renderer.materials)
                {
                    mtl.SetVector(colHash, soColor);
                }
            // Renderers are switched off once alpha reaches 0, so fully faded objects are not
            // drawn at all.
            renderer.enabled = soColor.w > 0;
            }
        }
    }

    float zoomThreshold = 0.8f;
    int colHash;
    float prevZoom;

    TweenFloatProperty tAlpha;

    public void UpdateSmallObjectsZoomVisibility(float Zoom)
    {
        // A fade starts only when the zoom crosses the threshold. Going from 0.7 to 0.85 fades out
        // (1 to 0), and going from 0.9 to 0.8 fades back in. Because prevZoom starts at 0, a first
        // call at 0.8 or above fades out.
        if (prevZoom < zoomThreshold && Zoom >= zoomThreshold)
        {
            tAlpha.from = 1f;
            tAlpha.to = 0f;
            FXUtils.RestartTweener(tAlpha);
        }
        else if (prevZoom > zoomThreshold && Zoom <= zoomThreshold)
        {
            tAlpha.from = 0f;
            tAlpha.to = 1f;
            FXUtils.RestartTweener(tAlpha);
        }

        prevZoom = Zoom;
    }
}
