/*
 * Maps one sprite of an NGUI atlas onto the four UVs of this object's quad mesh, on Start and
 * whenever SpriteName is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SpriteToQuadMapper : MonoBehaviour
{
    public UIAtlas Atlas;

    [SerializeField]
    private string spriteName;
    public string SpriteName
    {
        set {
            spriteName = value;

            Texture texture = Atlas.texture;
            Mesh mesh =  GetComponent<MeshFilter>().mesh;

            UISpriteData spriteData = Atlas.GetSprite(value);
            //Flip Up
            Vector2[] uv = mesh.uv;
            // Atlas y counts down from the texture's top while UV v counts up, hence 1 minus; e.g.
            // texture height 512 with sprite y 0 and height 128 gives fromUv 1 and toUv 0.75.
            var fromUv = 1f - spriteData.y / (float)texture.height;
            var toUv = 1f - (spriteData.y + spriteData.height) / (float)texture.height;
            var fromUhoriz = spriteData.x / (float)texture.width;
            var toUhoriz = (spriteData.x + spriteData.width) / (float)texture.width;

            uv[0] = new Vector2(fromUhoriz, toUv);
            uv[1] = new Vector2(toUhoriz, fromUv);
            uv[2] = new Vector2(toUhoriz, toUv);
            uv[3] = new Vector2(fromUhoriz, fromUv);

            // mesh.uv returns a copy, so the edited array must be written back.
            mesh.uv = uv;
        }
    }

    public void Start()
    {
        SpriteName = spriteName;
    }
}
