// Stand-in for Unity's Texture and RenderTexture: a size; no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		// Frees the texture's memory on the device; there is none here.
		public void Release() {}
	}
}
