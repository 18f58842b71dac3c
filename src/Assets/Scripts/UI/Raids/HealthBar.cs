/// <summary>
/// Shows a damageable creature's health as a slider that pops up, fading and scaling in, each time
/// its health drops, and removes itself after the creature dies. Awake collects the child binder
/// and tweeners and creates the value. Start binds the value and hides the bar. Update copies HpMax
/// and HealthPoints into the value every frame once the state is deserialized. HideAnimationEnd
/// destroys the bar only after Update has flagged death.
/// </summary>
public class HealthBar : UnityEngine.MonoBehaviour
{
		public HealthBar()
		{
		}
		
		public void Awake()
		{
				binder = GetComponentInChildren<LabledSliderBinder>();
				alphaTweener = GetComponentInChildren<TweenAlpha>();
				scaleTweener = GetComponentInChildren<TweenScale>();
				limitedValue = new MelroLor.LimitedInt(0, 0);
		}
		
		public void Start()
		{
				binder.BindWith(limitedValue);
				HealthbarRoot.gameObject.SetActive(false);
				if (Creature is MelroLor.RaidCharacterState)
				{
						UnityEngine.GameObject heartIcon = MelroLor.TransformUtils.FindChildWithName(transform, "HeartIcon").gameObject;
						heartIcon.SetActive(true);
				}
		}
		
		public void Update()
		{
				if (Creature != null && (Creature as MelroLor.RaidObjectState).Deserialized)
				{
						// A zero HpMax never counts as death. When the creature does die, the fade
						// starts with no delay.
						if (0 < Creature.HpMax && Creature.HealthPoints == 0)
						{
								alphaTweener.delay = 0f;
								creatureDead = true;
						}
						limitedValue.maxValue = Creature.HpMax;
						limitedValue.CurValue = Creature.HealthPoints;
						// previousHealth starts at 0, so the first reading never counts as damage
						// and the bar stays hidden until health actually falls.
						if (Creature.HealthPoints < previousHealth)
						{
								if (!HealthbarRoot.gameObject.activeSelf)
								{
										HealthbarRoot.gameObject.SetActive(true);
								}
								alphaTweener.ResetToBeginning();
								alphaTweener.Play(true);
								scaleTweener.ResetToBeginning();
								scaleTweener.Play(true);
						}
						previousHealth = Creature.HealthPoints;
				}
		}
		
		public void HideAnimationEnd()
		{
				if (creatureDead)
				{
						UnityEngine.Object.Destroy(gameObject);
				}
		}
		
		public MelroLor.IDamagableObject Creature;
		public UnityEngine.GameObject HealthbarRoot;
		private LabledSliderBinder binder;
		private MelroLor.LimitedInt limitedValue;
		private TweenAlpha alphaTweener;
		private TweenScale scaleTweener;
		private int previousHealth;
		private bool creatureDead;
}
