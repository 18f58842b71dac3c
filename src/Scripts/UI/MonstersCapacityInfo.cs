/*
 * Writes the monsters resource into a label every frame as current/max, for example 4/10.
 */
using UnityEngine;
using MelroLor;

public class MonstersCapacityInfo : MonoBehaviour {

    private UILabel label;
    private LimitedValue<int> monsterValue;

	void Start ()
    {
        label = GetComponent<UILabel>();
        monsterValue = FarmClient.Instance.Context.Resources[EResourceType.Monsters];
	}
	

	void Update ()
    {
        label.text = monsterValue.CurValue + "/" + monsterValue.MaxValue;
	}
}
