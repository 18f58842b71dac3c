/*
 * Grid object whose state is a DungeonObjectState and whose child meshes are switched on or off to
 * match its visual level after each network update. ConfigureModelForObjectLevel reads two naming
 * schemes on child transforms. Names ending in "Lvl" list the exact levels they show on. Names
 * ending in "_L" plus a number show from that level upward.
 */
using System;
using Lidgren.Network;
using UnityEngine;

using PNet;
using MelroLor;
using MelroLor.Rpc;

public class BaseDungeonObject : BaseGridObject {

    public MelroLor.DungeonObjectState StateOfObject {
        // Yields null if the stored state is not a DungeonObjectState.
        get { return this.stateOfObject as MelroLor.DungeonObjectState; }
        set { this.stateOfObject = value; }
    }

    protected override GridObjectState CreateStateOfObject(int id) {
        return new DungeonObjectState(id, NetworkClient.Instance.Context);
    }

    [Rpc(0)]
    protected override void OnDeserializeStream(NetIncomingMessage netIncomingMessage) {
        base.OnDeserializeStream(netIncomingMessage);
        ConfigureModelForObjectLevel(this.StateOfObject, this.transform);
    }

    public static void ConfigureModelForObjectLevel(DungeonObjectState dungeonObject, Transform transform) {
        const string multipleLevelSuffix = "Lvl";
        int roomLevel = dungeonObject.ObjectVisualLevel;
        int maxLevelByUpgrades = ObjectsConfig.Instance.GetUpgradeLevelsCount(dungeonObject.ObjectType);
        // A visual level of 0 is treated as level 1.
        if (roomLevel == 0) {
            roomLevel = 1;
        }

        //Turn ON meshes that are marked for this level and OFF all other "multiple level objects"
        TransformUtils.ForEachChild(transform,
            t => { //is a component of multiple level object
                int suffixIndex = t.name.IndexOf(multipleLevelSuffix, StringComparison.Ordinal);
                // Matches only names that end exactly in "Lvl".
                return 0 <= suffixIndex && suffixIndex == t.name.Length - 3;
            },
            t => { //Activate only meshes that are bound to current room level
                // For example Roof_2_3_Lvl splits into Roof, 2, 3 and Lvl; only the middle parts 2
                // and 3 are parsed, so it is active at level 2 or 3. A middle part that is not a
                // number makes int.Parse throw.
                var nameComponents = t.name.Split('_');
                bool shouldBeActive = false;
                for (int i = 1, imax = nameComponents.Length - 1; i < imax && !shouldBeActive; i++) {                    
                    shouldBeActive |= int.Parse(nameComponents[i]) == roomLevel;
                }
                if (shouldBeActive != t.gameObject.activeSelf) {
                    t.gameObject.SetActive(shouldBeActive);
                }
            }
        );

        // For example, with 3 upgrade levels and room level 2, _L3 meshes are turned off and _L2
        // and _L1 meshes are turned on.
        for (int level = maxLevelByUpgrades; level > 0; level--) {
            string levelSuffix = "_L" + level;
            bool shouldBeActive = (level <= roomLevel); //Activate all meshes bound to levels <= current
            TransformUtils.ForEachChild(transform,
                t => { //Is a generic component
                    int suffixIndex = t.name.IndexOf(levelSuffix, StringComparison.Ordinal);
                    return 0 <= suffixIndex && suffixIndex == t.name.Length - levelSuffix.Length;
                },
                t => {
                    if (shouldBeActive != t.gameObject.activeSelf) {
                        t.gameObject.SetActive(shouldBeActive);
                    }
                }
            );
        }
    }

}
