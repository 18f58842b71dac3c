/*
 * Shows how full a storage is, either by moving the gold indicator halves along a y range and
 * turning on gems, or by turning on essence bottle halves, depending on the fill fraction. In the
 * Farm state, Awake takes the resource collection from the network client context. It then calls
 * Setup to subscribe the handler that matches storageType to that resource's value and max
 * changes, and calls that handler once so the display matches the stored values at start. Each
 * handler reads the current and max values itself instead of using its arguments. OnDestroy
 * removes the same subscriptions.
 */
using UnityEngine;
using MelroLor;

public class StorageFillIndicatorController : MonoBehaviour 
{
    /// <summary>
    /// Assigned only in Awake; Setup and both handlers index into it, so they need Awake's Farm
    /// branch to have run first.
    /// </summary>
    private ResourcesManager resources;
    [SerializeField]
    private StorageType storageType;

    public GameObject[] EssenceBottlesHalvesPairedByLevel;
    public GameObject[] GoldStorageIndicatorHalves;
    public GameObject[] Gems;

    /// <summary>
    /// Local y the gold halves take when empty (x) and when full (y); HandleGoldChange interpolates
    /// between them.
    /// </summary>
    private Vector2 GoldStorageYRange = new Vector2(3.5f, 9.42f);
    private Vector3 goldPosition = Vector3.zero;

    /// <summary>
    /// Write-only: copies the y into the shared goldPosition vector, whose x and z stay zero, and
    /// gives every gold half that same local position.
    /// </summary>
    [HideInInspector]
    public float GoldProp
    {
        set
        {
            goldPosition.y = value;
            foreach (GameObject indicator in GoldStorageIndicatorHalves)
            {
                indicator.transform.localPosition = goldPosition;
            }
        }
    }

    public enum StorageType
    {
        GoldStorage,
        EssenceStorage,
    }

    void Awake()
    {
        // Skips all setup when the parent object is named "_MockObject", leaving resources null so
        // OnDestroy also does nothing.
        if (EGameState.Farm == ApplicationManager.Instance.GameState && "_MockObject" != transform.parent.gameObject.name)
        {
            resources = NetworkClient.Instance.Context.Resources;
            Setup();
            if (StorageType.GoldStorage == storageType)
            {
                // The handlers ignore their arguments, so this call just draws the current fill.
                HandleGoldChange(0, 0);
            }
            else
            {
                HandleEssenceChange(0, 0);
            }
        }
    }
    
    /// <summary>
    /// Each call adds the two handlers again, and Awake already calls it once.
    /// </summary>
    public void Setup()
    {
        if (EGameState.Farm == ApplicationManager.Instance.GameState)
        {
            switch(storageType)
            {
                case (StorageType.GoldStorage):
                {
                    resources[EResourceType.Paper].OnMaxChanged += HandleGoldChange;
                    resources[EResourceType.Paper].OnValueChanged += HandleGoldChange;
                }
                break;
                case (StorageType.EssenceStorage):
                {
                    resources[EResourceType.Paint].OnMaxChanged += HandleEssenceChange;
                    resources[EResourceType.Paint].OnValueChanged += HandleEssenceChange;
                }
                break;
            }
        } 
    }

    private void HandleGoldChange(int newValue, int oldValue)
    {
        LimitedValue<int> Res = resources[EResourceType.Paper];

        // A zero maximum leaves the indicator unchanged and avoids dividing by zero.
        if(Res.MaxValue != 0)
        {
            float value = ((float)Res.CurValue / (float)Res.MaxValue);
            // Example: 30 of 100 gives 0.3, and y = 3.5 + 0.3 * 5.92 = 5.276.
            GoldProp = Mathf.Lerp(GoldStorageYRange.x, GoldStorageYRange.y, value);

            // Quarter bands pick how many leading gems show: 2, 5, 9, or all; 0.3 falls in the
            // second band, so gems 0 to 4 are active, and any fill of 0.75 or more, including
            // above 1, shows every gem.
            if (value < 0.25f)
            {
                for (int i = 0; i < Gems.Length; i++)
                {
                    Gems[i].SetActive(i < 2);
                }
            }
            else if (value < 0.5f)
            {
                for (int i = 0; i < Gems.Length; i++)
                {
                    Gems[i].SetActive(i < 5);
                }
            }
            else if (value < 0.75f)
            {
                for (int i = 0; i < Gems.Length; i++)
                {
                    Gems[i].SetActive(i < 9);
                }
            }
            else
            {
                foreach(GameObject gem in Gems)
                {
                    gem.SetActive(true);
                }
            }
        }
    }

    private void HandleEssenceChange(int newValue, int oldValue)
    {
        LimitedValue<int> Res = resources[EResourceType.Paint];

        if(Res.MaxValue != 0)
        {
            float value = ((float)Res.CurValue / (float)Res.MaxValue);
            // Same quarter bands as the gold handler, turning on the first 4, 8, 10 or all bottle
            // halves.
            if (value < 0.25f)
            {
                for (int i = 0; i < EssenceBottlesHalvesPairedByLevel.Length; i++)
                {
                    EssenceBottlesHalvesPairedByLevel[i].SetActive(i < 4);
                }
            }
            else if (value < 0.5f)
            {
                for (int i = 0; i < EssenceBottlesHalvesPairedByLevel.Length; i++)
                {
                    EssenceBottlesHalvesPairedByLevel[i].SetActive(i < 8);
                }
            }
            else if (value < 0.75f)
            {
                for (int i = 0; i < EssenceBottlesHalvesPairedByLevel.Length; i++)
                {
                    EssenceBottlesHalvesPairedByLevel[i].SetActive(i < 10);
                }
            }
            else
            {
                foreach(GameObject bottle in EssenceBottlesHalvesPairedByLevel)
                {
                    bottle.SetActive(true);
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes only when the FarmClient singleton still exists and Awake actually fetched
        // the resources.
        if(null != FarmClient.Instance && null != resources)
        {
            if(StorageType.GoldStorage == storageType)
            {
                resources[EResourceType.Paper].OnMaxChanged -= HandleGoldChange;
                resources[EResourceType.Paper].OnValueChanged -= HandleGoldChange;
            }
            else
            {
                resources[EResourceType.Paint].OnMaxChanged -= HandleEssenceChange;
                resources[EResourceType.Paint].OnValueChanged -= HandleEssenceChange;
            }
        }
    }
}
