/*
 * Spawns ambient effects. At Start it creates each prefab the number of times given in the paired
 * amounts array, parented to this transform. If a volcano prefab is set, a coroutine keeps placing
 * volcanoes at random points away from rooms, with a random pause between them.
 * UpdateSmallObjectsVisibility destroys volcanoes that now overlap rooms and asks each spawned
 * effect object to re-check its own spot. Both paths use the layer mask set in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;


public class FXEnvironment : MonoBehaviour
{
    private static FXEnvironment instance;

    /// <summary>
    /// Parallel to fxObjectAmounts: index i pairs a prefab with how many copies to create.
    /// </summary>
    [SerializeField]
    GameObject[] fxObjectPrefabs = new GameObject[0];

    [SerializeField]
    int[] fxObjectAmounts = new int[0];

    [SerializeField]
    float pauseMin = 1f;

    [SerializeField]
    GameObject volcanoPrefab;

    /// <summary>
    /// Not serialised, so the pause is always drawn from pauseMin up to 4 seconds.
    /// </summary>
    float pauseMax = 4f;
    float pause;
    int roomLayerMask;

    List<FXEnvironmentObject> environmentObjects = new List<FXEnvironmentObject>();
    List<GameObject> volcanos = new List<GameObject>();

    public static FXEnvironment Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<FXEnvironment>();
            }

            return instance;
        }
    }

    void Start()
    {
        roomLayerMask = 1 << LayerMask.NameToLayer("SmallObjectsVisibilityCheck");
        pause = Random.Range(pauseMin, pauseMax);
        // The volcano coroutine starts before the length check, so it runs even when the arrays
        // mismatch.
        if (volcanoPrefab != null)
        {
            StartCoroutine(ShowVolcano());
        }
        // On a size mismatch, an error is logged and no effect objects are created.
        if (fxObjectPrefabs.Length != fxObjectAmounts.Length)
        {
            Debug.LogError("Prefabs array and amounts array must have the same size", this);
            return;
        }

        Transform t = this.transform;
        for (int i = 0, n = fxObjectPrefabs.Length; i < n; ++i)
        {
            // The counts are decremented in place and end at zero.
            while (fxObjectAmounts[i] > 0)
            {
                GameObject obj = Instantiate(fxObjectPrefabs[i]) as GameObject;
                obj.transform.parent = t;
                environmentObjects.Add(obj.GetComponent<FXEnvironmentObject>());
                fxObjectAmounts[i]--;
            }
        }
    }

    IEnumerator ShowVolcano()
    {
        while (true)
        {
            yield return new WaitForSeconds(pause);
            // A random point inside a 200 by 200 square, at height 2.
            Vector3 pos = new Vector3(Random.Range(-100f, 100f), 2, Random.Range(-100f, 100f));

            // A blocked spot skips this round; pause is only redrawn after a successful spawn, so
            // the next try waits the same time.
            if (Physics.CheckSphere(pos, 2, roomLayerMask))
            {
                continue;
            }

            GameObject volcano = Instantiate(volcanoPrefab) as GameObject;
            Transform volcanoTransform = volcano.transform;
            volcanoTransform.parent = transform;
            volcanoTransform.localPosition = pos;
            volcanoTransform.localScale = Vector3.one;
            VolcanoController volcanoController = volcano.GetComponent<VolcanoController>();

            if (null != volcanoController)
            {
                // A volcano with a controller removes itself from the list and is destroyed when
                // its animation ends. One without a controller stays until a visibility check
                // finds it overlapping a room.
                volcanoController.OnAnimationFinished += () =>
                {
                    volcanos.Remove(volcano);
                    Destroy(volcano);
                };
            }
            volcanos.Add(volcano);

            pause = Random.Range(pauseMin, pauseMax);
        }
    }

    public void UpdateSmallObjectsVisibility()
    {
        // Matches are collected first and removed afterwards, because changing a List inside its
        // own foreach throws.
        List<GameObject> volcanosToRemove = new List<GameObject>();
        foreach (GameObject volcano in volcanos)
        {
            if (Physics.CheckSphere(volcano.transform.position, 2f, roomLayerMask))
            {
                volcanosToRemove.Add(volcano);
            }
        }

        foreach (GameObject volcano in volcanosToRemove)
        {
            if (volcanos.Contains(volcano))
            {
                volcanos.Remove(volcano);
            }
            Destroy(volcano);
        }

        foreach (FXEnvironmentObject e in environmentObjects)
        {
            e.UpdateVisibility();
        }
    }
}
