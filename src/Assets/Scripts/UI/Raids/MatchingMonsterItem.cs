/// <summary>
/// Fills one monster tile from Type, Amount and Level, which must be set before Start runs.
/// </summary>
public class MatchingMonsterItem : UnityEngine.MonoBehaviour
{
		public MatchingMonsterItem()
		{
		}
		
		public void Start()
		{
				MelroLor.MonsterInfo info = MelroLor.ObjectsConfig.Instance.GetObjectInfo(Type) as MelroLor.MonsterInfo;
				UISprite sprite = transform.FindChild("Sprite").GetComponent<UISprite>();
				sprite.spriteName = info.IconSpriteName;
				sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
				// Under Free, MakePixelPerfect uses the sprite's native size. BasedOnHeight with
				// height 140 then fixes the height and keeps those proportions.
				sprite.MakePixelPerfect();
				sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				sprite.height = 140;
				transform.FindChild("ItemsCounter/CounterLabel").GetComponent<UILabel>().text = Amount.ToString();
				transform.FindChild("LevelLabel").GetComponent<UILabel>().text = MelroLor.LocalizedStrings.Instance.GetFormatString("level_n_format", new object[] { Level });
		}
		
		public MelroLor.EDungeonObjectType Type;
		public int Amount;
		public int Level;
}
