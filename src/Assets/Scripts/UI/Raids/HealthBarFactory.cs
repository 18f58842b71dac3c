/// <summary>
/// Spawns a health bar prefab under the overlays root of the scene's UIStackManager and points it
/// at this object. The bar's OffsetScaler follows this object by default, the room's model raised 4
/// units for rooms, or the overhead spawn point for creatures. The bar's HealthBar receives the
/// damageable state of this object's RaidObjectComponent. OnDestroy takes the bar down with its
/// owner.
/// </summary>
public class HealthBarFactory : UnityEngine.MonoBehaviour
{
		public HealthBarFactory()
		{
		}
		
		public void Start()
		{
				bar = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/UI/HealthBar", typeof(UnityEngine.GameObject))) as UnityEngine.GameObject;
				bar.transform.parent = UnityEngine.Object.FindObjectOfType<UIStackManager>().OverlaysRoot.transform;
				// Resetting the scale after reparenting stops the overlay root's transform from
				// shrinking or stretching the bar.
				bar.transform.localScale = UnityEngine.Vector3.one;
				bar.GetComponentInChildren<OffsetScaler>().ObjectToFollow = gameObject;
				RaidRoomComponent roomComponent = gameObject.GetComponent<RaidRoomComponent>();
				if (roomComponent != null)
				{
						OffsetScaler scaler = bar.GetComponentInChildren<OffsetScaler>();
						scaler.ObjectToFollow = roomComponent.Model;
						scaler.ConstantOffset = UnityEngine.Vector3.up * 4f;
				}
				RaidCreatureComponent creatureComponent = gameObject.GetComponent<RaidCreatureComponent>();
				if (creatureComponent != null)
				{
						bar.GetComponentInChildren<OffsetScaler>().ObjectToFollow = creatureComponent.fxController.OverheadSpawnPoint.gameObject;
				}
				bar.GetComponent<HealthBar>().Creature = GetComponent<RaidObjectComponent>().StateOfRaidObject as MelroLor.IDamagableObject;
				// This toggles only the first child label with the number; the slider stays
				// visible either way.
				bar.GetComponentInChildren<UILabel>().gameObject.SetActive(ShowHealthPoints);
		}
		
		public void OnDestroy()
		{
				if (bar != null)
				{
						UnityEngine.Object.Destroy(bar);
				}
		}
		
		private UnityEngine.GameObject bar;
		public bool ShowHealthPoints = true;
}
